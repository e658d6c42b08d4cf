/*
 * Builds this user control from the AdditionalToolsSizingResult XAML layout when it is constructed
 * and adds no further behavior.
 */
namespace Assets.App.Views.AdditionalTools
{
    /// <summary>
    /// AdditionalToolsSizingResult
    /// </summary>
    public class AdditionalToolsSizingResult : Noesis.UserControl
    {

        public AdditionalToolsSizingResult()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/AdditionalTools/AdditionalToolsSizingResult.xaml");
        }
    }
}
