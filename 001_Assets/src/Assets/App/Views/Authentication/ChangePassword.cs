/*
 * Code-behind for the change-password form, which forwards both password boxes to a view model.
 * After the XAML loads, OnPostInit looks up the two boxes by name and subscribes to their
 * PasswordChanged events. Each change then hands the sending box to the view model. The view model
 * is set only by the second constructor, and OnPostInit has to run after construction so that
 * FindName can resolve the named elements.
 */
namespace Assets.App.Views.Authentication
{
    /// <summary>
    /// ChangePassword
    /// </summary>
    public class ChangePassword : Noesis.UserControl
    {
        private Noesis.PasswordBox newPassword;
        private Noesis.PasswordBox newPasswordConfirm;
        private Assets.App.ViewModels.Authentication.ChangePasswordViewModel vm;

        public ChangePassword()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/Authentication/ChangePassword.xaml");
        }

        public ChangePassword(Assets.App.ViewModels.Authentication.ChangePasswordViewModel vm)
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/Authentication/ChangePassword.xaml");
            this.vm = vm;
        }

        public void OnPostInit()
        {
            newPassword = FindName("txt_new_password") as Noesis.PasswordBox;
            newPasswordConfirm = (Noesis.PasswordBox)FindName("txt_new_password_confirm");
            this.newPassword.PasswordChanged += new Noesis.PasswordBox.PasswordChangedHandler(this.newPassword_PasswordChanged);
            this.newPasswordConfirm.PasswordChanged += new Noesis.PasswordBox.PasswordChangedHandler(this.newPasswordConfirm_PasswordChanged);
        }

        void newPassword_PasswordChanged(object sender, Noesis.RoutedEventArgs e)
        {
            // The handler passes the box itself, not its text, so the view model can read the
            // current password whenever it needs it.
            vm.Password = sender as Noesis.PasswordBox;
        }
        void newPasswordConfirm_PasswordChanged(object sender, Noesis.RoutedEventArgs e)
        {
            vm.PasswordConfirm = sender as Noesis.PasswordBox;
        }
    }
}
