// Stand-in for the NoesisGUI XAML engine: not NoesisGUI itself, only the part of its surface that QuickSize calls,
// written from how the code calls it. It does not render: controls keep the values that the code sets and raise their
// events. A test plays the user with Button.PerformClick(), PasswordBox.Password = "..." (raises PasswordChanged) and
// TreeView.SelectedItem = item (raises SelectedItemChanged).

namespace Noesis
{
    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        /// <summary>
        /// Clicks the button as the user would: raises Click with the button as sender
        /// </summary>
        public void PerformClick()
        {
            RoutedEventHandler handler = Click;
            if (handler != null) handler(this, new RoutedEventArgs());
        }
    }

    public class TextBlock : FrameworkElement
    {
        private string text = string.Empty;

        public string Text
        {
            get { return text; }
            set { text = value ?? string.Empty; }
        }
    }

    public class TextBox : Control
    {
    }

    public class PasswordBox : Control
    {
        public delegate void PasswordChangedHandler(object sender, RoutedEventArgs e);

        private string password = string.Empty;

        /// <summary>
        /// Raised when Password gets a new value; the sender is the box
        /// </summary>
        public event PasswordChangedHandler PasswordChanged;

        public string Password
        {
            get { return password; }
            set
            {
                string newValue = value ?? string.Empty;
                if (newValue == password) return;
                password = newValue;
                PasswordChangedHandler handler = PasswordChanged;
                if (handler != null) handler(this, new RoutedEventArgs());
            }
        }
    }

    public class ListView : Control
    {
        /// <summary>
        /// Nothing to scroll: nothing is drawn
        /// </summary>
        public void ScrollIntoView(object item)
        {
        }
    }

    public class TreeView : Control
    {
        public delegate void SelectedItemChangedHandler(object oldValue, object newValue);

        private object selectedItem;

        /// <summary>
        /// Raised when SelectedItem gets a new value, with the previous and the new item
        /// </summary>
        public event SelectedItemChangedHandler SelectedItemChanged;

        public object SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (Equals(selectedItem, value)) return;
                object oldValue = selectedItem;
                selectedItem = value;
                SelectedItemChangedHandler handler = SelectedItemChanged;
                if (handler != null) handler(oldValue, value);
            }
        }
    }

    public class Expander : ContentControl
    {
        public object Header { get; set; }
        public bool IsExpanded { get; set; }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }
}
