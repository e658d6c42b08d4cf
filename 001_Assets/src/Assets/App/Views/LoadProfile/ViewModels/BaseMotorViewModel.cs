/*
 * Binds an edit form for a motor-style load to its BaseMotorLoad model and MotorRenderer, reading
 * lookup lists from the shared dataController.Load. Each property setter writes the chosen value
 * into the load, refreshes the matching part of the renderer where needed and raises a change
 * notification, so UI edits and model state stay in step. InitNewLoad fills a fresh load with
 * defaults and then mirrors them into the properties through SetViewModelValues, while
 * InitCreatedLoad matches the references stored in a saved load back to lookup-list items by id or
 * key. Both subscribe to the project's electrical profile so that a project switch to single phase
 * forces the motor to single phase. ValidateLoadStatus shows a renderer error whenever power is
 * not positive.
 */
using Assets.App.Class;
using QuickSizeBO;
using QuicksizeDAL;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using UniRx;

namespace Assets.App.Views.LoadProfile.ViewModels
{
    /// <summary>
    /// Shared base for view models whose LoadInfos is a BaseMotorLoad and whose Renderer is a
    /// MotorRenderer.
    /// </summary>
    public class BaseMotorViewModel : GenericCalculationResultViewModel
    {
        /// <summary>
        /// Direct cast, so an InvalidCastException is thrown if LoadInfos holds any other load
        /// type.
        /// </summary>
        protected QuickSizeBO.BaseMotorLoad thisLoad
        {
            get
            {
                return (BaseMotorLoad)LoadInfos;
            }
        }

        /// <summary>
        /// A null Renderer casts to null, which is why ValidateLoadStatus checks for null before
        /// using it.
        /// </summary>
        private MotorRenderer thisRenderer
        {
            get
            {
                return (MotorRenderer)Renderer;
            }
        }

        /// <summary>
        /// Evaluated on every read, so it reflects the project's current electrical phase; true
        /// only for three-phase projects.
        /// </summary>
        public bool PhaseEnabled
        {
            get
            {
                return (dataController.Project.CurrentProject.profile_electrical.phase == 3);
            }
        }

        /// <summary>
        /// These lookup lists are the ones SetViewModelValues and InitCreatedLoad search when
        /// matching a load's stored references by id, letter or key.
        /// </summary>
        public List<MotorDataModel> MotorData
        {
            get { return dataController.Load.MotorData; }
        }

        public List<MotorCodeLetterModel> MotorCodeLetters
        {
            get { return dataController.Load.MotorCodeLetters; }
        }

        public List<MotorStartingMethodModel> MotorStartingMethods
        {
            get { return dataController.Load.MotorStartingMethods; }
        }

        public List<MotorVFDTypeModel> MotorVFDTypes
        {
            get { return dataController.Load.MotorVFDTypes; }
        }

        public List<MotorSinglePhaseTypeModel> MotorSinglePhaseSpecs
        {
            get { return dataController.Load.MotorSinglePhaseSpecs; }
        }

        public List<Int32> Phases
        {
            get { return dataController.Load.Phases; }
        }

        public List<GenericTranslatableString> DesignChoices
        {
            get { return dataController.Load.DesignChoices; }
        }

        public List<GenericTranslatableString> LoadedChoices
        {
            get { return dataController.Load.LoadedChoices; }
        }

        private QuickSizeBO.LoadUnitModel loadUnit;
        /// <summary>
        /// Writes through to the load and refreshes the renderer's power and HP displays before
        /// notifying. StartingPowerVisible becomes true only for the unit named "AMPS"; assigning
        /// null leaves it at its previous value.
        /// </summary>
        public LoadUnitModel LoadUnit
        {
            get { return loadUnit; }
            set
            {
                if (loadUnit != value)
                {
                    loadUnit = value;
                    thisLoad.load_unit = loadUnit;
                    thisRenderer.RefreshQuantityUnitsPower();
                    thisRenderer.RefreshHP();
                    OnPropertyChanged("LoadUnit");
                    if (loadUnit != null)
                    {
                        StartingPowerVisible = (value.name.Equals("AMPS"));
                    }
                }
            }
        }

