/*
 * Builds this user control from the AdditionalToolsSettings XAML layout when constructed and adds
 * no further behavior.
 */
namespace Assets.App.Views.AdditionalTools
{
    /// <summary>
    /// AdditionalToolsSettings
    /// </summary>
    public class AdditionalToolsSettings : Noesis.UserControl
    {

        public AdditionalToolsSettings()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/AdditionalTools/AdditionalToolsSettings.xaml");
        }
    }
}
