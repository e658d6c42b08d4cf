/*
 * Builds a load profile by replaying drag and drop in the load profile scene, opens the genset
 * selection screen, and checks the sizing result, the listed gensets with their colors and
 * acceptance texts, and how a chosen genset reaches the project and the side bar. The constructor
 * runs ProjectWithLoadProfile, so each test starts logged in with a new project's load profile
 * open. ProjectWithLoadProfile, LoadsOnTwoSteps and OpenSelection are public and static, so
 * SizingReportTests runs the same path on an online program to check that each report kind is
 * mailed. The static helpers look up controllers from the running player on each access.
 */
using Assets.App.ViewModels.Project;
using Assets.App.ViewModels.SelectGenset;
using Assets.App.ViewModels.Shared;
using Assets.App.Views.LoadProfile.ViewModels;
using Assets.App.Views.SelectGenset;
using Assets.App.Views.Shared;
using QuickSizeBO;
using UnityEngine.EventSystems;
using Xunit;
using static QuickSize.Tests.App.TheProgram;

namespace QuickSize.Tests.App
{
    public class SelectGensetTests : IDisposable
    {
        /// <summary>
        /// This program runs offline, so CreateAccount below creates a local account only.
        /// </summary>
        private readonly TheProgram program = new TheProgram();

        public SelectGensetTests()
        {
            ProjectWithLoadProfile(program);
        }

        /// <summary>
        /// Logged in with a new account and a new project whose load profile is open
        /// </summary>
        public static void ProjectWithLoadProfile(TheProgram program)
        {
            program.CreateAccount("jane01", "secret123");
            program.LogIn("jane01", "secret123");
            // The side bar commands need a logged-in user, so the test waits for the login to
            // finish first.
            Until(() => Data.User.CurrentUser != null);
            Execute(SideBar, "ProjectsCommand");
            Execute(program.ViewModel<ProjectsViewModel>(), "CreateProjectCommand");
            program.ViewModel<ProjectsEditViewModel>().Name = "Plant 1";
            Execute(program.ViewModel<ProjectsEditViewModel>(), "SaveProjectCommand");
            Execute(SideBar, "LoadProfileCommand");
        }

        public void Dispose() => program.Dispose();

        private static SideBarViewModel SideBar => (SideBarViewModel)((SideBar)Player.Window.FindName("SideBar")).DataContext;

        private static DataController Data => (DataController)MainController.Instance.GetController("DataController");

        /// <summary>
        /// The root load of the line chart is where the loads are dropped, directly or through a
        /// transformer.
        /// </summary>
        private static LineChartLoad Root => LineChartManager.Instance.RootLoad.GetComponent<LineChartLoad>();

        /// <summary>
        /// Replays a drag from the palette item of the given type: begin the drag, drop on the
        /// target with an empty pointer event, end the drag, then run frames. The helpers treat the
        /// controller's current load afterwards as the load just dropped.
        /// </summary>
        private static LineChartLoad Drop(string type, LineChartLoad target)
        {
            DragHandler item = LoadProfileScene.Palette[type].GetComponent<DragHandler>();
            item.OnBeginDrag();
            target.OnDrop(new PointerEventData());
            item.OnEndDrag();
            Frames();
            return Data.LineChart.CurrentLoad;
        }

        /// <summary>
        /// A motor on step 1, lighting and a UPS behind a transformer on step 2
        /// </summary>
        public static void LoadsOnTwoSteps(double motorHp)
        {
            ((MotorViewModel)Drop(LineChartManager.MOTOR, Root).LoadVM).powerValue = motorHp;
            LineChartLoad transformer = Drop(LineChartManager.TRANSFORMER, Root);
            // The light is dropped on the transformer, not on Root, so it sits behind the
            // transformer.
            LightingLoadViewModel light = (LightingLoadViewModel)Drop(LineChartManager.LIGHT, transformer).LoadVM;
            // Single throws unless exactly one step has ID 2.
            light.step = light.Steps.Single(s => s.ID == 2);
            ((LightingLoad)light.LoadInfos).power = 10;
            // The UPS is dropped on Root next to the transformer, then moved to step 2 with a
            // rating of 20 and a loading of 1.
            GenericLoadViewModel ups = Drop(LineChartManager.UPS, Root).LoadVM;
            ups.step = ups.Steps.Single(s => s.ID == 2);
            ((UPSLoad)ups.LoadInfos).rating = 20;
            ((UPSLoad)ups.LoadInfos).loading = 1;
        }

