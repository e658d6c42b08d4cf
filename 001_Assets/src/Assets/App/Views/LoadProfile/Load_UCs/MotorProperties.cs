/*
 * UserControl whose constructor loads the motor properties XAML layout through Noesis GUI.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile.Load_UCs
{
    public class MotorProperties : UserControl
    {
        public MotorProperties()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/Load_UCs/MotorProperties.xaml");
        }
    }
}