        private double _powerValue;
        /// <summary>
        /// The getter reads the load directly, so a change made to thisLoad.power elsewhere shows
        /// here. The setter compares against the load's value, and any new value of zero or below
        /// makes ValidateLoadStatus flag an error.
        /// </summary>
        public double powerValue
        {
            get { return thisLoad.power; }
            set
            {
                if (thisLoad.power != value)
                {
                    _powerValue = value;
                    thisLoad.power = value;
                    ValidateLoadStatus();
                    OnPropertyChanged("powerValue");
                }
            }
        }

        private Int32 phase;
        /// <summary>
        /// The order matters: the load's phase is set first, then LoadUnits is cleared and the
        /// phase flags are derived before the connection context and load unit are re-initialised.
        /// For example, phase 1 gives threePhase false and Motor_SinglePhase true on both the load
        /// and this view model.
        /// </summary>
        public Int32 MotorPhase
        {
            get { return phase; }
            set
            {
                if (phase != value)
                {
                    phase = value;
                    thisLoad.phase = value;
                    OnPropertyChanged("MotorPhase");
                    LoadUnits = null;
                    thisLoad.threePhase = (phase == 3);
                    thisLoad.Motor_SinglePhase = MotorSinglePhase = !thisLoad.threePhase;
                    InitLoadConnectionContext();
                    InitLoadUnitFromMotorType();
                }
            }
        }

        private MotorStartingMethodModel startingMethod;
        /// <summary>
        /// Expects a non-null value because value.name is read. Setting VfdStartingMethod may
        /// assign the first VFD type to the load, which happens before SetCurrentHarmonics reads
        /// thisLoad.vfd_type.ICHD. If the flag was already true, the existing vfd_type is used
        /// instead. Non-VFD methods reset the harmonics, and a full LoadCalculation runs against
        /// the current project afterwards.
        /// </summary>
        public MotorStartingMethodModel StartingMethod
        {
            get { return startingMethod; }
            set
            {
                if (startingMethod != value)
                {
                    startingMethod = value;
                    thisLoad.VfdTypes = new ObservableCollection<MotorVFDTypeModel>(MotorVFDTypes);
                    thisLoad.starting_method = value;
                    thisRenderer.RefreshStarter();
                    VfdStartingMethod = value.name.Equals("VFD");
                    SolidStateCurrentLimitStartingMethod = value.name.Equals("SOLID_STATE_CURRENT_LIMIT");
                    if (VfdStartingMethod)
                    {
                        thisLoad.SetCurrentHarmonics(thisLoad.vfd_type.ICHD);
                    } else
                    {
                        thisLoad.ResetCurrentHarmonics();
                    }
                    OnPropertyChanged("StartingMethod");
                    LoadCalculation.Calculate(thisLoad, dataController.Project.CurrentProject);
                }
            }
        }

        private MotorVFDTypeModel vfdType;
        /// <summary>
        /// The notification is raised before the load is updated, so a handler reading
        /// thisLoad.vfd_type during it still sees the old value.
        /// </summary>
        public MotorVFDTypeModel VFDType
        {
            get { return vfdType; }
            set
            {
                if (vfdType != value)
                {
                    vfdType = value;
                    OnPropertyChanged("VFDType");
                    thisLoad.vfd_type = value;
                }
            }
        }

        private GenericTranslatableString designChoice;
        /// <summary>
        /// The load's nema flag is true only when the key is "nema"; any other key, such as "iec",
        /// sets it false. A null value would throw on value.Key.
        /// </summary>
        public GenericTranslatableString DesignChoice
        {
            get
            {
                return designChoice;
            }
            set
            {
                if (designChoice != value)
                {
                    designChoice = value;
                    OnPropertyChanged("DesignChoice");
                    thisLoad.nema = value.Key == "nema";
                }
            }
        }

