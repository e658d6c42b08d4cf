/*
 * UserControl whose constructor loads the elevator properties XAML layout through Noesis GUI.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile.Load_UCs
{
    public class ElevatorProperties : UserControl
    {
        public ElevatorProperties()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/Load_UCs/ElevatorProperties.xaml");
        }
    }
}
