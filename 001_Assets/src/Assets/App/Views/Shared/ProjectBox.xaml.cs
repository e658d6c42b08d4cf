/*
 * Noesis user control that loads its XAML and, on every Loaded event, replaces its data context
 * with a new SideBarViewModel instance.
 */
using Assets.App.ViewModels.Shared;

namespace Assets.App.Views.Shared
{
    public class ProjectBox : Noesis.UserControl
    {
        public ProjectBox()
        {
            Noesis.GUI.LoadComponent(this, "Assets/App/Views/Shared/ProjectBox.xaml");

            Loaded += ProjectBox_Loaded;
        }

        private void ProjectBox_Loaded(object sender, Noesis.RoutedEventArgs e)
        {
            DataContext = new SideBarViewModel();
        }
    }
}
