/*
 * Builds this user control from its RequestQuote XAML layout at construction, with no further
 * code-behind.
 */
namespace Assets.App.Views.AdditionalInfos
{
    /// <summary>
    /// RequestQuote
    /// </summary>
    public class RequestQuote : Noesis.UserControl
    {

        public RequestQuote()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/AdditionalInfos/RequestQuote.xaml");
        }
    }
}
