/*
 * An id plus a pressure Value that raises PropertyChanged with the name "Value" only when an
 * assignment changes the number.
 */
using System.ComponentModel;

namespace QuickSizeBO
{
    public class InletFuelPressure : INotifyPropertyChanged
    {
        public int id { get; set; }

        private double _value;
        public double Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Repeated equal assignments raise no event; NaN never equals itself, so assigning
                // NaN raises the event every time.
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            // Copying the delegate first keeps a handler removed between the null check and the
            // call from causing a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