        public static SelectGensetViewModel OpenSelection(TheProgram program)
        {
            // The assertion stops the test early if the command did not switch to the selection
            // view.
            Execute(SideBar, "SelectGensetCommand");
            Assert.IsType<SelectGenset>(program.CurrentView);
            return program.ViewModel<SelectGensetViewModel>();
        }

        [Fact]
        public void Genset_selection_sizes_the_load_profile_and_selects_the_optimum()
        {
            LoadsOnTwoSteps(25);

            SelectGensetViewModel selection = OpenSelection(program);

            // Four items were dropped but only three loads are counted across steps 1 and 2, so
            // the transformer is not one of the listed loads.
            Assert.Equal(new[] { 1, 2 }, selection.FinalCalculationResult.listeSteps.Select(s => s.id));
            Assert.Equal(3, selection.FinalCalculationResult.listeSteps.Sum(s => s.listeLoads.Count));
            Assert.Equal(new[] { "BD500", "BD300", "BD150", "BD60", "BD20" }, selection.GensetItems.Select(g => g.Model));
            // Exactly one item carries the translated optimum text. Only that item is green, and
            // BD20 shows a red acceptance color.
            GensetItem optimum = selection.GensetItems.Single(g => g.Acceptance == Assets.App.Class.Traductions.GetTraduction("OPTIMUM_GENERATOR"));
            Assert.Equal(Noesis.Colors.Green, optimum.ModelColor.Color);
            Assert.All(selection.GensetItems.Where(g => g != optimum), g => Assert.NotEqual(Noesis.Colors.Green, g.ModelColor.Color));
            Assert.Equal(Noesis.Colors.Red, selection.GensetItems.Single(g => g.Model == "BD20").AcceptanceColor.Color);
            // The optimum is selected on its own and written to both the project and the side bar.
            Assert.Same(optimum, selection.SelectedItem);
            Assert.Equal(optimum.ID, Data.Project.CurrentGenset.id);
            Assert.Equal(optimum.Model, SideBar.SelectedGenset);
            // The running kW appears with two decimals ("F2"), and the project's maximum load as a
            // percentage with one decimal ("P1").
            Assert.Equal(selection.FinalCalculationResult.powerCalculationResult.RunningLoadCalculation.kW.Value.ToString("F2"), selection.RunningKW);
            Assert.Equal(Data.Project.CurrentProject.profile_engine.max_load.ToString("P1"), selection.ProjectMaxLoad);
        }

        [Fact]
        public void A_profile_that_no_genset_carries_shows_every_genset_rejected()
        {
            // A 500 hp motor makes every genset rejected. None is selected, and no acceptance text
            // contains NOT_FOUND.
            LoadsOnTwoSteps(500);

            SelectGensetViewModel selection = OpenSelection(program);

            Assert.All(selection.GensetItems, g => Assert.Equal(Noesis.Colors.Red, g.AcceptanceColor.Color));
            Assert.All(selection.GensetItems, g => Assert.DoesNotContain("NOT_FOUND", g.Acceptance));
            Assert.Null(Data.Project.CurrentGenset);
            Assert.Null(selection.SelectedItem);

            selection.SelectedItem = selection.GensetItems.First();
            // With no genset acceptable, the optimum command clears a manual pick, and the side
            // bar shows "-".
            Execute(selection, "OptimumGensetCommand");
            Assert.Null(selection.SelectedItem);
            Assert.Equal("-", SideBar.SelectedGenset);
        }

