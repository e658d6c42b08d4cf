/*
 * UserControl whose constructor loads the medical equipment advanced settings XAML layout through
 * Noesis GUI.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile.Load_UCs
{
    public class MedicalEquipmentAdvancedSettings : UserControl
    {
        public MedicalEquipmentAdvancedSettings()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/Load_UCs/MedicalEquipmentAdvancedSettings.xaml");
        }
    }
}
