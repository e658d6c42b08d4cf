/*
 * Holds the application's shared data. At construction it reads languages, countries and unit
 * categories through the DAOs, makes the first language and the first unit category current,
 * initialises translations, then builds the User, Load and Project sub-controllers. Traductions
 * must be initialised before Load is built, because Load copies translations into its lists as it
 * reads them. ChangeLanguage re-initialises translations, rebuilds Load and announces
 * UpdateLanguage; ChangeUnitCategory announces UpdateUnitCategory.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.App.Class;
using QuickSizeBO;
using QuicksizeDAL;
using UnityEngine;

/// <summary>
/// Données de l'application : utilisateur, listes, langue et unités courantes
/// </summary>
public class DataController
{
    private const string APPLICATION_VERSION = "1.15.6";

    /// <summary>
    /// Mode développeur (variable d'environnement QUICKSIZE_DEV=1) : la spec d'appareillage n'est offerte qu'en ce mode
    /// </summary>
    public static bool IsDev = System.Environment.GetEnvironmentVariable("QUICKSIZE_DEV") == "1";

    public Assets.App.Controllers.DataController.SubController.User User { get; private set; }
    public Assets.App.Controllers.DataController.SubController.Load Load { get; private set; }
    public Assets.App.Controllers.DataController.SubController.Project Project { get; private set; }
    public Assets.App.Views.LoadProfile.ViewModels.LineChartViewModel LineChart { get; set; }

    public List<LanguageModel> Languages { get; private set; }
    public LanguageModel CurrentLanguage { get; private set; }
    public List<CountryModel> Countries { get; private set; }
    public List<UnitCategoryModel> UnitCategories { get; private set; }
    public UnitCategoryModel CurrentUnit { get; private set; }

    /// <summary>
    /// A new list is built on every read, translated in the language current at that moment, so a
    /// language change shows at the next read.
    /// </summary>
    public List<SilencerType> Silencers
    {
        get
        {
            return new[] { SilencerType.SILENCER_CRITICAL, SilencerType.SILENCER_HOSPITAL, SilencerType.SILENCER_USER }
                .Select(name => new SilencerType { name = name, traduction = Traductions.GetTraduction(name) }).ToList();
        }
    }

    public DataController()
    {
        Languages = new LanguageDAO(null).GetLanguages();
        Countries = new SiteLookupDAO().GetCountries();
        UnitCategories = new UnitCategoryDAO(null).GetUnitCategories();
        // First() throws InvalidOperationException on an empty list, so at least one language and
        // one unit category must come back from the DAOs.
        CurrentLanguage = Languages.First();
        // GensetDataDAO's static language and Traductions are set together, here and in
        // ChangeLanguage, so DAO lookups and interface texts use the same language.
        GensetDataDAO.currentLanguage = CurrentLanguage.iso_two_letters;
        Traductions.Initialize(CurrentLanguage.iso_two_letters);
        CurrentUnit = UnitCategories.First();
        User = new Assets.App.Controllers.DataController.SubController.User(this);
        Load = new Assets.App.Controllers.DataController.SubController.Load();
        Project = new Assets.App.Controllers.DataController.SubController.Project(this);
    }

    public void ChangeLanguage(LanguageModel language)
    {
        if (language == null) return;
        // Prefers the instance from Languages with the same id, so CurrentLanguage stays one of
        // the listed objects. An id that is not in the list keeps the object passed in.
        CurrentLanguage = Languages.FirstOrDefault(x => x.id == language.id) ?? language;
        GensetDataDAO.currentLanguage = CurrentLanguage.iso_two_letters;
        Traductions.Initialize(CurrentLanguage.iso_two_letters);
        // Load is rebuilt after Traductions.Initialize because it stores translated texts on its
        // items when constructed.
        Load = new Assets.App.Controllers.DataController.SubController.Load();
        AppEvents().ReceiveMessage("UpdateLanguage", null);
    }

    public void ChangeUnitCategory(UnitCategoryModel unitCategory)
    {
        if (unitCategory == null) return;
        // Matched by id like the language; an unknown id keeps the given object.
        CurrentUnit = UnitCategories.FirstOrDefault(x => x.id == unitCategory.id) ?? unitCategory;
        AppEvents().ReceiveMessage("UpdateUnitCategory", null);
    }

    public string GetApplicationVersion()
    {
        return APPLICATION_VERSION;
    }

    public string GetStreamingAssetsPath()
    {
        return Application.streamingAssetsPath;
    }

    /// <summary>
    /// Reporte sur l'utilisateur courant l'état actif de son compte web
    /// </summary>
    public void PutNotActiveFlag(bool isActive)
    {
        // Does nothing when no user is logged in.
        if (User.CurrentUser != null)
            User.CurrentUser.is_active = isActive;
    }

    public void Log(string message)
    {
        Debug.Log(message);
    }

    private static AppEventController AppEvents()
    {
        return MainController.Instance.GetController("AppEventController") as AppEventController;
    }
}
