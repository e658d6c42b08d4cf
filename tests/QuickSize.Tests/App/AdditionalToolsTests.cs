/*
 * These tests cover the additional tools of the side bar. A settings tab (index 0) uses its
 * voltage, frequency and fuel to filter the generator list that the sound pressure, exhaust pipe,
 * fuel line and room tabs (1 to 4) pick from. The offline class logs in an account in its
 * constructor, opens the screen with OpenTools and reaches each tab with Tab, which returns that
 * tab's view model. The unit test switches units between metric and imperial and checks that
 * inputs and results convert both ways. The online class checks that each tab mails a report
 * through the web API, which the test program records in Outbox as JSON.
 */
using Assets.App.ViewModels.AdditionalTools;
using Assets.App.ViewModels.Authentication;
using Assets.App.ViewModels.Project;
using Assets.App.ViewModels.Shared;
using Assets.App.Views.AdditionalTools;
using Assets.App.Views.Project;
using Assets.App.Views.Shared;
using Assets.App.Views.User;
using Noesis;
using QuickSizeBO;
using Xunit;
using static QuickSize.Tests.App.TheProgram;

namespace QuickSize.Tests.App
{
    /// <summary>
    /// The additional tools of the side bar, offline: settings, sound pressure, exhaust pipe, fuel line and room sizing, unit switch
    /// </summary>
    public class AdditionalToolsTests : IDisposable
    {
        /// <summary>
        /// Offline, so the report button stays collapsed.
        /// </summary>
        private readonly TheProgram program = new TheProgram();

        public AdditionalToolsTests()
        {
            program.CreateAccount("jane01", "secret123");
            program.LogIn("jane01", "secret123");
        }

        public void Dispose() => program.Dispose();

        /// <summary>
        /// The side bar view model is reached through the named control in the player's window.
        /// </summary>
        private SideBarViewModel SideBar => (SideBarViewModel)((SideBar)Player.Window.FindName("SideBar")).DataContext;

        private AdditionalToolsViewModel Tools => program.ViewModel<AdditionalToolsViewModel>();

        private AdditionalToolsViewModel OpenTools()
        {
            Execute(SideBar, "AdditionalToolsCommand");
            Assert.IsType<AdditionalTools>(program.CurrentView);
            return Tools;
        }

        /// <summary>
        /// Navigation and the tab's view model both come from the shared tools view model; the cast
        /// throws if the index shows another tab type.
        /// </summary>
        private T Tab<T>(string index)
        {
            Execute(Tools, "NavigateCommand", index);
            return (T)Tools.CurrentView.DataContext;
        }

        /// <summary>
        /// Single throws if the model is missing from the given list or appears twice, which makes
        /// a filtering change fail loudly.
        /// </summary>
        private static GeneratorModel Model(IEnumerable<GeneratorModel> gensets, string model) => gensets.Single(g => g.model == model);

        private static string[] Models(IEnumerable<GeneratorModel> gensets) => gensets.Select(g => g.model).ToArray();

