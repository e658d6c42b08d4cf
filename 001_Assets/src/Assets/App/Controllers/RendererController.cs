/*
 * Drives navigation. ReceiveMessage maps a message name to a view, usually with a fresh view model
 * as DataContext, and shows it either as the current view or as a temporary overlay. ShowView
 * replaces CurrentView, clears TempView and raises ChangeViewEvent. ShowTempView only sets
 * TempView and raises ChangeTemporaryViewEvent, leaving CurrentView underneath. GetCurrentViewBack
 * drops the overlay; the loading animation, dialog box and confirmation box all use that overlay.
 * The info banner is kept in InfoMessage and announced through DisplayInfoMessageEvent.
 */
using System;
using System.Collections.Generic;
using Assets.App.Class.MVVM;
using Assets.App.ViewModels.Authentication;
using Assets.App.ViewModels.Project;
using Assets.App.ViewModels.SelectGenset;
using Assets.App.ViewModels.User;
using Assets.App.ViewModels.Shared;
using Assets.App.Views.Authentication;
using Assets.App.Views.LoadProfile;
using Assets.App.Views.Project;
using Assets.App.Views.SelectGenset;
using Assets.App.Views.User;
using Assets.App.Views.Shared;
using Noesis;
using QuickSizeBO;
using UnityEngine;

/// <summary>
/// Navigation : construit la vue de chaque message avec sa vue modèle, la vue courante ou la vue temporaire
/// (dialogues, confirmation, chargement), et le bandeau de message
/// </summary>
public class RendererController
{
    public event EventHandler ChangeViewEvent;
    public event EventHandler ChangeTemporaryViewEvent;
    public event EventHandler DisplayInfoMessageEvent;

    public UserControl CurrentView { get; private set; }
    public UserControl TempView { get; private set; }
    public InfoMessage InfoMessage { get; private set; }

    public void ReceiveMessage(string message, object parameter)
    {
        switch (message)
        {
            case "DisplayLogin":
                ShowView(new Login { DataContext = new LoginViewModel() });
                break;
            // The view is shown first, then the banner. A parameter that is not an InfoMessage
            // reaches DisplayInfoMessage as null and sets InfoMessage to null.
            case "DisplayLoginWMessage":
                ShowView(new Login { DataContext = new LoginViewModel() });
                DisplayInfoMessage(parameter as InfoMessage);
                break;
            case "DisplayTermsOfUse":
                ShowView(new TermsOfUse { DataContext = new TermsOfUseViewModel() });
                break;
            case "DisplayCreateUser":
                // The same view model instance goes both to the view's constructor and to
                // DataContext, so the view's code and its bindings share it.
                CreateUserViewModel createUser = new CreateUserViewModel();
                ShowView(new CreateUser(createUser) { DataContext = createUser });
                break;
            case "DisplayForgetPassword":
                ShowView(new ForgetPassword { DataContext = new ForgetPasswordViewModel() });
                break;
            case "DisplayChangePassword":
                // A parameter that is not a UserModel reaches the view model as null.
                ChangePasswordViewModel changePassword = new ChangePasswordViewModel(parameter as UserModel);
                ShowView(new ChangePassword(changePassword) { DataContext = changePassword });
                break;
            case "DisplayProjects":
                ShowView(new Projects { DataContext = new ProjectsViewModel() });
                break;
            case "DisplayProjectEdit":
                // Unboxing to bool throws if parameter is null or not a bool.
                ShowView(new ProjectsEdit { DataContext = new ProjectsEditViewModel((bool)parameter) });
                break;
            case "DisplayProjectsDownload":
                ShowView(new ProjectsDownload { DataContext = new ProjectsDownloadViewModel() });
                break;
            case "DisplayAllProjects":
                ShowView(new AllProjects { DataContext = new AllProjectsViewModel() });
                break;
            case "DisplayUserDefault":
                ShowView(new UserDefault { DataContext = new UserDefaultViewModel() });
                break;
            case "DisplayLoadProfile":
                // Unlike the other views, this one reuses the LineChartViewModel stored on
                // DataController instead of building a new one.
                ShowView(new LoadProfile { DataContext = Data().LineChart });
                break;
            case "DisplaySelectGenset":
                // Clearing first stops an older banner from carrying over. Only a message set
                // while SelectGensetViewModel is built and shown is re-announced below, and if
                // none was set, null is announced.
                InfoMessage = null;
                SelectGensetViewModel selectGenset = new SelectGensetViewModel();
                ShowView(new SelectGenset(selectGenset) { DataContext = selectGenset });
                // le message du calcul reste affiché sur la nouvelle vue
                DisplayInfoMessage(InfoMessage);
                break;
            case "DisplaySelectUnit":
                // Shown as an overlay, so the current view stays beneath it and GetCurrentViewBack
                // returns to it.
                ShowTempView(new SelectUnit { DataContext = new SelectUnitViewModel() });
                break;
            case "DisplayAdditionalInformations":
                ShowView(new Assets.App.Views.AdditionalInfos.AdditionalInfos { DataContext = new Assets.App.ViewModels.AdditionalInfos.AdditionalInfosViewModel() });
                break;
            case "DisplayCreateSpec":
                ShowView(new Assets.App.Views.CreateSpec.ModelConfiguration { DataContext = new Assets.App.ViewModels.CreateSpec.ModelConfigurationViewModel() });
                break;
            case "DisplayAdditionalTools":
                ShowView(new Assets.App.Views.AdditionalTools.AdditionalTools { DataContext = new Assets.App.ViewModels.AdditionalTools.AdditionalToolsViewModel() });
                break;
            case "DisplayUserManual":
                ShowView(new GenericDocument { DataContext = new GenericDocumentViewModel() });
                break;
            // CurrentView is kept, and ChangeViewEvent is raised just as it is for a new view.
            case "GetCurrentViewBack":
                TempView = null;
                Raise(ChangeViewEvent);
                break;
            // An unknown message only logs a warning; both views stay as they are.
            default:
                UnityEngine.Debug.LogWarning("RendererController: no view for " + message);
                break;
        }
    }

