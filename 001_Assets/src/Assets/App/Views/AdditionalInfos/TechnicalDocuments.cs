/*
 * Builds this user control from the TechnicalDocuments XAML layout at construction and adds no
 * further behavior.
 */
namespace Assets.App.Views.AdditionalInfos
{
    /// <summary>
    /// TechnicalDocuments
    /// </summary>
    public class TechnicalDocuments : Noesis.UserControl
    {

        public TechnicalDocuments()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/AdditionalInfos/TechnicalDocuments.xaml");
        }
    }
}