        private GenericTranslatableString loadedChoice;
        /// <summary>
        /// The load's loaded flag is true only for the key "loaded"; every other key clears it.
        /// </summary>
        public GenericTranslatableString LoadedChoice
        {
            get
            {
                return loadedChoice;
            }
            set
            {
                if (loadedChoice != value)
                {
                    loadedChoice = value;
                    OnPropertyChanged("LoadedChoice");
                    thisLoad.loaded = value.Key == "loaded";
                }
            }
        }

        private bool startingPowerVisible;
        /// <summary>
        /// Driven by the LoadUnit setter rather than by the load model.
        /// </summary>
        public bool StartingPowerVisible
        {
            get
            {
                return startingPowerVisible;
            }
            set
            {
                if (startingPowerVisible != value)
                {
                    startingPowerVisible = value;
                    OnPropertyChanged("StartingPowerVisible");
                }
            }
        }

        private bool vfdStartingMethod;
        /// <summary>
        /// Any change of this flag, on or off, also sets ShowCurrentHarmonics to match and resets
        /// VFDType to the first available VFD type, which in turn writes it into the load.
        /// </summary>
        public bool VfdStartingMethod
        {
            get { return vfdStartingMethod; }
            set
            {
                if (vfdStartingMethod != value)
                {
                    ShowCurrentHarmonics = value;
                    vfdStartingMethod = value;
                    VFDType = MotorVFDTypes.FirstOrDefault();
                    OnPropertyChanged("VfdStartingMethod");
                }
            }
        }

        private bool solidStateCurrentLimitStartingMethod;
        public bool SolidStateCurrentLimitStartingMethod
        {
            get
            {
                return solidStateCurrentLimitStartingMethod;
            }
            set
            {
                if (solidStateCurrentLimitStartingMethod != value)
                {
                    solidStateCurrentLimitStartingMethod = value;
                    OnPropertyChanged("SolidStateCurrentLimitStartingMethod");
                }
            }
        }

        private bool motorSinglePhase;
        /// <summary>
        /// Exists only on the view model; the load's own Motor_SinglePhase is assigned alongside it
        /// in MotorPhase.
        /// </summary>
        public bool MotorSinglePhase
        {
            get { return motorSinglePhase; }
            set
            {
                if (motorSinglePhase != value)
                {
                    motorSinglePhase = value;
                    OnPropertyChanged("MotorSinglePhase");
                }
            }
        }

        private bool inputFilteringChecked;
        /// <summary>
        /// The load stores this as a nullable bool, which SetViewModelValues checks for null before
        /// copying it back.
        /// </summary>
        public bool InputFilteringChecked
        {
            get
            {
                return inputFilteringChecked;
            }
            set
            {
                if (inputFilteringChecked != value)
                {
                    inputFilteringChecked = value;
                    thisLoad.input_filtering = value;
                    OnPropertyChanged("InputFilteringChecked");
                }
            }
        }

        /// <summary>
        /// Performs no setup of its own; InitNewLoad or InitCreatedLoad must run before the
        /// properties are used.
        /// </summary>
        public BaseMotorViewModel(ALoadInfos infos) : base(infos) { }

        /// <summary>
        /// Attaches the shared motor data table and code-letter list to the load; both init paths
        /// call this.
        /// </summary>
        private void InitCommonData()
        {
            thisLoad.motor_data = MotorData;
            thisLoad.liste_letters = MotorCodeLetters;
        }

