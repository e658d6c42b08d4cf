/*
 * Drives the spec-creation screen end to end through TheProgram in online mode. Each test makes
 * the account on the web side, logs in and opens the create-spec screen from the side bar. It then
 * fills one device family's choices through view models or controls and reads the mail the app
 * sent from the program's outbox. The generator, transfer switch and switchgear flows are checked
 * for the options each earlier choice leaves, the model code built from the choices, and the
 * documents, variables and bookmarks in the mailed request body. Other tests check labels after a
 * language change and that nothing is sent without a web id or with the web API down.
 */
using Assets.App.ViewModels.CreateSpec;
using Assets.App.ViewModels.Shared;
using Assets.App.Views.CreateSpec;
using Assets.App.Views.Shared;
using Assets.App.Views.User;
using Newtonsoft.Json.Linq;
using Xunit;
using static QuickSize.Tests.App.TheProgram;

namespace QuickSize.Tests.App
{
    public class CreateSpecTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test gets its own
        /// program started in online mode and disposed in Dispose.
        /// </summary>
        private readonly TheProgram program = new TheProgram(online: true);

        public void Dispose()
        {
            // IsDev is static and the switchgear test sets it to true, so it is reset here before
            // the program goes away; otherwise it would carry into later tests in the same
            // process.
            DataController.IsDev = false;
            program.Dispose();
        }

        /// <summary>
        /// Looks the side bar up by element name in the player window each time it is read; the
        /// casts fail if the element or its DataContext has another type.
        /// </summary>
        private SideBarViewModel SideBar => (SideBarViewModel)((SideBar)Player.Window.FindName("SideBar")).DataContext;

        /// <summary>
        /// Fetched by name from the MainController singleton on each read, so it always reflects
        /// the controller of the running program.
        /// </summary>
        private static DataController Data => (DataController)MainController.Instance.GetController("DataController");

        /// <summary>
        /// Expected banner and variable texts come from the same lookup the app uses, rather than
        /// from literal strings.
        /// </summary>
        private string Translation(string key) => Assets.App.Class.Traductions.GetTraduction(key);

        /// <summary>
        /// Jane's account made online (with its web id), Jane logged in and the create-spec screen opened from the side bar
        /// </summary>
        private ModelConfigurationViewModel OpenCreateSpec()
        {
            // Until blocks until its condition holds, so the login only starts after the account
            // form has shown a result banner.
            Execute(program.AccountForm("jane01", "secret123"), "SubmitCommand");
            Until(() => program.Banner != null);
            program.LogIn("jane01", "secret123");
            // The login is taken as finished once the user's default view is current; the side bar
            // command is not run before that.
            Until(() => program.CurrentView is UserDefault);
            Execute(SideBar, "CreateSpecCommand");
            Assert.IsType<ModelConfiguration>(program.CurrentView);
            return program.ViewModel<ModelConfigurationViewModel>();
        }

        /// <summary>
        /// Single throws when no option or more than one option has the code, so picking a value
        /// that the earlier choices filtered out fails the test at this call.
        /// </summary>
        private static void Choose(SpecControl control, string valueCode) =>
            control.SelectedOption = control.Options.Single(x => x.VALUE_CODE == valueCode);

        /// <summary>
        /// Labels keep the option order, so the sequence assertions below also check that order.
        /// </summary>
        private static IEnumerable<string> Labels(SpecControl control) => control.Options.Select(x => x.LIBELLE);

        /// <summary>
        /// Creates the spec as the user does; the user sees it was mailed, and the body of the mail is the request
        /// </summary>
        private JObject CreateSpec(ModelConfigurationViewModel spec)
        {
            Execute(spec, "CreateSpecCommand");
            // Only an Info banner with non-empty text counts as the result of the command; a
            // banner with empty text is not enough.
            Until(() => program.Banner?.Item1 == "Info" && program.Banner?.Item2 != "");
            // The expected banner is the translated mailed-document text, one space, then the
            // user's mail address.
            Assert.Equal(("Info", Translation("FRM_ADDITIONAL_TOOLS_MAILED_DOCUMENT") + " jane@example.com"), program.Banner);
            // The last outbox entry is taken as this request's mail, so no other mail may be sent
            // between the command and this read.
            JObject mail = program.Outbox.Last();
            Assert.Equal("jane@example.com", (string)mail["to"]);
            return (JObject)mail["body"];
        }

