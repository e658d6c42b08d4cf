/*
 * UserControl whose constructor loads the linear miscellaneous-load advanced settings XAML layout
 * through Noesis.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile.Load_UCs
{
    public class MiscLinearAdvancedSettings : UserControl
    {
        public MiscLinearAdvancedSettings()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/Load_UCs/MiscLinearAdvancedSettings.xaml");
        }
    }
}
