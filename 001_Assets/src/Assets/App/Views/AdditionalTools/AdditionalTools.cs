/*
 * Builds this user control from its AdditionalTools XAML layout at construction and adds no
 * further behavior.
 */
namespace Assets.App.Views.AdditionalTools
{
    /// <summary>
    /// AdditionalTools
    /// </summary>
    public class AdditionalTools : Noesis.UserControl
    {

        public AdditionalTools()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/AdditionalTools/AdditionalTools.xaml");
        }
    }
}