        [Fact]
        public void The_settings_come_from_the_user_or_the_open_project_and_refresh_the_gensets_of_every_tab()
        {
            OpenTools();
            AdditionalToolsSettingsViewModel settings = Tab<AdditionalToolsSettingsViewModel>("0");
            // With no project open, the settings come from the user: 120/208 V, three phase, 60
            // Hz, diesel and the 150C standby rise, which give five diesel models.
            Assert.Equal(("120/208", 3, "60 Hz", "DIESEL", "150C_STANDBY"), (settings.Voltage.name, settings.Phase, settings.Frequency.name, settings.FuelType.name, settings.AltTempRiseDuty.name));
            Assert.Equal(new[] { "BD20", "BD60", "BD150", "BD300", "BD500" }, Models(Tools.Gensets));
            // The fuel line tab is hidden for diesel, so navigating to "3" leaves the settings tab
            // in place.
            Assert.True(Tools.IsPipeSizingCalculatorHidden);
            Execute(Tools, "NavigateCommand", "3");
            Assert.IsType<AdditionalToolsSettings>(Tools.CurrentView);

            // 277/480 drops BD20. Each tab is read after the change, so the check shows that the
            // settings reach the other tabs.
            settings.Voltage = settings.Voltages.Single(v => v.name == "277/480");
            Assert.Equal(new[] { "BD60", "BD150", "BD300", "BD500" }, Models(Tab<AdditionalToolsSoundPressureViewModel>("1").ListGensets));
            // Natural gas shows the fuel line tab and leaves only BG150 in all four tabs.
            settings.FuelType = settings.FuelTypes.Single(f => f.name == "NATURAL_GAS");
            Assert.False(Tools.IsPipeSizingCalculatorHidden);
            Assert.Equal(new[] { "BG150" }, Models(Tab<AdditionalToolsSoundPressureViewModel>("1").ListGensets));
            Assert.Equal(new[] { "BG150" }, Models(Tab<AdditionalToolsExhaustViewModel>("2").ParentVM.Gensets));
            Assert.Equal(new[] { "BG150" }, Models(Tab<AdditionalToolsPipeViewModel>("3").ListGensets));
            // Next is enabled on the fuel line tab because the room tab follows it.
            Assert.True(Tools.NextButtonEnabled);
            Assert.Equal(new[] { "BG150" }, Models(Tab<AdditionalToolsRoomViewModel>("4").ListGensets));
            // No model matches 50 Hz with natural gas, so the room list is empty rather than
            // stale.
            settings.Frequency = settings.Frequencies.Single(f => f.name == "50 Hz");
            Assert.Empty(Tab<AdditionalToolsRoomViewModel>("4").ListGensets);
            // LP vapor also keeps the fuel line tab shown.
            settings.FuelType = settings.FuelTypes.Single(f => f.name == "LP_VAPOR");
            Assert.False(Tools.IsPipeSizingCalculatorHidden);

            // A saved project replaces the user's settings: its name, customer, contact and
            // 277/480 voltage show up. The fuel is diesel again, so the room tab lists the four
            // diesel models without BD20.
            Execute(SideBar, "ProjectsCommand");
            Execute(program.ViewModel<ProjectsViewModel>(), "CreateProjectCommand");
            ProjectsEditViewModel form = program.ViewModel<ProjectsEditViewModel>();
            (form.Name, form.CustomerName, form.CustomerContact) = ("Plant 1", "ACME", "John");
            form.Voltage = form.Voltages.Single(v => v.name == "277/480");
            Execute(form, "SaveProjectCommand");
            OpenTools();
            settings = Tab<AdditionalToolsSettingsViewModel>("0");
            Assert.Equal(("Plant 1", "ACME", "John", "277/480"), (settings.ProjectName, settings.CustomerName, settings.CustomerContact, settings.Voltage.name));
            Assert.Equal(new[] { "BD60", "BD150", "BD300", "BD500" }, Models(Tab<AdditionalToolsRoomViewModel>("4").ListGensets));
        }

        [Fact]
        public void Sound_pressure_gives_the_three_enclosures_at_23_ft_and_at_the_distance_and_no_report_offline()
        {
            OpenTools();
            AdditionalToolsSoundPressureViewModel sound = Tab<AdditionalToolsSoundPressureViewModel>("1");
            sound.CurrentGenset = Model(sound.ListGensets, "BD60");
            sound.Distance = 50;

            // The first row is at the fixed 23 ft and the second at the chosen 50 ft. Each of the
            // three readings drops by the same 6.2 dB, for example 78.1 to 71.9.
            Assert.Equal(("23", "78.1", "71.9", "66.4"), (sound.GensetDistanceStr, sound.GensetWeatherStr, sound.GensetSoundLevel1Str, sound.GensetSoundLevel2Str));
            Assert.Equal(("50", "71.9", "65.7", "60.2"), (sound.UserDistanceStr, sound.UserWeatherStr, sound.UserSoundLevel1Str, sound.UserSoundLevel2Str));
            // Offline, the report button stays collapsed even on a calculator tab.
            Assert.Equal(Visibility.Collapsed, Tools.ReportVisibility);
        }

