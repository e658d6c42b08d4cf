using Assets.App.ViewModels.Project;
using Assets.App.ViewModels.Shared;
using Assets.App.Views.Project;
using Assets.App.Views.Shared;
using Assets.App.Views.User;
using JSONManager;
using QuickSizeBO;
using Xunit;
using static QuickSize.Tests.App.TheProgram;

namespace QuickSize.Tests.App
{
    /// <summary>
    /// Each test starts offline with one logged-in account, already on the Projects view.
    /// </summary>
    public class ProjectTests : IDisposable
    {
        private readonly TheProgram program = new TheProgram();

        public ProjectTests()
        {
            program.CreateAccount("jane01", "secret123");
            program.LogIn("jane01", "secret123");
            Assert.IsType<UserDefault>(program.CurrentView);
            Execute(SideBar, "ProjectsCommand");
        }

        public void Dispose() => program.Dispose();

        private SideBarViewModel SideBar => (SideBarViewModel)((SideBar)Player.Window.FindName("SideBar")).DataContext;

        private static DataController Data => (DataController)MainController.Instance.GetController("DataController");

        private string Translation(string key) => Assets.App.Class.Traductions.GetTraduction(key);

        /// <summary>
        /// Tests check banners right after Execute, so they rely on the save finishing within the
        /// call.
        /// </summary>
        private void CreateProject(string name)
        {
            Execute(program.ViewModel<ProjectsViewModel>(), "CreateProjectCommand");
            ProjectsEditViewModel form = program.ViewModel<ProjectsEditViewModel>();
            form.Name = name;
            form.CustomerName = "ACME";
            Execute(form, "SaveProjectCommand");
        }

        [Fact]
        public void A_new_project_is_prefilled_from_the_user_defaults_checked_created_opened_and_listed()
        {
            Execute(program.ViewModel<ProjectsViewModel>(), "CreateProjectCommand");
            ProjectsEditViewModel form = program.ViewModel<ProjectsEditViewModel>();
            // A new project takes its voltage and max load from the current user's profiles.
            Assert.Equal(Data.User.CurrentUser.profile_electrical.voltage.id, form.Voltage.id);
            Assert.Equal(Data.User.CurrentUser.profile_engine.max_load, form.MaxLoad);

            Execute(form, "SaveProjectCommand");
            Assert.Equal(("Warning", Translation("FRM_PROJECT_NEW_NO_NAME")), program.Banner);
            // The name becomes a file name (see "Plant 2.qsp" below), so a "/" is rejected.
            form.Name = "Plant/1";
            Execute(form, "SaveProjectCommand");
            Assert.Equal(("Warning", Translation("PROJECT_INVALID_FILENAME")), program.Banner);

            form.Name = "Plant 1";
            Execute(form, "SaveProjectCommand");

            Assert.IsType<Projects>(program.CurrentView);
            Assert.True(File.Exists(Data.Project.GetProjectPath()));
            Assert.Equal(("Plant 1", true), (SideBar.ProjectName, SideBar.ProjectOpened));
            Assert.Equal("Plant 1", program.ViewModel<ProjectsViewModel>().ProjectsList.Single().name);

            CreateProject("Plant 1");
            Assert.Equal(("Warning", Translation("PROJECT_DUPLICATE_NAME")), program.Banner);
        }

        [Fact]
        public void Edited_settings_are_saved_in_the_project_file_and_shown_when_it_is_reopened()
        {
            CreateProject("Plant 2");
            CreateProject("Plant 1");
            // Project files are named after the project with ".qsp", in the same folder as the
            // current one.
            string other = Path.Combine(Path.GetDirectoryName(Data.Project.GetProjectPath()), "Plant 2.qsp"), content = File.ReadAllText(other);
            Execute(program.ViewModel<ProjectsViewModel>(), "EditProjectCommand");
            ProjectsEditViewModel form = program.ViewModel<ProjectsEditViewModel>();
            form.Voltage = form.Voltages.Single(v => v.name == "277/480");
            form.MaxLoad = 0.8;
            form.Altitude = 1200;
            form.VoltageDip = 0.2;
            // Renaming the current project, Plant 1, to an existing name must be refused without
            // touching that other file.
            form.Name = "Plant 2";
            Execute(form, "SaveProjectCommand");
            Assert.Equal(("Warning", Translation("PROJECT_DUPLICATE_NAME")), program.Banner);
            Assert.Equal(content, File.ReadAllText(other));
            form.Name = "Plant 3";
            Execute(form, "SaveProjectCommand");

            ProjectModel saved = Deserialize.Process(File.ReadAllText(Data.Project.GetProjectPath())).project;
            Assert.Equal(("277/480", 0.8, 1200.0, 0.2), (saved.profile_electrical.voltage.name, saved.profile_engine.max_load, saved.profile_site.altitude, saved.profile_requirements.voltage_dip));
            // Plant 1 is gone after the rename to Plant 3, so a rename replaces the file rather
            // than copying it.
            Assert.Equal(new[] { "Plant 2", "Plant 3" }, Data.Project.GetLocalProjects(false).Select(p => p.name));
            // Closing and reopening shows the edited values reload from the file.
            Execute(SideBar, "CloseProjectCommand");
            Execute(program.ViewModel<ProjectsViewModel>(), "OpenProjectCommand", "Plant 3");
            Execute(program.ViewModel<ProjectsViewModel>(), "EditProjectCommand");
            Assert.Equal(("277/480", 0.8), (program.ViewModel<ProjectsEditViewModel>().Voltage.name, program.ViewModel<ProjectsEditViewModel>().MaxLoad));
        }

