/*
 * Describes a load made of office equipment counts plus optional RPF and SPF, starting from a
 * fixed table of nine current harmonics whose 0.675 THD is the square root of their summed squares
 * (0.56² + 0.33² + … ≈ 0.4557). Each setter stores its value, raises a change notification and
 * then runs LoadCalculation.Calculate on this load with the project settings, so every edit
 * recalculates at once. Changing any equipment count first clears RPF and SPF. The constructor
 * builds the CalculationResult and then loads DefaultICHD, and Clone pairs a shallow copy with
 * CloneHarmonics.
 */
namespace QuickSizeBO
{
    /// <summary>
    /// Office equipment: computers, printers, fax machines and copiers
    /// </summary>
    public class OfficeEquipmentLoad : ALoadInfos
    {
        /// <summary>
        /// Current harmonics of office equipment (orders 3 to 19), whose THD is 0.675
        /// </summary>
        public static double[] DefaultICHD = { 0.56, 0.33, 0.15, 0.07, 0.05, 0.04, 0.03, 0.02, 0.02 };

        /// <summary>
        /// Counts stay null until set, and a null count compares equal to null in the setters, so
        /// assigning null again triggers no recalculation.
        /// </summary>
        private int? _nbComputers;
        private int? _nbPrinters;
        private int? _nbFaxMachines;
        private int? _nbCopiers;
        /// <summary>
        /// Every count setter clears both factors back to null; only the RPF and SPF setters assign
        /// them a value.
        /// </summary>
        private double? _rpf;
        private double? _spf;

        #region public properties
        public int? nbComputers
        {
            get
            {
                return _nbComputers;
            }
            set
            {
                // Lifted int? comparison: 3 != 3 and null != null are both false, so repeating a
                // value skips the reset, the notification and the recalculation.
                if (_nbComputers != value)
                {
                    // The power factors are dropped whenever the equipment mix changes, so values
                    // entered for the old counts do not carry into the new calculation.
                    _rpf = null;
                    _spf = null;
                    _nbComputers = value;
                    OnPropertyChanged("nbComputers");
                    // Runs after the field is stored and the notification raised, so the
                    // calculation reads the new count.
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }

        public int? nbPrinters
        {
            get
            {
                return _nbPrinters;
            }
            set
            {
                if (_nbPrinters != value)
                {
                    _rpf = null;
                    _spf = null;
                    _nbPrinters = value;
                    OnPropertyChanged("nbPrinters");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }

        public int? nbFaxMachines
        {
            get
            {
                return _nbFaxMachines;
            }
            set
            {
                if (_nbFaxMachines != value)
                {
                    _rpf = null;
                    _spf = null;
                    _nbFaxMachines = value;
                    OnPropertyChanged("nbFaxMachines");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }

        public int? nbCopiers
        {
            get
            {
                return _nbCopiers;
            }
            set
            {
                if (_nbCopiers != value)
                {
                    _rpf = null;
                    _spf = null;
                    _nbCopiers = value;
                    OnPropertyChanged("nbCopiers");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }

        /// <summary>
        /// Unlike the counts, setting RPF or SPF leaves the other factor and the counts untouched,
        /// but it still recalculates.
        /// </summary>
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
        #endregion

        /// <summary>
        /// _projectSettings below is the base class's field, read after the base constructor has
        /// run with projectSettings.
        /// </summary>
        public OfficeEquipmentLoad(IViewModel vm, ProjectModel projectSettings) : base(vm, projectSettings)
        {
            this.calculation_result = new CalculationResult(this, _projectSettings);
            // Unlike UPSLoad and WelderLoad, this load gets its harmonics at construction, from
            // the shared default table.
            SetCurrentHarmonics(DefaultICHD);
        }

        public override ALoadInfos Clone()
        {
            // MemberwiseClone copies fields shallowly: counts and factors are copied by value,
            // while reference fields such as the calculation result point to the same objects as
            // this load, apart from whatever CloneHarmonics changes on the clone.
            OfficeEquipmentLoad clone = (OfficeEquipmentLoad)this.MemberwiseClone();
            CloneHarmonics(clone);
            return clone;
        }
    }
}