        [Fact]
        public void Exhaust_pipe_sizing_gives_the_diameter_and_pressure_drop_of_each_silencer_clamps_its_input_or_says_NA()
        {
            // Setting BD20's hospital silencer inlet to 0 in the genset database is what removes
            // HOSPITAL from its silencer list.
            program.GensetSql("UPDATE generator SET hospital_silencer_inlet_diameter_in = 0 WHERE model = 'BD20'");
            OpenTools();
            AdditionalToolsExhaustViewModel exhaust = Tab<AdditionalToolsExhaustViewModel>("2");
            exhaust.CurrentGenset = Model(exhaust.ParentVM.Gensets, "BD60");
            exhaust.Silencer = exhaust.ListSilencer.Single(s => s.name == "HOSPITAL");
            Assert.Equal(3.5, exhaust.GensetSilencerInlet);
            exhaust.CurrentGenset = Model(exhaust.ParentVM.Gensets, "BD20");
            // Without HOSPITAL, the selection falls back to the first remaining silencer,
            // CRITICAL.
            Assert.Equal(new[] { "CRITICAL", "USER" }, exhaust.ListSilencer.Select(s => s.name));
            Assert.Equal("CRITICAL", exhaust.Silencer.name);
            exhaust.CurrentGenset = Model(exhaust.ParentVM.Gensets, "BD60");
            exhaust.Silencer = exhaust.ListSilencer.Single(s => s.name == "HOSPITAL");
            // Going from BD60 on HOSPITAL to BD150 keeps HOSPITAL, which BD150 offers. Its 2.2
            // back pressure shows as 2.2 × 0.295, the kPa to inHg factor also used for
            // PressureDropHg.
            exhaust.CurrentGenset = Model(exhaust.ParentVM.Gensets, "BD150");
            Assert.Equal(new[] { "CRITICAL", "HOSPITAL", "USER" }, exhaust.ListSilencer.Select(s => s.name));
            Assert.Equal((5.0, 2.2 * 0.295), (exhaust.GensetSilencerInlet, exhaust.CurrentSilencerBackPressure));

            exhaust.Silencer = exhaust.ListSilencer.Single(s => s.name == "CRITICAL");
            exhaust.PipeLenght = 50;
            exhaust.Qte90NormalBends = 3;
            // With CRITICAL, 50 ft of pipe and three bends, the 4 in inlet gives a 4 in minimum
            // pipe and a 5.8801 kPa drop.
            Assert.Equal((4.0, 4.0), (exhaust.GensetSilencerInlet, exhaust.MinimumSizePipe.Value));
            Assert.Equal(5.8801, exhaust.PressureDropKpa.Value, 4);
            // The water-column and mercury drops are the kPa drop times 4.01474213311 and 0.295.
            Assert.Equal(exhaust.PressureDropKpa.Value * 4.01474213311, exhaust.PressureDropH2o.Value, 6);
            Assert.Equal(exhaust.PressureDropKpa.Value * 0.295, exhaust.PressureDropHg.Value, 6);
            exhaust.DualExhaust = true;
            // Dual exhaust lowers the same case to 2.7389 kPa, and it is turned off again before
            // the next step.
            Assert.Equal(2.7389, exhaust.PressureDropKpa.Value, 4);
            exhaust.DualExhaust = false;

            exhaust.Silencer = exhaust.ListSilencer.Single(s => s.name == "USER");
            exhaust.CurrentSilencerBackPressure = 1;
            // A user silencer with a back pressure of 1 needs a 5 in pipe.
            Assert.Equal(5.0, exhaust.MinimumSizePipe);
            exhaust.PipeLenght = 20000;
            exhaust.Qte90MiteredBends = 500;
            exhaust.Qte45LongBends = -3;
            // Out-of-range inputs are clamped: length 20000 to 10000, mitered bends 500 to 100 and
            // −3 to 0. The clamped values give a 14 in pipe.
            Assert.Equal((10000.0, 100, 0, 14.0), (exhaust.PipeLenght, exhaust.Qte90MiteredBends, exhaust.Qte45LongBends, exhaust.MinimumSizePipe.Value));
            exhaust.CurrentSilencerBackPressure = 10;
            // A back pressure of 10 leaves no pipe size, so all four displayed results read "N/A".
            Assert.Equal(("N/A", "N/A", "N/A", "N/A"), (exhaust.DisplayMinimumSizePipe, exhaust.DisplayPressureDropKpa, exhaust.DisplayPressureDropH2o, exhaust.DisplayPressureDropHg));
        }