        /// <summary>
        /// Starts with nine zeroed current-harmonic values so a new load has a complete harmonics
        /// array before any starting method is chosen.
        /// </summary>
        public override void InitNewLoad()
        {
            base.InitNewLoad();
            thisLoad.SetCurrentHarmonics(new double[9]);
            InitLoadConnectionContext();
            if (thisLoad.load_connection != null)
            {
                thisLoad.load_connection = thisLoad.LoadConnections.FirstOrDefault();
            }
            InitCommonData();
            // The motor phase follows the project's electrical profile. A single-phase motor then
            // gets CanChangePhase false, and threePhase is re-derived from Motor_SinglePhase.
            MotorPhase = dataController.Project.CurrentProject.profile_electrical.phase;
            MotorSinglePhase = thisLoad.phase == 1;
            thisLoad.CanChangePhase = !thisLoad.Motor_SinglePhase;
            thisLoad.threePhase = !thisLoad.Motor_SinglePhase;
            ShowCurrentHarmonics = false;
            thisLoad.letter_code = MotorCodeLetters.FirstOrDefault();
            thisLoad.starting_method = MotorStartingMethods.FirstOrDefault();
            // The characteristics are loaded fresh from the DAO, but the default characteristic is
            // the first item of MotorSinglePhaseSpecs, taken only when that DAO list is not empty.
            thisLoad.MotorCharacteristics = new ObservableCollection<MotorSinglePhaseTypeModel>(new MotorSinglePhaseTypeDAO().GetMotorSinglePhaseTypes());
            if (thisLoad.MotorCharacteristics.Count > 0)
                thisLoad.motor_single_phase_carac = MotorSinglePhaseSpecs.FirstOrDefault();
            // The units are filtered by load type. The default unit is chosen from the full
            // runtime type name: "HP" for motor, fire pump and elevator loads and "TONS" for
            // air-conditioner loads. Any other type gets no unit here, and moving or renaming
            // these classes would stop the match.
            thisLoad.LoadUnits = new System.Collections.ObjectModel.ObservableCollection<QuickSizeBO.LoadUnitModel>(new QuicksizeDAL.LoadUnitDAO(null).GetLoadUnitsByLoadType(thisLoad));
            switch (thisLoad.GetType().ToString())
            {
                case ("QuickSizeBO.MotorLoad"):
                case ("QuickSizeBO.FirePumpLoad"):
                case ("QuickSizeBO.ElevatorLoad"):
                    LoadUnit = LoadUnits.Where(l => l.name == "HP").FirstOrDefault();
                    break;
                case ("QuickSizeBO.AirConditionerLoad"):
                    LoadUnit = LoadUnits.Where(l => l.name == "TONS").FirstOrDefault();
                    break;
            }
            // SetViewModelValues runs before EndCreation so the defaults above pass through the
            // property setters and their side effects first.
            SetViewModelValues();
            thisLoad.EndCreation();
            dataController.Project.CurrentProject.profile_electrical.PropertyChanged += profile_electrical_PropertyChanged;
            ValidateLoadStatus();
        }

