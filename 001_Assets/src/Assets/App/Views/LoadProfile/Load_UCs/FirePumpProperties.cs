/*
 * UserControl whose constructor loads the fire pump properties XAML layout through Noesis.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile.Load_UCs
{
    public class FirePumpProperties : UserControl
    {
        public FirePumpProperties()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/Load_UCs/FirePumpProperties.xaml");
        }
    }
}
