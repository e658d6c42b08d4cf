/*
 * A Noesis user control with no code of its own; the constructor loads its XAML file.
 */
using Noesis;

namespace Assets.App.Views.CreateSpec
{
    public class ModelConfigFourthSection : UserControl
    {
        public ModelConfigFourthSection()
        {
            GUI.LoadComponent(this, "Assets/App/Views/CreateSpec/ModelConfigFourthSection.xaml");
        }
    }
}
