/*
 * UserControl whose constructor loads the welder properties XAML layout through Noesis GUI.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile.Load_UCs
{
    public class WelderProperties : UserControl
    {
        public WelderProperties()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/Load_UCs/WelderProperties.xaml");
        }
    }
}
