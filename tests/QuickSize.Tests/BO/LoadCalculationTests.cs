/*
 * Checks the running and starting LoadCalculationResult that each load kind fills as its inputs
 * are set. A theory runs over factories of several load kinds and checks the power triangle of
 * every result. Separate facts trace exact figures for a motor, a UPS, the load factor clamp, the
 * conversion from amps, and a load left uncalculated without a project or connection.
 */
using QuickSizeBO;
using Xunit;
using static QuickSize.Tests.BO.LoadFixture;

namespace QuickSize.Tests.BO
{
    public class LoadCalculationTests
    {
        private static readonly ProjectModel project = Project();

        /// <summary>
        /// Each row is a label, used in assertion messages, and a factory, so each load is built
        /// while the theory runs rather than when xUnit lists the data.
        /// </summary>
        public static IEnumerable<object[]> CalculatedLoads()
        {
            yield return new object[] { "lighting", (Func<ALoadInfos>)(() =>
            {
                LightingLoad l = New(new LightingLoad(null, project), project);
                LightingBallastModel ballast = new LightingBallastModel { id = 1, name = "ELECTRONIC", RPF = 0.95, SPF = 0.95, ITHD = 0.2, ICHD = RectifierICHD };
                l.lighting_type = new LightingTypeModel { id = 2, name = "FLOURESCENT", list_ballast = new List<LightingBallastModel> { ballast } };
                l.lighting_ballast = ballast;
                l.load_unit = Unit(LoadUnitsEnum.KW);
                l.power = 10;
                l.EndCreation();
                return l;
            }) };
            // This case and the medical equipment case never call EndCreation; the theory still
            // expects filled results, so setting the inputs is enough for these kinds.
            yield return new object[] { "battery charger", (Func<ALoadInfos>)(() =>
            {
                BatteryChargerLoad l = New(new BatteryChargerLoad(null, project), project);
                l.battery_charger_rectifier = new BatteryChargerTypeRectifierModel { id = 1, name = "SCR", phase = 3, RPF = 0.8, SPF = 0.8, efficiency = 0.85, ITHD = 0.3, ICHD = RectifierICHD };
                l.load_unit = Unit(LoadUnitsEnum.KVA);
                l.power = 20;
                return l;
            }) };
            yield return new object[] { "misc non-linear", (Func<ALoadInfos>)(() =>
            {
                MiscNonLinearLoad l = New(new MiscNonLinearLoad(null, project), project);
                l.SetCurrentHarmonics(new double[9]);
                l.type_rectifier = Rectifier();
                l.load_unit = Unit(LoadUnitsEnum.KVA);
                l.power = 12;
                l.starting_power = 12;
                l.EndCreation();
                return l;
            }) };
            yield return new object[] { "misc non-linear without rectifier type", (Func<ALoadInfos>)(() =>
            {
                MiscNonLinearLoad l = New(new MiscNonLinearLoad(null, project), project);
                // Without type_rectifier, the harmonics are supplied directly.
                l.SetCurrentHarmonics(RectifierICHD);
                l.load_unit = Unit(LoadUnitsEnum.KVA);
                l.power = 12;
                l.EndCreation();
                return l;
            }) };
            yield return new object[] { "medical equipment", (Func<ALoadInfos>)(() =>
            {
                MedicalEquipmentLoad l = New(new MedicalEquipmentLoad(null, project), project);
                l.continuous_kva = 5;
                l.continuous_PF = 0.9;
                l.max_peak_kva = 60;
                l.max_peak_pf = 0.5;
                return l;
            }) };
            yield return new object[] { "welder", (Func<ALoadInfos>)(() =>
            {
                WelderLoad l = New(new WelderLoad(null, project), project);
                l.SetCurrentHarmonics(new double[9]);
                l.welder_specs = new WelderSpecs { phase = 3, ACDC = "AC", RPF = 0.6, SPF = 0.5, ITHD = 0.4, ICHD = RectifierICHD };
                l.running_kva = 20;
                l.peak_kva = 35;
                l.EndCreation();
                return l;
            }) };
            yield return new object[] { "air conditioner", (Func<ALoadInfos>)(() => Motor(New(new AirConditionerLoad(null, project), project), 10, LoadUnitsEnum.TONS)) };
            yield return new object[] { "fire pump", (Func<ALoadInfos>)(() => Motor(New(new FirePumpLoad(null, project), project), 20)) };
            yield return new object[] { "elevator", (Func<ALoadInfos>)(() => Motor(New(new ElevatorLoad(null, project), project), 5)) };
        }

        [Theory]
        [MemberData(nameof(CalculatedLoads))]
        public void Setting_the_inputs_of_a_load_fills_its_running_and_starting_power(string type, Func<ALoadInfos> create)
        {
            ALoadInfos load = create();

            // Both running and starting results must hold the same rules.
            foreach (LoadCalculationResult r in new[] { load.calculation_result.RunningLoadCalculation, load.calculation_result.StartingLoadCalculation })
            {
                Assert.True(r.kW > 0, type + " kW");
                Assert.True(r.kVA >= r.kW, type + " kVA");
                // kVARs is the third side of the power triangle, checked to 6 places. For example,
                // kVA 10 and kW 8 give 6.
                Assert.Equal(Math.Sqrt(r.kVA.Value * r.kVA.Value - r.kW.Value * r.kW.Value), r.kVARs.Value, 6);
            }
        }

