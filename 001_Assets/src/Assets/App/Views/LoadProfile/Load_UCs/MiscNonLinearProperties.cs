/*
 * UserControl whose constructor loads the non-linear miscellaneous-load properties XAML layout
 * through Noesis GUI.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile.Load_UCs
{
    public class MiscNonLinearProperties : UserControl
    {
        public MiscNonLinearProperties()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/Load_UCs/MiscNonLinearProperties.xaml");
        }
    }
}
