/*
 * Holds a circuit breaker's optional kVA rating and amps. Each setter stores the value and raises
 * PropertyChanged only when it differs from the current one, and neither setter runs
 * LoadCalculation. CircuitBreakerViewModel reads and writes these two properties.
 */
namespace QuickSizeBO
{
    /// <summary>
    /// Circuit breaker of the one-line diagram (not calculated)
    /// </summary>
    public class CircuitBreakerLoad : ALoadInfos
    {
        private double? _kva_rating;
        private double? _amps;

        #region public properties
        public double? kva_rating
        {
            get
            {
                return _kva_rating;
            }
            set
            {
                // This is a nullable comparison, so going from null to a number counts as a change
                // and the first value set always notifies.
                if (_kva_rating != value)
                {
                    _kva_rating = value;
                    OnPropertyChanged("kva_rating");
                }
            }
        }

        public double? amps
        {
            get
            {
                return _amps;
            }
            set
            {
                if (_amps != value)
                {
                    _amps = value;
                    OnPropertyChanged("amps");
                }
            }
        }
        #endregion

        public CircuitBreakerLoad(IViewModel vm, ProjectModel projectSettings) : base(vm, projectSettings)
        {
            this.calculation_result = new CalculationResult(this, _projectSettings);
        }

        public override ALoadInfos Clone()
        {
            // Makes a shallow copy; the two nullable doubles are copied by value, and
            // reference-type fields stay shared unless CloneHarmonics replaces them.
            CircuitBreakerLoad clone = (CircuitBreakerLoad)this.MemberwiseClone();
            CloneHarmonics(clone);
            return clone;
        }
    }
}
