using Assets.App.Class;
using Assets.App.Class.MVVM;
using Noesis;
using QuickSizeBO;
using System;
using System.Linq;

namespace Assets.App.ViewModels.Shared
{
    /// <summary>
    /// Vue modèle du menu de l'utilisateur
    /// </summary>
    public class UserMenuViewModel : BaseViewModel
    {
        #region BindableText
        
        /// <summary>
        /// Traduction pour le menu linguistique
        /// </summary>
        public string MW_LANGUAGE { get { return Traductions.GetTraduction("MW_LANGUAGE"); } }

        /// <summary>
        /// Traduction pour le menu des unités
        /// </summary>
        public string MW_UNIT { get { return Traductions.GetTraduction("MW_UNIT"); } }

        /// <summary>
        /// Traduction pour l'unité anglaise
        /// </summary>
        public string DUTY_ENGLISH {  get { return Traductions.GetTraduction("DUTY_ENGLISH"); } }

        /// <summary>
        /// Traduction pour l'unité internationale
        /// </summary>
        public string DUTY_INTERNATIONAL { get { return Traductions.GetTraduction("DUTY_INTERNATIONAL"); } }

        /// <summary>
        /// Traduction pour le manuel utilisateur
        /// </summary>
        public string USER_MANUAL { get { return Traductions.GetTraduction("USER_MANUAL"); } }

        /// <summary>
        /// Traduction pour le log off
        /// </summary>
        public string MW_LOG_OFF { get { return Traductions.GetTraduction("MW_LOG_OFF"); } }

        /// <summary>
        /// Traduction pour l'edition des paramètres utilisateur
        /// </summary>
        public string MW_EDIT_USER_SETTINGS { get { return Traductions.GetTraduction("MW_EDIT_USER_SETTINGS"); } }

        #endregion

        #region Events

        /// <summary>
        /// Evènement d'affichage de la vue paramètres utilisateur
        /// </summary>
        public DelegateCommand UserDefaultCommand { get; protected set; }

        /// <summary>
        /// Evènement de changement de langue
        /// </summary>
        public DelegateCommand ChangeLanguageCommand { get; protected set; }

        /// <summary>
        /// Evènement de changement d'unité
        /// </summary>
        public DelegateCommand ChangeUnitCommand { get; protected set; }

        /// <summary>
        /// Evènement de déconnexion
        /// </summary>
        public DelegateCommand DisconnectCommand { get; protected set; }

        /// <summary>
        /// Evènement d'affichage du manuel utilisateur
        /// </summary>
        public DelegateCommand UserManualCommand { get; protected set; }

        #endregion

        #region Accessors
        
        /// <summary>
        /// Le nom de l'utilisateur actuel
        /// </summary>
        private string userName;

        /// <summary>
        /// Accesseur du nom de l'utilisateur actuel
        /// </summary>
        public string UserName
        {
            get { return userName; }
            set
            {
                if (userName != value)
                {
                    userName = value;
                    OnPropertyChanged("UserName");
                }
            }
        }

        /// <summary>
        /// Le nom de l'entreprise de l'utilisateur actuel
        /// </summary>
        private string companyName;

        /// <summary>
        /// Accesseur du nom de l'entreprise de l'utilisateur actuel
        /// </summary>
        public string CompanyName
        {
            get { return companyName; }
            set
            {
                if (companyName != value)
                {
                    companyName = value;
                    OnPropertyChanged("CompanyName");
                }
            }
        }

        /// <summary>
        /// La langue actuelle de l'utilisateur
        /// </summary>
        private LanguageModel currentLanguage;

        /// <summary>
        /// Accesseur de la langue actuelle de l'utilisateur
        /// </summary>
        public LanguageModel CurrentLanguage
        {
            get { return currentLanguage; }
            set
            {
                // Once the new value is stored, its id is read to derive the position. Assigning
                // null therefore throws NullReferenceException.
                if (currentLanguage != value)
                {
                    currentLanguage = value;
                    OnPropertyChanged("CurrentLanguage");

                    // Assumes language ids start at 1 and follow the order of the bound list. For
                    // example, id 3 gives position 2.
                    SelectedLanguagePos = currentLanguage.id - 1;
                }
            }
        }

        /// <summary>
        /// La position de la langue actuelle de l'utilisateur
        /// </summary>
        private int selectedLanguagePos;

        /// <summary>
        /// Accesseur de la position de la langue actuelle de l'utilisateur
        /// </summary>
        public int SelectedLanguagePos
        {
            get { return selectedLanguagePos; }
            set
            {
                // The position raises its own notification so the selected index in the view stays
                // in step with CurrentLanguage and CurrentUnit.
                if (selectedLanguagePos != value)
                {
                    selectedLanguagePos = value;
                    OnPropertyChanged("SelectedLanguagePos");
                }
            }
        }

        /// <summary>
        /// L'unité actuelle de l'utilisateur
        /// </summary>
        private UnitCategoryModel currentUnit;

        /// <summary>
        /// Accesseur de l'unité actuelle de l'utilisateur
        /// </summary>
        public UnitCategoryModel CurrentUnit
        {
            get { return currentUnit; }
            set
            {
                if (currentUnit != value)
                {
                    currentUnit = value;
                    OnPropertyChanged("CurrentUnit");

                    // Same rule as for languages: unit ids are taken to start at 1 and to follow
                    // list order. For example, id 2 gives position 1.
                    SelectedUnitPos = currentUnit.id - 1;
                }
            }
        }

        /// <summary>
        /// La position de l'unité actuelle de l'utilisateur
        /// </summary>
        private int selectedUnitPos;

