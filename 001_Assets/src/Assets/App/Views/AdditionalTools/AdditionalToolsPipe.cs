/*
 * Builds this user control from the AdditionalToolsPipe XAML layout when constructed and adds no
 * further behavior.
 */
namespace Assets.App.Views.AdditionalTools
{
    /// <summary>
    /// AdditionalToolsPipe
    /// </summary>
    public class AdditionalToolsPipe : Noesis.UserControl
    {

        public AdditionalToolsPipe()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/AdditionalTools/AdditionalToolsPipe.xaml");
        }
    }
}
