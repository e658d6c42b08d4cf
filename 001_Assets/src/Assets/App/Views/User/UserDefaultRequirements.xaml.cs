namespace Assets.App.Views.User
{
    /// <summary>
    /// Onglet des paramètres utilisateur (UserDefaultRequirementsViewModel)
    /// </summary>
    public class UserDefaultRequirements : Noesis.UserControl
    {
        public UserDefaultRequirements()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/User/UserDefaultRequirements.xaml");
        }
    }
}
