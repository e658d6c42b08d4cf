/*
 * UserControl whose constructor loads the AirConditionnerAdvancedSettings XAML layout from its own
 * path through Noesis GUI.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile.Load_UCs
{
    public class AirConditionnerAdvancedSettings:UserControl
    {
        public AirConditionnerAdvancedSettings()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/Load_UCs/AirConditionnerAdvancedSettings.xaml");
        }
    }
}
