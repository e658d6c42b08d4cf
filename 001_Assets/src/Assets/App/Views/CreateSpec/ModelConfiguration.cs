/*
 * A Noesis user control that takes its layout from a single XAML file.
 */
using Noesis;

namespace Assets.App.Views.CreateSpec
{
    public class ModelConfiguration : UserControl
    {
        public ModelConfiguration()
        {
            GUI.LoadComponent(this, "Assets/App/Views/CreateSpec/ModelConfiguration.xaml");
        }
    }
}
