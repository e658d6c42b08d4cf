/*
 * A Noesis user control that loads its XAML layout when it is constructed.
 */
using Noesis;

namespace Assets.App.Views.CreateSpec
{
    public class EnclosureTankOptions : UserControl
    {
        public EnclosureTankOptions()
        {
            GUI.LoadComponent(this, "Assets/App/Views/CreateSpec/EnclosureTankOptions.xaml");
        }
    }
}