        /// <summary>
        /// Harmonics are captured at the start and restored at the end because the StartingMethod
        /// and VfdStartingMethod setters set or reset them while the saved load is being re-bound.
        /// </summary>
        public override void InitCreatedLoad()
        {
            base.InitCreatedLoad();
            var CurrentHarmonics = thisLoad.CurrentHarmonics;
            MotorPhase = thisLoad.phase;
            InitCommonData();
            MotorPhase = thisLoad.phase;
            // The stored unit, voltage, letter code and starting method are replaced by the
            // matching lookup-list instances, by id or, for the letter code, by letter. A stored
            // null would throw on the id access.
            LoadUnit = LoadUnits.FirstOrDefault(x => x.id == thisLoad.load_unit.id);
            thisLoad.voltage = Voltages.FirstOrDefault(x => x.id == thisLoad.voltage.id);
            thisLoad.letter_code = MotorCodeLetters.FirstOrDefault(x => x.letter == thisLoad.letter_code.letter);
            // Captured before StartingMethod is assigned, because the VfdStartingMethod setter
            // overwrites the load's vfd_type with the first VFD type.
            var savedVfdType = thisLoad.vfd_type;
            StartingMethod = MotorStartingMethods.FirstOrDefault(x => x.id == thisLoad.starting_method.id);
            if (savedVfdType != null)
                VFDType = MotorVFDTypes.FirstOrDefault(x => x.id == savedVfdType.id);
            VfdStartingMethod = StartingMethod.name.Equals("VFD");
            ShowCurrentHarmonics = StartingMethod.name.Equals("VFD");
            SolidStateCurrentLimitStartingMethod = StartingMethod.name.Equals("SOLID_STATE_CURRENT_LIMIT");
            // A single-phase characteristic is re-matched only if the saved load has one.
            if (thisLoad.motor_single_phase_carac != null)
                thisLoad.motor_single_phase_carac = MotorSinglePhaseSpecs.FirstOrDefault(x => x.id == thisLoad.motor_single_phase_carac.id);
            dataController.Project.CurrentProject.profile_electrical.PropertyChanged += profile_electrical_PropertyChanged;
            // The non-nema branch takes the first choice whose key is not "nema", whereas
            // SetViewModelValues looks specifically for "iec".
            if (thisLoad.nema)
            {
                DesignChoice = DesignChoices.FirstOrDefault(x => x.Key == "nema");
            }
            else
            {
                DesignChoice = DesignChoices.FirstOrDefault(x => x.Key != "nema");
            }
            if (thisLoad.loaded)
            {
                LoadedChoice = LoadedChoices.FirstOrDefault(x => x.Key == "loaded");
            }
            else
            {
                LoadedChoice = LoadedChoices.FirstOrDefault(x => x.Key != "loaded");
            }
            ValidateLoadStatus();
            thisLoad.CurrentHarmonics = CurrentHarmonics;
        }

        /// <summary>
        /// Acts only when a unit is already selected and that unit is no longer in LoadUnits. It
        /// then applies the same type-name mapping to "HP" or "TONS" as InitNewLoad. A null
        /// LoadUnit is left alone.
        /// </summary>
        private void InitLoadUnitFromMotorType()
        {
            if (LoadUnit != null && LoadUnits.Any(x => x.id == LoadUnit.id) == false)
            {
                switch (thisLoad.GetType().ToString())
                {
                    case ("QuickSizeBO.MotorLoad"):
                    case ("QuickSizeBO.FirePumpLoad"):
                    case ("QuickSizeBO.ElevatorLoad"):
                        LoadUnit = LoadUnits.Where(l => l.name == "HP").FirstOrDefault();
                        break;
                    case ("QuickSizeBO.AirConditionerLoad"):
                        LoadUnit = LoadUnits.Where(l => l.name == "TONS").FirstOrDefault();
                        break;
                }
            }
        }

        /// <summary>
        /// Mirrors the load's values into the view-model properties, skipping each one that is
        /// null. Because the setters write back into the load, each value ends up as the
        /// lookup-list instance with the same id. Setters whose value does not change have no side
        /// effects.
        /// </summary>
        private void SetViewModelValues()
        {
            if (thisLoad.load_unit != null)
            {
                LoadUnit = LoadUnits.FirstOrDefault(x => x.id == thisLoad.load_unit.id);
            }

            MotorPhase = thisLoad.phase;
            if (thisLoad.starting_method != null)
            {
                StartingMethod = MotorStartingMethods.FirstOrDefault(x => x.id == thisLoad.starting_method.id);
            }
            if (thisLoad.vfd_type != null)
            {
                VFDType = MotorVFDTypes.FirstOrDefault(x => x.id == thisLoad.vfd_type.id);
            }
            // A non-nema or unloaded load looks for the "iec" or "unloaded" keys; if none exists
            // the choice becomes null, and the setter would then throw on Key.
            DesignChoice = (thisLoad.nema) ? DesignChoices.FirstOrDefault(x => x.Key == "nema") : DesignChoices.FirstOrDefault(x => x.Key == "iec");
            LoadedChoice = (thisLoad.loaded) ? LoadedChoices.FirstOrDefault(x => x.Key == "loaded") : LoadedChoices.FirstOrDefault(x => x.Key == "unloaded");
            // A null input_filtering leaves the checkbox at its current value.
            if (thisLoad.input_filtering != null)
            {
                InputFilteringChecked = (bool)thisLoad.input_filtering;
            }
        }