        [Fact]
        public void A_motor_started_across_the_line_matches_the_hand_calculation()
        {
            MotorLoad motor = Motor(New(new MotorLoad(null, project), project), 10);
            // Quantity 2 doubles every figure below.
            motor.quantity = 2;

            // running: 10 HP x 0.746 / efficiency 0.9, PF 0.85 of the 10 HP row; starting: NEMA G 6 kVA/HP x 10 HP, SPF 0.35
            double kw = 10 * 0.746 / 0.9, kva = kw / 0.85;
            // 10 × 0.746 / 0.9 ≈ 8.289 kW, and 8.289 / 0.85 ≈ 9.752 kVA, then doubled.
            Assert.Equal(2 * kw, motor.calculation_result.RunningLoadCalculation.kW.Value, 6);
            Assert.Equal(2 * kva, motor.calculation_result.RunningLoadCalculation.kVA.Value, 6);
            // Letter G gives 6 kVA per HP, so a 10 HP motor gives 60 kVA; the across-the-line
            // multiplier of 1.0 leaves it unchanged.
            Assert.Equal(2 * 60.0, motor.calculation_result.StartingLoadCalculation.kVA.Value, 6);
            // Starting kW is the starting kVA times SPF: 60 × 0.35 = 21 per motor.
            Assert.Equal(2 * 60 * 0.35, motor.calculation_result.StartingLoadCalculation.kW.Value, 6);
            Assert.Equal("G", motor.letter_code.letter);
            Assert.Equal(10, motor.bhp);
        }

        [Fact]
        public void A_ups_draws_its_output_over_its_efficiency_plus_its_battery_charger()
        {
            UPSLoad ups = New(new UPSLoad(null, project), project);
            ups.ups_type = Rectifier();
            ups.rating = 100;
            ups.loading = 0.5;
            ups.battery_charger = 0.1;

            // 100 × 0.5 / 0.9 ≈ 55.56 kVA plus 0.1 × 100 = 10 for the charger gives ≈ 65.56 kVA.
            // kW is that times RPF 0.9, ≈ 59.0, and the starting kVA is that kW over SPF 0.8, ≈
            // 73.75.
            double kva = 100 * 0.5 / 0.9 + 0.1 * 100;
            Assert.Equal(kva, ups.calculation_result.RunningLoadCalculation.kVA.Value, 6);
            Assert.Equal(kva * 0.9, ups.calculation_result.RunningLoadCalculation.kW.Value, 6);
            Assert.Equal(kva * 0.9 / 0.8, ups.calculation_result.StartingLoadCalculation.kVA.Value, 6);
        }

        [Fact]
        public void The_load_factor_is_clamped_between_a_quarter_and_one_and_scales_the_running_power()
        {
            MiscLinearLoad load = New(new MiscLinearLoad(null, project), project);
            load.load_unit = Unit(LoadUnitsEnum.KW);
            load.power = 40;
            load.starting_power = 40;

            load.LoadFactor = 1.5;
            // A factor of 1.5 is stored as 1, leaving the running power at the full 40 kW.
            Assert.Equal(1, load.LoadFactor);
            Assert.Equal(40, load.calculation_result.RunningLoadCalculation.kW);

            load.LoadFactor = 0.1;
            Assert.Equal(0.25, load.LoadFactor);
            // A factor of 0.1 is raised to 0.25, so running kW is 40 × 0.25 = 10, while starting
            // kW stays 40 because the factor does not apply to it.
            Assert.Equal(10, load.calculation_result.RunningLoadCalculation.kW);
            Assert.Equal(40, load.calculation_result.StartingLoadCalculation.kW);
        }

        /// <summary>
        /// The voltages follow the project's 120/208 supply: 120 for line to neutral, 208 for line
        /// to line, and 208 × 1.732 for three phases. For 3_PHASES, 50 A gives 360.256 × 50 / 1000
        /// ≈ 18.01 kVA.
        /// </summary>
        [Theory]
        [InlineData("LOAD_PHASE_AN", 120.0)]
        [InlineData("LOAD_PHASE_AB", 208.0)]
        [InlineData("3_PHASES", 208.0 * 1.732)]
        public void Amps_are_turned_into_kva_with_the_voltage_of_the_connection(string connection, double voltsTimesPhases)
        {
            MiscLinearLoad load = New(new MiscLinearLoad(null, project), project, connection);
            load.load_unit = Unit(LoadUnitsEnum.AMPS);
            load.power = 50;

            Assert.Equal(voltsTimesPhases * 50 / 1000, load.calculation_result.RunningLoadCalculation.kVA.Value, 6);
        }

        [Fact]
        public void Without_project_or_connection_nothing_is_calculated()
        {
            // Built without New, so there is no project, connection or step, and kW stays null
            // even with a unit and a power.
            MiscLinearLoad load = new MiscLinearLoad(null, null) { LoadFactor = 1 };
            load.load_unit = Unit(LoadUnitsEnum.KW);
            load.power = 40;
            Assert.Null(load.calculation_result.RunningLoadCalculation.kW);

            // Adding the project and changing the quantity still leaves kW null, because the
            // connection is still missing.
            load.SetProjectModel(project);
            load.quantity = 2;
            Assert.Null(load.calculation_result.RunningLoadCalculation.kW);
        }
    }
}