        [Fact]
        public void Fuel_line_sizing_gives_the_minimum_pipe_size_and_drops_and_its_gas_type_is_the_settings_fuel()
        {
            OpenTools();
            AdditionalToolsSettingsViewModel settings = Tab<AdditionalToolsSettingsViewModel>("0");
            settings.FuelType = settings.FuelTypes.Single(f => f.name == "NATURAL_GAS");
            AdditionalToolsPipeViewModel pipe = Tab<AdditionalToolsPipeViewModel>("3");
            pipe.CurrentGenset = Model(pipe.ListGensets, "BG150");
            // The gas type follows the fuel chosen in settings.
            Assert.Equal("NATURAL_GAS", pipe.GasType.name);
            Assert.Equal(new[] { 7.0, 9, 11 }, pipe.ListInletFuelPressure.Select(p => p.Value));
            // The inlet pressure choices are 7, 9 and 11; the largest is selected, and the supply
            // pressure starts at 12.
            Assert.Equal((11.0, 12.0), (pipe.CurrentInletFuelPressure.Value, pipe.FuelSupplyInletPressure));

            pipe.PipeLenght = 50;
            pipe.Qte90NormalBends = 4;
            pipe.QteBallValves = 1;
            // With 50 ft, four bends and one ball valve the pipe is 2.5 in. A 14 supply lowers it
            // to 2.0, and then the 7 inlet pressure lowers it to 1.5.
            Assert.Equal(2.5, pipe.MinimumSizePipe);
            Assert.Equal((0.1027, 0.4123, 0.0303), (Math.Round(pipe.PressureDropKpa.Value, 4), Math.Round(pipe.PressureDropH2o.Value, 4), Math.Round(pipe.PressureDropHg.Value, 4)));
            pipe.FuelSupplyInletPressure = 14;
            Assert.Equal(2.0, pipe.MinimumSizePipe);
            pipe.CurrentInletFuelPressure = pipe.ListInletFuelPressure[0];
            Assert.Equal(1.5, pipe.MinimumSizePipe);

            // Choosing propane here writes LP_VAPOR back to the settings. The tab stays shown and
            // BG150 is kept, now as an LP vapor genset needing 2.0 in.
            pipe.GasType = pipe.ListeGasType.Single(g => g.name == "PROPANE");
            Assert.Equal("LP_VAPOR", settings.FuelType.name);
            Assert.False(Tools.IsPipeSizingCalculatorHidden);
            Assert.Equal(("BG150", "LP_VAPOR", 2.0), (pipe.CurrentGenset?.model, pipe.CurrentGenset?.fuel_type.name, pipe.MinimumSizePipe));
        }

        [Fact]
        public void Room_sizing_gives_the_room_setback_exhaust_and_louvers()
        {
            OpenTools();
            AdditionalToolsRoomViewModel room = Tab<AdditionalToolsRoomViewModel>("4");
            room.CurrentGenset = Model(room.ListGensets, "BD150");

            // BD150's room size, setback, exhaust position and louvers come out in inches as
            // decimals.
            Assert.Equal((182m, 117m, 76m), (room.RoomLenght, room.RoomWidth, room.RoomHeight));
            Assert.Equal((6m, false), (room.GeneratorSetbackFromWall, room.FlushAgainstTheWall));
            Assert.Equal((66m, 0m, 6m), (room.ExhaustHeight, room.LeftOfCenterline, room.RightOfCenterline));
            Assert.Equal((51m, 54m, 45m, 47m, 38m), (room.InletLouverHeight, room.InletLouverWidth, room.OutletLouverHeight, room.OutletLouverWidth, room.OutletLouverAboveGrade));
        }

