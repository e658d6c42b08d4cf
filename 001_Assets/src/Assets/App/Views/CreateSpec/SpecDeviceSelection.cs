/*
 * A Noesis user control whose constructor loads the listed XAML into this instance.
 */
using Noesis;

namespace Assets.App.Views.CreateSpec
{
    public class SpecDeviceSelection : UserControl
    {
        public SpecDeviceSelection()
        {
            GUI.LoadComponent(this, "Assets/App/Views/CreateSpec/SpecDeviceSelection.xaml");
        }
    }
}
