/*
 * Exercises the load-profile editor inside a running TheProgram. The constructor makes and logs in
 * an account, saves a project and opens the load-profile screen, so each test starts with the root
 * tile selected and no loads under it. Tests drop palette items onto tiles as a drag does. They
 * then check the load object behind each tile, the tile's text fields read by reflection from its
 * renderer, and the calculation results in the side panel. Others check recomputation when inputs
 * change, duplication, reparenting, deletion, the steps panel, saving and reopening, and capture
 * of the diagram to a PNG.
 */
using Assets.App.ViewModels.Shared;
using Assets.App.Views.LoadProfile;
using Assets.App.Views.LoadProfile.Load_UCs;
using Assets.App.Views.LoadProfile.ViewModels;
using Assets.App.Views.Shared;
using JSONManager;
using QuicksizeBO.Serialization;
using QuickSizeBO;
using QuickSizeBO.Helper;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static QuickSize.Tests.App.TheProgram;

namespace QuickSize.Tests.App
{
    public class LoadProfileTests : IDisposable
    {
        /// <summary>
        /// Started without online mode, unlike the spec tests.
        /// </summary>
        private readonly TheProgram program = new TheProgram();

        /// <summary>
        /// xUnit runs this constructor before each test, so each test gets a fresh account, project
        /// and load-profile screen.
        /// </summary>
        public LoadProfileTests()
        {
            program.CreateAccount("jane01", "secret123");
            program.LogIn("jane01", "secret123");
            Execute(SideBar, "ProjectsCommand");
            Execute(program.ViewModel<Assets.App.ViewModels.Project.ProjectsViewModel>(), "CreateProjectCommand");
            // The edit form exists only after the create command, so it is fetched afterwards.
            var form = program.ViewModel<Assets.App.ViewModels.Project.ProjectsEditViewModel>();
            form.Name = "Plant 1";
            Execute(form, "SaveProjectCommand");
            Execute(SideBar, "LoadProfileCommand");
        }

        public void Dispose() => program.Dispose();

        private SideBarViewModel SideBar => (SideBarViewModel)((SideBar)Player.Window.FindName("SideBar")).DataContext;

        private static DataController Data => (DataController)MainController.Instance.GetController("DataController");

        /// <summary>
        /// The root tile is the LineChartLoad component of the manager's root object.
        /// </summary>
        private static LineChartLoad Root => LineChartManager.Instance.RootLoad.GetComponent<LineChartLoad>();

        /// <summary>
        /// The selected tile is read from the data controller, which a drop sets to the new tile.
        /// </summary>
        private static LineChartLoad Selected => Data.LineChart.CurrentLoad;

        /// <summary>
        /// Only direct children, in transform order; tests index into this list and rely on that
        /// order.
        /// </summary>
        private static List<LineChartLoad> Children(LineChartLoad tile) =>
            tile.ChildrensParent.Cast<Transform>().Select(t => t.GetComponent<LineChartLoad>()).ToList();

        /// <summary>
        /// Reads a public field of the renderer by name through reflection; an unknown field name
        /// gives null from GetField and the call then throws.
        /// </summary>
        private static string Text(LineChartLoad tile, string field) =>
            ((UnityEngine.UI.Text)tile.LoadVM.Renderer.GetType().GetField(field).GetValue(tile.LoadVM.Renderer)).text;

        /// <summary>
        /// Drags the palette item of a load type and drops it on a tile, as the user does; the new tile is selected
        /// </summary>
        private static LineChartLoad Drop(string type, LineChartLoad target)
        {
            // Palette items are keyed by the LineChartManager type constants.
            DragHandler item = LoadProfileScene.Palette[type].GetComponent<DragHandler>();
            item.OnBeginDrag();
            // The drop must come between begin and end drag, as the drag handler is what the tile
            // receives from.
            target.OnDrop(new PointerEventData());
            item.OnEndDrag();
            // Frames runs before the selection is read, which is then returned as the new tile.
            Frames();
            return Selected;
        }

