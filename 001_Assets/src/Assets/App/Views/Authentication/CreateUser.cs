/*
 * Code-behind for the create-user form, which works the same way as the change-password form. The
 * view model comes only through the constructor that takes it. After the XAML is loaded,
 * OnPostInit finds the password and confirmation boxes by name and subscribes to their
 * PasswordChanged events. Each change gives the sending box to the matching view-model property.
 */
namespace Assets.App.Views.Authentication
{
    /// <summary>
    /// CreateUser
    /// </summary>
    public class CreateUser : Noesis.UserControl
    {
        private Noesis.PasswordBox Password;
        private Noesis.PasswordBox PasswordConfirm;
        private Assets.App.ViewModels.Authentication.CreateUserViewModel vm;

        public CreateUser(Assets.App.ViewModels.Authentication.CreateUserViewModel viewModel)
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/Authentication/CreateUser.xaml");
            this.vm = viewModel;
        }
        public CreateUser()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/Authentication/CreateUser.xaml");
        }

        public void OnPostInit()
        {
            // The direct cast throws InvalidCastException if the named element is not a
            // PasswordBox. A missing element yields null, and the subscription below then fails.
            Password = (Noesis.PasswordBox)FindName("txt_password");
            PasswordConfirm = (Noesis.PasswordBox)FindName("txt_password_confirm");
            this.Password.PasswordChanged += new Noesis.PasswordBox.PasswordChangedHandler(this.newPassword_PasswordChanged);
            this.PasswordConfirm.PasswordChanged += new Noesis.PasswordBox.PasswordChangedHandler(this.newPasswordConfirm_PasswordChanged);
        }

        void newPassword_PasswordChanged(object sender, Noesis.RoutedEventArgs e)
        {
            // The box object is handed over rather than its text.
            vm.Password = sender as Noesis.PasswordBox;
        }
        void newPasswordConfirm_PasswordChanged(object sender, Noesis.RoutedEventArgs e)
        {
            vm.PasswordConfirm = sender as Noesis.PasswordBox;
        }
    }
}
