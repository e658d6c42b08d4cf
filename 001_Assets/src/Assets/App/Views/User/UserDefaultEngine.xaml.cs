namespace Assets.App.Views.User
{
    /// <summary>
    /// Onglet des paramètres utilisateur (UserDefaultEngineViewModel)
    /// </summary>
    public class UserDefaultEngine : Noesis.UserControl
    {
        public UserDefaultEngine()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/User/UserDefaultEngine.xaml");
        }
    }
}