        /// <summary>
        /// Results are the DataContexts of the CalculationResult controls in the panel, in panel
        /// order.
        /// </summary>
        private static IEnumerable<LoadCalculationResult> PanelResults(LoadProfile view) =>
            ((Noesis.StackPanel)view.FindName("ChildControlsPanel")).Children.OfType<Assets.App.Views.LoadProfile.Load_UCs.CalculationResult>().Select(c => (LoadCalculationResult)c.DataContext);

        [Fact]
        public void The_root_tile_shows_the_project_and_its_panel_changes_it()
        {
            LoadProfile view = Assert.IsType<LoadProfile>(program.CurrentView);
            Assert.Equal(Root, Selected);
            Assert.IsType<GroupProperties>(((Noesis.StackPanel)view.FindName("ChildControlsPanel")).Children[0]);
            GroupViewModel group = (GroupViewModel)Root.LoadVM;

            // Each property set on the root group view model is expected to write through to the
            // current project's profiles.
            group.Voltage = group.Voltages.Single(v => v.name == "277/480");
            group.phase = 1;
            group.qte = 2;
            group.altitude = 3000;
            group.voltage_dip = 0.2;
            group.harmonic_distorsion = 0.1;
            group.seismic = group.RequiredOrNot.Single(x => x.Key == "REQUIRED");

            ProjectModel project = Data.Project.CurrentProject;
            Assert.Equal(("277/480", 1, 2, 3000.0), (project.profile_electrical.voltage.name, project.profile_electrical.phase, project.profile_electrical.qte_gens, project.profile_site.altitude));
            Assert.Equal((0.2, 0.1, true), (project.profile_requirements.voltage_dip, project.profile_requirements.harmonic_distorsion, project.profile_requirements.seismic));
            // The group image follows the phase: phase 1 gives the sprite named Phase_1.
            Assert.Equal("Phase_1", ((GroupRenderer)Root.LoadVM.Renderer).GroupImage.sprite.name);
        }

        /// <summary>
        /// Runs once per palette type, checking the full name of the load class the drop creates.
        /// </summary>
        [Theory]
        [InlineData(LineChartManager.LIGHT, "QuickSizeBO.LightingLoad")]
        [InlineData(LineChartManager.BATTERYCHARGER, "QuickSizeBO.BatteryChargerLoad")]
        [InlineData(LineChartManager.OFFICEEQUIPMENT, "QuickSizeBO.OfficeEquipmentLoad")]
        [InlineData(LineChartManager.MISCLINEAR, "QuickSizeBO.MiscLinearLoad")]
        [InlineData(LineChartManager.MISCNONLINEAR, "QuickSizeBO.MiscNonLinearLoad")]
        [InlineData(LineChartManager.UPS, "QuickSizeBO.UPSLoad")]
        [InlineData(LineChartManager.MEDICALEQUIPMENT, "QuickSizeBO.MedicalEquipmentLoad")]
        [InlineData(LineChartManager.WELDER, "QuickSizeBO.WelderLoad")]
        [InlineData(LineChartManager.MOTOR, "QuickSizeBO.MotorLoad")]
        [InlineData(LineChartManager.AIRCONDITIONER, "QuickSizeBO.AirConditionerLoad")]
        [InlineData(LineChartManager.FIREPUMP, "QuickSizeBO.FirePumpLoad")]
        [InlineData(LineChartManager.ELEVATOR, "QuickSizeBO.ElevatorLoad")]
        [InlineData(LineChartManager.TRANSFORMER, "QuickSizeBO.TransformerLoad")]
        [InlineData(LineChartManager.CIRCUITBREAKER, "QuickSizeBO.CircuitBreakerLoad")]
        [InlineData(LineChartManager.ATS, "QuickSizeBO.ATSLoad")]
        public void A_load_of_each_type_dropped_on_the_root_gets_its_tile_and_panel(string type, string loadType)
        {
            LineChartLoad tile = Drop(type, Root);

            Assert.Equal(loadType, tile.LoadVM.LoadInfos.GetType().ToString());
            Assert.Same(tile, Children(Root).Single());
            Assert.Equal(tile.LoadVM.LoadInfos.name, Text(tile, "Name"));
            Assert.False(string.IsNullOrEmpty(tile.LoadVM.LoadInfos.name));
            // The step text is "Step 1" only when the new load is in step 1; otherwise it is
            // empty.
            Assert.Equal(tile.LoadVM.LoadInfos.step == 1 ? "Step 1" : "", Text(tile, "Step"));
            // Tiles that can hold children show no calculation results; others show the running
            // result and then the starting result, and their power text reads 1x0KW because no
            // power is entered yet.
            if (tile.CanHaveChildrens)
                Assert.Empty(PanelResults((LoadProfile)program.CurrentView));
            else
            {
                Assert.Equal("1x0KW", Text(tile, "Power"));
                Assert.Equal(new[] { tile.LoadVM.LoadInfos.calculation_result.RunningLoadCalculation, tile.LoadVM.LoadInfos.calculation_result.StartingLoadCalculation },
                    PanelResults((LoadProfile)program.CurrentView));
            }
        }

