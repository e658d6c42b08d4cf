/*
 * Builds this user control from the AdditionalToolsExhaust XAML layout when constructed and adds
 * no further behavior.
 */
namespace Assets.App.Views.AdditionalTools
{
    /// <summary>
    /// AdditionalToolsExhaust
    /// </summary>
    public class AdditionalToolsExhaust : Noesis.UserControl
    {

        public AdditionalToolsExhaust()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/AdditionalTools/AdditionalToolsExhaust.xaml");
        }
    }
}
