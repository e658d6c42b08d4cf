namespace QuickSizeBO
{
    /// <summary>
    /// Non-linear load of any kind, with its rectifier
    /// </summary>
    public class MiscNonLinearLoad : ALoadInfos
    {
        private LoadUnitModel _load_unit;
        private double _power;
        private double? _starting_power;
        private double? _rpf;
        private double? _spf;
        private bool _can_turn_on_off;
        private UPSTypeModel _type_rectifier;
        private bool? _input_filtering;

        #region public properties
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
                    _load_unit = value;
                    OnPropertyChanged("load_unit");
                    LoadCalculation.Calculate(this, _projectSettings);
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
                if (_power != value)
                {
                    _power = value;
                    OnPropertyChanged("power");
                    LoadCalculation.Calculate(this, _projectSettings);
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

        public UPSTypeModel type_rectifier
        {
            get
            {
                return _type_rectifier;
            }
            set
            {
                if (_type_rectifier != value)
                {
                    if (isInitialized)
                    {
                        _rpf = null;
                        _spf = null;
                        ithd = null;
                        if (value != null && value.ICHD != null)
                            SetCurrentHarmonics(value.ICHD);
                    }
                    _type_rectifier = value;
                    OnPropertyChanged("type_rectifier");
                    LoadCalculation.Calculate(this, _projectSettings);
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
                        SetCurrentHarmonics(type_rectifier.ICHD);
                        LoadCalculation.Calculate(this, _projectSettings);
                    }
                    OnPropertyChanged("input_filtering");
                }
            }
        }
        #endregion

        public MiscNonLinearLoad(IViewModel vm, ProjectModel projectSettings) : base(vm, projectSettings)
        {
            this.calculation_result = new CalculationResult(this, _projectSettings);
            this.individual_current_harmonics = new IndividualCurrentHarmonic[9];
        }

        // Returns false if the object wasn't finished being instantiated.
        public bool isInitialized
        {
            get
            {
                return type_rectifier != null;
            }
        }

        public void EndCreation()
        {
            input_filtering = false;
            LoadCalculation.Calculate(this, _projectSettings);
        }

        public new void SetCurrentHarmonics(double[] ichd)
        {
            base.SetCurrentHarmonics(ichd);
            RecalculateHarmonics(ichd);
        }

        // Réduit les harmoniques quand un filtre d'entrée évite les aberrations (bruit source d'aberration)
        public void RecalculateHarmonics(double[] ichd)
        {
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
            MiscNonLinearLoad clone = (MiscNonLinearLoad)this.MemberwiseClone();
            CloneHarmonics(clone);
            return clone;
        }
    }
}
