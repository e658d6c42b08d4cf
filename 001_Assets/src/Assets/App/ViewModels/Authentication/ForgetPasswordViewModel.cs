/*
 * Runs the forgotten-password flow in two web steps. Submit checks the email format, posts the
 * email and current language id to request a token, and on a "true" reply opens a dialog asking
 * for that token. The typed token is posted with the email. A user object in the reply sends the
 * renderer to the change-password screen with that user; otherwise the dialog reopens with a
 * bad-token message. A network error or a 45-second timeout at either step stops the loading
 * animation and shows a no-internet message.
 */
using System;
using System.Text;

using Noesis;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using UniRx;

using QuickSizeBO;

using Assets.App.Class;
using Assets.App.Class.MVVM;

namespace Assets.App.ViewModels.Authentication
{
    public class ForgetPasswordViewModel : BaseViewModel
    {
        /// <summary>
        /// Read again when the token is checked, so the second request carries whatever the field
        /// holds at that moment.
        /// </summary>
        private string email;
        public string FRM_AUTH_LOGIN_FORGOTTEN_PASSWORD { get { return Traductions.GetTraduction("FRM_AUTH_LOGIN_FORGOTTEN_PASSWORD"); } }
        public string FRM_AUTH_CREATE_MAIL              { get { return Traductions.GetTraduction("FRM_AUTH_CREATE_MAIL"); } }
        public string FRM_AUTH_CREATE_SUBMIT            { get { return Traductions.GetTraduction("FRM_AUTH_CREATE_SUBMIT"); } }
        public string FRM_AUTH_CREATE_CANCEL            { get { return Traductions.GetTraduction("FRM_AUTH_CREATE_CANCEL"); } }

        #region Properties
        public DelegateCommand SubmitCommand { get; protected set; }
        public DelegateCommand CancelCommand { get; protected set; }

        public string Email
        {
            get { return email; }
            set
            {
                if (email != value)
                {
                    email = value;
                    OnPropertyChanged("Email");
                }
            }
        }
        #endregion Properties


        /// <summary>
        /// Constructor
        /// </summary>
        public ForgetPasswordViewModel()
        {
            SubmitCommand = new DelegateCommand(Submit);
            CancelCommand = new DelegateCommand(Cancel);
        }

        private void Submit(object parameter)
        {
            // Check if mail format is valid
            var validation = Authentification_Validator.DataValidation("", "", Email, "", "", "", "", "", "");
            if (validation.InvalidMailFormat == true)
            {
                DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_CREATE_INCORRECT_MAIL_FORMAT")));
                return;
            }


            // Posted as a JSON object with "email" and "id_lng" keys, the language id taken from
            // the current language at submit time.
            var dataSent = new JObject();
            dataSent["email"] = Email;
            dataSent["id_lng"] = dataController.CurrentLanguage.id;


            DisplayLoadingAnimation();
            Observable.Timeout(
                ObservableWWW.Post(WebController.WEBAPIURL + "user/SendPasswordToken",
                    Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(dataSent)), WwwUtility.GetWwwHeaders()),
                    System.TimeSpan.FromSeconds(45)).Subscribe(
                (onSuccess) =>
                {
                    StopDisplayLoadingAnimation();

                    // The reply body must equal the exact text "true"; any other body, including
                    // different case or surrounding whitespace, is reported as email not found.
                    if (onSuccess == "true")
                    {
                        CheckTokenProcess();
                    }
                    else
                    {
                        DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_MAIL_NOT_FOUND")));
                    }
                },
                (onError) =>
                {
                    StopDisplayLoadingAnimation();

                    DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_CREATE_NO_INTERNET")));
                }
            );
        }

        private void Cancel(object parameter)
        {
            SendMessageToRendererController("DisplayLogin", null);
        }


        private void CheckTokenProcess()
        {
            // The dialog callback receives the typed text and uses it as the token for the lookup.
            DisplayDialogBox("Confirmation", Traductions.GetTraduction("FRM_AUTH_TOKEN"), (string confirmedDialogResult) =>
            {
                DisplayLoadingAnimation();
                var dataSent = new JObject();
                dataSent["token"] = confirmedDialogResult;
                dataSent["email"] = Email;
                Observable.Timeout(
                    ObservableWWW.Post(WebController.WEBAPIURL + "user/GetUserByToken",
                        Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(dataSent)), WwwUtility.GetWwwHeaders()),
                        System.TimeSpan.FromSeconds(45)).Subscribe(
                    (getUserByTokenResult) =>
                    {
                        StopDisplayLoadingAnimation();

                        // A JSON body of null deserializes to a null user, which is treated as a
                        // wrong token.
                        var user = JsonConvert.DeserializeObject<UserModel>(getUserByTokenResult);
                        if (user != null)
                        {
                            SendMessageToRendererController("DisplayChangePassword", user);
                        }
                        else
                        {
                            // The dialog is reopened before the error is shown, so the user can
                            // retry the token as many times as they like.
                            CheckTokenProcess();
                            DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_BAD_TOKEN")));
                        }
                    },
                    (onError) =>
                    {
                        // A failure at this step ends the flow; the token dialog is not reopened.
                        StopDisplayLoadingAnimation();

                        DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Traductions.GetTraduction("FRM_AUTH_CREATE_NO_INTERNET")));
                    }
                );
            });
        }
    }
}