        [Fact]
        public void A_profile_that_cannot_be_sized_keeps_its_error_on_the_selection_screen()
        {
            // A single motor left at its palette defaults cannot be sized, and the error banner
            // stays on the selection screen.
            Drop(LineChartManager.MOTOR, Root);

            OpenSelection(program);

            Assert.Equal("Error", program.Banner?.Item1);
        }

        [Fact]
        public void Another_genset_picked_becomes_the_project_genset_until_the_optimum_is_chosen_again()
        {
            LoadsOnTwoSteps(25);
            SelectGensetViewModel selection = OpenSelection(program);
            GensetItem optimum = selection.SelectedItem;

            selection.SelectedItem = selection.GensetItems.First();
            // Picking another item changes the project genset and the side bar straight away. The
            // optimum command then restores the optimum's id and model.
            Assert.Equal(("BD500", "BD500"), (Data.Project.CurrentGenset.model, SideBar.SelectedGenset));
            selection.SelectedItem = null;

            Execute(selection, "OptimumGensetCommand");
            Assert.Equal((optimum.ID, optimum.Model), (Data.Project.CurrentGenset.id, SideBar.SelectedGenset));
        }

        [Fact]
        public void The_report_button_is_hidden_offline()
        {
            LoadsOnTwoSteps(25);
            OpenSelection(program);
            // This program is offline, so the report button is collapsed.
            Assert.Equal(Noesis.Visibility.Collapsed, ((Noesis.Button)program.CurrentView.FindName("ReportBtn")).Visibility);
        }
    }
}

namespace QuickSize.Tests.App
{
    public class SizingReportTests : IDisposable
    {
        /// <summary>
        /// The program must be online because the reports are mailed through the web API.
        /// </summary>
        private readonly TheProgram program = new TheProgram(online: true);

        public void Dispose() => program.Dispose();

        /// <summary>
        /// Each row gives a report key, a unit key, the end of the mail's route, and a text the
        /// mail body must contain.
        /// </summary>
        [Theory]
        [InlineData("summary_report", "DUTY_ENGLISH", "envoyerSummarySizingReport", "OptimumGenerator")]
        [InlineData("detailed_report", "DUTY_INTERNATIONAL", "envoyerDetailedSizingReport", "chart")]
        [InlineData("diagram_title", "DUTY_ENGLISH", "envoyerOneLineReport", "chart")]
        public void Each_sizing_report_is_mailed_with_its_data(string report, string unit, string route, string content)
        {
            // The same offline-style setup runs here, but CreateAccount now works online.
            // AccountForm's default email becomes the report's recipient.
            SelectGensetTests.ProjectWithLoadProfile(program);
            SelectGensetTests.LoadsOnTwoSteps(25);
            SelectGensetViewModel selection = SelectGensetTests.OpenSelection(program);
            Assert.Equal(Noesis.Visibility.Visible, ((Noesis.Button)program.CurrentView.FindName("ReportBtn")).Visibility);

            Execute(selection, "ReportCommand");
            // The report command opens a SelectUnitViewModel in the temporary view. There the
            // report type and unit are chosen by key before submitting.
            SelectUnitViewModel options = Assert.IsType<SelectUnitViewModel>(program.Window.TempView.DataContext);
            options.ReportType = options.ReportTypes.Single(r => r.Key == report);
            options.UnitType = options.UnitTypes.Single(u => u.Key == unit);
            Execute(options, "SubmitCommand");
            Until(() => program.Banner?.Item1 == "Info");

            Newtonsoft.Json.Linq.JObject mail = program.Outbox.Last();
            // The newest mail must end with the row's route and go to the account's email. The
            // info banner text also ends with that address.
            Assert.EndsWith(route, (string)mail["route"]);
            Assert.Equal("jane@example.com", (string)mail["to"]);
            Assert.Contains(content, mail["body"].ToString());
            Assert.EndsWith("jane@example.com", program.Banner?.Item2);
        }
    }
}
