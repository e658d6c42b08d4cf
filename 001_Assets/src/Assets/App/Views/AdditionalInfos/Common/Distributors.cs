/*
 * Builds this user control from the Distributors XAML layout at construction and adds no further
 * behavior.
 */
namespace Assets.App.Views.AdditionalInfos.Common
{
    /// <summary>
    /// Distributors
    /// </summary>
    public class Distributors : Noesis.UserControl
    {

        public Distributors()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/AdditionalInfos/Common/Distributors.xaml");
        }
    }
}
