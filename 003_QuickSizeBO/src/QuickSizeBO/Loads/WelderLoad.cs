/*
 * Models a welder whose WelderSpecs supply the current harmonic table, with running and peak kVA,
 * RPF, SPF, an AC flag, an on/off flag and optional input filtering. Setters store, notify and
 * call LoadCalculation.Calculate, except can_turn_on_off, which only notifies. As in UPSLoad, the
 * load counts as initialized only once welder_specs is non-null, so harmonics are first loaded by
 * EndCreation's input_filtering assignment. SetCurrentHarmonics is replaced here so that, with
 * filtering on, every loaded harmonic is cut to 60%.
 */
namespace QuickSizeBO
{
    /// <summary>
    /// Welder, AC or DC
    /// </summary>
    public class WelderLoad : ALoadInfos
    {
        private WelderSpecs _welder_specs;
        private double _running_kva;
        private double? _peak_kva;
        private double? _rpf;
        private double? _spf;
        /// <summary>
        /// A new welder is AC until set otherwise.
        /// </summary>
        private bool _AC = true;
        private bool _can_turn_on_off;
        private bool? _input_filtering;

        #region public properties
        public WelderSpecs welder_specs
        {
            get
            {
                return _welder_specs;
            }
            set
            {
                if (_welder_specs != value)
                {
                    // isInitialized reads welder_specs before the assignment below, so the first
                    // assignment from null keeps the earlier RPF, SPF and ithd and loads no
                    // harmonics.
                    if (isInitialized)
                    {
                        _rpf = null;
                        _spf = null;
                        ithd = null;
                        // This calls WelderLoad's own SetCurrentHarmonics, so the 60% reduction
                        // also applies here when filtering is on.
                        if (value != null && value.ICHD != null)
                            SetCurrentHarmonics(value.ICHD);
                    }
                    _welder_specs = value;
                    OnPropertyChanged("welder_specs");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }

        public double running_kva
        {
            get
            {
                return _running_kva;
            }
            set
            {
                if (_running_kva != value)
                {
                    // A new running kVA drops the peak kVA, so a peak entered for the old running
                    // value is not kept.
                    _peak_kva = null;
                    _running_kva = value;
                    OnPropertyChanged("running_kva");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }

        public double? peak_kva
        {
            get
            {
                return _peak_kva;
            }
            set
            {
                if (_peak_kva != value)
                {
                    _peak_kva = value;
                    OnPropertyChanged("peak_kva");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }

        public double? RPF
        {
            get
            {
                return _rpf;
            }
            set
            {
                if (_rpf != value)
                {
                    _rpf = value;
                    OnPropertyChanged("RPF");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }

        public double? SPF
        {
            get
            {
                return _spf;
            }
            set
            {
                if (_spf != value)
                {
                    _spf = value;
                    OnPropertyChanged("SPF");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }

        public bool AC
        {
            get
            {
                return _AC;
            }
            set
            {
                if (_AC != value)
                {
                    _AC = value;
                    OnPropertyChanged("AC");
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
                // No recalculation follows: only listeners of the notification see this change.
                if (_can_turn_on_off != value)
                {
                    _can_turn_on_off = value;
                    OnPropertyChanged("can_turn_on_off");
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
                    //execution du code uniquement si la fenêtre a fini de s'initialiser, sinon l'ichd ne sera peut etre pas créé
                    if (isInitialized)
                    {
                        // The specs table is loaded again rather than the current values being
                        // reduced, so toggling filtering on, off and on aims at one 0.6 factor,
                        // not 0.36.
                        SetCurrentHarmonics(welder_specs.ICHD);
                        LoadCalculation.Calculate(this, _projectSettings);
                    }
                    OnPropertyChanged("input_filtering");
                }
            }
        }
        #endregion

        public WelderLoad(IViewModel vm, ProjectModel projectSettings) : base(vm, projectSettings)
        {
            this.calculation_result = new CalculationResult(this, _projectSettings);
            // Nine empty slots, filled only once the specs' table is loaded.
            this.individual_current_harmonics = new IndividualCurrentHarmonic[9];
        }

        // Returns false if the object wasn't finished being instantiated.
        public bool isInitialized
        {
            get
            {
                return welder_specs != null;
            }
        }

        /// <summary>
        /// Trace: _input_filtering starts as null, so assigning false is a change and, with
        /// welder_specs set, loads welder_specs.ICHD and recalculates. If the flag was already
        /// false, only the explicit call below runs a calculation.
        /// </summary>
        public void EndCreation()
        {
            input_filtering = false;
            LoadCalculation.Calculate(this, _projectSettings);
        }

        /// <summary>
        /// This hides rather than overrides the base method: a call through an ALoadInfos reference
        /// reaches the base version and skips the reduction, while calls typed as WelderLoad reach
        /// this one.
        /// </summary>
        public new void SetCurrentHarmonics(double[] ichd)
        {
            base.SetCurrentHarmonics(ichd);
            RecalculateHarmonics(ichd);
        }

        // Réduit les harmoniques quand un filtre d'entrée évite les aberrations (bruit source d'aberration)
        public void RecalculateHarmonics(double[] ichd)
        {
            // A null flag counts as off. Example: with filtering on, a harmonic of 0.5 becomes
            // 0.3.
            if (input_filtering.HasValue && input_filtering.Value == true)
            {
                foreach (IndividualCurrentHarmonic item in this.CurrentHarmonics)
                {
                    item.value = item.value * 0.6f; // Reduced harmonics takes only 60% of the harmonics. Rule.
                }
            }
        }

        public override ALoadInfos Clone()
        {
            // The copy is shallow, so the clone shares the same WelderSpecs instance.
            WelderLoad clone = (WelderLoad)this.MemberwiseClone();
            CloneHarmonics(clone);
            return clone;
        }
    }
}