        /// <summary>
        /// Accesseur de la position de l'unité actuelle de l'utilisateur
        /// </summary>
        public int SelectedUnitPos
        {
            get { return selectedUnitPos; }
            set
            {
                if (selectedUnitPos != value)
                {
                    selectedUnitPos = value;
                    OnPropertyChanged("SelectedUnitPos");
                }
            }
        }

        /// <summary>
        /// La visibilité du menu
        /// </summary>
        private Visibility mainVisibility;

        /// <summary>
        /// Accesseur de la visibilité du menu
        /// </summary>
        public Visibility MainVisibility
        {
            get { return mainVisibility; }
            set
            {
                if (mainVisibility != value)
                {
                    mainVisibility = value;
                    OnPropertyChanged("MainVisibility");
                }
            }
        }
        
        #endregion

        /// <summary>
        /// Constructeur par défaut
        /// </summary>
        public UserMenuViewModel()
            : base()
        {
            // Récupération de la langue et de l'unité courant de l'utilisateur
            CurrentLanguage = dataController.CurrentLanguage;
            // Both controller values must be non-null when the menu is built, because the setters
            // read their id.
            CurrentUnit = dataController.CurrentUnit;

            // Création des DelegateCommand
            UserDefaultCommand = new DelegateCommand(UserDefault);
            ChangeLanguageCommand = new DelegateCommand(ChangeLanguage);
            ChangeUnitCommand = new DelegateCommand(ChangeUnit);
            DisconnectCommand = new DelegateCommand(Disconnect);
            UserManualCommand = new DelegateCommand(UserManual);

            // Binding des events du controleur principal
            appEventController.UserLoggedInEvent += Display;
            // Showing and hiding follow login and logout only. The other events update values but
            // never change MainVisibility.
            appEventController.UserLoggedOutEvent += Hide;
            appEventController.UpdateUserEvent += UpdateUserInfo;
            appEventController.UpdateLanguageEvent += UpdateLanguage;
            appEventController.UpdateUnitCategoryEvent += UpdateCategory;

            // Le menu est un élement qui ne fait pas partie du rendu de l'application en lui même mais se superpose au VIEW_CONTAINER
            // Il sera rendu visible au moment d'une connexion d'un utilisateur
            MainVisibility = Visibility.Collapsed;
        }

        #region Private Methods
        
        // Méthodes appelées pour les events provenant du controleur principal
        private void Display(object sender, EventArgs e)
        {
            // CurrentUser must be non-null when UserLoggedInEvent fires. An empty first and last
            // name gives a single space.
            UserModel user = dataController.User.CurrentUser;
            UserName = user.first_name + " " + user.last_name;
            CompanyName = user.company_name;

            MainVisibility = Visibility.Visible;
        }
        private void Hide(object sender, EventArgs e)
        {
            // Values are reset to empty strings, not null, so the bound text is cleared.
            UserName = "";
            CompanyName = "";

            MainVisibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Same refresh as Display but without touching MainVisibility. A user update while logged
        /// out therefore does not show the menu.
        /// </summary>
        private void UpdateUserInfo(object sender, EventArgs e)
        {
            UserModel user = dataController.User.CurrentUser;
            UserName = user.first_name + " " + user.last_name;
            CompanyName = user.company_name;
        }
        private void UpdateLanguage(object sender, EventArgs e)
        {
            // Goes through the setter, so SelectedLanguagePos is recomputed as well.
            CurrentLanguage = dataController.CurrentLanguage;
        }
        private void UpdateCategory(object sender, EventArgs e)
        {
            CurrentUnit = dataController.CurrentUnit;
        }

        /// <summary>
        /// Affiche la vue des paramètres utilisateur
        /// </summary>
        private void UserDefault(object parameter)
        {
            SendMessageToRendererController("DisplayUserDefault", null);
        }

        /// <summary>
        /// Change la langue de l'utilisateur
        /// </summary>
        /// <param name="parameter">L'ISO2 de la nouvelle langue en paramètre</param>
        private void ChangeLanguage(object parameter)
        {
            // parameter must be non-null. An ISO code with no matching language makes
            // FirstOrDefault pass null to ChangeLanguage.
            string langue = parameter.ToString();
            dataController.ChangeLanguage(dataController.Languages.FirstOrDefault(x => x.iso_two_letters == langue));
            // Reads back from the controller instead of using the lookup result, so the menu shows
            // whatever language the controller actually kept.
            this.CurrentLanguage = dataController.CurrentLanguage;
        }

        /// <summary>
        /// Change l'unité de l'utilisateur
        /// </summary>
        /// <param name="parameter">l'ID de la nouvelle unité</param>
        private void ChangeUnit(object parameter)
        {
            // Convert.ToInt16 throws FormatException for non-numeric text and OverflowException
            // outside -32768..32767. The result is widened to int for the id comparison.
            int unitID = Convert.ToInt16(parameter.ToString());
            dataController.ChangeUnitCategory(dataController.UnitCategories.FirstOrDefault(x => x.id == unitID));
            // Reads back from the controller for the same reason as ChangeLanguage. An unknown id
            // leaves the menu on the controller's current unit.
            this.CurrentUnit = dataController.CurrentUnit;
        }

        /// <summary>
        /// Déconnecte l'utilisateur
        /// </summary>
        private void Disconnect(object parameter)
        {
            this.dataController.User.LogOut();
        }

        private void UserManual(object parameter)
        {
            // The parameter is ignored. Only the message name matters to the renderer controller.
            SendMessageToRendererController("DisplayUserManual", null);
        }
        #endregion
    }
}
