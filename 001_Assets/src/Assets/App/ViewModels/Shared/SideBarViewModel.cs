using Assets.App.Class;
using Assets.App.Class.MVVM;
using QuickSizeBO;
using System;

namespace Assets.App.ViewModels.Shared
{
    /// <summary>
    /// Vue modèle de la side bar
    /// </summary>
    public class SideBarViewModel : BaseViewModel
    {
        #region BindableText
        
        /// <summary>
        /// Traduction pour le bouton de la génératrice actuelle
        /// </summary>
        public string SELECTED_GENSET { get { return Traductions.GetTraduction("SELECTED_GENSET"); } }

        /// <summary>
        /// Traduction pour le bouton projets
        /// </summary>
        public string MW_PROJECTS {  get { return Traductions.GetTraduction("MW_PROJECTS"); } }

        /// <summary>
        /// Traduction pour le bouton profil de charge
        /// </summary>
        public string MW_LOAD_PROFILE { get { return Traductions.GetTraduction("MW_LOAD_PROFILE"); } }

        /// <summary>
        /// Traduction pour le bouton sélection des génératrices
        /// </summary>
        public string MW_SELECT_GENSET { get { return Traductions.GetTraduction("MW_SELECT_GENSET"); } }

        /// <summary>
        /// Traduction pour le bouton outil complémentaires
        /// </summary>
        public string MW_ADDITIONNAL_TOOLS { get { return Traductions.GetTraduction("MW_ADDITIONNAL_TOOLS"); } }

        /// <summary>
        /// Traduction pour le bouton création du devis
        /// </summary>
        public string MW_CREATE_SPEC { get { return Traductions.GetTraduction("MW_CREATE_SPEC"); } }

        /// <summary>
        /// Traduction pour le bouton infos complémentaires
        /// </summary>
        public string MW_ADDITIONNAL_INFO { get { return Traductions.GetTraduction("MW_ADDITIONNAL_INFO"); } }

        /// <summary>
        /// Like the other labels in this region, this is looked up on every read and raises no
        /// change notification. A language switch therefore shows only when the binding reads the
        /// property again.
        /// </summary>
        public string LOG_RELEASE_TOOLTIP { get { return Traductions.GetTraduction("LOG_RELEASE_TOOLTIP"); } }

        /// <summary>
        /// Texte brevet en attente
        /// </summary>
        public string PATENT_PENDING {  get { return Traductions.GetTraduction("PATENT_PENDING"); } }

        #endregion
        #region Events

        /// <summary>
        /// Evènement sauvegarde du projet actuel
        /// </summary>
        public DelegateCommand SaveProjectCommand { get; protected set; }

        /// <summary>
        /// Evènement fermeture du projet actuel
        /// </summary>
        public DelegateCommand CloseProjectCommand { get; protected set; }

        /// <summary>
        /// Evènement affichage de la vue projets
        /// </summary>
        public DelegateCommand ProjectsCommand { get; protected set; }

        /// <summary>
        /// Evènement affichage de la vue profils de charge
        /// </summary>
        public DelegateCommand LoadProfileCommand { get; protected set; }

        /// <summary>
        /// Evènement affichage de la vue sélection de la génératrice
        /// </summary>
        public DelegateCommand SelectGensetCommand { get; protected set; }

        /// <summary>
        /// Evènement affichage de la vue outils complémentaires
        /// </summary>
        public DelegateCommand AdditionalToolsCommand { get; protected set; }

        /// <summary>
        /// Evènement affichage de la vue création du devis
        /// </summary>
        public DelegateCommand CreateSpecCommand { get; protected set; }

        /// <summary>
        /// Evènement affichage de la vue informations complémentaires
        /// </summary>
        public DelegateCommand AdditionalInformationsCommand { get; protected set; }

        #endregion

        #region Accessors

        /// <summary>
        /// Le nom du projet en cours
        /// </summary>
        private string projectName = "-";

        /// <summary>
        /// Accesseur du nom du projet en cours
        /// </summary>
        public string ProjectName
        {
            get { return projectName; }
            set
            {
                // The equality check keeps PropertyChanged from firing for unchanged values. The
                // string passed to OnPropertyChanged must match the property name exactly, or the
                // binding will not refresh.
                if (projectName != value)
                {
                    projectName = value;
                    OnPropertyChanged("ProjectName");
                }
            }
        }

        /// <summary>
        /// Le nom de la génératrice sélectionnée
        /// </summary>
        private string selectedGenset = "-";

        /// <summary>
        /// Accesseur du nom de la génératrice sélectionnée
        /// </summary>
        public string SelectedGenset
        {
            get { return selectedGenset; }
            set
            {
                // "-" is both the initial value and the value UpdateGensetInfo sets when no genset
                // is selected, so the view never shows an empty name.
                if (selectedGenset != value)
                {
                    selectedGenset = value;
                    OnPropertyChanged("SelectedGenset");
                }
            }
        }

        /// <summary>
        /// Si un projet est ouvert
        /// </summary>
        private bool projectOpened;

