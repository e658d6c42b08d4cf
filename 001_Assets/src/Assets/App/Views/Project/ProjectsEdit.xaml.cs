/*
 * Noesis user control whose constructor only loads its XAML layout.
 */
namespace Assets.App.Views.Project
{
    public class ProjectsEdit : Noesis.UserControl
    {
        public ProjectsEdit()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/Project/ProjectsEdit.xaml");
        }
    }
}
