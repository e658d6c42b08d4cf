/*
 * UserControl whose constructor loads the air conditioner properties XAML layout through Noesis
 * GUI.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile.Load_UCs
{
    public class AirConditionnerProperties : UserControl
    {
        public AirConditionnerProperties()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/Load_UCs/AirConditionnerProperties.xaml");
        }
    }
}
