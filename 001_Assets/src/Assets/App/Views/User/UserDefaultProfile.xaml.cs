namespace Assets.App.Views.User
{
    /// <summary>
    /// Onglet des paramètres utilisateur (UserDefaultProfileViewModel)
    /// </summary>
    public class UserDefaultProfile : Noesis.UserControl
    {
        public UserDefaultProfile()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/User/UserDefaultProfile.xaml");
        }
    }
}
