/*
 * Gives each lookup subclass a translated name that raises PropertyChanged whenever it really
 * changes, so views bound to it refresh.
 */
using System.ComponentModel;

namespace QuickSizeBO
{
    /// <summary>
    /// Base of the lookups whose name is shown translated
    /// </summary>
    public abstract class Translatable : INotifyPropertyChanged
    {
        private string _traduction;

        public string traduction
        {
            get
            {
                return _traduction;
            }
            set
            {
                // Strings compare by value, so setting the same text again raises nothing.
                if (_traduction != value)
                {
                    _traduction = value;
                    OnPropertyChanged("traduction");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            // The handler is copied to a local first, so a subscriber removed between the test and
            // the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
