/*
 * Saves a project with its load tree through Serialize.Process and opens it with
 * Deserialize.Process, all in memory. The tests check that settings, load types, tree shape and
 * load values come back. They also check that a load recalculates once given the project, and that
 * missing input_filtering and harmonics get defaults. Files with the legacy type names and
 * $values-wrapped children open, and a foreign type name makes opening throw.
 */
using JSONManager;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QuicksizeBO.Serialization;
using QuickSize.Tests.BO;
using QuickSizeBO;
using QuickSizeBO.Helper;
using Xunit;
using static QuickSize.Tests.BO.LoadFixture;

namespace QuickSize.Tests.JSON
{
    public class ProjectFileTests
    {
        /// <summary>
        /// A project whose load tree holds a panel with a transformer, which feeds a motor and a welder, and an office load
        /// </summary>
        private static (ProjectModel, FileLoadItem) ProjectWithLoads()
        {
            ProjectModel project = Project();
            project.customer_name = "ACME";
            project.profile_requirements.voltage_dip = 0.2;
            project.profile_site.altitude = 1500;

            MotorLoad motor = Motor(New(new MotorLoad(null, project), project), 20);
            motor.step = 2;
            WelderLoad welder = New(new WelderLoad(null, project), project, "LOAD_PHASE_AB");
            // The welder's harmonics are set to zeros here. After opening they equal RectifierICHD
            // times 0.6, so the saved harmonics do not come from this array.
            welder.SetCurrentHarmonics(new double[9]);
            welder.welder_specs = new WelderSpecs { phase = 1, ACDC = "DC", RPF = 0.6, SPF = 0.5, ITHD = 0.4, ICHD = RectifierICHD };
            welder.AC = false;
            welder.running_kva = 12;
            welder.EndCreation();
            welder.input_filtering = true;
            OfficeEquipmentLoad office = New(new OfficeEquipmentLoad(null, project), project);
            office.nbComputers = 4;
            TransformerLoad transformer = New(new TransformerLoad(null, project), project);
            transformer.kva_rating = 75;

            FileLoadItem transformerItem = new FileLoadItem { LoadData = transformer };
            transformerItem.children.Add(new FileLoadItem { LoadData = motor });
            transformerItem.children.Add(new FileLoadItem { LoadData = welder });
            FileLoadItem root = new FileLoadItem();
            root.children.Add(transformerItem);
            root.children.Add(new FileLoadItem { LoadData = office });
            return (project, root);
        }

        [Fact]
        public void A_saved_project_opens_with_its_settings_and_its_load_tree()
        {
            (ProjectModel project, FileLoadItem root) = ProjectWithLoads();

            // The project is saved to a string and opened straight away, with no file on disk.
            SerialisationObject opened = Deserialize.Process(Serialize.Process(project, root));

            Assert.Equal("Plant", opened.project.name);
            Assert.Equal("ACME", opened.project.customer_name);
            Assert.Equal("120/208", opened.project.profile_electrical.voltage.name);
            Assert.Equal(0.2, opened.project.profile_requirements.voltage_dip);
            Assert.Equal(1500, opened.project.profile_site.altitude);
            Assert.Equal(Constantes.FILEVERSION, opened.project.version_number);

            List<ALoadInfos> loads = ProjectHelper.GetAllLoads(opened.root);
            // GetAllLoads lists a parent before its children, and siblings in the order they were
            // added.
            Assert.Equal(new[] { "TransformerLoad", "MotorLoad", "WelderLoad", "OfficeEquipmentLoad" }, loads.Select(l => l.GetType().Name));
            Assert.Equal(2, opened.root.children[0].children.Count);

            Assert.Equal(75, ((TransformerLoad)loads[0]).kva_rating);
            MotorLoad motor = (MotorLoad)loads[1];
            Assert.Equal(20, motor.power);
            Assert.Equal(2, motor.step);
            // Unit, starting method and three motor_data entries are values the LoadFixture motor
            // gets, and all of them survive the round trip.
            Assert.Equal("HP", motor.load_unit.name);
            Assert.Equal("ACROSS_THE_LINE", motor.starting_method.name);
            Assert.Equal(3, motor.motor_data.Count);
            WelderLoad welder = (WelderLoad)loads[2];
            Assert.False(welder.AC);
            Assert.Equal("LOAD_PHASE_AB", welder.load_connection.name);
            Assert.Equal(12, welder.running_kva);
            Assert.True(welder.input_filtering);
            Assert.Equal(RectifierICHD.Select(v => v * 0.6f), welder.CurrentHarmonics.Select(h => h.value.Value));
            OfficeEquipmentLoad office = (OfficeEquipmentLoad)loads[3];
            Assert.Equal(4, office.nbComputers);
            Assert.Equal(OfficeEquipmentLoad.DefaultICHD, office.CurrentHarmonics.Select(h => h.value.Value));
        }

