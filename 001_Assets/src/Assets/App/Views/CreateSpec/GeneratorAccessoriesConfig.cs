/*
 * A Noesis user control whose constructor fills it from the given XAML path.
 */
using Noesis;

namespace Assets.App.Views.CreateSpec
{
    public class GeneratorAccessoriesConfig : UserControl
    {
        public GeneratorAccessoriesConfig()
        {
            GUI.LoadComponent(this, "Assets/App/Views/CreateSpec/GeneratorAccessoriesConfig.xaml");
        }
    }
}
