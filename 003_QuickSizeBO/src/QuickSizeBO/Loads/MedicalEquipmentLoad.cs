/*
 * Holds a medical equipment load's continuous and peak kVA with their power factors, the voltage
 * dip it tolerates and whether it can be switched on and off. The four kVA and power-factor
 * setters rerun LoadCalculation.Calculate on this load after notifying, so the result follows each
 * real change. The dip and on/off setters only notify and leave the result as it is.
 */
namespace QuickSizeBO
{
    /// <summary>
    /// Medical equipment (imaging...): continuous and peak demand, and the voltage dip it tolerates
    /// </summary>
    public class MedicalEquipmentLoad : ALoadInfos
    {
        private double _continuous_kva;
        private double _continuous_PF;
        private double _max_peak_kva;
        private double _max_peak_pf;
        private double _max_voltage_dip;
        private bool _can_turn_on_off;

        #region public properties
        public double continuous_kva
        {
            get
            {
                return _continuous_kva;
            }
            set
            {
                // This is an exact double comparison: any different value notifies and
                // recalculates, however small the difference, while writing the same value does
                // neither.
                if (_continuous_kva != value)
                {
                    _continuous_kva = value;
                    // Listeners notified here run before Calculate has been called for the new
                    // value.
                    OnPropertyChanged("continuous_kva");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }

        public double continuous_PF
        {
            get
            {
                return _continuous_PF;
            }
            set
            {
                if (_continuous_PF != value)
                {
                    _continuous_PF = value;
                    OnPropertyChanged("continuous_PF");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }

        public double max_peak_kva
        {
            get
            {
                return _max_peak_kva;
            }
            set
            {
                if (_max_peak_kva != value)
                {
                    _max_peak_kva = value;
                    OnPropertyChanged("max_peak_kva");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }

        public double max_peak_pf
        {
            get
            {
                return _max_peak_pf;
            }
            set
            {
                if (_max_peak_pf != value)
                {
                    _max_peak_pf = value;
                    OnPropertyChanged("max_peak_pf");
                    LoadCalculation.Calculate(this, _projectSettings);
                }
            }
        }

        public double max_voltage_dip
        {
            get
            {
                return _max_voltage_dip;
            }
            set
            {
                if (_max_voltage_dip != value)
                {
                    _max_voltage_dip = value;
                    // The dip does not go through LoadCalculation in this setter, so changing it
                    // leaves the calculation result as it was.
                    OnPropertyChanged("max_voltage_dip");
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
        #endregion

        public MedicalEquipmentLoad(IViewModel vm, ProjectModel projectSettings) : base(vm, projectSettings)
        {
            // The result object is created here in the constructor, before any setter can call
            // LoadCalculation.Calculate on this load.
            this.calculation_result = new CalculationResult(this, _projectSettings);
        }

        public override ALoadInfos Clone()
        {
            // Makes a shallow copy: the doubles and the bool are copied by value, and
            // reference-type fields stay shared unless CloneHarmonics replaces them on the clone.
            MedicalEquipmentLoad clone = (MedicalEquipmentLoad)this.MemberwiseClone();
            CloneHarmonics(clone);
            return clone;
        }
    }
}
