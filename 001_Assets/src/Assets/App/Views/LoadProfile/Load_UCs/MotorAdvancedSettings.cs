/*
 * UserControl whose constructor loads the motor advanced settings XAML layout through Noesis GUI.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile.Load_UCs
{
    public class MotorAdvancedSettings : UserControl
    {
        public MotorAdvancedSettings()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/Load_UCs/MotorAdvancedSettings.xaml");
        }
    }
}
