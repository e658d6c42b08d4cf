/*
 * Extends the linear load with a rectifier type and an input filtering flag that drive its current
 * harmonics. isInitialized becomes true once a rectifier type is set, and until then the harmonic
 * side effects in the setters are skipped. Changing the rectifier on an initialized load clears
 * RPF, SPF and ithd and loads the new type's ICHD. With filtering on, each harmonic is cut to 60%.
 * EndCreation sets filtering to false and runs a final calculation.
 */
namespace QuickSizeBO
{
    /// <summary>
    /// Non-linear load of any kind, with its rectifier
    /// </summary>
    public class MiscNonLinearLoad : MiscLinearLoad
    {
        private UPSTypeModel _type_rectifier;
        private bool? _input_filtering;

        #region public properties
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
                    // This checks the current rectifier before assigning, so the first assignment
                    // after construction finds isInitialized false and keeps RPF, SPF, ithd and
                    // the harmonics as they were.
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
                        // Goes back to the rectifier's ICHD rather than scaling the values already
                        // in place, then applies the 60% cut only if filtering is now on.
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
            // Setting false counts as a change only when filtering was null or true; if it is
            // already false, nothing reloads, but the Calculate call below still runs.
            input_filtering = false;
            LoadCalculation.Calculate(this, _projectSettings);
        }

        /// <summary>
        /// Hides the base method rather than overriding it, so the filtering cut applies only to
        /// calls made through a MiscNonLinearLoad-typed reference, while a call through the base
        /// type runs only the base version.
        /// </summary>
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
                    // Example: a harmonic at 10 becomes 6. The cut works on CurrentHarmonics as
                    // they stand, so calling this twice with filtering on would cut twice.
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