        [Fact]
        public void A_generator_spec_is_made_from_the_filtered_model_and_its_options_and_mailed()
        {
            ModelConfigurationViewModel spec = OpenCreateSpec();
            ModelConfigFirstSectionViewModel model = spec.ModelConfigFirstSectionVM;
            // With no genset chosen, every navigation target, "next" included, leaves the first
            // section in place and shows the no-model banner.
            foreach (string column in new[] { "3", "5", "7", "9", "next" })
            {
                Execute(spec, "NavigateCommand", column);
                Assert.IsType<ModelConfigFirstSection>(spec.CurrentView);
                Assert.Equal(("Info", Translation("NO_MODEL_SELECTED")), program.Banner);
            }

            model.Voltage = model.Voltages.Single(x => x.name == "277/480");
            model.Phase = 3;
            model.Frequency = model.Frequencies.Single(x => x.id == 1);
            model.AltTempRiseDuty = model.AltTempRiseDuties.Single(x => x.name == "130C_STANDBY");
            model.Seismic = model.UL2200 = model.EPA = model.RequiredOrNot.Single(x => x.Key == "REQUIRED");
            model.FuelType = model.FuelTypes.Single(x => x.name == "NATURAL_GAS");
            // Natural gas leaves one genset; switching to diesel gives four, compared in list
            // order.
            Assert.Equal(new[] { "BG150" }, model.Gensets.Select(x => x.model));
            model.FuelType = model.FuelTypes.Single(x => x.name == "DIESEL");
            Assert.Equal(new[] { "BD60", "BD150", "BD300", "BD500" }, model.Gensets.Select(x => x.model));
            model.Genset = model.Gensets.Single(x => x.model == "BD150");
            // Choosing the genset is what fills the starting voltages and alternators for it.
            Assert.Equal(new[] { 12, 24 }, model.StartingVoltages);
            Assert.Equal(new[] { "4UA13", "4UA15" }, model.Alternators);
            model.Alternator = "4UA15";
            model.StartingVoltage = 24;

            Execute(spec, "NavigateCommand", "3");
            ModelConfigSecondSectionViewModel features = spec.ModelConfigSecondSectionVM;
            Assert.IsType<ModelConfigSecondSection>(spec.CurrentView);
            Assert.Equal(new[] { "CONTROLLER_BASIC", "CONTROLLER_ADVANCED", "CONTROLLER_PARALLELING" }, features.ControllerModels.Select(x => x.name));
            // The later choices below are made by list index, so a change in list order changes
            // what is mailed.
            Assert.True(features.VisibilityBreaker3 && !features.VisibilityBreaker4);
            features.ControllerModel = features.ControllerModels[1];
            features.CoolingSystem = features.CoolingSystems[0];
            features.AirCleaner = features.AirCleaners[1];
            features.CircuitBreakerAmp1 = 400;

            // "next" moves from the second section to the accessories section.
            Execute(spec, "NavigateCommand", "next");
            GeneratorAccessoriesConfigViewModel accessories = spec.GeneratorAccessoriesConfigVM;
            Assert.IsType<GeneratorAccessoriesConfig>(spec.CurrentView);
            // Sorted before comparing, so only the set of accessory names is checked, not their
            // display order.
            Assert.Equal(new[] { "BATTERY_12V_950CCA", "BATTERY_CHARGER_10A", "BLOCK_HEATER", "REMOTE_ANNUNCIATOR", "REMOTE_EMERGENCY_STOP" },
                accessories.Accessories.Select(x => x.name).OrderBy(x => x));
            accessories.Accessories.Single(x => x.name == "BLOCK_HEATER").is_selected = true;
            // Single requires exactly one non-accessory entry; it is selected with the block
            // heater, and the mail below carries BATTERY_12V_950CCA under BATTERY and only the
            // block heater under ACCESSORIES.
            accessories.Accessories.Single(x => !x.is_accessory).is_selected = true;

            // Navigation targets need not be taken in order; "7" goes from accessories straight to
            // the enclosure section.
            Execute(spec, "NavigateCommand", "7");
            ModelConfigFourthSectionViewModel enclosure = spec.ModelConfigFourthSectionVM;
            enclosure.EnclosureMaterial = enclosure.EnclosureMaterials.Single(x => x.name == "STEEL");
            Assert.Equal(new[] { "SOUND_ENCLOSURE", "WEATHER_ENCLOSURE" }, enclosure.EnclosureTypes.Select(x => x.name));
            enclosure.Silencer = enclosure.Silencers.Single(x => x.name == "HOSPITAL_SILENCER");
            enclosure.FuelTankModel = enclosure.FuelTankModels.Single(x => x.stateTank);
            // The warranty is not chosen in this test; the view model has already set it.
            Assert.Equal("STANDARD_ONE_YEAR", enclosure.Warranty.name);

            Execute(spec, "NavigateCommand", "9");
            EnclosureTankOptionsViewModel options = spec.EnclosureTankOptionsVM;
            Assert.Equal(5, options.TankOptions.Count);
            options.EnclosureOptions.Single(x => x.name == "ENCLOSURE_HEATER").is_selected = true;
            options.TankOptions.Single(x => x.name == "TANK_LEAK_DETECTION").is_selected = true;

            // CreateSpec also checks the banner and the recipient before returning the body.
            JObject body = CreateSpec(spec);
            Assert.Equal("envoyerSpecGenerateur", (string)program.Outbox.Last()["kind"]);
            // Documents map a category name to an array of document file names.
            JObject documents = (JObject)body["data"]["documents"];
            Assert.Equal("BD150_DIESEL.docx", (string)documents["GENSET_SPECIFICATION"][0]);
            Assert.Equal("BATTERY_12V_950CCA.docx", (string)documents["BATTERY"][0]);
            Assert.Equal("BLOCK_HEATER.docx", (string)documents["ACCESSORIES"].Single());
            Assert.Equal("ENCLOSURE_HEATER.docx", (string)documents["ENCLOSURE_OPTIONS"].Single());
            Assert.Equal("TANK_LEAK_DETECTION.docx", (string)documents["FUEL_TANK_OPTIONS"].Single());
            JObject variables = (JObject)body["data"]["variables"];
            Assert.Equal(("BD150", "4UA15"), ((string)variables["MODEL"], (string)variables["ALTERNATOR"]));
            // RATED_KW is not entered in this test; it is taken from the chosen genset.
            Assert.Equal("144", (string)variables["RATED_KW"]);
            // Text variables such as silencer, controller and material hold translated labels
            // rather than the option codes.
            Assert.Equal(Translation("HOSPITAL_SILENCER"), (string)variables["SILENCER"]);
            Assert.Equal("24", (string)variables["STARTING_VOLTAGE"]);
            Assert.Equal(Translation("CONTROLLER_ADVANCED"), (string)variables["CONTROLLER"]);
            Assert.Equal("400", (string)variables["CIRCUIT_BREAKER_1_AMPS"]);
            Assert.Equal(Translation("STEEL"), (string)variables["ENCLOSURE_MATERIAL"]);

            (Data.User.CurrentUser.profile_site.max_ambiant_temp, Data.User.CurrentUser.profile_site.altitude) = (77, 1000);
            Execute(program.Menu, "ChangeUnitCommand", "2");
            // The outbox count is kept so the wait below ends on the new mail, since no banner
            // wait is done for this second send.
            int mails = program.Outbox.Count;
            Execute(spec, "CreateSpecCommand");
            Until(() => program.Outbox.Count > mails);
            variables = (JObject)program.Outbox.Last()["body"]["data"]["variables"];
            Assert.Equal(("25 °C", "304.8 m"), ((string)variables["MAX_AMBIENT_TEMP"], (string)variables["ALTITUDE"]));
        }

