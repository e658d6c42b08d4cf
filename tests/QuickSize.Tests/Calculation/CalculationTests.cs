/*
 * Runs the sizing calculations against the databases of the Databases collection. FinalCalculation
 * turns a load list into steps, totals split over phases, every genset with its acceptance and
 * reject reason, and an optimum. HarmonicCalculation gives one genset's voltage THD for a step.
 * ExhaustPipeCalculation and FuelLineSizingCalculator pick pipe sizes from a genset's data. The
 * helpers build motors, UPS and lighting loads from the DAO tables on top of LoadFixture.New, and
 * every lookup passes the UnitedStates constant.
 */
using QuickSize.Tests.DAL;
using QuickSizeBO;
using QuickSizeCalculation;
using QuicksizeDAL;
using Xunit;
using static QuickSize.Tests.BO.LoadFixture;

namespace QuickSize.Tests.Calculation
{
    /// <summary>
    /// Classes in the "Databases" collection share one Databases fixture and do not run in parallel
    /// with each other.
    /// </summary>
    [Collection("Databases")]
    public class CalculationTests
    {
        private const int UnitedStates = 235;

        /// <summary>
        /// The fixture is received but not stored; the tests only need the databases it shares to
        /// be in place.
        /// </summary>
        public CalculationTests(Databases databases)
        {
        }

        /// <summary>
        /// A motor set up from the shipped tables as the motor view model sets it
        /// </summary>
        private static MotorLoad Motor(ProjectModel project, double hp, int step)
        {
            MotorLoad motor = New(new MotorLoad(null, project), project);
            motor.step = step;
            motor.motor_data = new MotorDataDAO().GetMotorDatas();
            motor.liste_letters = new MotorCodeLetterDAO().GetMotorCodeLetters();
            motor.motor_single_phase_carac = new MotorSinglePhaseTypeDAO().GetMotorSinglePhaseTypes().First();
            motor.phase = 3;
            // Single throws if the table has no across-the-line method or has more than one.
            motor.starting_method = new MotorStartingMethodsDAO().GetMotorStartingMethods().Single(m => m.name == "ACROSS_THE_LINE");
            motor.load_unit = Unit(LoadUnitsEnum.HP);
            motor.power = hp;
            return motor;
        }

        private static UPSLoad Ups(ProjectModel project, double kw, int step)
        {
            UPSLoad ups = New(new UPSLoad(null, project), project);
            ups.step = step;
            ups.ups_type = new UPSTypeDAO().GetUPSTypes(3).First();
            ups.rating = kw;
            // A loading of 1 makes the UPS output equal its rating.
            ups.loading = 1;
            ups.EndCreation();
            return ups;
        }

        private static List<ALoadInfos> ThreeLoadsOnTwoSteps(ProjectModel project)
        {
            LightingLoad lighting = New(new LightingLoad(null, project), project);
            lighting.step = 2;
            // Takes the last lighting type and its first ballast from the shipped table.
            LightingTypeModel led = LightingTypeDAO.GetLightingTypes().Last();
            lighting.lighting_type = led;
            lighting.lighting_ballast = led.list_ballast.First();
            lighting.load_unit = Unit(LoadUnitsEnum.KW);
            lighting.power = 20;
            lighting.EndCreation();
            // The motor is alone on step 1, while the lighting and the UPS share step 2; the tests
            // index the loads in this order.
            return new List<ALoadInfos> { Motor(project, 25, 1), lighting, Ups(project, 30, 2) };
        }