        [Fact]
        public void Changing_the_inputs_of_a_load_recomputes_it_and_its_tile()
        {
            MotorViewModel motor = (MotorViewModel)Drop(LineChartManager.MOTOR, Root).LoadVM;
            motor.powerValue = 25;
            double atl = motor.LoadInfos.calculation_result.StartingLoadCalculation.kVA.Value;
            // After setting 25, a soft start with ramp must lower the starting kVA below the value
            // read before.
            motor.StartingMethod = motor.MotorStartingMethods.Single(m => m.name == "SOFT_START_WITH_RAMP");
            Assert.True(motor.LoadInfos.calculation_result.StartingLoadCalculation.kVA < atl);
            double running = motor.LoadInfos.calculation_result.RunningLoadCalculation.kW.Value;
            Assert.True(running > 18);
            // The power text is quantity, "x", the running kW rounded to 2 decimals, then "KW".
            Assert.Equal("1x" + Math.Round(running, 2) + "KW", Text(Selected, "Power"));
            motor.quantity = 2;
            // Quantity 2 doubles the running kW, compared to 6 decimals.
            Assert.Equal(2 * running, motor.LoadInfos.calculation_result.RunningLoadCalculation.kW.Value, 6);

            UPSLoad ups = (UPSLoad)Drop(LineChartManager.UPS, Root).LoadVM.LoadInfos;
            // Fields set on the load object directly also trigger the recomputation; at full
            // loading a 50 rating gives more than 50 kVA running.
            ups.rating = 50;
            ups.loading = 1;
            Assert.True(ups.calculation_result.RunningLoadCalculation.kVA > 50);

            LightingLoadViewModel light = (LightingLoadViewModel)Drop(LineChartManager.LIGHT, Root).LoadVM;
            ((LightingLoad)light.LoadInfos).power = 10;
            double incandescent = light.LoadInfos.calculation_result.RunningLoadCalculation.kVA.Value;
            // Fluorescent with a magnetic ballast must give more running kVA than the default type
            // measured before.
            light.Lighting_Type = light.LightingTypes.Single(t => t.name == "FLOURESCENT");
            light.LightingBallast = light.LightingBallasts.Single(b => b.name == "MAGNETIC");
            Assert.True(light.LoadInfos.calculation_result.RunningLoadCalculation.kVA > incandescent);

            WelderLoadViewModel welder = (WelderLoadViewModel)Drop(LineChartManager.WELDER, Root).LoadVM;
            welder.CurrentACDC = "DC";
            Assert.Equal("DC", ((WelderLoad)welder.LoadInfos).welder_specs.ACDC);
            ((WelderLoad)welder.LoadInfos).running_kva = 25;
            // A 25 kVA running welder gives 37.5 kVA starting, 1.5 times the running value.
            Assert.Equal(37.5, welder.LoadInfos.calculation_result.StartingLoadCalculation.kVA.Value, 6);

            MiscLinearLoad heater = (MiscLinearLoad)Drop(LineChartManager.MISCLINEAR, Root).LoadVM.LoadInfos;
            heater.power = 20;
            Assert.Equal(20, heater.calculation_result.StartingLoadCalculation.kW);

            OfficeEquipmentLoad office = (OfficeEquipmentLoad)Drop(LineChartManager.OFFICEEQUIPMENT, Root).LoadVM.LoadInfos;
            (office.nbComputers, office.nbPrinters, office.nbFaxMachines, office.nbCopiers) = (10, 2, 1, 1);
            // With 10 computers, 2 printers, 1 fax and 1 copier the running power factor is 0.82
            // to 2 decimals.
            Assert.Equal(0.82, office.calculation_result.RunningLoadCalculation.PF.Value, 2);
        }

