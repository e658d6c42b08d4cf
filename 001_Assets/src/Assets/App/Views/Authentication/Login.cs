/*
 * Code-behind for the login form, which ties the forgotten-password button to the web controller's
 * connectivity status. OnPostInit resolves the named elements and applies the current status once.
 * It then subscribes so that later status updates raised by the web controller refresh the button.
 */
namespace Assets.App.Views.Authentication
{
    /// <summary>
    /// Login
    /// </summary>
    public class Login : Noesis.UserControl
    {
        private Noesis.TextBox login;
        private Noesis.PasswordBox password;
      
        private Noesis.Button forgetPasswordBtn;

        public Login()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/Authentication/Login.xaml");
        }

        public void OnPostInit()
        {
            login = FindName("txt_login") as Noesis.TextBox;
            password = FindName("txt_password") as Noesis.PasswordBox;
            forgetPasswordBtn = FindName("ForgetPasswordBtn") as Noesis.Button;
            WebController webController = Singleton<MainController>.Instance.GetController("WebController") as WebController;
            // This direct call sets the button from the status already known, before any status
            // event arrives.
            WebController_UpdateInternetStatusEvent(this, null);
            webController.UpdateInternetStatusEvent += WebController_UpdateInternetStatusEvent;
        }

        void WebController_UpdateInternetStatusEvent(object sender, System.EventArgs e)
        {
            bool? canPing = (Singleton<MainController>.Instance.GetController("WebController") as WebController).canPingWebAPI;
            // A null status leaves the visibility unchanged. True shows the button, and false
            // hides it while keeping its layout space.
            if(canPing != null)
                forgetPasswordBtn.Visibility = canPing.GetValueOrDefault() ? Noesis.Visibility.Visible : Noesis.Visibility.Hidden;
        }
    }
}