    public void DisplayInfoMessage(InfoMessage message)
    {
        InfoMessage = message;
        Raise(DisplayInfoMessageEvent);
    }

    public void DisplayLoadingAnimation()
    {
        // When the animation is already the overlay, repeated calls keep it instead of building a
        // new one. Any other overlay, such as a dialog, is replaced.
        if (!(TempView is LoadingAnimation))
            ShowTempView(new LoadingAnimation { DataContext = new LoadingAnimationViewModel() });
    }

    public void StopDisplayLoadingAnimation()
    {
        // Removes the overlay only if it is still the animation, so a dialog shown in the meantime
        // stays up.
        if (TempView is LoadingAnimation)
            ReceiveMessage("GetCurrentViewBack", null);
    }

    public void DisplayDialogBox(string title, string message, Action<string> callback)
    {
        // Replaces whatever overlay is showing, including a loading animation.
        ShowTempView(new DialogBox { DataContext = new DialogBoxViewModel(title, message, callback) });
    }

    public void DisplayConfirmDialog(string title, string message, bool canCancel, Action<DialogResult> callback)
    {
        ShowTempView(new ConfirmBox { DataContext = new ConfirmBoxViewModel(title, message, canCancel, callback) });
    }

    public IEnumerable<Image> GetTermsOfUseUnprocessedImages()
    {
        return LoadPages("TermsOfUse/TermsOfUse_");
    }

    public IEnumerable<Image> GetUserManualUnprocessedImages()
    {
        return LoadPages("UserManual/UserManual_");
    }

    /// <summary>
    /// Les pages numérotées à partir de 1 dans Resources
    /// </summary>
    private static List<Image> LoadPages(string path)
    {
        // Loads path + "1", path + "2" and so on from Resources until one is missing or is not a
        // Texture2D. If _1 to _3 exist and _4 is absent, the result is three images. A gap ends
        // the list there, and a missing first page gives an empty list.
        List<Image> pages = new List<Image>();
        Texture2D page;
        while ((page = Resources.Load(path + (pages.Count + 1)) as Texture2D) != null)
            pages.Add(new Image { Source = new TextureSource(page) });
        return pages;
    }

    private static DataController Data()
    {
        return MainController.Instance.GetController("DataController") as DataController;
    }

    private void ShowView(UserControl view)
    {
        CurrentView = view;
        // Clearing TempView means that showing a new main view also removes any overlay.
        TempView = null;
        Raise(ChangeViewEvent);
    }

    private void ShowTempView(UserControl view)
    {
        TempView = view;
        Raise(ChangeTemporaryViewEvent);
    }

    private void Raise(EventHandler handler)
    {
        // Receives the event's value read at call time, so an event with no subscribers arrives as
        // null and is skipped.
        if (handler != null)
            handler(this, EventArgs.Empty);
    }
}
