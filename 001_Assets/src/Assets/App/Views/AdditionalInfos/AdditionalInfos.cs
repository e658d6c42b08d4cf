/*
 * Builds this user control from its AdditionalInfos XAML layout at construction and adds no
 * further behavior.
 */
namespace Assets.App.Views.AdditionalInfos
{
    /// <summary>
    /// AdditionalInfos
    /// </summary>
    public class AdditionalInfos : Noesis.UserControl
    {

        public AdditionalInfos()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/AdditionalInfos/AdditionalInfos.xaml");
        }
    }
}
