/*
 * UserControl whose constructor loads the calculation result XAML layout through Noesis GUI.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile.Load_UCs
{
    public class CalculationResult : UserControl
    {
        public CalculationResult()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/Load_UCs/CalculationResult.xaml");
        }
    }
}