        [Fact]
        public void A_project_saved_in_metric_keeps_its_altitude_and_temperature()
        {
            CreateProject("Plant 1");
            // With unit "2" the altitude label ends in "(m)".
            Execute(program.Menu, "ChangeUnitCommand", "2");
            Execute(program.ViewModel<ProjectsViewModel>(), "EditProjectCommand");
            ProjectsEditViewModel form = program.ViewModel<ProjectsEditViewModel>();
            Assert.EndsWith("(m)", form.FRM_USERDEFAULT_SITE_ALTITUDE);
            form.Altitude = 1000;
            form.Temperature = 40;
            Execute(form, "SaveProjectCommand");

            // Values are stored in feet and Fahrenheit: 1000 m is 3280.84 ft and 40 °C is 104 °F,
            // checked to one decimal.
            Assert.Equal(3280.84, Data.Project.CurrentProject.profile_site.altitude, 1);
            Assert.Equal(104, Data.Project.CurrentProject.profile_site.max_ambiant_temp, 1);
            Execute(SideBar, "ProjectsCommand");
            Execute(program.ViewModel<ProjectsViewModel>(), "EditProjectCommand");
            // Reopening shows 1000 m again. Saving unchanged must not convert the value a second
            // time.
            Assert.Equal(1000, program.ViewModel<ProjectsEditViewModel>().Altitude, 6);
            Execute(program.ViewModel<ProjectsEditViewModel>(), "SaveProjectCommand");
            Assert.Equal(3280.84, Data.Project.CurrentProject.profile_site.altitude, 1);
        }

        [Fact]
        public void Recent_and_local_projects_are_listed_opened_and_deleted()
        {
            CreateProject("Plant 1");
            CreateProject("Plant 2");
            ProjectsViewModel projects = program.ViewModel<ProjectsViewModel>();
            // The recent list puts the newest project first.
            Assert.Equal(new[] { "Plant 2", "Plant 1" }, projects.ProjectsList.Select(p => p.name));
            Assert.All(projects.ProjectsList, p => Assert.True(p.last_update > DateTime.Now.AddMinutes(-1)));

            Execute(projects, "OpenProjectCommand", "Plant 1");
            Assert.Equal("Plant 1", Data.Project.CurrentProject.name);
            projects = program.ViewModel<ProjectsViewModel>();
            // This removes the project only from the recent list. The all-projects view below
            // still has two.
            Execute(projects, "DeleteLastProjectCommand", projects.ProjectsList.Single(p => p.name == "Plant 2").id);
            Assert.Equal(new[] { "Plant 1" }, projects.ProjectsList.Select(p => p.name));

            Execute(projects, "ListAllProjectsCommand");
            AllProjectsViewModel all = Assert.IsType<AllProjectsViewModel>(program.CurrentView.DataContext);
            Assert.Equal(2, all.ProjectsList.Count);
            // Deleting by name asks first. "No" keeps the project, and only "Yes" removes the
            // file.
            Execute(all, "DeleteProjectCommand", "Plant 2");
            Assert.Equal(2, all.ProjectsList.Count);
            Execute(program.Window.TempView.DataContext, "NoCommand");
            Assert.Equal(2, all.ProjectsList.Count);
            Execute(all, "DeleteProjectCommand", "Plant 2");
            Execute(program.Window.TempView.DataContext, "YesCommand");
            Assert.Equal(new[] { "Plant 1" }, all.ProjectsList.Select(p => p.name));
            Assert.False(Data.Project.ProjectExist("Plant 2"));
        }

        [Fact]
        public void The_side_bar_saves_and_closes_the_current_project()
        {
            CreateProject("Plant 1");
            // The copy is opened by its name without the ".qsp" extension.
            string original = Data.Project.GetProjectPath(), copy = Path.Combine(Path.GetDirectoryName(original), "Plant 1 copy.qsp");
            File.Copy(original, copy);
            Execute(program.ViewModel<ProjectsViewModel>(), "OpenProjectCommand", "Plant 1 copy");
            Data.Project.CurrentProject.description = "changed";

            // The side bar saves only to the opened file. The original keeps its old description.
            Execute(SideBar, "SaveProjectCommand");
            Assert.Equal("changed", Deserialize.Process(File.ReadAllText(copy)).project.description);
            Assert.NotEqual("changed", Deserialize.Process(File.ReadAllText(original)).project.description);
            Execute(program.ViewModel<ProjectsViewModel>(), "EditProjectCommand");
            program.ViewModel<ProjectsEditViewModel>().Name = "Plant 5";
            Execute(program.ViewModel<ProjectsEditViewModel>(), "SaveProjectCommand");
            // The rename removes the copy's file and leaves the original alone.
            Assert.Equal((true, false), (File.Exists(original), File.Exists(copy)));
            Execute(SideBar, "CloseProjectCommand");

            Assert.Null(Data.Project.CurrentProject);
            Assert.Null(program.Window.TempView);
            Assert.Equal(("-", false), (SideBar.ProjectName, SideBar.ProjectOpened));
        }
    }
}
