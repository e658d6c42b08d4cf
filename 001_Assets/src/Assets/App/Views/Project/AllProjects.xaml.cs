/*
 * Noesis user control whose constructor only loads its XAML layout.
 */
namespace Assets.App.Views.Project
{
    public class AllProjects : Noesis.UserControl
    {
        public AllProjects()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/Project/AllProjects.xaml");
        }
    }
}
