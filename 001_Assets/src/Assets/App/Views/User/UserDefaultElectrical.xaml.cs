namespace Assets.App.Views.User
{
    /// <summary>
    /// Onglet des paramètres utilisateur (UserDefaultElectricalViewModel)
    /// </summary>
    public class UserDefaultElectrical : Noesis.UserControl
    {
        public UserDefaultElectrical()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/User/UserDefaultElectrical.xaml");
        }
    }
}
