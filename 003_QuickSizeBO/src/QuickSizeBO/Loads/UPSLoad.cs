/*
 * Models a UPS whose behaviour follows its UPSTypeModel. The type supplies the current harmonic
 * table, and changing it resets efficiency, RPF, SPF and ithd. Every setter stores its value,
 * notifies and calls LoadCalculation.Calculate. The load counts as initialized only once ups_type
 * is non-null, and harmonic loading is skipped until then. A new load therefore gets its harmonics
 * only when, after ups_type is set, EndCreation assigns input_filtering.
 */
namespace QuickSizeBO
{
    /// <summary>
    /// Uninterruptible power supply: output rating, loading and battery charger (fractions of the rating)
    /// </summary>
    public class UPSLoad : ALoadInfos
    {
        /// <summary>
        /// Null until the first ups_type assignment; isInitialized depends on this field alone.
        /// </summary>
        private UPSTypeModel _ups_type;
        /// <summary>
        /// These plain doubles default to 0 and are compared exactly, so assigning 0.5 over 0.5
        /// skips the recalculation while any other value runs it.
        /// </summary>
        private double _rating;
        private double _loading;
        private double _battery_charger;
        /// <summary>
        /// These are nullable so that a type change can clear them.
        /// </summary>
        private double? _efficiency;
        private double? _rpf;
        private double? _spf;
        private bool? _input_filtering;

        #region public properties
        public UPSTypeModel ups_type
        {
            get
            {
                return _ups_type;
            }
            set
            {
                if (_ups_type != value)
                {
                    // isInitialized reads ups_type before the assignment below, so the first
                    // assignment from null skips the reset: values set before the type, such as a
                    // loaded efficiency, are kept, and no harmonics are loaded yet.
                    if (isInitialized)
                    {
                        _efficiency = null;
                        _rpf = null;
                        _spf = null;
                        ithd = null;
                        // A type without a table, or a null type, leaves the previous harmonics in
                        // place even though the factors were just cleared.
                        if (value != null && value.ICHD != null)
                            SetCurrentHarmonics(value.ICHD);
                    }
                    _ups_type = value;
                    OnPropertyChanged("ups_type");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }

        public double rating
        {
            get
            {
                return _rating;
            }
            set
            {
                if (_rating != value)
                {
                    _rating = value;
                    OnPropertyChanged("rating");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }

        public double loading
        {
            get
            {
                return _loading;
            }
            set
            {
                if (_loading != value)
                {
                    _loading = value;
                    OnPropertyChanged("loading");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }

        public double battery_charger
        {
            get
            {
                return _battery_charger;
            }
            set
            {
                if (_battery_charger != value)
                {
                    _battery_charger = value;
                    OnPropertyChanged("battery_charger");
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
                    // the filter is applied to the UPS harmonics by HarmonicCalculation
                    if (isInitialized)
                    {
                        // The type's table is loaded again each time the flag changes, so the
                        // harmonics start from the type's values rather than from the last
                        // filtered ones.
                        SetCurrentHarmonics(ups_type.ICHD);
                        LoadCalculation.Calculate(this, _projectSettings);
                    }
                    // Here the notification follows the recalculation, the reverse of the other
                    // setters.
                    OnPropertyChanged("input_filtering");
                }
            }
        }
        #endregion

        public UPSLoad(IViewModel vm, ProjectModel projectSettings) : base(vm, projectSettings)
        {
            this.calculation_result = new CalculationResult(this, _projectSettings);
            // Nine empty slots; nothing fills them here, so harmonics appear only once the UPS
            // type's table is loaded.
            this.individual_current_harmonics = new IndividualCurrentHarmonic[9];
        }

        // Returns false if the object wasn't finished being instantiated.
        public bool isInitialized
        {
            get
            {
                return ups_type != null;
            }
        }

        /// <summary>
        /// Trace: _input_filtering starts as null, so assigning false is a change and, with
        /// ups_type set, loads ups_type.ICHD and recalculates. If input_filtering was already
        /// false, nothing happens there, so the explicit call below still runs one calculation.
        /// </summary>
        public void EndCreation()
        {
            input_filtering = false;
            LoadCalculation.Calculate(this, _projectSettings);
        }

        public override ALoadInfos Clone()
        {
            // The copy is shallow, so the clone shares the same UPSTypeModel instance.
            UPSLoad clone = (UPSLoad)this.MemberwiseClone();
            CloneHarmonics(clone);
            return clone;
        }
    }
}
