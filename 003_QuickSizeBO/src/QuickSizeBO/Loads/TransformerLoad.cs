/*
 * Holds a transformer's kVA rating and its primary and secondary voltages for the one-line
 * diagram. Its setters only store the value and raise a change notification. None of them calls
 * LoadCalculation.Calculate, and the constructor loads no harmonics, so editing a transformer
 * never triggers a recalculation.
 */
namespace QuickSizeBO
{
    /// <summary>
    /// Transformer of the one-line diagram (not calculated)
    /// </summary>
    public class TransformerLoad : ALoadInfos
    {
        private double? _kva_rating;
        private VoltageModel _primary_voltage;
        private VoltageModel _secondary_voltage;

        #region public properties
        public double? kva_rating
        {
            get
            {
                return _kva_rating;
            }
            set
            {
                // A null rating compares equal to null, so clearing an already empty rating raises
                // no notification.
                if (_kva_rating != value)
                {
                    _kva_rating = value;
                    OnPropertyChanged("kva_rating");
                }
            }
        }

        public VoltageModel primary_voltage
        {
            get
            {
                return _primary_voltage;
            }
            set
            {
                // VoltageModel is compared with !=, which is a reference comparison unless that
                // type overloads the operator, so an equal but distinct instance still counts as a
                // change.
                if (_primary_voltage != value)
                {
                    _primary_voltage = value;
                    OnPropertyChanged("primary_voltage");
                }
            }
        }

        public VoltageModel secondary_voltage
        {
            get
            {
                return _secondary_voltage;
            }
            set
            {
                if (_secondary_voltage != value)
                {
                    _secondary_voltage = value;
                    OnPropertyChanged("secondary_voltage");
                }
            }
        }
        #endregion

        public TransformerLoad(IViewModel vm, ProjectModel projectSettings) : base(vm, projectSettings)
        {
            this.calculation_result = new CalculationResult(this, _projectSettings);
        }

        public override ALoadInfos Clone()
        {
            // The copy is shallow: both voltage references are shared with the original, not
            // duplicated.
            TransformerLoad clone = (TransformerLoad)this.MemberwiseClone();
            CloneHarmonics(clone);
            return clone;
        }
    }
}
