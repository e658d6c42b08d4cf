/*
 * Lists the locally stored projects and lets the user open, delete or leave them. The constructor
 * fills ProjectsList from the project controller. Deleting asks for confirmation first, then
 * deletes by name and reloads the list so the bound view drops the removed entry. Cancel sends a
 * renderer event to show the projects display again.
 */
using Assets.App.Class;
using Assets.App.Class.MVVM;
using Assets.App.Controllers;
using QuickSizeBO;
using System.Collections.Generic;

namespace Assets.App.ViewModels.Project
{
    public class AllProjectsViewModel : BaseViewModel
    {
        public string FRM_AUTH_CREATE_CANCEL => Traductions.GetTraduction("FRM_AUTH_CREATE_CANCEL");
        public string ALL_LOCAL_PROJECTS => Traductions.GetTraduction("ALL_LOCAL_PROJECTS");
        public string PROJECT_OPEN => Traductions.GetTraduction("PROJECT_OPEN");
        public string PROJECT_DELETE => Traductions.GetTraduction("PROJECT_DELETE");
        public string CONFIRMATION => Traductions.GetTraduction("CONFIRMATION");
        public string CONFIRM_DELETE_PROJECT => Traductions.GetTraduction("CONFIRM_DELETE_PROJECT");

        public DelegateCommand OpenProjectCommand { get; protected set; }
        public DelegateCommand DeleteProjectCommand { get; protected set; }
        public DelegateCommand CancelCommand { get; protected set; }

        private List<LastProjectInfo> projectsList;
        /// <summary>
        /// Change notification fires only when a different list reference is assigned, so editing
        /// the existing list in place would not refresh the view.
        /// </summary>
        public List<LastProjectInfo> ProjectsList
        {
            get => projectsList;
            set
            {
                if (projectsList != value)
                {
                    projectsList = value;
                    OnPropertyChanged(nameof(ProjectsList));
                }
            }
        }

        public AllProjectsViewModel()
        {
            OpenProjectCommand = new DelegateCommand(OpenProject);
            DeleteProjectCommand = new DelegateCommand(DeleteProject);
            CancelCommand = new DelegateCommand(Cancel);

            ProjectsList = dataController.Project.GetLocalProjects(true);
        }

        /// <summary>
        /// The command parameter is expected to be the project name; a non-string parameter becomes
        /// null, and that null is what gets passed on.
        /// </summary>
        private void OpenProject(object parameter)
        {
            var name = parameter as string;
            dataController.Project.OpenProject(name);
        }

        private void DeleteProject(object parameter)
        {
            // The delete runs inside the dialog callback, so nothing happens until the user
            // answers, and any answer other than Yes leaves the project in place.
            DisplayConfirmDialog(CONFIRMATION, CONFIRM_DELETE_PROJECT, false,
                (confirm) =>
                {
                    if (confirm == DialogResult.Yes)
                    {
                        var name = parameter as string;
                        dataController.Project.DeleteProject(name);
                        // Reloading after the delete hands the view a fresh list, so the removed
                        // project disappears.
                        ProjectsList = dataController.Project.GetLocalProjects(true);
                    }
                });
        }

        private void Cancel(object parameter)
        {
            SendMessageToRendererController(RendererEvents.DisplayProjects, null);
        }
    }
}
