/*
 * UserControl whose constructor loads the load connection XAML layout through Noesis.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile.Load_UCs
{
    public class LoadConnection : UserControl
    {
        public LoadConnection()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/Load_UCs/LoadConnection.xaml");
        }
    }
}
