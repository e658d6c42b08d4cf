/*
 * A single harmonic current value of a load. It raises PropertyChanged only when the value really
 * changes, and it can be cloned without carrying its subscribers along.
 */
using System.ComponentModel;

namespace QuickSizeBO
{
    /// <summary>
    /// Current of one harmonic order of a load (index 0 = 3rd order ... 8 = 19th)
    /// </summary>
    public class IndividualCurrentHarmonic : INotifyPropertyChanged
    {
        private double? _value;

        public int index { get; set; }

        public double? value
        {
            get
            {
                return _value;
            }
            set
            {
                // For nullable doubles, null to null raises nothing, while null to 0 or 0 to null
                // does raise.
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged("value");
                }
            }
        }

        public IndividualCurrentHarmonic(ALoadInfos owner)
        {
        }

        public IndividualCurrentHarmonic Clone()
        {
            // MemberwiseClone also copies the PropertyChanged delegate. Clearing it on the next
            // line keeps edits on the clone from notifying whoever listens to the original.
            IndividualCurrentHarmonic clone = (IndividualCurrentHarmonic)this.MemberwiseClone();
            clone.PropertyChanged = null;
            return clone;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