        /// <summary>
        /// Accesseur si un projet est ouvert
        /// </summary>
        public bool ProjectOpened
        {
            get { return projectOpened; }
            set
            {
                if (projectOpened != value)
                {
                    projectOpened = value;
                    OnPropertyChanged("ProjectOpened");
                }
            }
        }

        /// <summary>
        /// La version de l'application
        /// </summary>
        private string version;

        /// <summary>
        /// Accesseur de la version de l'application
        /// </summary>
        public string Version
        {
            get { return version; }
            set
            {
                // Version starts as null and stays null until UpdateAppVersionEvent fires. Nothing
                // in the constructor fills it in.
                if (version != value)
                {
                    version = value;
                    OnPropertyChanged("Version");
                }
            }
        }

        #endregion

        /// <summary>
        /// Initialise le modèle
        /// </summary>
        public SideBarViewModel() : base()
        {
            // Creation des delegateCommand.
            SaveProjectCommand = new DelegateCommand(SaveProject);
            // The parameter passed to each command is ignored by every handler below.
            CloseProjectCommand = new DelegateCommand(CloseProject);
            ProjectsCommand = new DelegateCommand(Projects);
            LoadProfileCommand = new DelegateCommand(LoadProfile);
            SelectGensetCommand = new DelegateCommand(SelectGenset);
            AdditionalToolsCommand = new DelegateCommand(AdditionalTools);
            CreateSpecCommand = new DelegateCommand(CreateSpec);
            AdditionalInformationsCommand = new DelegateCommand(AdditionalInformations);

            // Bind des evenements d'app
            appEventController.UpdateProjectEvent += UpdateProjectInfo;
            // These subscriptions only react to later events. Until each event fires, ProjectName
            // and SelectedGenset stay "-", ProjectOpened stays false and Version stays null.
            appEventController.UpdateSelectGensetEvent += UpdateGensetInfo;
            appEventController.UpdateAppVersionEvent += appEventController_UpdateAppVersionEvent;
        }

        #region Private Methodes

        /// <summary>
        /// Met à jour les informations sur le projet actuel
        /// </summary>
        private void UpdateProjectInfo(object sender, EventArgs e)
        {
            // Both values come from the same null test on CurrentProject. The name is set first,
            // so anything that reacts to ProjectOpened already sees the matching name.
            ProjectName = (dataController.Project.CurrentProject != null ? dataController.Project.CurrentProject.name : "-");
            ProjectOpened = dataController.Project.CurrentProject != null;
        }

        /// <summary>
        /// Met à jour les informations sur la génératrice actuellement sélectionnée
        /// </summary>
        private void UpdateGensetInfo(object sender, EventArgs e)
        {
            // Falls back to "-", the same value as the field's initial value, when no genset is
            // selected.
            SelectedGenset = (dataController.Project.CurrentGenset != null ? dataController.Project.CurrentGenset.model : "-");
        }

        /// <summary>
        /// Met à jour la version de l'application
        /// </summary>
        /// <param name="sender">Qui</param>
        private void appEventController_UpdateAppVersionEvent(object sender, EventArgs e)
        {
            // Adds a "v" prefix to whatever the controller returns. For example, "1.2.0" is shown
            // as "v1.2.0".
            Version = "v" + dataController.GetApplicationVersion();
        }

        /// <summary>
        /// Sauvegarde le projet actuel
        /// </summary>
        private void SaveProject(object parameter)
        {
            // This method does not touch ProjectName or ProjectOpened. They change only when
            // UpdateProjectEvent fires.
            this.dataController.Project.SaveProject();
        }

        /// <summary>
        /// Ferme le projet actuel
        /// </summary>
        private void CloseProject(object parameter)
        {
            // The side bar state is not reset here. ProjectName goes back to "-" and ProjectOpened
            // to false only through UpdateProjectInfo.
            this.dataController.Project.CloseProject();
        }

        /// <summary>
        /// Affiche la vue projets
        /// </summary>
        private void Projects(object parameter)
        {
            // The message name must match a name handled by the renderer controller. The same
            // applies to the other Display* messages below.
            SendMessageToRendererController("DisplayProjects", null);
        }

        /// <summary>
        /// Affiche la vue profils de charge
        /// </summary>
        private void LoadProfile(object parameter)
        {
            SendMessageToRendererController("DisplayLoadProfile", null);
        }

        /// <summary>
        /// Affiche la vue sélection de la génératrice
        /// </summary>
        private void SelectGenset(object parameter)
        {
            SendMessageToRendererController("DisplaySelectGenset", null);
        }

        /// <summary>
        /// Affiche la vue outils complémentaires
        /// </summary>
        private void AdditionalTools(object parameter)
        {
            SendMessageToRendererController("DisplayAdditionalTools", null);
        }

        /// <summary>
        /// Affiche la vue création du devis
        /// </summary>
        private void CreateSpec(object parameter)
        {
            SendMessageToRendererController("DisplayCreateSpec", null);
        }

        /// <summary>
        /// Affiche la vue informations complémentaires
        /// </summary>
        private void AdditionalInformations(object parameter)
        {
            SendMessageToRendererController("DisplayAdditionalInformations", null);
        }

        #endregion
    }
}
