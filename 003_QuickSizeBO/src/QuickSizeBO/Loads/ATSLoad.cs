/*
 * Holds an ATS load whose only own value is an optional kVA rating. Changing it raises
 * PropertyChanged but, unlike the calculated loads, does not run LoadCalculation.
 */
namespace QuickSizeBO
{
    /// <summary>
    /// Automatic transfer switch of the one-line diagram (not calculated)
    /// </summary>
    public class ATSLoad : ALoadInfos
    {
        private double? _kva_rating;

        #region public properties
        public double? kva_rating
        {
            get
            {
                return _kva_rating;
            }
            set
            {
                if (_kva_rating != value)
                {
                    _kva_rating = value;
                    OnPropertyChanged("kva_rating");
                }
            }
        }
        #endregion

        public ATSLoad(IViewModel vm, ProjectModel projectSettings) : base(vm, projectSettings)
        {
            this.calculation_result = new CalculationResult(this, _projectSettings);
        }

        public override ALoadInfos Clone()
        {
            // MemberwiseClone copies fields shallowly, so reference-type fields stay shared with
            // this load unless CloneHarmonics replaces them on the clone.
            ATSLoad clone = (ATSLoad)this.MemberwiseClone();
            CloneHarmonics(clone);
            return clone;
        }
    }
}
