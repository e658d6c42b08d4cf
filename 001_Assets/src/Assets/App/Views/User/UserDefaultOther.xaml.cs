/*
 * Hands the three password boxes of the language and password tab to the view model given to the
 * constructor. The constructor loads the XAML and keeps the view model. OnPostInit then finds the
 * boxes by name and subscribes to their change events. On each change, the box itself, not its
 * text, is assigned to the matching view model property.
 */
using Assets.App.ViewModels.User;

namespace Assets.App.Views.User
{
    /// <summary>
    /// Onglet « Autre » : langue et changement du mot de passe (UserDefaultOtherViewModel)
    /// </summary>
    public class UserDefaultOther : Noesis.UserControl
    {
        private Noesis.PasswordBox oldPassword;
        private Noesis.PasswordBox newPassword;
        private Noesis.PasswordBox newPasswordConfirm;
        private UserDefaultOtherViewModel vm;

        public UserDefaultOther(UserDefaultOtherViewModel vm)
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/User/UserDefaultOther.xaml");
            this.vm = vm;
        }

        /// <summary>
        /// Call this once, after the constructor has loaded the XAML, because the named boxes only
        /// exist from then on; each further call adds another subscription, so each handler would
        /// then run once per call.
        /// </summary>
        public void OnPostInit()
        {
            oldPassword = (Noesis.PasswordBox)FindName("txt_old_password");
            newPassword = (Noesis.PasswordBox)FindName("txt_new_password");
            newPasswordConfirm = (Noesis.PasswordBox)FindName("txt_new_password_confirm");
            oldPassword.PasswordChanged += new Noesis.PasswordBox.PasswordChangedHandler(this.oldPassword_PasswordChanged);
            newPassword.PasswordChanged += new Noesis.PasswordBox.PasswordChangedHandler(this.newPassword_PasswordChanged);
            newPasswordConfirm.PasswordChanged += new Noesis.PasswordBox.PasswordChangedHandler(this.newPasswordConfirm_PasswordChanged);
        }

        void oldPassword_PasswordChanged(object sender, Noesis.RoutedEventArgs e)
        {
            // The sender is the box that raised the event; the "as" cast gives null if it is not a
            // PasswordBox.
            vm.OldPassword = sender as Noesis.PasswordBox;
        }

        void newPassword_PasswordChanged(object sender, Noesis.RoutedEventArgs e)
        {
            vm.NewPassword = sender as Noesis.PasswordBox;
        }

        void newPasswordConfirm_PasswordChanged(object sender, Noesis.RoutedEventArgs e)
        {
            vm.NewPasswordConfirm = sender as Noesis.PasswordBox;
        }
    }
}