        [Fact]
        public void Sizing_returns_the_steps_every_genset_with_its_acceptance_and_the_smallest_that_accepts_every_step()
        {
            ProjectModel project = Project();
            List<ALoadInfos> loads = ThreeLoadsOnTwoSteps(project);

            FinalCalculationResult result = new FinalCalculation(project, loads, UnitedStates).Calculation();

            Assert.Equal(new[] { 1, 2 }, result.listeSteps.Select(s => s.id));
            LoadStepModel motorStep = result.listeSteps[0];
            // Step 1 holds only the motor, so its starting kW is the motor's own.
            Assert.Equal(loads[0].calculation_result.StartingLoadCalculation.kW, motorStep.powerCalculationResult.StartingLoadCalculation.kW);
            Assert.Equal(loads[1].calculation_result.RunningLoadCalculation.kW.Value + loads[2].calculation_result.RunningLoadCalculation.kW.Value,
                result.listeSteps[1].powerCalculationResult.RunningLoadCalculation.kW.Value, 6);
            double total = loads.Sum(l => l.calculation_result.RunningLoadCalculation.kW.Value);
            Assert.Equal(total, result.powerCalculationResult.RunningLoadCalculation.kW.Value, 6);
            // All three loads are three-phase, so each phase carries exactly a third of the total.
            Assert.All(new[] { result.phase_A, result.phase_B, result.phase_C }, phase => Assert.Equal(total / 3, phase, 6));

            Assert.Equal(new[] { 20.0, 60, 150, 300, 500 }, result.listeGenerators.Select(g => g.model_kw).OrderBy(kw => kw));
            // Every rejected genset carries a REJECT_REASON_ code, and the optimum carries
            // "OPTIMUM_GENERATOR" instead.
            Assert.All(result.listeGenerators.Where(g => !g.generator_acceptance.accepted), g => Assert.StartsWith("REJECT_REASON_", g.generator_acceptance.reject_reason));
            GeneratorModel optimum = result.OptimumGenerator;
            Assert.True(optimum.generator_acceptance.optimum);
            Assert.Equal("OPTIMUM_GENERATOR", optimum.generator_acceptance.reject_reason);
            // Every genset smaller than the optimum is rejected, and the 500 kW set is rejected as
            // too large for the load.
            Assert.All(result.listeGenerators.Where(g => g.model_kw < optimum.model_kw), g => Assert.False(g.generator_acceptance.accepted));
            Assert.False(result.listeGenerators.Single(g => g.model_kw == 20).generator_acceptance.accepted);
            Assert.Equal("REJECT_REASON_LOWER_MIN_LOAD", result.listeGenerators.Single(g => g.model_kw == 500).generator_acceptance.reject_reason);
            Assert.True(optimum.max_voltage_dip <= project.profile_requirements.voltage_dip);

            // the gensets of the database that the caller names
            string other = Path.Combine(Path.GetTempPath(), "quicksize-other-" + Guid.NewGuid().ToString("N"));
            // Copies the databases into a temporary folder and deletes model BD500 from its genset
            // table. Passing that folder to FinalCalculation makes the 500 kW set disappear from
            // the result.
            BaseDAO.CreateMissingDatabases(other, Path.Combine(Databases.Assets, "StreamingAssets"));
            using (Microsoft.Data.Sqlite.SqliteConnection genset = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + Path.Combine(other, "GensetData.db")))
            {
                genset.Open();
                new Microsoft.Data.Sqlite.SqliteCommand("DELETE FROM generator WHERE model = 'BD500'", genset).ExecuteNonQuery();
            }
            Assert.Equal(new[] { 20.0, 60, 150, 300 }, new FinalCalculation(project, ThreeLoadsOnTwoSteps(project), UnitedStates, other).Calculation().listeGenerators.Select(g => g.model_kw).OrderBy(kw => kw));
            // Closes the pooled SQLite connections so that Directory.Delete can remove the
            // database file.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            Directory.Delete(other, true);
        }

        [Fact]
        public void A_step_keeps_its_strictest_voltage_dip_limit()
        {
            ProjectModel project = Project();
            WelderLoad welder = New(new WelderLoad(null, project), project);
            welder.SetCurrentHarmonics(new double[9]);
            welder.welder_specs = new WelderSpecs { phase = 3, ACDC = "AC", RPF = 0.6, SPF = 0.5, ITHD = 0.4, ICHD = RectifierICHD };
            (welder.running_kva, welder.peak_kva) = (20, 35);
            welder.EndCreation();
            MedicalEquipmentLoad scanner = New(new MedicalEquipmentLoad(null, project), project);
            (scanner.continuous_kva, scanner.continuous_PF, scanner.max_peak_kva, scanner.max_peak_pf, scanner.max_voltage_dip) = (5, 0.9, 60, 0.5, 0.3);

            // Both loads stay on the default step 1, so there is exactly one step.
            LoadStepModel step = new FinalCalculation(project, new List<ALoadInfos> { welder, scanner }, UnitedStates).Calculation().listeSteps.Single();

            // The scanner allows a 0.3 dip, yet the step keeps 0.15, the lower limit among its
            // loads.
            Assert.Equal(0.15, step.overridenMaxVoltageDip.Voltage);
        }

