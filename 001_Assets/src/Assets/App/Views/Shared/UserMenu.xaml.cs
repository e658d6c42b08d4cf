/*
 * Noesis user control for a collapsible user menu. Clicking the Header button toggles the Content
 * grid between visible and collapsed, and CloseMenu forces the grid to collapsed. A new
 * UserMenuViewModel becomes the data context on each Loaded event. OnPostInit finds both parts by
 * name and hooks the click, so it must run before the toggle or CloseMenu is used.
 */
using Assets.App.ViewModels.Shared;

namespace Assets.App.Views.Shared
{
    public class UserMenu : Noesis.UserControl
    {
        private Noesis.Button _Header;
        private Noesis.Grid _Content;

        public UserMenu()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/Shared/UserMenu.xaml");
            Loaded += UserMenu_Loaded;
        }

        private void UserMenu_Loaded(object sender, Noesis.RoutedEventArgs e)
        {
            DataContext = new UserMenuViewModel();
        }

        public void OnPostInit()
        {
            _Header = (Noesis.Button)FindName("Header");
            _Content = (Noesis.Grid)FindName("Content");

            _Header.Click += _Header_Click;
        }

        private void _Header_Click(object sender, Noesis.RoutedEventArgs e)
        {
            if (_Content.Visibility == Noesis.Visibility.Visible)
            {
                _Content.Visibility = Noesis.Visibility.Collapsed;
            }
            else
            {
                _Content.Visibility = Noesis.Visibility.Visible;
            }
        }

        public void CloseMenu()
        {
            _Content.Visibility = Noesis.Visibility.Collapsed;
        }
    }
}
