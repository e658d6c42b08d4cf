using Assets.App.Class;
using Assets.App.Class.MVVM;
using Assets.App.Controllers.DataController.SubController;
using QuickSizeBO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace Assets.App.ViewModels.Project
{
    /// <summary>
    /// Backs the project form for both creating and editing. Lists are loaded first, then fields
    /// are filled from the user's default profiles (new project) or from the current project
    /// (edit). Altitude and temperature are shown in the current display unit but always saved in
    /// feet and Fahrenheit.
    /// </summary>
    public class ProjectsEditViewModel : BaseViewModel
    {

        /// <summary>
        /// Read-only captions. Each get looks the key up again through Traductions, so nothing is
        /// cached here and no change notification is raised for them.
        /// </summary>
        public string FRM_AUTH_CREATE_CANCEL
        {
            get
            {
                return Traductions.GetTraduction("FRM_AUTH_CREATE_CANCEL");
            }
        }
        public string FRM_PROJECTS_NEW_PROJECT_INFO
        {
            get
            {
                return Traductions.GetTraduction("FRM_PROJECTS_NEW_PROJECT_INFO");
            }
        }
        public string FRM_PROJECTS_NEW_PROJECT_NAME
        {
            get
            {
                return Traductions.GetTraduction("FRM_PROJECTS_NEW_PROJECT_NAME");
            }
        }
        public string FRM_PROJECTS_NEW_CUSTOMER_NAME
        {
            get
            {
                return Traductions.GetTraduction("FRM_PROJECTS_NEW_CUSTOMER_NAME");
            }
        }
        public string FRM_PROJECTS_NEW_CUSTOMER_CONTACT
        {
            get
            {
                return Traductions.GetTraduction("FRM_PROJECTS_NEW_CUSTOMER_CONTACT");
            }
        }
        public string FRM_PROJECTS_NEW_USER_NAME
        {
            get
            {
                return Traductions.GetTraduction("FRM_PROJECTS_NEW_USER_NAME");
            }
        }
        public string FRM_PROJECTS_NEW_START_DATE
        {
            get
            {
                return Traductions.GetTraduction("FRM_PROJECTS_NEW_START_DATE");
            }
        }
        public string FRM_PROJECTS_NEW_LAST_UPDATE
        {
            get
            {
                return Traductions.GetTraduction("FRM_PROJECTS_NEW_LAST_UPDATE");
            }
        }
        public string FRM_PROJECTS_NEW_NEW_PROJECT
        {
            get
            {
                return Traductions.GetTraduction("FRM_PROJECTS_NEW_NEW_PROJECT");
            }
        }
        public string FRM_PROJECTS_NEW_COMMENT_DESCRIPTION
        {
            get
            {
                return Traductions.GetTraduction("FRM_PROJECTS_NEW_COMMENT_DESCRIPTION");
            }
        }

        public string FRM_USERDEFAULT_ELECTRICAL
        {
            get
            {
                return Traductions.GetTraduction("FRM_USERDEFAULT_ELECTRICAL");
            }
        }
        public string FRM_USERDEFAULT_ELC_VOLTAGE
        {
            get
            {
                return Traductions.GetTraduction("FRM_USERDEFAULT_ELC_VOLTAGE");
            }
        }
        public string FRM_USERDEFAULT_ELC_PHASE
        {
            get
            {
                return Traductions.GetTraduction("FRM_USERDEFAULT_ELC_PHASE");
            }
        }
        public string FRM_USERDEFAULT_ELC_FREQUENCY
        {
            get
            {
                return Traductions.GetTraduction("FRM_USERDEFAULT_ELC_FREQUENCY");
            }
        }
        public string FRM_USERDEFAULT_ELC_ALT_TEMP_RISE
        {
            get
            {
                return Traductions.GetTraduction("FRM_USERDEFAULT_ELC_ALT_TEMP_RISE");
            }
        }
        public string FRM_USERDEFAULT_ELC_QTE_GENS
        {
            get
            {
                return Traductions.GetTraduction("FRM_USERDEFAULT_ELC_QTE_GENS");
            }
        }

        public string FRM_USERDEFAULT_ENGINE
        {
            get
            {
                return Traductions.GetTraduction("FRM_USERDEFAULT_ENGINE");
            }
        }
        public string FRM_USERDEFAULT_ENG_FUEL_TYPE
        {
            get
            {
                return Traductions.GetTraduction("FRM_USERDEFAULT_ENG_FUEL_TYPE");
            }
        }
        public string FRM_USERDEFAULT_ENG_EMISSION_LEVEL
        {
            get
            {
                return Traductions.GetTraduction("FRM_USERDEFAULT_ENG_EMISSION_LEVEL");
            }
        }
        public string FRM_USERDEFAULT_ENG_MAX_LOAD
        {
            get
            {
                return Traductions.GetTraduction("FRM_USERDEFAULT_ENG_MAX_LOAD");
            }
        }
        public string FRM_USERDEFAULT_ENG_MIN_LOAD
        {
            get
            {
                return Traductions.GetTraduction("FRM_USERDEFAULT_ENG_MIN_LOAD");
            }
        }

        public string FRM_USERDEFAULT_SITE
        {
            get
            {
                return Traductions.GetTraduction("FRM_USERDEFAULT_SITE");
            }
        }
        public string FRM_USERDEFAULT_SITE_COUNTRY
        {
            get
            {
                return Traductions.GetTraduction("FRM_USERDEFAULT_SITE_COUNTRY");
            }
        }
        public string FRM_USERDEFAULT_SITE_APPLICATION
        {
            get
            {
                return Traductions.GetTraduction("FRM_USERDEFAULT_SITE_APPLICATION");
            }
        }
        public string FRM_USERDEFAULT_SITE_UNIT_CATEGORY
        {
            get
            {
                return Traductions.GetTraduction("FRM_USERDEFAULT_SITE_UNIT_CATEGORY");
            }
        }

        public string FRM_USERDEFAULT_REQUIREMENTS
        {
            get
            {
                return Traductions.GetTraduction("FRM_USERDEFAULT_REQUIREMENTS");
            }
        }
        public string FRM_USERDEFAULT_REQ_ISO8528
        {
            get
            {
                return Traductions.GetTraduction("FRM_USERDEFAULT_REQ_ISO8528");
            }
        }
        public string FRM_USERDEFAULT_REQ_VOLTAGE_DIP
        {
            get
            {
                return Traductions.GetTraduction("FRM_USERDEFAULT_REQ_VOLTAGE_DIP");
            }
        }
        public string FRM_USERDEFAULT_REQ_FREQUENCY_DIP
        {
            get
            {
                return Traductions.GetTraduction("FRM_USERDEFAULT_REQ_FREQUENCY_DIP");
            }
        }
        public string FRM_USERDEFAULT_REQ_HARMONIC_DISTORSION
        {
            get
            {
                return Traductions.GetTraduction("FRM_USERDEFAULT_REQ_HARMONIC_DISTORSION");
            }
        }
        public string FRM_USERDEFAULT_REQ_SEISMIC
        {
            get
            {
                return Traductions.GetTraduction("FRM_USERDEFAULT_REQ_SEISMIC");
            }
        }
        public string FRM_USERDEFAULT_REQ_UL_2200
        {
            get
            {
                return Traductions.GetTraduction("FRM_USERDEFAULT_REQ_UL_2200");
            }
        }
        public string FRM_USERDEFAULT_REQ_CSA
        {
            get
            {
                return Traductions.GetTraduction("FRM_USERDEFAULT_REQ_CSA");
            }
        }

        public string FRM_PROJECTS_SAVE
        {
            get
            {
                return Traductions.GetTraduction("FRM_PROJECTS_SAVE");
            }
        }
        public string PROJECT_INVALID_FILENAME
        {
            get
            {
                return Traductions.GetTraduction("PROJECT_INVALID_FILENAME");
            }
        }
        public string PROJECT_DUPLICATE_NAME
        {
            get
            {
                return Traductions.GetTraduction("PROJECT_DUPLICATE_NAME");
            }
        }

        /// <summary>
        /// Unlike the fixed captions, this one carries a unit suffix, so it is stored and notified.
        /// The constructor and ChangeUnit rebuild it as the translated text followed by the unit
        /// label in parentheses.
        /// </summary>
        private string altitudeLabel;
        public string FRM_USERDEFAULT_SITE_ALTITUDE
        {
            get { return altitudeLabel; }
            set
            {
                if (altitudeLabel != value)
                {
                    altitudeLabel = value;
                    OnPropertyChanged("FRM_USERDEFAULT_SITE_ALTITUDE");
                }
            }
        }

        /// <summary>
        /// Same pattern as the altitude caption. Its text comes from the
        /// FRM_USERDEFAULT_SITE_MAX_AMBIANT_TEMP key, not from a key matching this property's name.
        /// </summary>
        private string temperatureLabel;
        public string FRM_USERDEFAULT_SITE_TEMPERATURE
        {
            get { return temperatureLabel; }
            set
            {
                if (temperatureLabel != value)
                {
                    temperatureLabel = value;
                    OnPropertyChanged("FRM_USERDEFAULT_SITE_TEMPERATURE");
                }
            }
        }


        #region Properties
        private string name;
        /// <summary>
        /// The setters below raise OnPropertyChanged only when the value differs. For model types
        /// the != check is by reference unless the type overloads it.
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        private string customerName;
        public string CustomerName
        {
            get { return customerName; }
            set
            {
                if (customerName != value)
                {
                    customerName = value;
                    OnPropertyChanged("CustomerName");
                }
            }
        }

        private string customerContact;
        public string CustomerContact
        {
            get { return customerContact; }
            set
            {
                if (customerContact != value)
                {
                    customerContact = value;
                    OnPropertyChanged("CustomerContact");
                }
            }
        }

        private string userName;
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

        private string startDate;
        /// <summary>
        /// Dates are kept as strings formatted with the current culture. SaveProject parses them
        /// back with Convert.ToDateTime, which also uses the current culture.
        /// </summary>
        public string StartDate
        {
            get { return startDate; }
            set
            {
                if (startDate != value)
                {
                    startDate = value;
                    OnPropertyChanged("StartDate");
                }
            }
        }

        private string lastUpdate;
        public string LastUpdate
        {
            get { return lastUpdate; }
            set
            {
                if (lastUpdate != value)
                {
                    lastUpdate = value;
                    OnPropertyChanged("LastUpdate");
                }
            }
        }

        private string description;
        public string Description
        {
            get { return description; }
            set
            {
                if (description != value)
                {
                    description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        private VoltageModel voltage;
        public VoltageModel Voltage
        {
            get { return voltage; }
            set
            {
                if (voltage != value)
                {
                    voltage = value;
                    OnPropertyChanged("Voltage");
                }
            }
        }

        private int phase;
        public int Phase
        {
            get { return phase; }
            set
            {
                if (phase != value)
                {
                    phase = value;
                    OnPropertyChanged("Phase");
                }
            }
        }

        private FrequencyModel frequency;
        public FrequencyModel Frequency
        {
            get { return frequency; }
            set
            {
                if (frequency != value)
                {
                    frequency = value;
                    OnPropertyChanged("Frequency");
                }
            }
        }

        private AltTempRiseDutyModel altTempRiseDuty;
        public AltTempRiseDutyModel AltTempRiseDuty
        {
            get { return altTempRiseDuty; }
            set
            {
                if (altTempRiseDuty != value)
                {
                    altTempRiseDuty = value;
                    OnPropertyChanged("AltTempRiseDuty");
                }
            }
        }

        private int qteGens;
        public int QteGens
        {
            get { return qteGens; }
            set
            {
                if (qteGens != value)
                {
                    qteGens = value;
                    OnPropertyChanged("QteGens");
                }
            }
        }

        private FuelTypeModel fuelType;
        public FuelTypeModel FuelType
        {
            get { return fuelType; }
            set
            {
                if (fuelType != value)
                {
                    fuelType = value;
                    OnPropertyChanged("FuelType");
                }
            }
        }

        private GensetApplicationModel gensetApplication;
        public GensetApplicationModel GensetApplication
        {
            get { return gensetApplication; }
            set
            {
                if (gensetApplication != value)
                {
                    gensetApplication = value;
                    OnPropertyChanged("GensetApplication");
                }
            }
        }

        private double maxLoad;
        public double MaxLoad
        {
            get { return maxLoad; }
            set
            {
                // SetRange runs before the change check with bounds 0.5 and 1, so both the
                // comparison and the stored value use whatever SetRange leaves in value. With
                // MinLoad's 0 to 0.5, the two ranges meet only at 0.5.
                SetRange(ref value, 0.5f, 1f);
                if (maxLoad != value)
                {
                    maxLoad = value;
                    OnPropertyChanged("MaxLoad");
                }
            }
        }

        private double minLoad;
        public double MinLoad
        {
            get { return minLoad; }
            set
            {
                // Bounds 0 to 0.5, applied before the change check as for MaxLoad.
                SetRange(ref value, 0f, 0.5f);
                if (minLoad != value)
                {
                    minLoad = value;
                    OnPropertyChanged("MinLoad");
                }
            }
        }

        private CountryModel country;
        public CountryModel Country
        {
            get { return country; }
            set
            {
                if (country != value)
                {
                    country = value;
                    OnPropertyChanged("Country");
                }
            }
        }

        private ApplicationModel application;
        public ApplicationModel Application
        {
            get { return application; }
            set
            {
                if (application != value)
                {
                    application = value;
                    OnPropertyChanged("Application");
                }
            }
        }

        private UnitCategoryModel unitCategory;
        public UnitCategoryModel UnitCategory
        {
            get { return unitCategory; }
            set
            {
                if (unitCategory != value)
                {
                    unitCategory = value;
                    OnPropertyChanged("UnitCategory");
                }
            }
        }

        private double altitude;
        public double Altitude
        {
            get { return altitude; }
            set
            {
                // Bounds 0 to 10000 apply to the number as assigned, in whatever unit it is in at
                // that moment. During loading that is the stored value, before the constructor
                // converts it for a metric display.
                SetRange(ref value, 0f, 10000f);
                if (altitude != value)
                {
                    altitude = value;
                    OnPropertyChanged("Altitude");
                }
            }
        }

        private double temperature;
        public double Temperature
        {
            get { return temperature; }
            set
            {
                // Bounds -150 to 200, applied like Altitude's: to the number as assigned, before
                // any unit conversion done afterwards.
                SetRange(ref value, -150f, 200f);
                if (temperature != value)
                {
                    temperature = value;
                    OnPropertyChanged("Temperature");
                }
            }
        }

        private Iso8528Model iso8528;
        public Iso8528Model Iso8528
        {
            get { return iso8528; }
            set
            {
                if (iso8528 != value)
                {
                    iso8528 = value;
                    OnPropertyChanged("Iso8528");
                    // The entry with id 0 is the user-defined one. It leaves VoltageDip and
                    // FrequencyDip untouched, while any other entry copies its preset dips over
                    // them. The new value must not be null, because its id is read here.
                    if (iso8528.id == 0)
                    {
                        IsoUserDefined = true;
                    }
                    else
                    {
                        IsoUserDefined = false;
                        FrequencyDip = iso8528.frequency_dip;
                        VoltageDip = iso8528.voltage_dip;
                    }
                }
            }
        }

        private double voltageDip;
        public double VoltageDip
        {
            get { return voltageDip; }
            set
            {
                // Bounds 0 to 1, applied both to typed input and to the values copied in from an
                // ISO 8528 preset.
                SetRange(ref value, 0f, 1f);
                if (voltageDip != value)
                {
                    voltageDip = value;
                    OnPropertyChanged("VoltageDip");
                }
            }
        }

        private double frequencyDip;
        public double FrequencyDip
        {
            get { return frequencyDip; }
            set
            {
                // Same 0 to 1 bounds as VoltageDip.
                SetRange(ref value, 0f, 1f);
                if (frequencyDip != value)
                {
                    frequencyDip = value;
                    OnPropertyChanged("FrequencyDip");
                }
            }
        }

        private GenericTranslatableString harmonicDistortion;
        public GenericTranslatableString HarmonicDistortion
        {
            get { return harmonicDistortion; }
            set
            {
                if (harmonicDistortion != value)
                {
                    harmonicDistortion = value;
                    OnPropertyChanged("HarmonicDistortion");
                    if (harmonicDistortion != null)
                    {
                        // Choosing REQUIRED resets the value to 0.2, the top of
                        // HarmonicDistortionValue's range. Any other key clears it to null. A null
                        // selection raises the change but leaves both the flag and the value as
                        // they were.
                        if (harmonicDistortion.Key == "REQUIRED")
                        {
                            HarmonicDistortionRequired = true;
                            HarmonicDistortionValue = 0.2;
                        }
                        else
                        {
                            HarmonicDistortionRequired = false;
                            HarmonicDistortionValue = null;
                        }
                    }
                }
            }
        }

        private double? harmonicDistortionValue;
        public double? HarmonicDistortionValue
        {
            get { return harmonicDistortionValue; }
            set
            {
                // Bounds 0.05 to 0.2. Null is handed to SetRange as is; a null value is what
                // records "not required" when saved.
                SetRange(ref value, 0.05, 0.2);
                if (harmonicDistortionValue != value)
                {
                    harmonicDistortionValue = value;
                    OnPropertyChanged("HarmonicDistortionValue");
                }
            }
        }

        private GenericTranslatableString seismic;
        public GenericTranslatableString Seismic
        {
            get { return seismic; }
            set
            {
                if (seismic != value)
                {
                    seismic = value;
                    OnPropertyChanged("Seismic");
                }
            }
        }

        private GenericTranslatableString ul2200;
        public GenericTranslatableString UL2200
        {
            get { return ul2200; }
            set
            {
                if (ul2200 != value)
                {
                    ul2200 = value;
                    OnPropertyChanged("UL2200");
                }
            }
        }

        private GenericTranslatableString csa;
        public GenericTranslatableString CSA
        {
            get { return csa; }
            set
            {
                if (csa != value)
                {
                    csa = value;
                    OnPropertyChanged("CSA");
                }
            }
        }

        #endregion

        #region Lists
        private List<VoltageModel> voltages;
        public List<VoltageModel> Voltages
        {
            get { return voltages; }
            set
            {
                if (voltages != value)
                {
                    voltages = value;
                    OnPropertyChanged("Voltages");
                }
            }
        }

        private List<int> phases;
        public List<int> Phases
        {
            get { return phases; }
            set
            {
                if (phases != value)
                {
                    phases = value;
                    OnPropertyChanged("Phases");
                }
            }
        }

        private List<FrequencyModel> frequencies;
        public List<FrequencyModel> Frequencies
        {
            get { return frequencies; }
            set
            {
                if (frequencies != value)
                {
                    frequencies = value;
                    OnPropertyChanged("Frequencies");
                }
            }
        }

        private List<AltTempRiseDutyModel> altTempRiseDuties;
        public List<AltTempRiseDutyModel> AltTempRiseDuties
        {
            get { return altTempRiseDuties; }
            set
            {
                if (altTempRiseDuties != value)
                {
                    altTempRiseDuties = value;
                    OnPropertyChanged("AltTempRiseDuties");
                }
            }
        }

        private List<int> qtes;
        public List<int> Qtes
        {
            get { return qtes; }
            set
            {
                if (qtes != value)
                {
                    qtes = value;
                    OnPropertyChanged("Qtes");
                }
            }
        }

        private List<FuelTypeModel> fuelTypes;
        public List<FuelTypeModel> FuelTypes
        {
            get { return fuelTypes; }
            set
            {
                if (fuelTypes != value)
                {
                    fuelTypes = value;
                    OnPropertyChanged("FuelTypes");
                }
            }
        }

        private List<GensetApplicationModel> gensetApplications;
        public List<GensetApplicationModel> GensetApplications
        {
            get { return gensetApplications; }
            set
            {
                if (gensetApplications != value)
                {
                    gensetApplications = value;
                    OnPropertyChanged("GensetApplications");
                }
            }
        }

        private List<CountryModel> countries;
        public List<CountryModel> Countries
        {
            get { return countries; }
            set
            {
                if (countries != value)
                {
                    countries = value;
                    OnPropertyChanged("Countries");
                }
            }
        }

        private List<ApplicationModel> applications;
        public List<ApplicationModel> Applications
        {
            get { return applications; }
            set
            {
                if (applications != value)
                {
                    applications = value;
                    OnPropertyChanged("Applications");
                }
            }
        }

        private List<Iso8528Model> isos8528;
        public List<Iso8528Model> Isos8528
        {
            get { return isos8528; }
            set
            {
                if (isos8528 != value)
                {
                    isos8528 = value;
                    OnPropertyChanged("Isos8528");
                }
            }
        }

        private List<UnitCategoryModel> unitCategories;
        public List<UnitCategoryModel> UnitCategories
        {
            get { return unitCategories; }
            set
            {
                if (unitCategories != value)
                {
                    unitCategories = value;
                    OnPropertyChanged("UnitCategories");
                }
            }
        }

        private List<GenericTranslatableString> requiredOrNot;
        public List<GenericTranslatableString> RequiredOrNot
        {
            get { return requiredOrNot; }
            set
            {
                if (requiredOrNot != value)
                {
                    requiredOrNot = value;
                    OnPropertyChanged("RequiredOrNot");
                }
            }
        }
        #endregion

        private bool isoUserDefined;
        /// <summary>
        /// Set by the Iso8528 setter: true when the selected entry has id 0, meaning the dips are
        /// typed in rather than taken from a preset.
        /// </summary>
        public bool IsoUserDefined
        {
            get { return isoUserDefined; }
            set
            {
                if (isoUserDefined != value)
                {
                    isoUserDefined = value;
                    OnPropertyChanged("IsoUserDefined");
                }
            }
        }

        private bool harmonicDistortionRequired;
        /// <summary>
        /// Set by the HarmonicDistortion setter: true when the REQUIRED entry is selected.
        /// </summary>
        public bool HarmonicDistortionRequired
        {
            get { return harmonicDistortionRequired; }
            set
            {
                if (harmonicDistortionRequired != value)
                {
                    harmonicDistortionRequired = value;
                    OnPropertyChanged("HarmonicDistortionRequired");
                }
            }
        }

        #region Commands
        /// <summary>
        /// Sauvegarder le projet courrant
        /// </summary>
        public DelegateCommand SaveProjectCommand { get; protected set; }

        /// <summary>
        /// Retourne sur la vue précédente sans enregistrer la modification (Annuler)
        /// </summary>
        public DelegateCommand CancelCommand { get; protected set; }
        #endregion

        /// <summary>
        /// True when editing the current project, false when creating one. SaveProject branches on
        /// it.
        /// </summary>
        private bool Edition;

        public ProjectsEditViewModel(bool edition)
        {
            Edition = edition;

            SaveProjectCommand = new DelegateCommand(SaveProject);
            CancelCommand = new DelegateCommand(Cancel);
            // ChangeUnit converts the displayed altitude and temperature each time this event
            // fires.
            appEventController.UpdateUnitCategoryEvent += this.ChangeUnit;

            // Load lists
            Voltages = dataController.Load.Voltages;
            Phases = dataController.Load.Phases;
            Frequencies = dataController.Load.Frequencies;
            AltTempRiseDuties = dataController.Load.AltTempRiseDuties;
            Qtes = dataController.Load.Qtes;
            FuelTypes = dataController.Load.FuelTypes;
            GensetApplications = dataController.Load.GensetApplications;
            Countries = dataController.Countries;
            Applications = dataController.Load.Applications;
            UnitCategories = dataController.UnitCategories;
            Isos8528 = dataController.Load.Isos8528;
            RequiredOrNot = dataController.Load.RequiredOrNot;

            // The lists must be filled before this point. Both loaders pick each selection by id
            // out of them, and a lookup that finds nothing yields null, or 0 for the int lists.
            if (edition)
            {
                GetCurrentProject();
            }
            else
            {
                NewProject();
            }

            // Captions here use dataController.CurrentUnit. ChangeUnit uses the synced
            // UnitCategory instead.
            FRM_USERDEFAULT_SITE_ALTITUDE = Traductions.GetTraduction("FRM_USERDEFAULT_SITE_ALTITUDE") + " (" + new UnitModel().GetLenghtLibelle(dataController.CurrentUnit) + ")";
            FRM_USERDEFAULT_SITE_TEMPERATURE = Traductions.GetTraduction("FRM_USERDEFAULT_SITE_MAX_AMBIANT_TEMP") + " (" + new UnitModel().GetTempLibelle(dataController.CurrentUnit) + ")";

            // Loaded altitude and temperature are treated as feet and Fahrenheit, the units
            // SaveProject writes, so they are converted only for a metric display. This must run
            // after loading. The setters' bounds were already applied to the unconverted numbers,
            // and apply again to the converted ones.
            if (dataController.CurrentUnit.id == UnitCategoryModel.METRIC_ID)
            {
                this.Altitude = new UnitConverter().GetLenghtMeter(this.Altitude);
                this.Temperature = new UnitConverter().GetTempCelcius(this.Temperature);
            }
        }

        /// <summary>
        /// Handles UpdateUnitCategoryEvent. It converts the current values toward the new unit
        /// without checking which unit they are in now, so it relies on each event marking a switch
        /// between metric and the other category.
        /// </summary>
        private void ChangeUnit(object sender, EventArgs e)
        {
            // Update Unit
            this.UnitCategory = UnitCategories.FirstOrDefault(x => x.id == dataController.CurrentUnit.id);

            // Update altitude and temperature units
            FRM_USERDEFAULT_SITE_ALTITUDE = Traductions.GetTraduction("FRM_USERDEFAULT_SITE_ALTITUDE") + " (" + new UnitModel().GetLenghtLibelle(unitCategory) + ")";
            // The captions read the unitCategory field, so the UnitCategory assignment above must
            // come first.
            FRM_USERDEFAULT_SITE_TEMPERATURE = Traductions.GetTraduction("FRM_USERDEFAULT_SITE_MAX_AMBIANT_TEMP") + " (" + new UnitModel().GetTempLibelle(unitCategory) + ")";

            // Update altitude and temperature Values

            if (dataController.CurrentUnit.id == UnitCategoryModel.METRIC_ID)
            {
                // Each converted value passes through its setter again, so the bounds are applied
                // in the new unit.
                this.Altitude = new UnitConverter().GetLenghtMeter(this.Altitude);
                this.Temperature = new UnitConverter().GetTempCelcius(this.Temperature);
            }
            else
            {
                this.Altitude = new UnitConverter().GetLenghtFeet(this.Altitude);
                this.Temperature = new UnitConverter().GetTempFahrenheit(this.Temperature);
            }
        }


        /// <summary>
        /// Fills the form from the current user's default profiles. Name, CustomerName,
        /// CustomerContact and Description are left unset.
        /// </summary>
        private void NewProject()
        {
            #region Infos
            UserName = dataController.User.CurrentUser.first_name + " " + dataController.User.CurrentUser.last_name;
            // Start date and last update both begin as now, formatted with the current culture.
            StartDate = DateTime.Now.ToString();
            LastUpdate = DateTime.Now.ToString();
            #endregion

            #region Electrical profile
            Voltage = Voltages.FirstOrDefault(x => x.id == dataController.User.CurrentUser.profile_electrical.voltage.id);
            // On a List<int>, FirstOrDefault returns 0 when the profile value is not offered, so
            // Phase and QteGens fall back to 0 rather than null.
            Phase = Phases.FirstOrDefault(x => x == dataController.User.CurrentUser.profile_electrical.phase);
            Frequency = Frequencies.FirstOrDefault(x => x.id == dataController.User.CurrentUser.profile_electrical.frequency.id);
            AltTempRiseDuty = AltTempRiseDuties.FirstOrDefault(x => x.id == dataController.User.CurrentUser.profile_electrical.alt_temp_rise_duty.id);
            QteGens = Qtes.FirstOrDefault(x => x == dataController.User.CurrentUser.profile_electrical.qte_gens);
            #endregion

            #region Engine profile
            FuelType = FuelTypes.FirstOrDefault(x => x.id == dataController.User.CurrentUser.profile_engine.fuel_type.id);
            GensetApplication = GensetApplications.FirstOrDefault(x => x.id == dataController.User.CurrentUser.profile_engine.genset_application.id);
            MaxLoad = dataController.User.CurrentUser.profile_engine.max_load;
            MinLoad = dataController.User.CurrentUser.profile_engine.min_load;
            #endregion

            #region Site profile
            Country = Countries.FirstOrDefault(x => x.id == dataController.User.CurrentUser.profile_site.country.id);
            Application = Applications.FirstOrDefault(x => x.id == dataController.User.CurrentUser.profile_site.application.id);
            // This is the profile's stored selection. The altitude and temperature conversions
            // follow dataController.CurrentUnit instead, and ChangeUnit later syncs this property
            // to it.
            UnitCategory = UnitCategories.FirstOrDefault(x => x.id == dataController.User.CurrentUser.profile_site.unit_category.id);
            Altitude = dataController.User.CurrentUser.profile_site.altitude;
            Temperature = dataController.User.CurrentUser.profile_site.max_ambiant_temp;
            #endregion

            #region Requirements profile
            // A missing ISO 8528 requirement selects the id 0 entry, which the Iso8528 setter
            // treats as user-defined.
            if (dataController.User.CurrentUser.profile_requirements.iso_8528 != null)
            {
                Iso8528 = Isos8528.FirstOrDefault(x => x.id == dataController.User.CurrentUser.profile_requirements.iso_8528.id);
            }
            else
            {
                Iso8528 = Isos8528.FirstOrDefault(x => x.id == 0);
            }

            // Must stay after the Iso8528 assignment. Selecting a preset overwrites both dips, and
            // these lines then restore the profile's own values.
            VoltageDip = dataController.User.CurrentUser.profile_requirements.voltage_dip;
            FrequencyDip = dataController.User.CurrentUser.profile_requirements.frequency_dip;
            // A null stored value means not required. The selection is set before the value
            // because choosing REQUIRED resets the value to 0.2; the stored number then replaces
            // it.
            if (dataController.User.CurrentUser.profile_requirements.harmonic_distorsion != null)
            {
                HarmonicDistortion = RequiredOrNot.FirstOrDefault(x => x.Key == "REQUIRED");
                HarmonicDistortionValue = dataController.User.CurrentUser.profile_requirements.harmonic_distorsion;
            }
            else
            {
                HarmonicDistortion = RequiredOrNot.FirstOrDefault(x => x.Key == "NOT_REQUIRED");
                HarmonicDistortionValue = null;
            }
            // Booleans map to the REQUIRED and NOT_REQUIRED entries of RequiredOrNot. SaveProject
            // maps them back by comparing the key to REQUIRED.
            Seismic = dataController.User.CurrentUser.profile_requirements.seismic ? RequiredOrNot.FirstOrDefault(x => x.Key == "REQUIRED") : RequiredOrNot.FirstOrDefault(x => x.Key == "NOT_REQUIRED");
            UL2200 = dataController.User.CurrentUser.profile_requirements.ul_2200 ? RequiredOrNot.FirstOrDefault(x => x.Key == "REQUIRED") : RequiredOrNot.FirstOrDefault(x => x.Key == "NOT_REQUIRED");
            CSA = dataController.User.CurrentUser.profile_requirements.csa ? RequiredOrNot.FirstOrDefault(x => x.Key == "REQUIRED") : RequiredOrNot.FirstOrDefault(x => x.Key == "NOT_REQUIRED");
            #endregion
        }

        /// <summary>
        /// Same mapping as NewProject, but reads dataController.Project.CurrentProject, including
        /// its name, customer fields, description and saved dates.
        /// </summary>
        private void GetCurrentProject()
        {
            #region Infos
            Name = dataController.Project.CurrentProject.name;
            CustomerName = dataController.Project.CurrentProject.customer_name;
            CustomerContact = dataController.Project.CurrentProject.customer_contact;
            Description = dataController.Project.CurrentProject.description;
            UserName = dataController.Project.CurrentProject.user_name;
            // Dates become strings with the current culture here and are parsed back by
            // SaveProject.
            StartDate = dataController.Project.CurrentProject.start_date.ToString();
            LastUpdate = dataController.Project.CurrentProject.last_update.ToString();
            #endregion

            #region Electrical profile
            Voltage = Voltages.FirstOrDefault(x => x.id == dataController.Project.CurrentProject.profile_electrical.voltage.id);
            Phase = Phases.FirstOrDefault(x => x == dataController.Project.CurrentProject.profile_electrical.phase);
            Frequency = Frequencies.FirstOrDefault(x => x.id == dataController.Project.CurrentProject.profile_electrical.frequency.id);
            AltTempRiseDuty = AltTempRiseDuties.FirstOrDefault(x => x.id == dataController.Project.CurrentProject.profile_electrical.alt_temp_rise_duty.id);
            QteGens = Qtes.FirstOrDefault(x => x == dataController.Project.CurrentProject.profile_electrical.qte_gens);
            #endregion

            #region Engine profile
            FuelType = FuelTypes.FirstOrDefault(x => x.id == dataController.Project.CurrentProject.profile_engine.fuel_type.id);
            GensetApplication = GensetApplications.FirstOrDefault(x => x.id == dataController.Project.CurrentProject.profile_engine.genset_application.id);
            MaxLoad = dataController.Project.CurrentProject.profile_engine.max_load;
            MinLoad = dataController.Project.CurrentProject.profile_engine.min_load;
            #endregion

            #region Site profile
            Country = Countries.FirstOrDefault(x => x.id == dataController.Project.CurrentProject.profile_site.country.id);
            Application = Applications.FirstOrDefault(x => x.id == dataController.Project.CurrentProject.profile_site.application.id);
            UnitCategory = UnitCategories.FirstOrDefault(x => x.id == dataController.Project.CurrentProject.profile_site.unit_category.id);
            Altitude = dataController.Project.CurrentProject.profile_site.altitude;
            Temperature = dataController.Project.CurrentProject.profile_site.max_ambiant_temp;
            #endregion

            #region Requirements profile
            // As in NewProject: no stored requirement selects the user-defined id 0 entry. The
            // dips below must still be assigned after this.
            if (dataController.Project.CurrentProject.profile_requirements.iso_8528 != null)
            {
                Iso8528 = Isos8528.FirstOrDefault(x => x.id == dataController.Project.CurrentProject.profile_requirements.iso_8528.id);
            }
            else
            {
                Iso8528 = Isos8528.FirstOrDefault(x => x.id == 0 );
            }

            VoltageDip = dataController.Project.CurrentProject.profile_requirements.voltage_dip;
            FrequencyDip = dataController.Project.CurrentProject.profile_requirements.frequency_dip;
            // Selection first, then the stored value, for the same reason as in NewProject:
            // REQUIRED would otherwise leave the 0.2 default in place.
            if (dataController.Project.CurrentProject.profile_requirements.harmonic_distorsion != null)
            {
                HarmonicDistortion = RequiredOrNot.FirstOrDefault(x => x.Key == "REQUIRED");
                HarmonicDistortionValue = dataController.Project.CurrentProject.profile_requirements.harmonic_distorsion;
            }
            else
            {
                HarmonicDistortion = RequiredOrNot.FirstOrDefault(x => x.Key == "NOT_REQUIRED");
                HarmonicDistortionValue = null;
            }
            Seismic = dataController.Project.CurrentProject.profile_requirements.seismic ? RequiredOrNot.FirstOrDefault(x => x.Key == "REQUIRED") : RequiredOrNot.FirstOrDefault(x => x.Key == "NOT_REQUIRED");
            UL2200 = dataController.Project.CurrentProject.profile_requirements.ul_2200 ? RequiredOrNot.FirstOrDefault(x => x.Key == "REQUIRED") : RequiredOrNot.FirstOrDefault(x => x.Key == "NOT_REQUIRED");
            CSA = dataController.Project.CurrentProject.profile_requirements.csa ? RequiredOrNot.FirstOrDefault(x => x.Key == "REQUIRED") : RequiredOrNot.FirstOrDefault(x => x.Key == "NOT_REQUIRED");
            #endregion

        }

        /// <summary>
        /// Validates the name, builds a fresh ProjectModel from the form, then either overwrites
        /// the current project (edition) or creates a new one. A warning is shown and nothing is
        /// written when the name is empty, holds a character from Path.GetInvalidFileNameChars, or
        /// matches another existing project.
        /// </summary>
        private void SaveProject(object parameter)
        {
            if (string.IsNullOrEmpty(Name))
            {
                rendererController.DisplayInfoMessage(new InfoMessage(InfoMessageType.Warning, Traductions.GetTraduction("FRM_PROJECT_NEW_NO_NAME")));
                return;
            }
            else if (Name.Any(x => Path.GetInvalidFileNameChars().Contains(x))) // Check file name for invalid entries
            {
                rendererController.DisplayInfoMessage(new InfoMessage(InfoMessageType.Warning, PROJECT_INVALID_FILENAME));
                return;
            }
            else
            {
                // Build project
                ProjectModel project = new ProjectModel();

                #region Infos
                // Last update is stamped here, before the duplicate-name checks below, so the form
                // shows the new time even when the save is then refused.
                this.LastUpdate = DateTime.Now.ToString();
                project.name = Name;
                project.customer_name = CustomerName;
                project.customer_contact = customerContact;
                project.user_name = UserName;
                // Convert.ToDateTime parses with the current culture. That matches what
                // DateTime.ToString produced as long as the culture has not changed, and any
                // sub-second part was already lost in the string.
                project.start_date = Convert.ToDateTime(StartDate);
                project.last_update = Convert.ToDateTime(LastUpdate);
                project.description = Description;
                #endregion

                #region Electrical profile
                project.profile_electrical.voltage = Voltage;
                project.profile_electrical.phase = Phase;
                project.profile_electrical.frequency = Frequency;
                project.profile_electrical.alt_temp_rise_duty = AltTempRiseDuty;
                project.profile_electrical.qte_gens = QteGens;
                #endregion

                #region Engine profile
                project.profile_engine.fuel_type = FuelType;
                project.profile_engine.genset_application = GensetApplication;
                project.profile_engine.max_load = MaxLoad;
                project.profile_engine.min_load = MinLoad;
                #endregion

                #region Site profile
                project.profile_site.country = Country;
                project.profile_site.application = Application;
                project.profile_site.unit_category = UnitCategory;
                // Altitude and temperature are always written in feet and Fahrenheit: converted
                // when the display is metric, copied as they are otherwise.
                project.profile_site.altitude = dataController.CurrentUnit.id == UnitCategoryModel.METRIC_ID ? new UnitConverter().GetLenghtFeet(Altitude) : Altitude;
                project.profile_site.max_ambiant_temp = dataController.CurrentUnit.id == UnitCategoryModel.METRIC_ID ? new UnitConverter().GetTempFahrenheit(Temperature) : Temperature;
                #endregion

                #region Requirements profile
                project.profile_requirements.iso_8528 = Iso8528;
                project.profile_requirements.voltage_dip = VoltageDip;
                project.profile_requirements.frequency_dip = FrequencyDip;
                // A null value records harmonic distortion as not required. The loaders read null
                // back as NOT_REQUIRED.
                project.profile_requirements.harmonic_distorsion = HarmonicDistortionValue;
                // Seismic, UL2200 and CSA must hold a selection here, since their Key is read.
                project.profile_requirements.seismic = Seismic.Key == "REQUIRED";
                project.profile_requirements.ul_2200 = UL2200.Key == "REQUIRED";
                project.profile_requirements.csa = CSA.Key == "REQUIRED";
                #endregion

                if (Edition) // Edition : Save current project
                {
                    // The old name and path are read while CurrentProject still holds the unedited
                    // project. oldName would already be the new name after the assignment below.
                    string oldName = dataController.Project.CurrentProject.name, oldPath = dataController.Project.GetProjectPath();
                    // Saving under the unchanged name is an overwrite, so only a rename is checked
                    // against existing projects.
                    if (Name != oldName && dataController.Project.ProjectExist(Name)) // Renamed : test if project already exist
                    {
                        rendererController.DisplayInfoMessage(new InfoMessage(InfoMessageType.Warning, PROJECT_DUPLICATE_NAME));
                        return;
                    }
                    dataController.Project.CurrentProject = project;
                    // On a rename, the new name is saved before the old path is deleted, so the
                    // old copy stays until the save call has returned.
                    dataController.Project.SaveProject();
                    if (Name != oldName) dataController.Project.DeleteProject(oldPath);
                }
                else // Create new project
                {
                    if (!dataController.Project.ProjectExist(Name)) // Test if project already exist
                    {
                        // An empty or null path from CreateProject leaves CurrentProject cleared
                        // instead of opening a project.
                        string projectPath = dataController.Project.CreateProject(project);
                        if (!String.IsNullOrEmpty(projectPath))
                        {
                            dataController.Project.OpenProject(projectPath);
                        }
                        else
                        {
                            dataController.Project.CurrentProject = null;
                        }
                    }
                    else
                    {
                        rendererController.DisplayInfoMessage(new InfoMessage(InfoMessageType.Warning, PROJECT_DUPLICATE_NAME));
                    }
                }
            }
        }

        /// <summary>
        /// Returns to the project list without writing anything; the form values are dropped.
        /// </summary>
        private void Cancel(object parameter)
        {
            SendMessageToRendererController("DisplayProjects", null);
        }
    }
}
