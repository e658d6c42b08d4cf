/*
 * UserControl whose constructor loads the individual current harmonics XAML layout through Noesis
 * GUI.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile.Load_UCs
{
    public class IndividualCurrentHarmonics : UserControl
    {
        public IndividualCurrentHarmonics()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/Load_UCs/IndividualCurrentHarmonics.xaml");
        }
    }
}
