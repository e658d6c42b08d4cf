/*
 * Holds the electrical settings of a project profile and raises PropertyChanged when voltage,
 * phase, frequency, alt_temp_rise_duty or qte_gens is set to a value different from the stored
 * one; id raises nothing. The constructor sets voltage and frequency to objects with id 1 and the
 * duty to the CSTANDYBY150 entry, while phase starts at 3 and qte_gens at 1. Clone gives a shallow
 * copy that has no listeners.
 */
using System;
using System.ComponentModel;

namespace QuickSizeBO
{
    public class ProfileElectricalModel : ICloneable, INotifyPropertyChanged
    {
        private int _phase = 3;
        private int _qte_gens = 1;
        private VoltageModel _voltage;
        private FrequencyModel _frequency;
        private AltTempRiseDutyModel _alt_temp_rise_duty;

        public int id { get; set; }

        public VoltageModel voltage
        {
            get
            {
                return _voltage;
            }
            set
            {
                // Only a value that differs from the stored one raises the event, so assigning the
                // same value again sends no notification.
                if (_voltage != value)
                {
                    _voltage = value;
                    OnPropertyChanged("voltage");
                }
            }
        }

        public int phase
        {
            get
            {
                return _phase;
            }
            set
            {
                if (_phase != value)
                {
                    _phase = value;
                    OnPropertyChanged("phase");
                }
            }
        }

        public FrequencyModel frequency
        {
            get
            {
                return _frequency;
            }
            set
            {
                if (_frequency != value)
                {
                    _frequency = value;
                    OnPropertyChanged("frequency");
                }
            }
        }

        public AltTempRiseDutyModel alt_temp_rise_duty
        {
            get
            {
                return _alt_temp_rise_duty;
            }
            set
            {
                if (_alt_temp_rise_duty != value)
                {
                    _alt_temp_rise_duty = value;
                    OnPropertyChanged("alt_temp_rise_duty");
                }
            }
        }

        public int qte_gens
        {
            get
            {
                return _qte_gens;
            }
            set
            {
                if (_qte_gens != value)
                {
                    _qte_gens = value;
                    OnPropertyChanged("qte_gens");
                }
            }
        }

        public ProfileElectricalModel()
        {
            _voltage = new VoltageModel() { id = 1 };
            _frequency = new FrequencyModel() { id = 1 };
            _alt_temp_rise_duty = new AltTempRiseDutyModel() { id = AltTempRiseDutyModel.CSTANDYBY150_ID, name = AltTempRiseDutyModel.CSTANDYBY150 };
        }

        public object Clone()
        {
            ProfileElectricalModel clone = (ProfileElectricalModel)this.MemberwiseClone();
            // MemberwiseClone copies the event's delegate, so without this line the original's
            // listeners would also hear changes made to the clone. The voltage, frequency and duty
            // objects stay shared between the two.
            clone.PropertyChanged = null;
            return clone;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            // The delegate is copied to a local first so that a listener removed by another thread
            // between the null check and the call cannot leave the call pointing at null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