        [Fact]
        public void An_opened_load_calculates_again_once_the_program_hands_it_the_project()
        {
            (ProjectModel project, FileLoadItem root) = ProjectWithLoads();
            SerialisationObject opened = Deserialize.Process(Serialize.Process(project, root));
            MotorLoad motor = (MotorLoad)ProjectHelper.GetAllLoads(opened.root)[1];

            // A load opened from a file has no project until SetProjectModel is called. After
            // that, changing the quantity recalculates it.
            motor.SetProjectModel(opened.project);
            motor.quantity = 2;

            // 2 × 20 HP × 0.746 kW/HP = 29.84, and 29.84 ÷ 0.91 ≈ 32.791209 kW, checked to six
            // decimals.
            Assert.Equal(2 * 20 * 0.746 / 0.91, motor.calculation_result.RunningLoadCalculation.kW.Value, 6);
        }

        [Fact]
        public void Opening_fills_what_older_files_lack()
        {
            (ProjectModel project, FileLoadItem root) = ProjectWithLoads();
            MotorLoad motor = (MotorLoad)root.children[0].children[0].LoadData;
            // The motor is saved with rectifier harmonics, yet after opening every harmonic is 0,
            // as the assertion below checks.
            motor.SetCurrentHarmonics(RectifierICHD);
            // Replacing false with null makes the file look as if it lacked the value. The match
            // depends on the serializer writing ": " between key and value.
            string json = Serialize.Process(project, root).Replace("\"input_filtering\": false", "\"input_filtering\": null");

            SerialisationObject opened = Deserialize.Process(json);

            MotorLoad openedMotor = (MotorLoad)ProjectHelper.GetAllLoads(opened.root)[1];
            Assert.False(openedMotor.input_filtering);
            Assert.All(openedMotor.CurrentHarmonics, h => Assert.Equal(0, h.value));
        }

        [Fact]
        public void A_file_with_the_legacy_type_names_opens()
        {
            (ProjectModel project, FileLoadItem root) = ProjectWithLoads();
            JObject file = JObject.Parse(Serialize.Process(project, root));
            // Rewrites the file to the older type names. Every object with a children key gets the
            // legacy item type, and its children are wrapped in the $type/$values form Json.NET
            // uses for typed collections.
            file["$type"] = "QuickSize.serialisationObject, PowerSolutionsCenter";
            foreach (JObject item in file.Descendants().OfType<JObject>().Where(o => o["children"] != null).ToList())
            {
                item["$type"] = "JSONManager.Models.FileLoadItem, JSONManager";
                item["children"] = new JObject
                {
                    ["$type"] = "System.Collections.ObjectModel.ObservableCollection`1[[JSONManager.Models.FileLoadItem, JSONManager]], System",
                    ["$values"] = item["children"]
                };
            }
            string json = file.ToString();
            // Checks that the rewrite actually took place before the file is opened.
            Assert.Contains("PowerSolutionsCenter", json);

            SerialisationObject opened = Deserialize.Process(json);

            Assert.Equal("Plant", opened.project.name);
            Assert.Equal(4, ProjectHelper.GetAllLoads(opened.root).Count);
        }

        [Fact]
        public void A_type_outside_the_project_model_is_refused()
        {
            (ProjectModel project, FileLoadItem root) = ProjectWithLoads();
            // Swapping the office load's type for an unrelated framework type must make opening
            // throw, not build that type.
            string json = Serialize.Process(project, root)
                .Replace("QuickSizeBO.OfficeEquipmentLoad, QuickSizeBO", "System.IO.FileInfo, System.IO.FileSystem");

            Assert.Throws<JsonSerializationException>(() => Deserialize.Process(json));
        }
    }
}
