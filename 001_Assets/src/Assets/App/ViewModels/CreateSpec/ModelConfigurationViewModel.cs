/*
 * Runs a step-by-step wizard that builds a specification for one of three device kinds (generator,
 * switchgear or transfer switch) and posts it to the web API. The device selection view model
 * raises ChangeContent, which picks the first step's view and how many tab columns the flow has.
 * For generators, the later steps are also rebuilt whenever the first section raises ChangeGenset.
 * Navigation moves in steps of two across odd column indexes, and NavigateProcess maps each index
 * to a lazily created view whose view model lives as long as this object. CreateSpec gathers the
 * choices held by those view models or views, turns them into spec data through SpecGeneration,
 * and sends them as JSON with a 45-second timeout, then shows a confirmation followed by the
 * user's email.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.App.Class;
using Assets.App.Class.MVVM;
using QuickSizeBO.Quickspec;
using QuickSizeBO.QuickspecData;
using QuicksizeDAL;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UniRx;
using System.Text;

namespace Assets.App.ViewModels.CreateSpec
{
    /// <summary>
    /// Holds the wizard state: the active view, the tab captions, the button states and one
    /// instance each of the section views and view models.
    /// </summary>
    public class ModelConfigurationViewModel : BaseViewModel
    {
        /// <summary>
        /// Main step content exposed through CurrentView; it is replaced on each navigation and on
        /// each change of device type.
        /// </summary>
        Noesis.UserControl currentView;
        /// <summary>
        /// Device selection panel. NavigateProcess collapses it on column 1 and shows it on other
        /// columns, so it must be assigned before the first navigation.
        /// </summary>
        Noesis.UserControl selectionView;

        /// <summary>
        /// Column of the current tab. Only columns that NavigateProcess actually displayed are
        /// stored here, which means only odd values in practice.
        /// </summary>
        int selectedColumnIndex;
        bool prevButtonEnabled;
        bool nextButtonEnabled;
        /// <summary>
        /// Captions of the tabs after the first. An empty string, as set by EmptyTabs, leaves the
        /// tab without a caption.
        /// </summary>
        string secondTab;
        string thirdTab;
        string fourthTab;
        string fifthTab;
        /// <summary>
        /// Highest column index of the active flow. It is 9 for generators (tabs at 1, 3, 5, 7 and
        /// 9) and 3 for switchgear and transfer switches (tabs at 1 and 3). NextTab stops once this
        /// index is reached.
        /// </summary>
        int nbTabsColumns = 9;

        /// <summary>
        /// Section view models, each created on first read through its property and then shared
        /// with its view. Only the second section is ever discarded, by EmptyTabs.
        /// </summary>
        SpecDeviceSelectionViewModel specDeviceSelectionVM;
        ModelConfigFirstSectionViewModel modelConfigFirstSectionVM;
        ModelConfigSecondSectionViewModel modelConfigSecondSectionVM;
        ModelConfigFourthSectionViewModel modelConfigFourthSectionVM;
        GeneratorAccessoriesConfigViewModel generatorAccessoriesConfigVM;
        EnclosureTankOptionsViewModel enclosureTankOptionsVM;

        /// <summary>
        /// Views built lazily. The first six get their view model as DataContext, while the ATS and
        /// switchgear views are created bare and expose their selections directly.
        /// </summary>
        Views.CreateSpec.SpecDeviceSelection _specDeviceSelection;
        Views.CreateSpec.ModelConfigFirstSection _modelConfigFirstSection;
        Views.CreateSpec.ModelConfigSecondSection _modelConfigSecondSection;
        Views.CreateSpec.ModelConfigFourthSection _modelConfigFourthSection;
        Views.CreateSpec.GeneratorAccessoriesConfig _generatorAccessoriesConfig;
        Views.CreateSpec.EnclosureTankOptions _enclosureTankOptionsConfig;
        Views.CreateSpec.ATSAccessoriesConfig _ATSAccessoriesConfigSection;
        Views.CreateSpec.ATSConfigFirstSection _ATSconfigFirstSection;
        Views.CreateSpec.SwitchgearDeviceSelection _switchgearDeviceSelection;
        Views.CreateSpec.SwitchgearDeviceSelectionSecondSection _SWGDeviceSelectionSecondSection;

        /// <summary>
        /// Model name of the genset that the later generator sections were last initialized for.
        /// </summary>
        string initializedModel;

        #region Traductions
        /// <summary>
        /// Localized captions: each read calls Traductions with the key of the same name, and
        /// nothing is cached.
        /// </summary>
        public string CREATE_SPECIFICATION { get { return Class.Traductions.GetTraduction("CREATE_SPECIFICATION"); } }
        public string DEVICE_SELECTION { get { return Class.Traductions.GetTraduction("DEVICE_SELECTION"); } }
        public string CREATE_SPEC { get { return Class.Traductions.GetTraduction("CREATE_SPEC"); } }
        public string UPLOAD_ERROR { get { return Class.Traductions.GetTraduction("UPLOAD_ERROR"); } }
        public string FRM_ADDITIONAL_TOOLS_MAILED_DOCUMENT { get { return Class.Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_MAILED_DOCUMENT"); } }

        public string REPORT_INTERNET_CONNECTION
        {
            get
            {
                return Class.Traductions.GetTraduction("REPORT_INTERNET_CONNECTION");
            }
        }
        #endregion
        /// <summary>
        /// The setters of the bound properties below raise OnPropertyChanged only when the value
        /// really changes, so reassigning the same view or caption triggers no refresh.
        /// </summary>
        public Noesis.UserControl CurrentView
        {
            get
            {
				return currentView;
            }
            set
            {
                if (currentView != value)
                {
                    currentView = value;
                    OnPropertyChanged("CurrentView");
                }
            }
        }
        public Noesis.UserControl SelectionView
        {
            get
            {
				return selectionView;
            }
            set
            {
                if (selectionView != value)
                {
                    selectionView = value;
                    OnPropertyChanged("SelectionView");
                }
            }
        }
        public int SelectedColumnIndex
        {
            get
            {
				return selectedColumnIndex;
            }
            set
            {
                if (selectedColumnIndex != value)
                {
                    selectedColumnIndex = value;
                    OnPropertyChanged("SelectedColumnIndex");
                }
            }
        }
        public bool PrevButtonEnabled
        {
            get
            {
				return prevButtonEnabled;
            }
            set
            {
                if (prevButtonEnabled != value)
                {
                    prevButtonEnabled = value;
                    OnPropertyChanged("PrevButtonEnabled");
                }
            }
        }
        public bool NextButtonEnabled
        {
            get
            {
				return nextButtonEnabled;
            }
            set
            {
                if (nextButtonEnabled != value)
                {
                    nextButtonEnabled = value;
                    OnPropertyChanged("NextButtonEnabled");
                }
            }
        }
        public string SecondTab
        {
            get
            {
				return secondTab;
            }
            set
            {
                if (secondTab != value)
                {
                    secondTab = value;
                    OnPropertyChanged("SecondTab");
                }
            }
        }
        public string ThirdTab
        {
            get
            {
				return thirdTab;
            }
            set
            {
                if (thirdTab != value)
                {
                    thirdTab = value;
                    OnPropertyChanged("ThirdTab");
                }
            }
        }
        public string FourthTab
        {
            get
            {
				return fourthTab;
            }
            set
            {
                if (fourthTab != value)
                {
                    fourthTab = value;
                    OnPropertyChanged("FourthTab");
                }
            }
        }
        public string FifthTab
        {
            get
            {
				return fifthTab;
            }
            set
            {
                if (fifthTab != value)
                {
                    fifthTab = value;
                    OnPropertyChanged("FifthTab");
                }
            }
        }
        /// <summary>
        /// NavigateCommand expects "prev", "next" or a column number as its parameter;
        /// CreateSpecCommand ignores its parameter.
        /// </summary>
        public DelegateCommand NavigateCommand { get; protected set; }
        public DelegateCommand CreateSpecCommand { get; protected set; }

        /// <summary>
        /// The first read creates the view model and later reads return that same instance, so
        /// event handlers hooked in the constructor stay attached.
        /// </summary>
        public SpecDeviceSelectionViewModel SpecDeviceSelectionVM
        {
            get
            {
                if (this.specDeviceSelectionVM == null)
                {
                    this.specDeviceSelectionVM = new SpecDeviceSelectionViewModel();
                }
                return this.specDeviceSelectionVM;
            }
        }
        public ModelConfigFirstSectionViewModel ModelConfigFirstSectionVM
        {
            get
            {
                if (this.modelConfigFirstSectionVM == null)
                {
                    this.modelConfigFirstSectionVM = new ModelConfigFirstSectionViewModel();
                }
                return this.modelConfigFirstSectionVM;
            }
        }
        public ModelConfigSecondSectionViewModel ModelConfigSecondSectionVM
        {
            get
            {
                if (this.modelConfigSecondSectionVM == null)
                {
                    this.modelConfigSecondSectionVM = new ModelConfigSecondSectionViewModel();
                }
                return this.modelConfigSecondSectionVM;
            }
        }
        public ModelConfigFourthSectionViewModel ModelConfigFourthSectionVM
        {
            get
            {
                if (this.modelConfigFourthSectionVM == null)
                {
                    this.modelConfigFourthSectionVM = new ModelConfigFourthSectionViewModel();
                }
                return this.modelConfigFourthSectionVM;
            }
        }
        public GeneratorAccessoriesConfigViewModel GeneratorAccessoriesConfigVM
        {
            get
            {
                if (this.generatorAccessoriesConfigVM == null)
                {
                    this.generatorAccessoriesConfigVM = new GeneratorAccessoriesConfigViewModel();
                }
                return this.generatorAccessoriesConfigVM;
            }
        }
        public EnclosureTankOptionsViewModel EnclosureTankOptionsVM
        {
            get
            {
                if (this.enclosureTankOptionsVM == null)
                {
                    this.enclosureTankOptionsVM = new EnclosureTankOptionsViewModel();
                }
                return this.enclosureTankOptionsVM;
            }
        }

        /// <summary>
        /// Reading the view also creates its view model through the property, so the view and its
        /// view model are always paired.
        /// </summary>
        public Views.CreateSpec.SpecDeviceSelection SpecDeviceSelection
        {
            get
            {
                if (this._specDeviceSelection == null)
                {
                    this._specDeviceSelection = new Views.CreateSpec.SpecDeviceSelection
                    {
                        DataContext = this.SpecDeviceSelectionVM
                    };
                }
                return this._specDeviceSelection;
            }
        }
        public Views.CreateSpec.ModelConfigFirstSection ModelConfigFirstSection
        {
            get
            {
                if (this._modelConfigFirstSection == null)
                {
                    this._modelConfigFirstSection = new Views.CreateSpec.ModelConfigFirstSection
                    {
                        DataContext = this.ModelConfigFirstSectionVM
                    };
                }
                return this._modelConfigFirstSection;
            }
        }
        public Views.CreateSpec.ModelConfigSecondSection ModelConfigSecondSection
        {
            get
            {
                if (this._modelConfigSecondSection == null)
                {
                    this._modelConfigSecondSection = new Views.CreateSpec.ModelConfigSecondSection
                    {
                        DataContext = this.ModelConfigSecondSectionVM
                    };
                }
                return this._modelConfigSecondSection;
            }
        }
        public Views.CreateSpec.ModelConfigFourthSection ModelConfigurationFourthSection
        {
            get
            {
                if (this._modelConfigFourthSection == null)
                {
                    this._modelConfigFourthSection = new Views.CreateSpec.ModelConfigFourthSection
                    {

                        DataContext = this.ModelConfigFourthSectionVM
                    };
                }
                return this._modelConfigFourthSection;
            }
        }
        public Views.CreateSpec.GeneratorAccessoriesConfig GeneratorAccessoriesConfig
        {
            get
            {
                if (this._generatorAccessoriesConfig == null)
                {
                    this._generatorAccessoriesConfig = new Views.CreateSpec.GeneratorAccessoriesConfig
                    {
                        DataContext = this.GeneratorAccessoriesConfigVM
                    };
                }
                return this._generatorAccessoriesConfig;
            }
        }
        public Views.CreateSpec.EnclosureTankOptions EnclosureTankOptionsConfig
        {
            get
            {
                if (this._enclosureTankOptionsConfig == null)
                {
                    this._enclosureTankOptionsConfig = new Views.CreateSpec.EnclosureTankOptions
                    {
                        DataContext = this.EnclosureTankOptionsVM
                    };
                }
                return this._enclosureTankOptionsConfig;
            }
        }
        /// <summary>
        /// Created without a DataContext. CreateATSSpec and IniATSConfigurationTabs use its members
        /// directly.
        /// </summary>
        public Views.CreateSpec.ATSAccessoriesConfig ATSAccessoriesConfigSection
        {
            get
            {
                if (this._ATSAccessoriesConfigSection == null)
                {
                    this._ATSAccessoriesConfigSection = new Views.CreateSpec.ATSAccessoriesConfig();
                }
                return this._ATSAccessoriesConfigSection;
            }
        }
        public Views.CreateSpec.ATSConfigFirstSection ATSConfigFirstSection
        {
            get
            {
                if (this._ATSconfigFirstSection == null)
                {
                    this._ATSconfigFirstSection = new Views.CreateSpec.ATSConfigFirstSection();
                }
                return this._ATSconfigFirstSection;
            }
        }
        public Views.CreateSpec.SwitchgearDeviceSelection SwitchGearDeviceSelection
        {
            get
            {
                if (this._switchgearDeviceSelection == null)
                {
                    this._switchgearDeviceSelection = new Views.CreateSpec.SwitchgearDeviceSelection();
                }
                return this._switchgearDeviceSelection;
            }
        }
        public Views.CreateSpec.SwitchgearDeviceSelectionSecondSection SWGDeviceSelectionSecondSection
        {
            get
            {
                if (this._SWGDeviceSelectionSecondSection == null)
                {
                    this._SWGDeviceSelectionSecondSection = new Views.CreateSpec.SwitchgearDeviceSelectionSecondSection();
                }
                return this._SWGDeviceSelectionSecondSection;
            }
        }

        /// <summary>
        /// Order matters here. SelectionView is assigned before Navigate(1) because NavigateProcess
        /// sets its Visibility. The handlers are then hooked, and ChangeContent is raised by hand
        /// once so that the first view and column count match whichever device type the selection
        /// view model starts with.
        /// </summary>
        public ModelConfigurationViewModel()
        {
            this.NavigateCommand = new DelegateCommand(this.Navigate);
            this.CreateSpecCommand = new DelegateCommand(this.CreateSpec);

            this.SelectionView = SpecDeviceSelection;

            // The int 1 takes Navigate's default branch: "1" is parsed back to 1, and
            // NavigateProcess(1) shows the first step and disables Previous.
            Navigate(1);

            this.SpecDeviceSelectionVM.ChangeContent += this._specDeviceSelectionVM_ChangeContent;
            this.ModelConfigFirstSectionVM.ChangeGensetEvent += this._modelConfigFirstSection_ChangeGenset;

            this._specDeviceSelectionVM_ChangeContent(this, null);
        }

        /// <summary>
        /// Runs whenever the device type changes. Tabs are cleared first, and the checks run in
        /// fixed priority: generator, then switchgear, then transfer switch. If none is checked,
        /// the current view and the column count stay as they were.
        /// </summary>
        void _specDeviceSelectionVM_ChangeContent(object sender, EventArgs e)
        {
            EmptyTabs();

            if (this.SpecDeviceSelectionVM.GeneratorChecked)
            {
                // Rebuilds the generator tabs for the genset already chosen, if any, before
                // showing the first section.
                _modelConfigFirstSection_ChangeGenset(this, null);
                CurrentView = this.ModelConfigFirstSection;
                nbTabsColumns = 9;
            }
            else if (this.SpecDeviceSelectionVM.SwitchGearChecked)
            {
                CurrentView = this.SwitchGearDeviceSelection;
                nbTabsColumns = 3;
            }
            else if (this.SpecDeviceSelectionVM.TransferSwitchChecked)
            {
                CurrentView = this.ATSConfigFirstSection;
                nbTabsColumns = 3;
            }
        }
        /// <summary>
        /// Runs when the chosen genset changes. It clears the captions and the second section, then
        /// initializes the generator sections for the new model; with no genset, the tabs stay
        /// empty.
        /// </summary>
        void _modelConfigFirstSection_ChangeGenset(object sender, EventArgs e)
        {
            EmptyTabs();
            IniModelConfigurationTabs();
        }

        /// <summary>
        /// Dispatches on the parameter's text. Any value other than "prev" and "next" must parse as
        /// a 16-bit integer or Convert throws, and a null parameter throws on ToString.
        /// </summary>
        void Navigate(object parameter)
        {
            switch (parameter.ToString())
            {
                case ("prev"):
                    PreviousTab();
                    break;

                case ("next"):
                    NextTab();
                    break;

                default:
                    NavigateProcess(Convert.ToInt16(parameter.ToString()));
                    break;
            }
        }
        /// <summary>
        /// Uses the same priority as ChangeContent, so the spec sent always matches the flow on
        /// screen. When no device type is checked, nothing is sent.
        /// </summary>
        void CreateSpec(object parameter)
        {
            if (this.SpecDeviceSelectionVM.GeneratorChecked)
            {
                CreateGeneratorSpec();
            }
            else if (this.SpecDeviceSelectionVM.SwitchGearChecked)
            {
                CreateSwitchGearSpec();
            }
            else if (this.SpecDeviceSelectionVM.TransferSwitchChecked)
            {
                CreateATSSpec();
            }
        }
        /// <summary>
        /// Dropping both the second section's view model and its view means the next read of
        /// ModelConfigSecondSection builds a new view on a new view model. Choices made for an
        /// earlier genset or device type therefore do not carry over; the other sections are kept.
        /// </summary>
        void EmptyTabs()
        {
            SecondTab = "";
            ThirdTab = "";
            FourthTab = "";
            FifthTab = "";
            modelConfigSecondSectionVM = null;
            _modelConfigSecondSection = null;
        }
        /// <summary>
        /// Steps by two because tabs sit on odd columns. For example, from column 3 in generator
        /// mode NavigateProcess(5) opens the accessories view. At column 9 (or 3 for switchgear and
        /// ATS) the condition fails and nothing happens.
        /// </summary>
        void NextTab()
        {
            if (SelectedColumnIndex < nbTabsColumns)
            {
                NavigateProcess(SelectedColumnIndex + 1 + 1);
            }
        }
        /// <summary>
        /// Mirror of NextTab: from column 5 it goes to column 3, and at column 1 it does nothing.
        /// </summary>
        void PreviousTab()
        {
            if (SelectedColumnIndex > 1)
            {
                NavigateProcess(SelectedColumnIndex - 1 - 1);
            }
        }
        /// <summary>
        /// Switches to the view for targetColumn and updates the Previous and Next buttons. In
        /// generator mode, any column past the first is refused with a message while no genset is
        /// chosen, which also guarantees Genset is set when column 9 runs IniGeneratorOptions.
        /// </summary>
        void NavigateProcess(int targetColumn)
        {
            //on efface le message d'erreur
            DisplayInfoMessage(new InfoMessage(InfoMessageType.Info, ""));

            if (this.SpecDeviceSelectionVM.GeneratorChecked && targetColumn > 1 && this.ModelConfigFirstSectionVM.Genset == null)
            {
                DisplayInfoMessage(new InfoMessage(InfoMessageType.Info, Class.Traductions.GetTraduction("NO_MODEL_SELECTED")));
                return;
            }
            else if (targetColumn == nbTabsColumns)
            {
                NextButtonEnabled = false;
            }
            else
            {
                NextButtonEnabled = true;
            }

            if (targetColumn == 1)
            {
                PrevButtonEnabled = false;
            }
            else
            {
                PrevButtonEnabled = true;
            }

            // The selection panel is hidden only while the first tab is shown.
            SelectionView.Visibility = targetColumn == 1 ? Noesis.Visibility.Collapsed : Noesis.Visibility.Visible;

            // An index with no view in the active flow returns early, so SelectedColumnIndex is
            // not updated for it.
            if (this.SpecDeviceSelectionVM.GeneratorChecked)
            {
                switch (targetColumn)
                {
                    case 1:
                        CurrentView = this.ModelConfigFirstSection;
                        break;
                    case 3:
                        CurrentView = this.ModelConfigSecondSection;
                        break;
                    case 5:
                        CurrentView = this.GeneratorAccessoriesConfig;
                        break;
                    case 7:
                        CurrentView = this.ModelConfigurationFourthSection;
                        break;
                    case 9:
                        // Options depend on the enclosure and tank chosen in the fourth section,
                        // so they are rebuilt each time column 9 is entered.
                        IniGeneratorOptions();
                        CurrentView = this.EnclosureTankOptionsConfig;
                        break;
                    default:
                        return;
                }
            }
            else if (this.SpecDeviceSelectionVM.SwitchGearChecked)
            {
                switch (targetColumn)
                {
                    case 1:
                        CurrentView = this.SwitchGearDeviceSelection;
                        break;
                    case 3:
                        // The second switchgear step is filled again from the first step's current
                        // selections each time column 3 is entered.
                        IniSwitchGearConfigurationTabs();
                        CurrentView = this.SWGDeviceSelectionSecondSection;
                        break;
                    default:
                        return;
                }
            }
            else
            {
                switch (targetColumn)
                {
                    case 1:
                        CurrentView = this.ATSConfigFirstSection;
                        break;
                    case 3:
                        // Likewise, the ATS accessories list is rebuilt from the first ATS step's
                        // options on every entry to column 3.
                        IniATSConfigurationTabs();
                        CurrentView = this.ATSAccessoriesConfigSection;
                        break;
                    default:
                        return;
                }
            }

            // Recorded only after a view was shown, so Previous and Next step from a real tab.
            SelectedColumnIndex = targetColumn;
        }

        /// <summary>
        /// Initializes the three later generator sections from the model, frequency, UL2200 choice,
        /// kW, fuel type and duty picked in the first section. The UL2200 choice becomes a bool by
        /// comparing its Key with "REQUIRED". Because EmptyTabs always runs first,
        /// ModelConfigSecondSectionVM creates a new instance here.
        /// </summary>
        void IniModelConfigurationTabs()
        {
            QuickSizeBO.GeneratorModel generatorModel = this.ModelConfigFirstSectionVM.Genset;
            if (generatorModel == null)
            {
                return;
            }

            // Reached only with a genset, so Next is enabled only once later tabs have content.
            NextButtonEnabled = true;
            SecondTab = Class.Traductions.GetTraduction("GENERATOR_FEATURES");
            ThirdTab = Class.Traductions.GetTraduction("ACCESSORIES");
            FourthTab = Class.Traductions.GetTraduction("ENCLOSURES_FUEL_TANKS");
            FifthTab = Class.Traductions.GetTraduction("OPTIONS");

            ModelConfigSecondSectionVM.Initialize(generatorModel.model,
                ModelConfigFirstSectionVM.Frequency.id,
                ModelConfigFirstSectionVM.UL2200.Key == "REQUIRED");

            GeneratorAccessoriesConfigVM.Initialize(generatorModel.model,
                ModelConfigFirstSectionVM.UL2200.Key == "REQUIRED",
                generatorModel.model_kw,
                ModelConfigFirstSectionVM.FuelType.id);

            ModelConfigFourthSectionVM.Initialize(generatorModel.model,
                generatorModel.CSA_certified,
                generatorModel.ul_2200,
                ModelConfigFirstSectionVM.AltTempRiseDuty);
            this.initializedModel = generatorModel.model;

        }
        void IniATSConfigurationTabs()
        {
            SecondTab = Class.Traductions.GetTraduction("ACCESSORIES");
            ATSAccessoriesConfigSection.InitializeAccessoriesList(ATSConfigFirstSection.selectedOptions);
        }
        /// <summary>
        /// The first switchgear view gets a reference to the second section view before the second
        /// is filled from the first view's selected options.
        /// </summary>
        void IniSwitchGearConfigurationTabs()
        {
            SecondTab = Class.Traductions.GetTraduction("CIRCUIT_BREAKERS");
            SwitchGearDeviceSelection.SWGDeviceSelectionSecondSection = SWGDeviceSelectionSecondSection;
            SWGDeviceSelectionSecondSection.InitializeControls(SwitchGearDeviceSelection.selectedOptions);
        }
        /// <summary>
        /// Fuel tank state and enclosure type id are null when nothing was picked in the fourth
        /// section. Genset is non-null here because NavigateProcess refuses columns past 1 without
        /// one.
        /// </summary>
        void IniGeneratorOptions()
        {
            bool? fuelTank = this.modelConfigFourthSectionVM.FuelTankModel == null ? (bool?)null : this.modelConfigFourthSectionVM.FuelTankModel.stateTank;
            int? enclosureId_type = this.ModelConfigFourthSectionVM.EnclosureType == null ? (int?)null : this.ModelConfigFourthSectionVM.EnclosureType.id;
            EnclosureTankOptionsVM.Initialize(ModelConfigFirstSectionVM.Genset.model, enclosureId_type, fuelTank);
        }

        /// <summary>
        /// Collects every generator choice and posts it. A user without a web id gets a warning and
        /// nothing is sent, and so does a missing genset. Exceptions raised while gathering the
        /// data are only logged, and the user sees no message.
        /// </summary>
        void CreateGeneratorSpec()
        {
            //If not registered
            if (dataController.User.CurrentUser.id_web == null)
            {
                DisplayInfoMessage(new InfoMessage(InfoMessageType.Warning, Class.Traductions.GetTraduction("FRM_AUTH_CREATE_NO_INTERNET")));
                return;
            }

            if (ModelConfigFirstSectionVM.Genset == null)
            {
                DisplayInfoMessage(new InfoMessage(InfoMessageType.Warning, Class.Traductions.GetTraduction("NO_MODEL_SELECTED")));
                return;
            }

            try
            {
                // Site conditions come from the current project when one is open, otherwise from
                // the user's own profile.
                QuickSizeBO.ProfileSiteModel profile_site = dataController.Project.CurrentProject != null ? dataController.Project.CurrentProject.profile_site : dataController.User.CurrentUser.profile_site;

                QuickSizeBO.GeneratorModel selectedGenerator = ModelConfigFirstSectionVM.Genset;

                // The spec uses the generator entry with the same model and with the alternator
                // picked in the first section. First throws when no entry matches, and that lands
                // in the catch below.
                List<QuickSizeBO.GeneratorModel> matchingGenerators = ModelConfigFirstSectionVM.Generators.Where(x => x.model == selectedGenerator.model && x.alternator == ModelConfigFirstSectionVM.Alternator).ToList();

                selectedGenerator = matchingGenerators.First();

                // SetRatedkW runs on the matched entry, which is the one passed on, not on the
                // originally selected Genset object.
                selectedGenerator.SetRatedkW(ModelConfigFirstSectionVM.AltTempRiseDuty);

                // Valider les valeurs qui ne dépendent pas d'un générateur spécifique
                QuickSizeBO.AltTempRiseDutyModel altTempTiseDuty = ModelConfigFirstSectionVM.AltTempRiseDuty;
                bool UL2200 = ModelConfigFirstSectionVM.UL2200.Key == "REQUIRED";
                bool seismic = ModelConfigFirstSectionVM.Seismic.Key == "REQUIRED";
                QuickSizeBO.Quickspec.FuelTankModel fuelTank = ModelConfigFourthSectionVM.FuelTankModel;
                List<QuickSizeBO.Quickspec.LiteratureKitModel> literatureKits = ModelConfigSecondSectionVM.LiteratureKits;
                QuickSizeBO.Quickspec.ControllerModel controller = ModelConfigSecondSectionVM.ControllerModel;
                QuickSizeBO.Quickspec.CoolingSystemModel coolingSystem = ModelConfigSecondSectionVM.CoolingSystem;
                QuickSizeBO.Quickspec.AirCleanerModel airCleaner = ModelConfigSecondSectionVM.AirCleaner;
                int fuelType = ModelConfigFirstSectionVM.FuelType.id;
                // Temperature and altitude are paired with the label of the current unit. When
                // that unit is metric, the profile value is first converted to Celsius or metres;
                // otherwise it is passed unchanged.
                QuicksizeDAL.Tuple<double, string> maxTemp = new QuicksizeDAL.Tuple<double, string>(dataController.CurrentUnit.id == QuickSizeBO.UnitCategoryModel.METRIC_ID ? new UnitConverter().GetTempCelcius(profile_site.max_ambiant_temp) : profile_site.max_ambiant_temp, new QuickSizeBO.UnitModel().GetTempLibelle(dataController.CurrentUnit));
                QuicksizeDAL.Tuple<double, string> altitude = new QuicksizeDAL.Tuple<double, string>(dataController.CurrentUnit.id == QuickSizeBO.UnitCategoryModel.METRIC_ID ? new UnitConverter().GetLenghtMeter(profile_site.altitude) : profile_site.altitude, new QuickSizeBO.UnitModel().GetLenghtLibelle(dataController.CurrentUnit));
                QuicksizeDAL.Tuple<QuickSizeBO.Quickspec.CircuitBreakerRatingModel, int?> CB1 = null;
                QuicksizeDAL.Tuple<QuickSizeBO.Quickspec.CircuitBreakerRatingModel, int?> CB2 = null;
                QuicksizeDAL.Tuple<QuickSizeBO.Quickspec.CircuitBreakerRatingModel, int?> CB3 = null;
                QuicksizeDAL.Tuple<QuickSizeBO.Quickspec.CircuitBreakerRatingModel, int?> CB4 = null;

                // A breaker slot is filled only if a rating was chosen, and its amperage may still
                // be null. Slots without a rating stay null.
                if (ModelConfigSecondSectionVM.CircuitBreakerRating1 != null)
                {
                    CB1 = new QuicksizeDAL.Tuple<QuickSizeBO.Quickspec.CircuitBreakerRatingModel, int?>(ModelConfigSecondSectionVM.CircuitBreakerRating1, ModelConfigSecondSectionVM.CircuitBreakerAmp1);
                }
                if (ModelConfigSecondSectionVM.CircuitBreakerRating2 != null)
                {
                    CB2 = new QuicksizeDAL.Tuple<QuickSizeBO.Quickspec.CircuitBreakerRatingModel, int?>(ModelConfigSecondSectionVM.CircuitBreakerRating2, ModelConfigSecondSectionVM.CircuitBreakerAmp2);
                }
                if (ModelConfigSecondSectionVM.CircuitBreakerRating3 != null)
                {
                    CB3 = new QuicksizeDAL.Tuple<QuickSizeBO.Quickspec.CircuitBreakerRatingModel, int?>(ModelConfigSecondSectionVM.CircuitBreakerRating3, ModelConfigSecondSectionVM.CircuitBreakerAmp3);
                }
                if (ModelConfigSecondSectionVM.CircuitBreakerRating4 != null)
                {
                    CB4 = new QuicksizeDAL.Tuple<QuickSizeBO.Quickspec.CircuitBreakerRatingModel, int?>(ModelConfigSecondSectionVM.CircuitBreakerRating4, ModelConfigSecondSectionVM.CircuitBreakerAmp4);
                }

                QuickSizeBO.Quickspec.WarrantyModel warranty = ModelConfigFourthSectionVM.Warranty;
                QuickSizeBO.Quickspec.EnclosureModel enclosure = ModelConfigFourthSectionVM.EnclosureType;
                // When an enclosure is chosen and a non-zero sound level is set, both the level
                // and the dBA value looked up for this model are written onto the enclosure object
                // held by the fourth section view model.
                if (enclosure != null && ModelConfigFourthSectionVM.SoundLevel != 0)
                {
                    enclosure.soundLevel = ModelConfigFourthSectionVM.SoundLevel;
                    enclosure.dba = new QuickspecDAO(null).GetModelSoundLevelValue(selectedGenerator.model, enclosure.soundLevel);
                }
                QuickSizeBO.Quickspec.EnclosureMaterialModel enclosureMaterial = ModelConfigFourthSectionVM.EnclosureMaterial;
                //Valider les valeurs qui dépendent d'un générateur spécifique
                int? batteryId = null;
                List<QuickSizeBO.Quickspec.OptionModel> selectedAccessories = null;

                #region Accessories
                // Selected options whose is_accessory is false count as the battery. Only the
                // first such option becomes batteryId and leaves the list; any later ones stay in
                // it. Example: selected A (accessory), B (not) and C (accessory) give batteryId =
                // B.id and accessories [A, C].
                if (GeneratorAccessoriesConfigVM.Accessories != null)
                {
                    selectedAccessories = GeneratorAccessoriesConfigVM.Accessories.Where(x => x.is_selected).ToList();

                    IEnumerable<QuickSizeBO.Quickspec.OptionModel> batteryOption = selectedAccessories.Where(x => !x.is_accessory);
                    if (batteryOption.Count() > 0)
                    {
                        batteryId = batteryOption.First().id;
                        selectedAccessories.Remove(batteryOption.First());
                    }
                }
                #endregion
                // Accessory ids stay null when the accessories list never loaded, whereas the
                // enclosure and tank options below fall back to empty lists.
                List<int> selectedAccessoriIDs = null;
                if (selectedAccessories != null)
                {
                    selectedAccessoriIDs = selectedAccessories.Select(x => x.id).ToList();
                }

                List<int> enclosureOptions = new List<int>();
                if (EnclosureTankOptionsVM.EnclosureOptions != null)
                {
                    enclosureOptions = EnclosureTankOptionsVM.EnclosureOptions.Where(x => x.is_selected).Select(x => x.id).ToList();
                }

                List<int> tankOptions = new List<int>();
                if (EnclosureTankOptionsVM.TankOptions != null)
                {
                    tankOptions = EnclosureTankOptionsVM.TankOptions.Where(x => x.is_selected).Select(x => x.id).ToList();
                }

                //Send the data
                SpecGeneration specGeneration = new SpecGeneration();
                QuickSizeBO.QuickspecData.QSD_DonneesDeGeneration specData = specGeneration.GetGenSpecData(altTempTiseDuty, batteryId, literatureKits, warranty, controller, coolingSystem, fuelTank, airCleaner, selectedAccessoriIDs, enclosureOptions, tankOptions, UL2200, seismic, fuelType, selectedGenerator, dataController.CurrentLanguage.iso_two_letters, "FILE", maxTemp, altitude, CB1, CB2, CB3, CB4, enclosureMaterial, enclosure, ModelConfigFourthSectionVM.Silencer, ModelConfigFirstSectionVM.StartingVoltage);

                // The JSON body carries the user's email, the spec data, the web user id and the
                // project name, which is empty when no project is open.
                Newtonsoft.Json.Linq.JObject json = new Newtonsoft.Json.Linq.JObject();
                json["email"] = dataController.User.CurrentUser.email;
                json["data"] = JToken.FromObject(specData);
                json["userID"] = dataController.User.CurrentUser.id_web;
                json["projectName"] = dataController.Project.CurrentProject == null ? "" : dataController.Project.CurrentProject.name;
                DisplayLoadingAnimation();

                // Timeout turns a reply slower than 45 seconds into an error, so the error
                // callback covers both failed and timed-out posts. Both callbacks stop the loading
                // animation started above.
                Observable.Timeout(ObservableWWW.Post(WebController.WEBAPIURL + "SpecGenerator/envoyerSpecGenerateur", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(json)), WwwUtility.GetWwwHeaders()), TimeSpan.FromSeconds(45)).Subscribe(onSuccess =>
                {
                    StopDisplayLoadingAnimation();
                    DisplayInfoMessage(new InfoMessage(InfoMessageType.Info, this.FRM_ADDITIONAL_TOOLS_MAILED_DOCUMENT + " " + dataController.User.CurrentUser.email));
                },
                    onError =>
                    {

                        StopDisplayLoadingAnimation();
                        DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Class.Traductions.GetTraduction("FRM_AUTH_CREATE_NO_INTERNET")));
                    });

            }
            catch (Exception ex)
            {
                // Failures raised before the post only reach the debug log.
                DebugLog(ex.Message);
            }
        }

        /// <summary>
        /// Transfer switch spec. As with the generator path, a user without a web id gets a warning
        /// and nothing is sent.
        /// </summary>
        void CreateATSSpec()
        {
            if (dataController.User.CurrentUser.id_web == null)
            {
                DisplayInfoMessage(new InfoMessage(InfoMessageType.Warning, Class.Traductions.GetTraduction("FRM_AUTH_CREATE_NO_INTERNET")));
                return;
            }

            List<OPTION> selectedOptions = new List<OPTION>();
            // Options come from the first ATS view, plus the selected accessories only if the
            // accessories view was ever created. Reading the field rather than the property avoids
            // creating an empty view just to read it.
            selectedOptions.AddRange(this.ATSConfigFirstSection.selectedOptions);
            if (this._ATSAccessoriesConfigSection != null)
            {
                selectedOptions.AddRange(this._ATSAccessoriesConfigSection.selectedAccessories);
            }

            Dictionary<string, string> otheData = new Dictionary<string, string>();
            // The model code travels separately under the key "MODEL", taken from the first view's
            // LastBrivetiaCode.
            otheData.Add("MODEL", ATSConfigFirstSection.LastBrivetiaCode);
            QuickSizeBO.QuickspecData.QSD_DonneesDeGeneration specData = new SpecGeneration().GetATSSpecData(dataController.CurrentLanguage.iso_two_letters, selectedOptions, otheData);

            Newtonsoft.Json.Linq.JObject json = new Newtonsoft.Json.Linq.JObject();
            json["email"] = dataController.User.CurrentUser.email;
            json["data"] = JToken.FromObject(specData);
            json["userID"] = dataController.User.CurrentUser.id_web;
            json["projectName"] = dataController.Project.CurrentProject == null ? "" : dataController.Project.CurrentProject.name;
            DisplayLoadingAnimation();

            // Same body, timeout and message handling as the generator spec, posted to the ATS
            // endpoint.
            Observable.Timeout(ObservableWWW.Post(WebController.WEBAPIURL + "SpecGenerator/envoyerSpecATS", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(json)), WwwUtility.GetWwwHeaders()), TimeSpan.FromSeconds(45)).Subscribe(onSuccess =>
            {
                StopDisplayLoadingAnimation();
                DisplayInfoMessage(new InfoMessage(InfoMessageType.Info, this.FRM_ADDITIONAL_TOOLS_MAILED_DOCUMENT + " " + dataController.User.CurrentUser.email));
            },
                onError =>
                {

                    StopDisplayLoadingAnimation();
                    DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Class.Traductions.GetTraduction("FRM_AUTH_CREATE_NO_INTERNET")));
                });
        }
        /// <summary>
        /// Switchgear spec. It needs a web id like the other paths and combines the options of both
        /// switchgear steps.
        /// </summary>
        void CreateSwitchGearSpec()
        {
            if (dataController.User.CurrentUser.id_web == null)
            {
                DisplayInfoMessage(new InfoMessage(InfoMessageType.Warning, Class.Traductions.GetTraduction("FRM_AUTH_CREATE_NO_INTERNET")));
                return;
            }

            List<OPTION> selectedOptions = new List<OPTION>();
            selectedOptions.AddRange(this.SwitchGearDeviceSelection.selectedOptions);
            // The second step's options are added only if that view was ever created; the field is
            // read so that the property does not create it.
            if (this._SWGDeviceSelectionSecondSection != null)
            {
                selectedOptions.AddRange(this._SWGDeviceSelectionSecondSection.selectedOptions);
            }

            Dictionary<string, string> otheData = new Dictionary<string, string>();
            // The model designator from the first switchgear view is sent under "MODEL".
            otheData.Add("MODEL", SwitchGearDeviceSelection.LastModelDesignator);
            QuickSizeBO.QuickspecData.QSD_DonneesDeGeneration specData = new SpecGeneration().GetSWSpecData(dataController.CurrentLanguage.iso_two_letters, selectedOptions, otheData);

            Newtonsoft.Json.Linq.JObject json = new Newtonsoft.Json.Linq.JObject();
            json["email"] = dataController.User.CurrentUser.email;
            json["data"] = JToken.FromObject(specData);
            json["userID"] = dataController.User.CurrentUser.id_web;
            json["projectName"] = dataController.Project.CurrentProject == null ? "" : dataController.Project.CurrentProject.name;
            DisplayLoadingAnimation();

            // Same body, timeout and message handling as the other specs, posted to the switchgear
            // endpoint.
            Observable.Timeout(ObservableWWW.Post(WebController.WEBAPIURL + "SpecGenerator/envoyerSpecSwitchGear", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(json)), WwwUtility.GetWwwHeaders()), TimeSpan.FromSeconds(45)).Subscribe(onSuccess =>
            {
                StopDisplayLoadingAnimation();
                DisplayInfoMessage(new InfoMessage(InfoMessageType.Info, this.FRM_ADDITIONAL_TOOLS_MAILED_DOCUMENT + " " + dataController.User.CurrentUser.email));
            },
                onError =>
                {

                    StopDisplayLoadingAnimation();
                    DisplayInfoMessage(new InfoMessage(InfoMessageType.Error, Class.Traductions.GetTraduction("FRM_AUTH_CREATE_NO_INTERNET")));
                });
        }
    }
}