        [Fact]
        public void A_transfer_switch_spec_offers_what_the_earlier_choices_allow_and_is_mailed_with_its_model_code()
        {
            ModelConfigurationViewModel spec = OpenCreateSpec();
            // With IsDev left false, the switchgear choice is not offered.
            Assert.False(spec.SpecDeviceSelectionVM.SwitchGearVisible);
            // Ticking the box alone makes the first transfer switch section current; no navigation
            // command is run.
            spec.SpecDeviceSelectionVM.TransferSwitchChecked = true;
            ATSConfigFirstSection ats = Assert.IsType<ATSConfigFirstSection>(spec.CurrentView);
            Assert.Equal(new[] { "Transition type", "Voltage", "Poles", "Current rating", "Enclosure", "Controller" }, ats.Controls.Select(x => x.LIBELLE));
            // 100 A is chosen first so that the next choice can be seen to remove it.
            Choose(ats.Controls[3], "ATS_100_AMPS");

            // Closed transition drops the single-phase voltage and narrows the ratings to 400–1200
            // A; the removed 100 A selection moves to 400 A, the first one left.
            Choose(ats.Controls[0], "ATS_CLOSED_TRANSITION");
            Assert.DoesNotContain("120/240 V, single phase", Labels(ats.Controls[1]));
            Assert.Equal(new[] { "400 A", "600 A", "800 A", "1200 A" }, Labels(ats.Controls[3]));
            Assert.Equal("400 A", ats.Controls[3].SelectedOption.LIBELLE);
            Choose(ats.Controls[1], "ATS_VOLTAGE_277_480");
            Assert.Equal(new[] { "3 poles", "4 poles (switched neutral)" }, Labels(ats.Controls[2]));
            Choose(ats.Controls[2], "ATS_4_POLES");
            Choose(ats.Controls[3], "ATS_1200_AMPS");
            Assert.Equal(new[] { "NEMA 1 enclosure (indoor)", "NEMA 3R enclosure (outdoor)" }, Labels(ats.Controls[4]));
            Choose(ats.Controls[5], "ATS_CONTROLLER_ADVANCED");
            // The code built from the current choices is read here and later expected as MODEL in
            // the mail.
            Assert.Equal("CF41200AM2", ats.LastBrivetiaCode);

            // "3" moves from the first transfer switch section to its accessories.
            Execute(spec, "NavigateCommand", "3");
            ATSAccessoriesConfig accessories = Assert.IsType<ATSAccessoriesConfig>(spec.CurrentView);
            Assert.Equal(new[] { "Programmable exerciser", "Surge protection device", "Remote annunciator", "Load shed", "Power metering" },
                accessories.Accessories.Select(x => x.LIBELLE));
            accessories.Accessories.Single(x => x.LIBELLE == "Load shed").is_selected = true;

            JObject body = CreateSpec(spec);
            Assert.Equal("envoyerSpecATS", (string)program.Outbox.Last()["kind"]);
            // A transfer switch request names one template instead of the document lists sent for
            // a generator.
            Assert.Equal("ATS_SPECIFICATION.docx", (string)body["data"]["template"]);
            JObject variables = (JObject)body["data"]["variables"];
            Assert.Equal("CF41200AM2", (string)variables["MODEL"]);
            Assert.Equal("Closed transition", (string)variables["ATS_TRANSITION"]);
            // Only "480" from the chosen voltage is mailed.
            Assert.Equal("480", (string)variables["VOLTAGE"]);
            Assert.Equal("Load shed", (string)variables["ATS_ACCESSORY_LOAD_SHED"]);
            // An accessory that is not selected has no variable at all, not an empty one.
            Assert.Null(variables["ATS_ACCESSORY_METERING"]);
            // One grouped bookmark combines the transition and controller choices.
            Assert.Equal(new[] { "ATS_CLOSED_TRANSITION_ADVANCED_CONTROLLER" }, body["data"]["groupedBookmarks"].Select(x => (string)x));
        }

