/*
 * Wraps a XAML layout as a Noesis user control, loading it in the constructor.
 */
using Noesis;

namespace Assets.App.Views.CreateSpec
{
    public class ModelConfigFirstSection : UserControl
    {
        public ModelConfigFirstSection()
        {
            GUI.LoadComponent(this, "Assets/App/Views/CreateSpec/ModelConfigFirstSection.xaml");
        }
    }
}
