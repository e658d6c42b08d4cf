/*
 * A Noesis user control; constructing it loads the XAML at the given path into it.
 */
using Noesis;

namespace Assets.App.Views.CreateSpec
{
    public class ModelConfigSecondSection : UserControl
    {
        public ModelConfigSecondSection()
        {
            GUI.LoadComponent(this, "Assets/App/Views/CreateSpec/ModelConfigSecondSection.xaml");
        }
    }
}
