/*
 * UserControl whose constructor loads the battery charger properties XAML layout through Noesis
 * GUI.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile.Load_UCs
{
    public class BatteryChargerProperties : UserControl
    {
        public BatteryChargerProperties()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/Load_UCs/BatteryChargerProperties.xaml");
        }
    }
}
