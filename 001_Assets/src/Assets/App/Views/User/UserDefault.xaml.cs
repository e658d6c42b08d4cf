namespace Assets.App.Views.User
{
    /// <summary>
    /// Paramètres utilisateur : les six onglets (UserDefaultViewModel)
    /// </summary>
    public class UserDefault : Noesis.UserControl
    {
        public UserDefault()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/User/UserDefault.xaml");
        }
    }
}
