/*
 * Checks how non-linear loads fill their per-order current harmonics and their ithd text from the
 * chosen rectifier or UPS type, built on LoadFixture's project and six-pulse rectifier. ithd holds
 * the type's ITHD as text until the harmonics stop matching the type's table, through input
 * filtering or a manual edit, and then it reads "USER".
 */
using QuickSizeBO;
using Xunit;
using static QuickSize.Tests.BO.LoadFixture;

namespace QuickSize.Tests.BO
{
    public class HarmonicsTests
    {
        /// <summary>
        /// One static project is shared by every test here; the tests only attach loads to it and
        /// never change it.
        /// </summary>
        private static readonly ProjectModel project = Project();

        private static MiscNonLinearLoad NonLinear()
        {
            MiscNonLinearLoad l = New(new MiscNonLinearLoad(null, project), project);
            // These nine zeros are replaced by the rectifier's table once type_rectifier is set,
            // as the first test checks.
            l.SetCurrentHarmonics(new double[9]);
            l.type_rectifier = Rectifier();
            l.load_unit = Unit(LoadUnitsEnum.KW);
            l.power = 12;
            l.EndCreation();
            return l;
        }

        [Fact]
        public void A_new_non_linear_load_takes_its_rectifier_harmonics_and_thd()
        {
            MiscNonLinearLoad load = NonLinear();

            Assert.Equal(RectifierICHD, load.CurrentHarmonics.Select(h => h.value.Value));
            // "0.38" is Rectifier()'s ITHD of 0.38 written as text.
            Assert.Equal("0.38", load.ithd);
        }

        [Fact]
        public void Input_filtering_keeps_sixty_percent_of_each_harmonic()
        {
            MiscNonLinearLoad load = NonLinear();

            load.input_filtering = true;

            // Equal compares the doubles exactly, so the expected list uses the same float factor
            // 0.6f. For example, 0.3 becomes about 0.18.
            Assert.Equal(RectifierICHD.Select(v => v * 0.6f), load.CurrentHarmonics.Select(h => h.value.Value));
            Assert.Equal("USER", load.ithd);
        }

        [Fact]
        public void Harmonics_edited_by_the_user_mark_the_thd_as_user()
        {
            UPSLoad ups = New(new UPSLoad(null, project), project);
            ups.ups_type = Rectifier();
            ups.rating = 50;
            ups.EndCreation();
            Assert.Equal("0.38", ups.ithd);

            ups.CurrentHarmonics[0].value = 0.5;
            // After the edit, the test sets loading to make the UPS recompute before ithd is read.
            ups.loading = 1;

            Assert.Equal("USER", ups.ithd);
        }

        [Fact]
        public void Another_rectifier_resets_the_power_factors_and_harmonics()
        {
            MiscNonLinearLoad load = NonLinear();
            UPSTypeModel twelvePulse = new UPSTypeModel { id = 2, name = "TWELVE_PULSE", RPF = 0.95, SPF = 0.9, ITHD = 0.12, ICHD = new double[] { 0.1, 0.05, 0, 0, 0, 0, 0, 0, 0 } };

            load.type_rectifier = twelvePulse;

            // The power factor and harmonics all follow the new type: RPF 0.95, its nine
            // harmonics, and ithd "0.12".
            Assert.Equal(0.95, load.RPF);
            Assert.Equal(twelvePulse.ICHD, load.CurrentHarmonics.Select(h => h.value.Value));
            Assert.Equal("0.12", load.ithd);
        }

        [Fact]
        public void Office_equipment_starts_with_its_default_harmonics()
        {
            OfficeEquipmentLoad office = New(new OfficeEquipmentLoad(null, project), project);
            office.nbPrinters = 1;
            office.nbFaxMachines = 2;

            Assert.Equal("0.675", office.ithd);
            // The expected running kW is written as three devices at 0.6 kW each, for one printer
            // and two fax machines; the 6 is the decimal places.
            Assert.Equal(3 * 0.6, office.calculation_result.RunningLoadCalculation.kW.Value, 6);
        }
    }
}
