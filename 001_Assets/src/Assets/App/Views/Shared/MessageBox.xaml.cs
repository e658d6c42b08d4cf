/*
 * Noesis user control whose constructor only loads its XAML layout.
 */
namespace Assets.App.Views.Shared
{
    public class MessageBox : Noesis.UserControl
    {
        public MessageBox()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/Shared/MessageBox.xaml");
        }
    }
}