        [Fact]
        public void Parallel_gensets_take_the_alternator_temperature_rise_at_the_load_of_one_genset()
        {
            ProjectModel project = Project();
            project.profile_electrical.qte_gens = 2;
            MiscLinearLoad heaters = New(new MiscLinearLoad(null, project), project);
            heaters.load_unit = Unit(LoadUnitsEnum.KW);
            heaters.power = 179;

            GeneratorModel bd150 = new FinalCalculation(project, new List<ALoadInfos> { heaters }, UnitedStates).Calculation().listeGenerators.Single(g => g.model_kw == 150);

            // 179 kW shared by two gensets gives 89.5 kW each.
            Assert.Equal(89.5, bd150.genset_loaded);
            // The second temperature rise figure is "80C" for one genset at 89.5 kW.
            Assert.Equal("80C", bd150.calc_alt_temp_rise_bis);
            Assert.NotEqual(" N/A ", bd150.calc_alt_temp_rise);

            // the dip recovery times of one genset carrying its share
            ProjectModel single = Project();
            MiscLinearLoad share = New(new MiscLinearLoad(null, single), single);
            share.load_unit = Unit(LoadUnitsEnum.KW);
            share.power = 89.5;
            GeneratorModel alone = new FinalCalculation(single, new List<ALoadInfos> { share }, UnitedStates).Calculation().listeGenerators.Single(g => g.model_kw == 150);
            // Recovery times must match one genset carrying 89.5 kW by itself, to 6 places.
            Assert.Equal(alone.step_freq_time_dict.Values.Single().Value, bd150.step_freq_time_dict.Values.Single().Value, 6);
            Assert.Equal(alone.step_volt_time_dict.Values.Single().Value, bd150.step_volt_time_dict.Values.Single().Value, 6);
        }

        [Fact]
        public void A_load_profile_that_no_genset_carries_gives_no_optimum()
        {
            ProjectModel project = Project();
            // Two 500 HP motors, one on each step, exceed every genset's maximum load.
            List<ALoadInfos> loads = new List<ALoadInfos> { Motor(project, 500, 1), Motor(project, 500, 2) };

            FinalCalculationResult result = new FinalCalculation(project, loads, UnitedStates).Calculation();

            Assert.Null(result.OptimumGenerator);
            Assert.All(result.listeGenerators, g => Assert.False(g.generator_acceptance.accepted));
            Assert.All(result.listeGenerators, g => Assert.StartsWith("REJECT_REASON_", g.generator_acceptance.reject_reason));
            Assert.All(result.listeGenerators, g => Assert.True(g.generator_acceptance.higher_than_max_load));
        }

        [Fact]
        public void The_harmonic_distortion_of_a_non_linear_load_can_reject_a_genset()
        {
            ProjectModel project = Project();
            UPSLoad ups = Ups(project, 60, 1);
            // Gets BD150 for the project's voltage, frequency and fuel type, with 3 passed
            // alongside them.
            GeneratorModel bd150 = new GeneratorDAO().GetAllGenerators(UnitedStates, false, project.profile_electrical.voltage, project.profile_electrical.frequency, 3, project.profile_engine.fuel_type)
                .Single(g => g.model_kw == 150);

            double vthd = HarmonicCalculation.Calculate(project, bd150, new List<ALoadInfos> { ups }, 1);
            ups.input_filtering = true;
            double filtered = HarmonicCalculation.Calculate(project, bd150, new List<ALoadInfos> { ups }, 1);

            Assert.True(vthd > 0);
            // Input filtering scales every harmonic by 0.6, and the voltage THD scales by the same
            // factor.
            Assert.Equal(vthd * 0.6, filtered, 6);
            UPSLoad twoHarmonics = Ups(project, 60, 1), nineHarmonics = Ups(project, 60, 1);
            twoHarmonics.SetCurrentHarmonics(new[] { 0.3, 0.1 });
            nineHarmonics.SetCurrentHarmonics(new[] { 0.3, 0.1, 0, 0, 0, 0, 0, 0, 0 });
            // Two harmonics give the same result as nine with trailing zeros, so missing orders
            // count as zero.
            Assert.Equal(HarmonicCalculation.Calculate(project, bd150, new List<ALoadInfos> { nineHarmonics }, 1), HarmonicCalculation.Calculate(project, bd150, new List<ALoadInfos> { twoHarmonics }, 1), 6);

            ups.input_filtering = false;
            // With the limit set to half the measured THD, BD150 is rejected. Its max_vthd equals
            // the value computed directly above.
            project.profile_requirements.harmonic_distorsion = vthd / 2;
            FinalCalculationResult limited = new FinalCalculation(project, new List<ALoadInfos> { ups }, UnitedStates).Calculation();
            GeneratorModel rejected = limited.listeGenerators.Single(g => g.model_kw == 150);
            Assert.Equal(vthd, rejected.max_vthd.Value, 6);
            Assert.True(rejected.generator_acceptance.exceeds_voltage_harmonics);
            Assert.Equal("REJECT_REASON_EXCEEDS_VTHD$1", rejected.generator_acceptance.reject_reason);

            // With no limit set, harmonics never reject the genset.
            project.profile_requirements.harmonic_distorsion = null;
            FinalCalculationResult unlimited = new FinalCalculation(project, new List<ALoadInfos> { ups }, UnitedStates).Calculation();
            Assert.False(unlimited.listeGenerators.Single(g => g.model_kw == 150).generator_acceptance.exceeds_voltage_harmonics);
        }