        [Fact]
        public void The_transfer_switch_options_are_labelled_in_the_language_the_user_chose()
        {
            ModelConfigurationViewModel spec = OpenCreateSpec();
            spec.SpecDeviceSelectionVM.TransferSwitchChecked = true;
            Assert.Equal("Standard transition (open)", ((ATSConfigFirstSection)spec.CurrentView).Controls[0].SelectedOption.LIBELLE);

            Execute(program.Menu, "ChangeLanguageCommand", "fr");
            Execute(SideBar, "CreateSpecCommand");
            spec = program.ViewModel<ModelConfigurationViewModel>();
            spec.SpecDeviceSelectionVM.TransferSwitchChecked = true;
            SpecControl transition = ((ATSConfigFirstSection)spec.CurrentView).Controls[0];
            Assert.Equal(("Type de transition", "Transition standard (ouverte)"), (transition.LIBELLE, transition.SelectedOption.LIBELLE));
        }

        [Fact]
        public void A_switchgear_spec_goes_through_its_two_sections_and_is_mailed_with_its_model_designator()
        {
            // Turns on the switchgear choice for this test; Dispose turns it off again.
            DataController.IsDev = true;
            ModelConfigurationViewModel spec = OpenCreateSpec();
            Assert.True(spec.SpecDeviceSelectionVM.SwitchGearVisible);
            spec.SpecDeviceSelectionVM.SwitchGearChecked = true;
            SwitchgearDeviceSelection first = Assert.IsType<SwitchgearDeviceSelection>(spec.CurrentView);
            Assert.Equal(new[] { "Application", "Voltage", "Bus rating", "Number of generator sets", "Enclosure" }, first.Controls.Select(x => x.LIBELLE));
            Choose(first.Controls[0], "SWG_DISTRIBUTION");
            // Distribution offers no choice for the number of generator sets; paralleling does.
            Assert.Empty(first.Controls[3].Options);
            Choose(first.Controls[0], "SWG_PARALLELING");
            Choose(first.Controls[1], "SWG_VOLTAGE_277_480");
            Choose(first.Controls[2], "SWG_BUS_3000_AMPS");
            Choose(first.Controls[3], "SWG_3_GENSETS");
            Choose(first.Controls[4], "SWG_NEMA_3R");
            // The designator follows the five choices made above.
            Assert.Equal("PS48030G3N3R", first.LastModelDesignator);

            Execute(spec, "NavigateCommand", "3");
            SwitchgearDeviceSelectionSecondSection breakers = Assert.IsType<SwitchgearDeviceSelectionSecondSection>(spec.CurrentView);
            Assert.Equal(new[] { "Breaker type", "Breaker rating", "Number of feeders" }, breakers.Controls.Select(x => x.LIBELLE));
            Choose(breakers.Controls[0], "SWG_CB_POWER");
            Choose(breakers.Controls[1], "SWG_CB_100_PERCENT");
            Choose(breakers.Controls[2], "SWG_6_FEEDERS");

            // Lowering the bus rating in the first section narrows the breaker types and ratings
            // of the second section already shown.
            Choose(first.Controls[2], "SWG_BUS_1200_AMPS");
            Assert.Equal(new[] { "Molded case breakers", "Insulated case breakers" }, Labels(breakers.Controls[0]));
            Assert.Equal(new[] { "80 % rated breakers" }, Labels(breakers.Controls[1]));
            Choose(first.Controls[2], "SWG_BUS_3000_AMPS");
            // The breaker choices are made again after going back to 3000 A instead of relying on
            // the earlier picks still being selected.
            Choose(breakers.Controls[0], "SWG_CB_POWER");
            Choose(breakers.Controls[1], "SWG_CB_100_PERCENT");

            JObject body = CreateSpec(spec);
            Assert.Equal("envoyerSpecSwitchGear", (string)program.Outbox.Last()["kind"]);
            Assert.Equal("SWITCHGEAR_SPECIFICATION.docx", (string)body["data"]["template"]);
            JObject variables = (JObject)body["data"]["variables"];
            Assert.Equal("PS48030G3N3R", (string)variables["MODEL"]);
            Assert.Equal("Power circuit breakers", (string)variables["SWG_BREAKERS"]);
            Assert.Equal("3000", (string)variables["BUS_AMPS"]);
            Assert.Equal("2", (string)variables["FEEDER_QUANTITY"]);
            // The grouped bookmarks are checked in the order they are mailed.
            Assert.Equal(new[] { "SWG_PARALLELING_POWER_BREAKERS", "SWG_POWER_BREAKERS_100_PERCENT" }, body["data"]["groupedBookmarks"].Select(x => (string)x));
        }

