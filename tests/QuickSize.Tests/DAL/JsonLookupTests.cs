/*
 * Checks the lookups read from the app's Assets folder, which the shared fixture sets as the data
 * path. Rectifier data for UPS, battery chargers and welders is filtered by phase. The lighting
 * and motor tables load with complete harmonic and letter data.
 */
using QuickSizeBO;
using QuicksizeDAL;
using Xunit;

namespace QuickSize.Tests.DAL
{
    [Collection("Databases")]
    public class JsonLookupTests
    {
        public JsonLookupTests(Databases databases)
        {
        }

        [Fact]
        public void The_rectifier_lookups_are_filtered_by_phase()
        {
            List<UPSTypeModel> threePhase = new UPSTypeDAO().GetUPSTypes(3);
            Assert.NotEmpty(threePhase);
            Assert.All(threePhase, t => Assert.Equal(3, t.phase));
            // Single-phase types asked for with the true flag all have RPF and SPF of 0.9.
            Assert.All(new UPSTypeDAO().GetUPSTypes(1, true), t => Assert.Equal((1, 0.9, 0.9), (t.phase, t.RPF, t.SPF)));
            // The call with no arguments is unfiltered, so it must return more types than the
            // three-phase list.
            Assert.True(new UPSTypeDAO().GetUPSTypes().Count > threePhase.Count);

            List<BatteryChargerTypeModel> chargers = new BatteryChargerTypeDAO().GetBatteryChargerTypes(1);
            Assert.NotEmpty(chargers);
            // The rectifiers inside each charger are filtered by the same phase as the chargers.
            Assert.All(chargers.SelectMany(c => c.list_type_rectifiers), r => Assert.Equal(1, r.phase));

            WelderSpecs welder = new WelderSpecsDAO().GetWelderType(1, "DC");
            Assert.Equal((1, "DC"), (welder.phase, welder.ACDC));
            // Harmonic tables here hold nine values; the VFD types below must have nine as well.
            Assert.Equal(9, welder.ICHD.Length);
        }

        [Fact]
        public void The_lighting_and_motor_tables_load()
        {
            List<LightingTypeModel> lighting = LightingTypeDAO.GetLightingTypes();
            Assert.Equal(LightingTypeModel.INCANDESCENT_TYPE_ID, lighting.First().id);
            Assert.All(lighting, t => Assert.NotEmpty(t.list_ballast));

            List<MotorDataModel> motors = new MotorDataDAO().GetMotorDatas();
            Assert.True(motors.Count > 10);
            Assert.All(motors, m => Assert.NotNull(m.letter_code.letter));
            Assert.Contains(new MotorCodeLetterDAO().GetMotorCodeLetters(), l => l.letter == "G");
            // Assert.Subset(superset, subset) passes only if all four expected starting methods
            // appear among the names read.
            Assert.Subset(new HashSet<string>(new MotorStartingMethodsDAO().GetMotorStartingMethods().Select(m => m.name)),
                new HashSet<string> { "ACROSS_THE_LINE", "SOFT_START_WITH_RAMP", "VFD", "SOLID_STATE_CURRENT_LIMIT" });
            Assert.All(new MotorVFDTypeDAO().GetMotorVFDTypes(), v => Assert.Equal(9, v.ICHD.Length));
            Assert.NotEmpty(new MotorSinglePhaseTypeDAO().GetMotorSinglePhaseTypes());
        }
    }
}
