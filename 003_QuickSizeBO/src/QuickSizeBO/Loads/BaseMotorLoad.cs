/*
 * Models a motor load whose many inputs (unit, power, phase, starting method, drive type,
 * filtering, power factors) each feed LoadCalculation.Calculate when changed. The isInitialized
 * flag separates setup from editing. It becomes true once both the unit list and the single-phase
 * characteristic are set; before that, setters store values and recalculate without clearing
 * anything. Afterwards, changing power, phase, unit or single-phase characteristic clears
 * dependent values such as letter code, efficiency, power factors and kva_hp through their backing
 * fields. Choosing a starting method cascades into vfd_type, which reloads current harmonics and
 * power factors. input_filtering rebuilds harmonics from the drive's table before scaling them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace QuickSizeBO
{
    /// <summary>
    /// Base Class for motor loads
    /// </summary>
    public class BaseMotorLoad : ALoadInfos, IMotor
    {
        /// <summary>
        /// The phase counts offered for selection; ImageName in the base class tells 1 apart from
        /// any other value.
        /// </summary>
        private int[] _phases = { 1, 3 };

        private ObservableCollection<LoadUnitModel> _load_units;
        private LoadUnitModel _load_unit;

        private bool _singlePhase;
        private bool _canChangePhase;

        private double _power;
        private int _phase;

        private bool _startingPowerVisible = false;
        private bool _vfdStartingMethod = false;


        private ObservableCollection<MotorStartingMethodModel> _starting_methods;
        private ObservableCollection<MotorVFDTypeModel> _vfd_types;
        private ObservableCollection<MotorSinglePhaseTypeModel> _motorCharacteristics;
        private ObservableCollection<MotorCodeLetterModel> _motor_code;

        /// <summary>
        /// Nullable so a reset can mark them unset. Once isInitialized is true, power, phase,
        /// load_unit and motor_single_phase_carac write null here directly, bypassing these
        /// setters, so no per-field notification or recalculation is raised.
        /// </summary>
        private double? _starting_power;
        private double? _efficiency;
        private double? rpf;
        private double? spf;
        private double? _kva_hp;
        /// <summary>
        /// Defaults kept until edited; each of these setters recalculates on change.
        /// </summary>
        private double _skva_limit = 100;
        private double _soft_start_current_limit = 3;
        private bool _nema = true;
        private bool _loaded = true;

        private MotorCodeLetterModel _letter_code;
        private MotorStartingMethodModel _starting_method;
        private MotorVFDTypeModel _vfd_type;
        private double? _vfd_efficiency;

        private MotorSinglePhaseTypeModel _motor_single_phase_carac;
        private bool _can_turn_on_off;
        private double _bhp;
        private bool _solidStateCurrentLimitStartingMethod = false;

        #region public properties
        public ObservableCollection<LoadUnitModel> LoadUnits
        {
            get
            {
                return _load_units;
            }
            set
            {
                if (_load_units != value)
                {
                    _load_units = value;
                    OnPropertyChanged("LoadUnits");
                }
            }
        }

        public LoadUnitModel load_unit
        {
            get
            {
                return _load_unit;
            }
            set
            {
                if (_load_unit != value)
                {
                    // Before initialization the reset is skipped, so values restored during setup
                    // in any order are not wiped by a later unit assignment. Afterwards a unit
                    // change clears six values, starting power included, and a single Calculate
                    // follows.
                    if (isInitialized)
                    {
                        _letter_code = null;
                        _efficiency = null;
                        rpf = null;
                        spf = null;
                        _starting_power = null;
                        _kva_hp = null;
                    }

                    _load_unit = value;
                    OnPropertyChanged("load_unit");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }

        /// <summary>
        /// Motor_SinglePhase and CanChangePhase are flags only: setting them notifies but neither
        /// resets fields nor recalculates.
        /// </summary>
        public bool Motor_SinglePhase
        {
            get
            {
                return _singlePhase;
            }
            set
            {
                if (_singlePhase != value)
                {
                    _singlePhase = value;
                    OnPropertyChanged("Motor_SinglePhase");
                }
            }
        }

        public bool CanChangePhase
        {
            get
            {
                return _canChangePhase;
            }
            set
            {
                if (_canChangePhase != value)
                {
                    _canChangePhase = value;
                    OnPropertyChanged("CanChangePhase");
                }
            }
        }

        public double power
        {
            get
            {
                return _power;
            }
            set
            {
                // Same reset as load_unit, but Calculate runs before the notification, so handlers
                // of "power" already see the recalculated state.
                if (_power != value)
                {
                    if (isInitialized)
                    {
                        _efficiency = null;
                        _starting_power = null;
                        _kva_hp = null;
                        _letter_code = null;
                        rpf = null;
                        spf = null;
                    }

                    _power = value;
                    LoadCalculation.Calculate(this, _projectSettings);
                    OnPropertyChanged("power");
                }
            }
        }
        public int[] Phases
        {
            get
            {
                return _phases;
            }
            set
            {
                if (_phases != value)
                {
                    _phases = value;
                    OnPropertyChanged("Phases");
                }
            }
        }
        public int phase
        {
            get
            {
                return _phase;
            }
            set
            {
                if (_phase != value)
                {
                    // Unlike power and load_unit, a phase change keeps starting_power; only letter
                    // code, efficiency, both power factors and kva_hp are cleared.
                    if (isInitialized)
                    {
                        _letter_code = null;
                        _efficiency = null;
                        rpf = null;
                        spf = null;
                        _kva_hp = null;
                    }

                    _phase = value;
                    OnPropertyChanged("phase");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }

        public bool StartingPowerVisible
        {
            get
            {
                return _startingPowerVisible;
            }
            set
            {
                if (_startingPowerVisible != value)
                {
                    _startingPowerVisible = value;
                    OnPropertyChanged("StartingPowerVisible");
                }
            }
        }
        public bool VfdStartingMethod
        {
            get
            {
                return _vfdStartingMethod;
            }
            set
            {
                if (_vfdStartingMethod != value)
                {
                    _vfdStartingMethod = value;
                    OnPropertyChanged("VfdStartingMethod");
                }
            }
        }

        public ObservableCollection<MotorStartingMethodModel> StartingMethods
        {
            get
            {
                return _starting_methods;
            }
            set
            {
                if (_starting_methods != value)
                {
                    _starting_methods = value;
                    OnPropertyChanged("StartingMethods");
                }
            }
        }
        public ObservableCollection<MotorVFDTypeModel> VfdTypes
        {
            get
            {
                return _vfd_types;
            }
            set
            {
                if (_vfd_types != value)
                {
                    _vfd_types = value;
                    OnPropertyChanged("VfdTypes");
                }
            }
        }
        public ObservableCollection<MotorSinglePhaseTypeModel> MotorCharacteristics
        {
            get
            {
                return _motorCharacteristics;
            }
            set
            {
                if (_motorCharacteristics != value)
                {
                    _motorCharacteristics = value;
                    OnPropertyChanged("MotorCharacteristics");
                }
            }
        }
        public ObservableCollection<MotorCodeLetterModel> MotorCodes
        {
            get
            {
                return _motor_code;
            }
            set
            {
                if (_motor_code != value)
                {
                    _motor_code = value;
                    OnPropertyChanged("MotorCodes");
                }
            }
        }




        public double? starting_power
        {
            get
            {
                return _starting_power;
            }
            set
            {
                if (_starting_power != value)
                {
                    _starting_power = value;
                    OnPropertyChanged("starting_power");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }
        public double? efficiency
        {
            get
            {
                return _efficiency;
            }
            set
            {
                if (_efficiency != value)
                {
                    _efficiency = value;
                    OnPropertyChanged("efficiency");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }
        public double? RPF
        {
            get
            {
                return rpf;
            }
            set
            {
                if (rpf != value)
                {
                    rpf = value;
                    OnPropertyChanged("RPF");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }
        public double? SPF
        {
            get
            {
                return spf;
            }
            set
            {
                if (spf != value)
                {
                    spf = value;
                    OnPropertyChanged("SPF");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }
        public double skva_limit
        {
            get
            {
                return _skva_limit;
            }
            set
            {
                if (_skva_limit != value)
                {
                    _skva_limit = value;
                    OnPropertyChanged("skva_limit");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }
        public double? kva_hp
        {
            get
            {
                return _kva_hp;
            }
            set
            {
                if (_kva_hp != value)
                {
                    _kva_hp = value;
                    OnPropertyChanged("kva_hp");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }
        public double soft_start_current_limit
        {
            get
            {
                return _soft_start_current_limit;
            }
            set
            {
                if (_soft_start_current_limit != value)
                {
                    _soft_start_current_limit = value;
                    OnPropertyChanged("soft_start_current_limit");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }
        public bool nema
        {
            get
            {
                return _nema;
            }
            set
            {
                if (_nema != value)
                {
                    _nema = value;
                    OnPropertyChanged("nema");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }
        public bool loaded
        {
            get
            {
                return _loaded;
            }
            set
            {
                if (_loaded != value)
                {
                    _loaded = value;
                    OnPropertyChanged("loaded");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }


        public MotorCodeLetterModel letter_code
        {
            get
            {
                return _letter_code;
            }
            set
            {
                if (_letter_code != value)
                {
                    _letter_code = value;
                    OnPropertyChanged("letter_code");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }
        public MotorStartingMethodModel starting_method
        {
            get
            {
                return _starting_method;
            }
            set
            {
                if (_starting_method != value)
                {
                    _starting_method = value;
                    // After initialization, a new starting method clears both power factors and,
                    // if it is non-null, picks the drive type. A method named exactly "VFD"
                    // (case-sensitive) takes the first entry of VfdTypes, or null if that list is
                    // empty, and any other method clears the drive type. Assigning null leaves
                    // vfd_type as it was. Setting vfd_type goes through its property, so its own
                    // cascade and Calculate run before the Calculate at the end of this setter.
                    if (isInitialized)
                    {
                        rpf = null;
                        spf = null;

                        if (value != null)
                        {
                            if (value.name.Equals("VFD"))
                            {
                                vfd_type = VfdTypes.FirstOrDefault();
                            }
                            else
                            {
                                vfd_type = null;
                            }
                        }
                    }
                    OnPropertyChanged("starting_method");
                    LoadCalculation.Calculate(this, _projectSettings);

                }
            }
        }
        public MotorVFDTypeModel vfd_type
        {
            get
            {
                return _vfd_type;
            }
            set
            {
                if (_vfd_type != value)
                {
                    _vfd_type = value;
                    // With a drive type, harmonics come from its ICHD table through this class's
                    // SetCurrentHarmonics, so input filtering is applied. RPF is set to 0.9 and
                    // SPF is copied from the newly stored type, each through its property and each
                    // triggering a recalculation. Clearing the type zeroes the harmonics through
                    // ResetCurrentHarmonics. Either way, ithd and vfd_efficiency are emptied.
                    if (isInitialized)
                    {
                        ithd = null;
                        _vfd_efficiency = null;

                        if (value != null)
                        {
                            SetCurrentHarmonics(value.ICHD);
                            RPF = 0.9;
                            SPF = vfd_type.SPF;
                        }
                        else
                        {
                            ResetCurrentHarmonics();
                        }
                    }

                    OnPropertyChanged("vfd_type");
                    LoadCalculation.Calculate(this, _projectSettings);


                }
            }
        }
        public double? vfd_efficiency
        {
            get
            {
                return _vfd_efficiency;
            }
            set
            {
                if (_vfd_efficiency != value)
                {
                    _vfd_efficiency = value;
                    OnPropertyChanged("vfd_efficiency");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }

        public MotorSinglePhaseTypeModel motor_single_phase_carac
        {
            get
            {
                return _motor_single_phase_carac;
            }
            set
            {
                if (_motor_single_phase_carac != value)
                {
                    // Same reset as phase; starting_power is kept.
                    if (isInitialized)
                    {
                        _letter_code = null;
                        _efficiency = null;
                        rpf = null;
                        spf = null;
                        _kva_hp = null;
                    }
                    _motor_single_phase_carac = value;
                    OnPropertyChanged("motor_single_phase_carac");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }
        public bool can_turn_on_off
        {
            get
            {
                return _can_turn_on_off;
            }
            set
            {
                if (_can_turn_on_off != value)
                {
                    _can_turn_on_off = value;
                    OnPropertyChanged("can_turn_on_off");
                }
            }
        }
        /// <summary>
        /// Stored and notified only; unlike most inputs here, changing bhp does not trigger a
        /// recalculation.
        /// </summary>
        public double bhp
        {
            get
            {
                return _bhp;
            }
            set
            {
                if (_bhp != value)
                {
                    _bhp = value;
                    OnPropertyChanged("bhp");

                }
            }
        }
        #endregion
        #region private properties
        /// <summary>
        /// Plain auto-properties: replacing these lists neither notifies nor recalculates.
        /// </summary>
        public List<MotorDataModel> motor_data { get; set; }
        public List<MotorCodeLetterModel> liste_letters { get; set; }

        public bool SolidStateCurrentLimitStartingMethod
        {
            get
            {
                return _solidStateCurrentLimitStartingMethod;
            }
            set
            {
                if (_solidStateCurrentLimitStartingMethod != value)
                {
                    _solidStateCurrentLimitStartingMethod = value;
                    OnPropertyChanged("SolidStateCurrentLimitStartingMethod");
                }
            }
        }
        /// <summary>
        /// Three-state: null and false both leave harmonics unscaled in RecalculateHarmonics.
        /// </summary>
        private bool? _input_filtering;
        #endregion
        #region public methods

        /// <summary>
        /// Constructor for BaseMotorLoad
        /// </summary>
        /// <param name="vm"></param>
        /// <param name="projectSettings"></param>
        public BaseMotorLoad(IViewModel vm, ProjectModel projectSettings) : base(vm, projectSettings)
        {
            // The result is bound to this instance; the harmonic array starts as nine null slots
            // until something such as ResetCurrentHarmonics replaces it.
            calculation_result = new CalculationResult(this, projectSettings);
            individual_current_harmonics = new IndividualCurrentHarmonic[9];
        }

        /// <summary>
        /// Phase 1 forces single-phase and locks the phase choice. Any other value leaves
        /// Motor_SinglePhase as it was, so a load already marked single-phase stays locked. The
        /// phase property itself is not set here.
        /// </summary>
        public override void InitializePhaseProperties(int phase)
        {
            if (phase == 1)
                Motor_SinglePhase = true;
            CanChangePhase = !Motor_SinglePhase;
        }


       /// <summary>
       /// True once both the unit list and the single-phase characteristic have been assigned;
       /// until then the setters skip their reset and cascade logic.
       /// </summary>
       public bool isInitialized {
            get {
                return _load_units != null && _motor_single_phase_carac != null;
            }
        }

        /// <summary>
        /// Call this method to recalculate the calculation result, after we have finished initializing the motor.
        /// </summary>
        public void EndCreation()
        {
            // If input_filtering was null, this change goes through its setter, which already
            // recalculates when initialized. If it was already false, nothing happens there, so
            // the explicit Calculate ensures at least one run.
            input_filtering = false;
            LoadCalculation.Calculate(this, _projectSettings);
        }

        /// <summary>
        /// Hides the non-virtual base method. Calls made inside this class, such as from vfd_type
        /// and input_filtering, reach this version, which fills the collection and then applies
        /// filtering. A call through an ALoadInfos reference runs only the base version.
        /// </summary>
        public void SetCurrentHarmonics(double[] ichd)
        {
            base.SetCurrentHarmonics(ichd);

            RecalculateHarmonics(ichd);
        }

        public void RecalculateHarmonics(double[] ichd)
        {

            // Scales the values currently in CurrentHarmonics by 0.6, so repeated calls compound:
            // 40 becomes about 24, and a second call gives about 14.4.
            if (input_filtering != null && input_filtering.Value)
            {
                foreach (IndividualCurrentHarmonic current in CurrentHarmonics)
                {
                    current.value = current.value * 0.6f;
                }
            }
        }

        public bool? input_filtering
        {
            get
            {
                return _input_filtering;
            }
            set
            {
                if (_input_filtering != value)
                {
                    _input_filtering = value;
                    // Rebuilds from the raw ICHD table, so turning filtering off restores unscaled
                    // values and turning it on scales exactly once. Without a drive type the
                    // harmonics are left untouched. Before initialization, the value is only
                    // stored and notified.
                    if (isInitialized)
                    {
                        if (vfd_type != null)
                            SetCurrentHarmonics(vfd_type.ICHD);
                        LoadCalculation.Calculate(this, _projectSettings);
                    }
                    OnPropertyChanged("input_filtering");
                }
            }
        }

        #endregion
    }
}
