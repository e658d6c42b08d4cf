/*
 * Builds this user control from the AdditionalToolsSoundPressure XAML layout when it is
 * constructed and adds no further behavior.
 */
namespace Assets.App.Views.AdditionalTools
{
    /// <summary>
    /// AdditionalToolsSoundPressure
    /// </summary>
    public class AdditionalToolsSoundPressure : Noesis.UserControl
    {

        public AdditionalToolsSoundPressure()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/AdditionalTools/AdditionalToolsSoundPressure.xaml");
        }
    }
}