        [Fact]
        public void The_unit_switch_converts_the_inputs_and_results_of_every_tab_to_the_same_answers()
        {
            // Unit "2" is metric, as the "m" and "mm" labels below show. 15.24 m equals 50 ft, so
            // every input matches the imperial cases.
            Execute(program.Menu, "ChangeUnitCommand", "2");
            OpenTools();
            Tab<AdditionalToolsSettingsViewModel>("0").FuelType = Tab<AdditionalToolsSettingsViewModel>("0").FuelTypes.Single(f => f.name == "NATURAL_GAS");
            AdditionalToolsSoundPressureViewModel sound = Tab<AdditionalToolsSoundPressureViewModel>("1");
            sound.CurrentGenset = Model(sound.ListGensets, "BG150");
            sound.Distance = 15.24m;
            AdditionalToolsExhaustViewModel exhaust = Tab<AdditionalToolsExhaustViewModel>("2");
            exhaust.CurrentGenset = Model(exhaust.ParentVM.Gensets, "BG150");
            exhaust.PipeLenght = 15.24;
            exhaust.Qte90NormalBends = 3;
            exhaust.Silencer = exhaust.ListSilencer.Single(s => s.name == "USER");
            exhaust.CurrentSilencerBackPressure = 50;
            AdditionalToolsPipeViewModel pipe = Tab<AdditionalToolsPipeViewModel>("3");
            pipe.CurrentGenset = Model(pipe.ListGensets, "BG150");
            // Selecting BG150 gives a supply pressure of 304.8, which is 12 × 25.4.
            Assert.Equal(304.8, pipe.FuelSupplyInletPressure, 6);
            pipe.PipeLenght = 15.24;
            pipe.Qte90NormalBends = 4;
            pipe.FuelSupplyInletPressure = 0;
            // A back pressure of 50 and a supply of 0 leave no size in either tab; both values are
            // then set back to workable ones.
            Assert.Equal(("N/A", "N/A"), (exhaust.DisplayMinimumSizePipe, pipe.DisplayMinimumSizePipe));
            exhaust.CurrentSilencerBackPressure = 2;
            pipe.FuelSupplyInletPressure = 304.8;
            AdditionalToolsRoomViewModel room = Tab<AdditionalToolsRoomViewModel>("4");
            room.CurrentGenset = Model(room.ListGensets, "BG150");

            Assert.Equal(("7", "15.2"), (sound.GensetDistanceStr, sound.UserDistanceStr));
            Assert.Equal(("m", "mm"), (sound.LenghtUnit, room.LenghtUnit));
            // The metric results are saved so they can be compared after switching back.
            decimal? weather = sound.UserWeather;
            (double?, double?) exhaustResult = (exhaust.MinimumSizePipe, exhaust.PressureDropKpa);
            (double?, double?) pipeResult = (pipe.MinimumSizePipe, pipe.PressureDropKpa);
            // 120 + 72 = 192 in, times 25.4 = 4876.8, rounded to 4877 mm.
            Assert.Equal(Math.Round((120m + 72) * 25.4m), room.RoomLenght);

            Execute(program.Menu, "ChangeUnitCommand", "1");
            // Switching to unit "1" converts 15.24 m back to 50 ft. The genset distance returns to
            // 23 ft, while the sound level is unchanged.
            Assert.Equal((50m, weather, "23", "ft"), (Math.Round(sound.Distance.Value, 6), sound.UserWeather, sound.GensetDistanceStr, sound.LenghtUnit));
            // The metric back pressure of 2 comes back as 2 × 0.295.
            Assert.Equal((50.0, 2 * 0.295), (Math.Round(exhaust.PipeLenght, 6), exhaust.CurrentSilencerBackPressure));
            // Pipe sizes convert from mm by dividing by 25.4; drops stay in kPa, so they must be
            // equal.
            Assert.Equal(exhaustResult.Item1.Value / 25.4, exhaust.MinimumSizePipe.Value, 6);
            Assert.Equal(exhaustResult.Item2.Value, exhaust.PressureDropKpa.Value, 6);
            // Both fuel line inputs convert back: 15.24 m to 50 ft and 304.8 to 12.
            Assert.Equal((50.0, 12.0), (Math.Round(pipe.PipeLenght, 6), Math.Round(pipe.FuelSupplyInletPressure, 6)));
            Assert.Equal(pipeResult.Item1.Value / 25.4, pipe.MinimumSizePipe.Value, 6);
            Assert.Equal(pipeResult.Item2.Value, pipe.PressureDropKpa.Value, 6);
            Assert.Equal((120m + 72, "in"), (room.RoomLenght, room.LenghtUnit));
        }
    }

    /// <summary>
    /// The reports of the additional tools, mailed by the web API
    /// </summary>
    public class AdditionalToolsReportTests : IDisposable
    {
        /// <summary>
        /// Online, so reports are sent through the web API and each mail is recorded in Outbox.
        /// </summary>
        private readonly TheProgram program = new TheProgram(online: true);

        public void Dispose() => program.Dispose();

        private SideBarViewModel SideBar => (SideBarViewModel)((SideBar)Player.Window.FindName("SideBar")).DataContext;

