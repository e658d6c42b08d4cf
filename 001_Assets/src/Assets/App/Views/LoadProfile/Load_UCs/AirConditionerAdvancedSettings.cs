/*
 * UserControl whose constructor loads the air conditioner advanced settings XAML layout through
 * Noesis GUI.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile.Load_UCs
{
    public class AirConditionerAdvancedSettings : UserControl
    {
        public AirConditionerAdvancedSettings()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/Load_UCs/AirConditionerAdvancedSettings.xaml");
        }
    }
}
