namespace Assets.App.Views.User
{
    /// <summary>
    /// Onglet des paramètres utilisateur (UserDefaultSiteViewModel)
    /// </summary>
    public class UserDefaultSite : Noesis.UserControl
    {
        public UserDefaultSite()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/User/UserDefaultSite.xaml");
        }
    }
}
