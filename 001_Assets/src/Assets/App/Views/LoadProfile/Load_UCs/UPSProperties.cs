/*
 * UserControl whose constructor loads the UPS properties XAML layout through Noesis.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile.Load_UCs
{
    public class UPSProperties : UserControl
    {
        public UPSProperties()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/Load_UCs/UPSProperties.xaml");
        }
    }
}
