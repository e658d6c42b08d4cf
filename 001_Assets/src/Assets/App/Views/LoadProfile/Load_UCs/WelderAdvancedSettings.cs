/*
 * UserControl whose constructor loads the welder advanced settings XAML layout through Noesis GUI.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile.Load_UCs
{
    public class WelderAdvancedSettings : UserControl
    {
        public WelderAdvancedSettings()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/Load_UCs/WelderAdvancedSettings.xaml");
        }
    }
}
