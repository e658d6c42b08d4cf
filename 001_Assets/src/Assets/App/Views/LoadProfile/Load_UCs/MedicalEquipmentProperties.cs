/*
 * UserControl whose constructor loads the medical equipment properties XAML layout through Noesis
 * GUI.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile.Load_UCs
{
    public class MedicalEquipmentProperties : UserControl
    {
        public MedicalEquipmentProperties()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/Load_UCs/MedicalEquipmentProperties.xaml");
        }
    }
}