        [Fact]
        public void Without_a_web_id_or_with_the_web_API_down_the_spec_is_not_sent()
        {
            // This first account is made while the web API is up, so it has a web id.
            Execute(program.AccountForm("jane01", "secret123"), "SubmitCommand");
            Until(() => program.Banner != null);
            // After the API is stopped and the ping flag shows it, the second account is made
            // without a web id.
            program.StopWebApi();
            Until(() => program.Web.canPingWebAPI == false);
            program.CreateAccount("john01", "secret123");

            // The account without a web id gets a Warning and the one with a web id but no API
            // gets an Error, both with the same no-internet text.
            foreach ((string login, string kind) in new[] { ("john01", "Warning"), ("jane01", "Error") })
            {
                // The program restarts before each login, so each pass starts with no user logged
                // in.
                program.Restart();
                program.LogIn(login, "secret123");
                Until(() => Data.User.CurrentUser?.login == login);
                Execute(SideBar, "CreateSpecCommand");
                ModelConfigurationViewModel spec = program.ViewModel<ModelConfigurationViewModel>();
                // The transfer switch is sent with its default choices; only the sending result
                // matters here.
                spec.SpecDeviceSelectionVM.TransferSwitchChecked = true;
                Execute(spec, "CreateSpecCommand");
                Until(() => program.Banner?.Item1 == kind);
                Assert.Equal((kind, Translation("FRM_AUTH_CREATE_NO_INTERNET")), program.Banner);
            }
            // Neither attempt may put any spec request in the outbox.
            Assert.DoesNotContain(program.Outbox, x => ((string)x["kind"]).StartsWith("envoyerSpec"));
        }
    }
}