        [Fact]
        public void The_common_properties_change_the_load_and_its_tile()
        {
            MiscLinearLoadViewModel load = (MiscLinearLoadViewModel)Drop(LineChartManager.MISCLINEAR, Root).LoadVM;

            load.name = "Heaters";
            load.description = "Shop heaters";
            load.step = load.Steps.Single(s => s.ID == 3);
            load.quantity = 4;

            Assert.Equal(("Heaters", "Shop heaters", "Step 3"), (Text(Selected, "Name"), Text(Selected, "Description"), Text(Selected, "Step")));
            Assert.Equal((3, 4), (load.LoadInfos.step, load.LoadInfos.quantity));
            // The connection list of the load includes 3_PHASES.
            Assert.Contains(load.LoadInfos.LoadConnections, c => c.name == "3_PHASES");
        }

        [Fact]
        public void Loads_are_deleted_duplicated_and_reparented()
        {
            // Builds the chain root → transformer → breaker → motor.
            LineChartLoad transformer = Drop(LineChartManager.TRANSFORMER, Root);
            LineChartLoad breaker = Drop(LineChartManager.CIRCUITBREAKER, transformer);
            LineChartLoad motor = Drop(LineChartManager.MOTOR, breaker);
            ((MotorViewModel)motor.LoadVM).powerValue = 10;
            // A light dropped on the motor adds no child, because a motor tile holds no children.
            Drop(LineChartManager.LIGHT, motor);
            Assert.Empty(Children(motor));

            // The copy is appended as the second child of the root with its whole subtree.
            LineChartManager.Instance.DuplicateLoad(transformer);
            LineChartLoad copy = Children(Root)[1];
            LineChartLoad copiedMotor = Children(Children(copy).Single()).Single();
            // The copy is deep: its quantity, calculation result and harmonics are separate
            // objects from the original's.
            copiedMotor.LoadVM.LoadInfos.quantity = 3;
            Assert.Equal(1, motor.LoadVM.LoadInfos.quantity);
            Assert.NotSame(motor.LoadVM.LoadInfos.calculation_result, copiedMotor.LoadVM.LoadInfos.calculation_result);
            Assert.NotSame(motor.LoadVM.LoadInfos.individual_current_harmonics, copiedMotor.LoadVM.LoadInfos.individual_current_harmonics);

            LineChartManager.Instance.LoadSelected(breaker);
            // Starting a reparent shows the target button on other tiles such as the copy, but not
            // on the breaker itself.
            breaker.OnReparentClicked();
            Assert.Equal((true, false), (copy.ReparentingChildBtn.activeInHierarchy, breaker.ReparentingChildBtn.activeInHierarchy));
            // The selected breaker moves under the copy, leaving the transformer with no children
            // and the copy with two.
            LineChartManager.Instance.ReparentChildren(copy);
            Assert.Equal(2, Children(copy).Count);
            Assert.Empty(Children(transformer));

            // Deleting the copy lifts its two breakers to the root, which then holds the
            // transformer first and three tiles in all.
            LineChartManager.Instance.DeleteLoad(copy);
            Assert.Equal(new[] { transformer }, Children(Root).Take(1));
            Assert.Contains(breaker, Children(Root));
            Assert.Equal(3, Children(Root).Count);
        }

