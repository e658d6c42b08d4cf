/*
 * UserControl whose constructor loads the linear miscellaneous-load properties XAML layout through
 * Noesis.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile.Load_UCs
{
    public class MiscLinearProperties : UserControl
    {
        public MiscLinearProperties()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/Load_UCs/MiscLinearProperties.xaml");
        }
    }
}
