/*
 * Holds a linear load described by its load unit, power, optional starting power, RPF, SPF and an
 * on/off flag. Every setter except the on/off one reruns LoadCalculation.Calculate after
 * notifying. Changing the power also clears the starting power. The RPF and SPF fields are
 * protected, which lets MiscNonLinearLoad clear them without raising notifications or
 * recalculating.
 */
namespace QuickSizeBO
{
    /// <summary>
    /// Linear load of any kind (resistive heating, ...)
    /// </summary>
    public class MiscLinearLoad : ALoadInfos
    {
        private LoadUnitModel _load_unit;
        private double _power;
        private double? _starting_power;
        protected double? _rpf;
        protected double? _spf;
        private bool _can_turn_on_off;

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
                    // Any power change drops the starting power back to null without a
                    // starting_power notification, so Calculate then runs without it. Example:
                    // with power 10 and starting_power 30, setting power to 12 leaves
                    // starting_power null.
                    _starting_power = null;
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
                // Setting null when a value was present counts as a change, so it both notifies
                // and recalculates.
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
                // The on/off flag only notifies and does not trigger a calculation from this
                // setter.
                if (_can_turn_on_off != value)
                {
                    _can_turn_on_off = value;
                    OnPropertyChanged("can_turn_on_off");
                }
            }
        }
        #endregion

        public MiscLinearLoad(IViewModel vm, ProjectModel projectSettings) : base(vm, projectSettings)
        {
            this.calculation_result = new CalculationResult(this, _projectSettings);
        }

        public override ALoadInfos Clone()
        {
            // Makes a shallow copy: the load unit reference is shared with the original, and the
            // numeric fields are copied by value.
            MiscLinearLoad clone = (MiscLinearLoad)this.MemberwiseClone();
            CloneHarmonics(clone);
            return clone;
        }
    }
}
