namespace Assets.App.Views.Authentication
{
    /// <summary>
    /// ForgetPassword
    /// </summary>
    public class ForgetPassword : Noesis.UserControl
    {

        /// <summary>
        /// Builds this control's content from its XAML file at the given path.
        /// </summary>
        public ForgetPassword()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/Authentication/ForgetPassword.xaml");
        }
    }
}