        private static GeneratorModel Genset(string model) =>
            new GeneratorDAO().GetAllGenerators(UnitedStates).First(g => g.model == model);

        /// <summary>
        /// Fills the exhaust model from the genset's raw figures, a pipe of the given length, two
        /// normal 90° bends and one normal 45° bend; all other fittings use a zero value.
        /// </summary>
        private static ExhaustPipeSizingCalculatorModel Exhaust(GeneratorModel genset, double pipeLength, double engineOutlet)
        {
            PropertyModel none = new PropertyModel { value = 0 };
            return new ExhaustPipeSizingCalculatorModel(genset.model, genset.engine_model)
            {
                engine_exhaust_outlet = new PropertyModel { value = engineOutlet },
                silencer_inlet = new PropertyModel { value = genset.critical_silencer_inlet_diameter_in },
                UnconvertedFlexLenght = genset.flex_lenght_in,
                UnconvertedExhaustFlowRated = genset.exhaust_flow_m3_min,
                UnconvertedExhaustTempRated = genset.exhaust_temp_c,
                UnconvertedSilencerBackPressure = genset.critical_sieo_back_pressure_kpa,
                UnconvertedMaxAllowableBackPressure = genset.max_back_pressure_kpa,
                pipe_lenght = new PropertyModel { value = pipeLength },
                qte_90_normal_bends = new PropertyModel { value = 2 },
                qte_90_long_bends = none,
                qte_90_mitered_bends = none,
                qte_45_normal_bends = new PropertyModel { value = 1 },
                qte_45_long_bends = none,
                qte_45_mitered_bends = none,
                qte_180_normal_bends = none
            };
        }

        [Fact]
        public void Exhaust_sizing_gives_the_smallest_pipe_under_the_back_pressure_limit_or_none()
        {
            GeneratorModel bd150 = Genset("BD150");
            ExhaustPipeCalculation calculation = new ExhaustPipeCalculation();

            ExhaustPipeSizingCalculatorModel shortRun = Exhaust(bd150, 20, bd150.engine_exhaust_outlet_in);
            calculation.Calculation(shortRun);
            ExhaustPipeSizingCalculatorModel longRun = Exhaust(bd150, 400, bd150.engine_exhaust_outlet_in);
            calculation.Calculation(longRun);

            // A longer run needs a larger pipe, and the chosen size keeps the total drop at most
            // 0.8 of the genset's maximum back pressure.
            Assert.True((double)shortRun.minimum_size_pipe.value >= bd150.engine_exhaust_outlet_in);
            Assert.True((double)longRun.minimum_size_pipe.value > (double)shortRun.minimum_size_pipe.value);
            double kpa = (double)longRun.total_system_pressure_drop_kpa.value;
            Assert.True(kpa > 0 && kpa <= 0.8 * bd150.max_back_pressure_kpa);
            // 1 kPa is about 4.0147 inches of water; the check is to 3 places.
            Assert.Equal(kpa * 4.01474213311, (double)longRun.total_system_pressure_drop_h2o.value, 3);

            ExhaustPipeSizingCalculatorModel largest = Exhaust(bd150, 20, 25);
            new ExhaustPipeCalculation().Calculation(largest);
            // An engine outlet of 25 gives 26 as the smallest pipe.
            Assert.Equal(26.0, largest.minimum_size_pipe.value);

            ExhaustPipeSizingCalculatorModel tooLong = Exhaust(bd150, 1e7, bd150.engine_exhaust_outlet_in);
            new ExhaustPipeCalculation().Calculation(tooLong);
            // At a length of 1e7 no size stays under the limit, so both the size and the drop are
            // left null.
            Assert.Null(tooLong.minimum_size_pipe.value);
            Assert.Null(tooLong.total_system_pressure_drop_kpa.value);
        }