        /// <summary>
        /// The base handler runs first; then load property names are routed to renderer refreshes.
        /// "power" triggers both the power/HP refresh and validation.
        /// </summary>
        protected override void LoadInfos_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.LoadInfos_PropertyChanged(sender, e);
            if (e.PropertyName == "quantity" || e.PropertyName == "kW" || e.PropertyName == "power" || e.PropertyName == "load_unit")
            {
                this.thisRenderer.RefreshQuantityUnitsPower();
                this.thisRenderer.RefreshHP();
            }
            if (e.PropertyName == "starting_method")
            {
                this.thisRenderer.RefreshStarter();
            }
            if (e.PropertyName == "phase")
            {
                // Phase 1 selects the single-phase renderer view; any other value, including 3,
                // selects the other view.
                if (this.thisLoad.phase == 1)
                {
                    this.thisRenderer.Switchphase(true);
                }
                else
                {
                    this.thisRenderer.Switchphase(false);
                }
            }
            if (e.PropertyName == "power")
            {
                this.ValidateLoadStatus();
            }
        }

        /// <summary>
        /// Does nothing when no renderer is attached. Power of 0.0 or below turns the error on,
        /// e.g. 0.0 shows it and 7.5 clears it.
        /// </summary>
        protected void ValidateLoadStatus()
        {
            if (this.thisRenderer == null)
            {
                return;
            }
            if (this.thisLoad.power <= 0.0)
            {
                this.thisRenderer.SwitchError(true);
                return;
            }
            this.thisRenderer.SwitchError(false);
        }

        /// <summary>
        /// Reacts only to a project switch to single phase by forcing the motor to phase 1;
        /// switching the project back to three phases leaves the motor's phase unchanged.
        /// Subclasses may override this behaviour.
        /// </summary>
        protected virtual void profile_electrical_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "phase" && dataController.Project.CurrentProject.profile_electrical.phase == 1)
            {
                MotorPhase = 1;
            }
        }

        /// <summary>
        /// Label properties for the view; each read looks up the key through
        /// Traductions.GetTraduction, so the text follows the current translation.
        /// </summary>
        public string PHASE {
            get {
                return Traductions.GetTraduction("PHASE");
            }
        }

        public string MOTOR_CODE {
            get {
                return Traductions.GetTraduction("MOTOR_CODE");
            }
        }


        public string STARTING_METHOD {
            get {
                return Traductions.GetTraduction("STARTING_METHOD");
            }
        }

        public string VFD_TYPE {
            get {
                return Traductions.GetTraduction("VFD_TYPE");
            }
        }


        public string MOTOR_CHARACTERISTICS {
            get {
                return Traductions.GetTraduction("MOTOR_CHARACTERISTICS");
            }
        }


        public string SOFT_START_CURRENT_LIMIT {
            get {
                return Traductions.GetTraduction("SOFT_START_CURRENT_LIMIT");
            }
        }


        public string TURN_LOAD_ON_OFF {
            get {
                return Traductions.GetTraduction("TURN_LOAD_ON_OFF");
            }
        }


        public string MOTOR_EFF {
            get {
                return Traductions.GetTraduction("MOTOR_EFF");
            }
        }


        public string VFD_SKVA_LIMIT {
            get {
                return Traductions.GetTraduction("VFD_SKVA_LIMIT");
            }
        }


        public string VFD_EFF {
            get {
                return Traductions.GetTraduction("VFD_EFF");
            }
        }


        public string ITHD_PCT {
            get {
                return Traductions.GetTraduction("ITHD_PCT");
            }
        }


        public string STARTING_POWER {
            get {
                return Traductions.GetTraduction("STARTING_POWER");
            }
        }


    }
}
