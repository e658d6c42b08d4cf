/*
 * UserControl whose constructor loads the generic advanced settings XAML layout through Noesis
 * GUI.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile.Load_UCs
{
    public class GenericAdvancedSettings : UserControl
    {
        public GenericAdvancedSettings()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/Load_UCs/GenericAdvancedSettings.xaml");
        }
    }
}