        [Fact]
        public void Each_tab_mails_its_report_and_shows_the_mailed_message()
        {
            // The account is created online through the form, and the test waits for its banner
            // before logging in.
            CreateUserViewModel account = program.AccountForm("jane01", "secret123");
            Execute(account, "SubmitCommand");
            Until(() => program.Banner != null);
            program.LogIn("jane01", "secret123");
            // After login either the defaults screen or the projects screen may come first, and
            // either is accepted.
            Until(() => program.CurrentView is UserDefault || program.CurrentView is Projects);
            Execute(SideBar, "AdditionalToolsCommand");
            AdditionalToolsViewModel tools = program.ViewModel<AdditionalToolsViewModel>();
            // The report button is collapsed on the settings tab and visible on each calculator
            // tab.
            Assert.Equal(Visibility.Collapsed, tools.ReportVisibility);
            AdditionalToolsSettingsViewModel settings = (AdditionalToolsSettingsViewModel)tools.CurrentView.DataContext;
            settings.ProjectName = "Plant 9";
            settings.FuelType = settings.FuelTypes.Single(f => f.name == "NATURAL_GAS");

            // Both arrays are indexed by tab − 1: the web API route of each tab's report, and the
            // body key that holds that tab's data.
            string[] routes = { "envoyerSoundPressureReport", "envoyerExhaustPipeSizingReport", "envoyerFuelLineSizingReport", "envoyerRoomSizingReport" };
            string[] data = { "model", "exhaustPipeSizingCalculatorData", "fuelLineSizingCalculatorData", "roomSizeCalculator" };
            for (int tab = 1; tab <= 4; tab++)
            {
                Execute(tools, "NavigateCommand", tab.ToString());
                Assert.Equal(Visibility.Visible, tools.ReportVisibility);
                object vm = tools.CurrentView.DataContext;
                // The tabs have different view model types but each has a CurrentGenset property,
                // so it is set through reflection.
                vm.GetType().GetProperty("CurrentGenset").SetValue(vm, tools.Gensets.Single(g => g.model == "BG150"));
                Execute(tools, "ReportCommand");
                // Each tab adds exactly one mail, so the count equals the tab number; a second
                // mail would break the wait.
                Until(() => program.Outbox.Count == tab);

                Newtonsoft.Json.Linq.JObject mail = program.Outbox.Last();
                Assert.Equal(("ReportGenerator/" + routes[tab - 1], "jane@example.com"), ((string)mail["route"], (string)mail["to"]));
                // HasValues checks that the tab's data object in the body is not empty.
                Assert.Equal(("Plant 9", "BG150", true), ((string)mail["body"]["projectName"], (string)mail["body"]["generator"]["model"], mail["body"][data[tab - 1]].HasValues));
                // The test waits for the Info banner, whose text is the mailed-document
                // translation followed by the user's address.
                Until(() => program.Banner?.Item1 == "Info");
                Assert.Equal(Assets.App.Class.Traductions.GetTraduction("FRM_ADDITIONAL_TOOLS_MAILED_DOCUMENT") + " jane@example.com", program.Banner.Value.Item2);
            }

            // a genset without sound data, picked after one with it: its report carries no sound data
            program.GensetSql("DELETE FROM model_sound_level WHERE id_model = (SELECT id FROM model WHERE name = 'BD60')");
            // Going back to diesel lists the BD models again; BD60 now has no sound rows.
            settings.FuelType = settings.FuelTypes.Single(f => f.name == "DIESEL");
            Execute(tools, "NavigateCommand", "1");
            AdditionalToolsSoundPressureViewModel sound = (AdditionalToolsSoundPressureViewModel)tools.CurrentView.DataContext;
            // Picking BD150 first loads sound data; switching to BD60 must drop it, so the fifth
            // report's "model" is JSON null.
            sound.CurrentGenset = tools.Gensets.Single(g => g.model == "BD150");
            sound.CurrentGenset = tools.Gensets.Single(g => g.model == "BD60");
            Execute(tools, "ReportCommand");
            Until(() => program.Outbox.Count == 5);
            Assert.Equal(("BD60", Newtonsoft.Json.Linq.JTokenType.Null), ((string)program.Outbox.Last()["body"]["generator"]["model"], program.Outbox.Last()["body"]["model"].Type));
        }
    }
}
