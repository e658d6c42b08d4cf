/*
 * Builds this user control from the AdditionalToolsRoom XAML layout when constructed and adds no
 * further behavior.
 */
namespace Assets.App.Views.AdditionalTools
{
    /// <summary>
    /// AdditionalToolsRoom
    /// </summary>
    public class AdditionalToolsRoom : Noesis.UserControl
    {

        public AdditionalToolsRoom()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/AdditionalTools/AdditionalToolsRoom.xaml");
        }
    }
}