        [Fact]
        public void The_steps_panel_groups_the_loads_and_moves_one_to_another_step()
        {
            LineChartLoad motor = Drop(LineChartManager.MOTOR, Root);
            Drop(LineChartManager.UPS, Root);

            ((Noesis.Button)program.CurrentView.FindName("StepButton")).PerformClick();
            StepPanel panel = (StepPanel)((Noesis.StackPanel)program.CurrentView.FindName("StepControlPanel")).Children[0];
            StepPanelViewModel steps = (StepPanelViewModel)panel.DataContext;
            Assert.Equal(2, steps.Data.Single(s => s.ID == 1).Loads.Count);
            ((Noesis.TreeView)panel.FindName("TreeView")).SelectedItem = motor.LoadVM.LoadInfos;
            steps.SelectedStep = steps.AllData.Single(s => s.ID == 2);

            Assert.Equal("Step 2", Text(motor, "Step"));
            Assert.Equal(new[] { 1, 2 }, steps.Data.Select(s => s.ID));
        }

        [Fact]
        public void A_saved_project_opens_with_its_load_tree()
        {
            LineChartLoad transformer = Drop(LineChartManager.TRANSFORMER, Root);
            MotorViewModel pump = (MotorViewModel)Drop(LineChartManager.MOTOR, transformer).LoadVM;
            (pump.powerValue, pump.name) = (15, "Chiller pump");
            pump.StartingMethod = pump.MotorStartingMethods.Single(m => m.name == "VFD");
            pump.VFDType = pump.MotorVFDTypes.Single(v => v.name == "TWELVE_PULSE");
            ((UPSLoad)Drop(LineChartManager.UPS, Root).LoadVM.LoadInfos).rating = 40;
            // The project is saved and closed, then opened again by name to rebuild the tree from
            // the saved file.
            Execute(SideBar, "SaveProjectCommand");
            Execute(SideBar, "CloseProjectCommand");

            Execute(program.ViewModel<Assets.App.ViewModels.Project.ProjectsViewModel>(), "OpenProjectCommand", "Plant 1");
            Execute(SideBar, "LoadProfileCommand");

            List<LineChartLoad> top = Children(Root);
            // The top-level order of the saved loads is kept.
            Assert.Equal(new[] { "QuickSizeBO.TransformerLoad", "QuickSizeBO.UPSLoad" }, top.Select(t => t.LoadVM.LoadInfos.GetType().ToString()));
            Assert.Equal("Chiller pump", Text(Children(top[0]).Single(), "Name"));
            MotorLoad motor = (MotorLoad)Children(top[0]).Single().LoadVM.LoadInfos;
            Assert.Equal((15.0, "TWELVE_PULSE"), (motor.power, motor.vfd_type.name));
            // The reopened motor has a running kW above 10 again.
            Assert.True(motor.calculation_result.RunningLoadCalculation.kW > 10);
            Assert.Equal(40, ((UPSLoad)top[1].LoadVM.LoadInfos).rating);
            // The saved file holds three loads: transformer, pump and UPS.
            Assert.Equal(3, ProjectHelper.GetAllLoads(Deserialize.Process(File.ReadAllText(Data.Project.GetProjectPath())).root).Count);
        }

        [Fact]
        public void The_diagram_is_captured_to_a_picture_of_its_size()
        {
            Drop(LineChartManager.MOTOR, Root);
            // The folder is emptied first so the single file found after capture is the new
            // picture.
            string folder = Path.Combine(Application.dataPath, "screenshots");
            if (Directory.Exists(folder)) Directory.Delete(folder, true);

            LineChartManager.Instance.CreatePicture();
            Frames(2);

            string picture = Directory.GetFiles(folder).Single();
            byte[] png = File.ReadAllBytes(picture);
            File.Delete(picture);
            // A PNG stores width and then height as big-endian 32-bit integers at bytes 16–23, in
            // its IHDR chunk.
            int width = (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19], height = (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23];
            // The picture width must equal the root tile's width.
            Assert.Equal((width, height), ((int)Root.GetComponent<RectTransform>().rect.width, 2 * 166));
            // The file name must hold screen_, the width, x and the height before the trailing
            // part the substring cuts off.
            Assert.EndsWith("screen_" + width + "x" + height, Path.GetFileNameWithoutExtension(picture).Substring(0, Path.GetFileNameWithoutExtension(picture).LastIndexOf('_') - 11));
        }
    }
}
