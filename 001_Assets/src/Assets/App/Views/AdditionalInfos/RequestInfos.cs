/*
 * Builds this user control from its RequestInfos XAML layout at construction, with no further
 * code-behind.
 */
namespace Assets.App.Views.AdditionalInfos
{
    /// <summary>
    /// RequestInfos
    /// </summary>
    public class RequestInfos : Noesis.UserControl
    {

        public RequestInfos()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/AdditionalInfos/RequestInfos.xaml");
        }
    }
}
