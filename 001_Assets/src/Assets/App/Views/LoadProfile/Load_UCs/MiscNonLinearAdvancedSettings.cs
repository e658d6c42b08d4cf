/*
 * UserControl whose constructor loads the non-linear miscellaneous-load advanced settings XAML
 * layout through Noesis.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile.Load_UCs
{
    public class MiscNonLinearAdvancedSettings: UserControl
    {
        public MiscNonLinearAdvancedSettings()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/Load_UCs/MiscNonLinearAdvancedSettings.xaml");
        }
    }
}
