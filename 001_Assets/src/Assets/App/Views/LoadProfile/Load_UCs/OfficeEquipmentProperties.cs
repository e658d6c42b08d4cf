/*
 * UserControl whose constructor loads the office equipment properties XAML layout through Noesis
 * GUI.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile.Load_UCs
{
    public class OfficeEquipmentProperties : UserControl
    {
        public OfficeEquipmentProperties()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/Load_UCs/OfficeEquipmentProperties.xaml");
        }
    }
}