        /// <summary>
        /// A 100-unit run with four normal 90° bends, one tee on the line flow and one ball valve,
        /// fed the genset's inlet diameter, inlet pressure and fuel consumption.
        /// </summary>
        private static FuelLineSizingCalculatorModel FuelLine(GeneratorModel genset, string gas, double supplyPressure)
        {
            PropertyModel none = new PropertyModel { value = 0 };
            return new FuelLineSizingCalculatorModel(genset.model, genset.engine_model)
            {
                fuel_inlet_diameter = new PropertyModel { value = genset.fuel_supply_inlet },
                inlet_fuel_pressure = new PropertyModel { value = genset.inlet_fuel_pressure },
                UnconvertedFuelConsumption = genset.fuel_consumption,
                supply_fuel_pressure = new PropertyModel { value = supplyPressure },
                pipe_lenght = new PropertyModel { value = 100 },
                qte_90_normal_bends = new PropertyModel { value = 4 },
                qte_90_long_bends = none,
                qte_45_normal_bends = none,
                qte_180_normal_bends = none,
                qte_tees_line_flow = new PropertyModel { value = 1 },
                qte_tees_branch_flow = none,
                qte_union = none,
                qte_globe_valves = none,
                qte_angle_valves = none,
                qte_ball_valves = new PropertyModel { value = 1 },
                qte_gate_valves = none,
                gas_type = new GasTypeDAO().GetGasTypes().Single(g => g.name == gas)
            };
        }

        [Fact]
        public void Fuel_line_sizing_gives_the_smallest_pipe_and_its_pressure_drop_or_none()
        {
            // The gas type is picked by name with Single, so the table must hold it exactly once.
            const string gas = "NATURAL_GAS";
            GeneratorModel bg150 = Genset("BG150");
            FuelLineSizingCalculator calculator = new FuelLineSizingCalculator();

            FuelLineSizingCalculatorModel line = FuelLine(bg150, gas, bg150.inlet_fuel_pressure + 7);
            calculator.Calculation(line);
            FuelLineSizingCalculatorModel again = FuelLine(bg150, gas, bg150.inlet_fuel_pressure + 7);
            // A second model run through the same calculator gets the same size, so reusing the
            // calculator does not change the result.
            calculator.Calculation(again);

            Assert.True((double)line.minimum_size_pipe.value >= bg150.fuel_supply_inlet);
            Assert.Equal(line.minimum_size_pipe.value, again.minimum_size_pipe.value);
            double kpa = (double)line.total_system_pressure_drop_kpa.value;
            // The supply is 7 above the genset's inlet pressure; 0.8 of that margin at 0.24884 kPa
            // per inch of water bounds the drop at about 1.39 kPa.
            Assert.True(kpa > 0 && kpa <= 7 * 0.8 * 0.24884);
            // 1 kPa is about 0.295 inches of mercury.
            Assert.Equal(kpa * 0.295, (double)line.total_system_pressure_drop_hg.value, 6);

            // With the supply equal to the inlet pressure there is no margin, so no pipe size is
            // given.
            FuelLineSizingCalculatorModel noPressure = FuelLine(bg150, gas, bg150.inlet_fuel_pressure);
            new FuelLineSizingCalculator().Calculation(noPressure);
            Assert.Null(noPressure.minimum_size_pipe.value);
        }
    }
}
