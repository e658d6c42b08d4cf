/*
 * Noesis user control whose constructor only loads its XAML; its UserMenu_Loaded and OnPostInit
 * methods have empty bodies.
 */
using Assets.App.ViewModels.Shared;

namespace Assets.App.Views.Shared
{
    public class UserMenuHeader : Noesis.UserControl
    {
        public UserMenuHeader()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/Shared/UserMenuHeader.xaml");
        }

        private void UserMenu_Loaded(object sender, Noesis.RoutedEventArgs e)
        {
        }

        public void OnPostInit()
        {
        }
    }
}
