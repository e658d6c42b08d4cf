/*
 * Noesis user control whose constructor only loads its XAML layout.
 */
namespace Assets.App.Views.Project
{
    public class ProjectsDownload : Noesis.UserControl
    {
        public ProjectsDownload()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/Project/ProjectsDownload.xaml");
        }
    }
}
