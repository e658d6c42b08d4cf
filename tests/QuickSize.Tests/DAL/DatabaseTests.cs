/*
 * Checks the data-access classes against the SQLite databases built by the shared "Databases"
 * fixture. The tests cover genset catalogue filtering, user account and profile round trips,
 * lookup tables, model batteries, ATS options with translations, sound levels and
 * nearest-distributor search. Each test makes fresh DAO objects, writes where needed, and reads
 * back through the same DAO. The expected values come from the rows in the shipped scripts, such
 * as five diesel gensets for country 235. All tests in the collection share one database, so rows
 * a test writes stay visible to the tests after it.
 */
using System.Globalization;
using QuickSizeBO;
using QuickSizeBO.Quickspec;
using QuicksizeDAL;
using Xunit;

namespace QuickSize.Tests.DAL
{
    /// <summary>
    /// Joining this collection makes xUnit build the fixture before any test here runs. The fixture
    /// creates the databases and sets the static paths the DAOs read. Tests in one collection run
    /// one at a time, which matters because some of them change static state such as the current
    /// culture or language.
    /// </summary>
    [Collection("Databases")]
    public class DatabaseTests
    {
        /// <summary>
        /// Shared project filters used by the catalogue test. Voltage id 1 reads back as "120/208"
        /// and frequency id 1 is asserted on every returned genset.
        /// </summary>
        private static readonly VoltageModel v120_208 = new VoltageModel { id = 1, name = "120/208" };
        private static readonly FrequencyModel hz60 = new FrequencyModel { id = 1 };
        private static readonly FuelTypeModel diesel = new FuelTypeModel { id = FuelTypeModel.ID_DIESEL };
        private static readonly GensetApplicationModel emergency = new GensetApplicationModel { id = GensetApplicationModel.STATIONARY_EMERGENCY_ID };
        private static readonly AltTempRiseDutyModel standby150 = new AltTempRiseDutyModel { id = AltTempRiseDutyModel.CSTANDYBY150_ID };

        /// <summary>
        /// The fixture is taken only so that it exists before the test runs; nothing is kept from
        /// it.
        /// </summary>
        public DatabaseTests(Databases databases)
        {
        }

        [Fact]
        public void The_catalogue_lists_the_active_gensets_of_the_country_that_match_the_project()
        {
            // Country 235 is the country later named "United States", and phase 3 is the phase
            // each result must carry.
            List<GeneratorModel> gensets = new GeneratorDAO().GetAllGenerators(235, false, v120_208, hz60, 3, diesel, emergency, standby150);

            // Results are sorted first because the DAO's row order is not part of the check.
            Assert.Equal(new[] { 20.0, 60, 150, 300, 500 }, gensets.Select(g => g.model_kw).OrderBy(kw => kw));
            Assert.All(gensets, g => Assert.Equal((1, 1, 3, FuelTypeModel.ID_DIESEL), (g.voltage.id, g.frequency.id, g.phase, g.fuel_type.id)));
            // Each genset must have a positive value for the chosen standby-150 duty and positive
            // starting and base kVA.
            Assert.All(gensets, g => Assert.True(g.cstandby_150 > 0 && g.starting_kva > 0 && g.base_kva > 0));

            // Country 76 has no genset at 120/208 and 60 ids, but has gensets at voltage 5 with
            // frequency 2, all named "230/400". This shows country and voltage filter together.
            Assert.Empty(new GeneratorDAO().GetAllGenerators(76, false, v120_208, hz60, 3, diesel, emergency, standby150));
            List<GeneratorModel> france = new GeneratorDAO().GetAllGenerators(76, false, new VoltageModel { id = 5 }, new FrequencyModel { id = 2 }, 3, diesel, emergency, standby150);
            Assert.NotEmpty(france);
            Assert.All(france, g => Assert.Equal("230/400", g.voltage.name));
            // This call leaves out the application and duty arguments; whatever it returns must be
            // natural gas.
            Assert.All(new GeneratorDAO().GetAllGenerators(235, false, v120_208, hz60, 3, new FuelTypeModel { id = FuelTypeModel.ID_NATURAL_GAS }),
                g => Assert.Equal(FuelTypeModel.NATURAL_GAS, g.fuel_type.name));
            // Every fuel type in the lookup must have at least one genset under the US filter, so
            // no fuel choice gives an empty catalogue.
            Assert.All(new FuelTypeDAO(null).GetFuelTypes(), f => Assert.NotEmpty(new GeneratorDAO().GetAllGenerators(235, false, v120_208, hz60, 3, f, emergency, standby150)));
        }

        [Fact]
        public void A_user_account_is_created_with_its_profiles_found_by_login_read_updated_and_linked_to_the_web()
        {
            UserDAO dao = new UserDAO();
            UserModel user = new UserModel { login = "jdoe", password = "ENCRYPTED", first_name = "John", email = "j@doe.com", zip_code = "12345" };
            // The site profile is filled before creation, and the altitude read back later shows
            // that CreateUserAccount stores the profiles too.
            user.profile_site.altitude = 1200;

            int id = dao.CreateUserAccount(user);

            Assert.True(id > 0);
            // Looking up by login must give exactly one row, holding the stored password and the
            // new id.
            Assert.Equal(("ENCRYPTED", id), dao.GetUsersIDLoginPassword("jdoe").Select(u => (u.password, u.id)).Single());
            Assert.Empty(dao.GetUsersIDLoginPassword("nobody"));
            UserModel read = dao.GetUserInfo(id);
            Assert.Equal(("jdoe", "John", "12345"), (read.login, read.first_name, read.zip_code));
            // Country, language and voltage were never set on the new user, so these values are
            // the defaults the account gets on creation.
            Assert.Equal("United States", read.country.name);
            Assert.Equal("en", read.language.iso_two_letters);
            Assert.Equal("120/208", read.profile_electrical.voltage.name);
            Assert.Equal(1200, read.profile_site.altitude);

            // A last name with a single quote checks that such a value survives the update and the
            // read back.
            read.last_name = "O'Doe";
            read.profile_engine.max_load = 0.8;
            Assert.True(dao.UpdateUserAccount(read));
            // The web id is not saved by UpdateUserAccount here but by the separate SetIDWEB call.
            read.id_web = 77;
            dao.SetIDWEB(read);

            Assert.Equal(id, dao.GetLocalIDFromWebID(77));
            // A web id linked to no account gives 0 rather than an error.
            Assert.Equal(0, dao.GetLocalIDFromWebID(78));
            UserModel again = dao.GetUserInfo(id);
            Assert.Equal(("O'Doe", 77, 0.8), (again.last_name, again.id_web, again.profile_engine.max_load));
            // A second account with the login "jdoe" gives 0, the value CreateUserAccount returns
            // when it makes no account.
            Assert.Equal(0, dao.CreateUserAccount(new UserModel { login = "jdoe" }));
        }

        [Fact]
        public void Each_profile_kind_is_created_read_and_updated_whatever_the_culture()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // In fr-FR the decimal separator is a comma, so values such as 0.25 must be written
            // and read whatever the culture. The finally block restores the culture so later tests
            // are unaffected.
            CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
            try
            {
                ProfilesDAO dao = new ProfilesDAO(null);
                // Voltage id 6 reads back as "120/240".
                ProfileElectricalModel electrical = dao.CreateProfileElectrical(new ProfileElectricalModel { phase = 1, qte_gens = 2, voltage = new VoltageModel { id = 6 } });
                // No fuel type is set here, yet it reads back as diesel, the default the profile
                // gets.
                ProfileEngineModel engine = dao.CreateProfileEngine(new ProfileEngineModel { min_load = 0.25, max_load = 0.9 });
                ProfileRequirementsModel requirements = dao.CreateProfileRequirement(new ProfileRequirementsModel { voltage_dip = 0.2, frequency_dip = 0.05, harmonic_distorsion = 0.05, ul_2200 = true, iso_8528 = new Iso8528Model { id = 2 } });
                // No country is set, and it reads back as "United States".
                ProfileSiteModel site = dao.CreateProfileSite(new ProfileSiteModel { altitude = 3000, max_ambiant_temp = 104 });

                Assert.Equal(("120/240", 1, 2), (dao.GetProfileElectrical(electrical.id).voltage.name, dao.GetProfileElectrical(electrical.id).phase, dao.GetProfileElectrical(electrical.id).qte_gens));
                Assert.Equal((0.25, 0.9, FuelTypeModel.DIESEL), (dao.GetProfileEngine(engine.id).min_load, dao.GetProfileEngine(engine.id).max_load, dao.GetProfileEngine(engine.id).fuel_type.name));
                ProfileRequirementsModel readRequirements = dao.GetProfileRequirements(requirements.id);
                Assert.Equal((0.2, 0.05, 0.05, true, "G2"), (readRequirements.voltage_dip, readRequirements.frequency_dip, readRequirements.harmonic_distorsion, readRequirements.ul_2200, readRequirements.iso_8528.name));
                Assert.Equal((3000.0, 104.0, "United States"), (dao.GetProfileSite(site.id).altitude, dao.GetProfileSite(site.id).max_ambiant_temp, dao.GetProfileSite(site.id).country.name));

                electrical.frequency = new FrequencyModel { id = 2 };
                engine.min_load = 0.5;
                // The harmonic distortion is nullable. Setting it to null checks that null is
                // stored and read back as null, not 0.
                requirements.harmonic_distorsion = null;
                site.unit_category = new UnitCategoryModel { id = UnitCategoryModel.METRIC_ID };
                // All four updates must return true; because of &&, a false from one skips the
                // updates after it.
                Assert.True(dao.UpdateProfileElectrical(electrical) && dao.UpdateProfileEngine(engine) && dao.UpdateProfileRequirement(requirements) && dao.UpdateProfileSite(site));

                Assert.Equal(2, dao.GetProfileElectrical(electrical.id).frequency.id);
                Assert.Equal(0.5, dao.GetProfileEngine(engine.id).min_load);
                Assert.Null(dao.GetProfileRequirements(requirements.id).harmonic_distorsion);
                Assert.Equal(UnitCategoryModel.METRIC_ID, dao.GetProfileSite(site.id).unit_category.id);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void The_database_lookups_load()
        {
            // The load unit table must hold exactly the names of LoadUnitsEnum. Both lists are
            // sorted so their order does not matter.
            Assert.Equal(Enum.GetNames(typeof(LoadUnitsEnum)).OrderBy(n => n), new LoadUnitDAO(null).GetLoadUnits().Select(u => u.name).OrderBy(n => n));
            // A three-phase motor load allows exactly these five units.
            Assert.Equal(new[] { "HP", "KWE", "KWM", "KVA", "AMPS" }.OrderBy(n => n),
                new LoadUnitDAO(null).GetLoadUnitsByLoadType(new MotorLoad(null, null) { phase = 3 }).Select(u => u.name).OrderBy(n => n));
            // Passing true gives the three single-phase connections in this order; passing false
            // gives a list that starts with "3_PHASES".
            Assert.Equal(new[] { "LOAD_PHASE_AB", "LOAD_PHASE_AN", "LOAD_PHASE_BN" }, new LoadConnectionDAO().GetLoadConnections(true).Select(c => c.name));
            Assert.Equal("3_PHASES", new LoadConnectionDAO().GetLoadConnections(false).First().name);
            Assert.Equal(2, new FrequencyDAO(null).GetFrenquencies().Count);
            Assert.Equal(FuelTypeModel.NATURAL_GAS, new FuelTypeDAO(null).GetFuelTypes().Single(f => f.id == FuelTypeModel.ID_NATURAL_GAS).name);
            Assert.Equal(GensetApplicationModel.NONROAD, new GensetApplicationDAO(null).GetEmissionLevels().Single(a => a.id == GensetApplicationModel.NONROAD_ID).name);
            Assert.Contains(new Iso8528DAO(null).GetIsos(), i => i.name == "G3" && i.voltage_dip == 0.15);
            // Language ids must be 1, 2 and 3 in that order, with "fr" at id 2.
            Assert.Equal(Enumerable.Range(1, 3), new LanguageDAO(null).GetLanguages().Select(l => l.id));
            Assert.Equal(("fra", 2), (new LanguageDAO(null).GetLanguage("fr").iso_three_letters, new LanguageDAO(null).GetLanguage("fr").id));
            Assert.Equal(new[] { 1, 2 }, new UnitCategoryDAO(null).GetUnitCategories().Select(u => u.id));
            Assert.NotEmpty(new RegionDAO(null).GetRegions());
        }

        [Fact]
        public void A_model_battery_is_found_by_kw_and_fuel_or_else_by_kw_alone()
        {
            QuickspecDAO dao = new QuickspecDAO();
            // With a fuel given, no row for 150 kW and LP vapour gives null rather than a row for
            // another fuel.
            Assert.Null(dao.GetModelBattery(150, FuelTypeModel.ID_LP_VAPOR));
            // The kW-only overload finds a row for 150 kW, and its first item is 2.
            Assert.Equal(2, dao.GetModelBattery(150).Item1);
        }

        [Fact]
        public void The_ats_and_switchgear_options_carry_their_possibilities_variables_bookmarks_and_labels()
        {
            // This static language is set before the controls are read, so their labels are
            // translated to French. It stays set for later tests.
            GensetDataDAO.currentLanguage = "fr";
            List<CONTROL> controls = CONTROL.ControlList;
            Assert.Contains(controls, c => c.CONTROL_NAME == "ATS_POLES");

            List<OPTION> options = controls.SelectMany(c => c.OPTIONS).ToList();
            OPTION twoPoles = options.Single(o => o.VALUE_CODE == "ATS_2_POLES");
            Assert.Contains(twoPoles.POSSIBILITIES.Values.SelectMany(p => p), o => o.VALUE_CODE == "ATS_VOLTAGE_120_240");
            Assert.NotEmpty(options.First(o => o.VARIABLES.Count > 0).VARIABLES);
            Assert.Equal("ATS_SPECIFICATION.docx", twoPoles.templateName);
            // The label differs from the code, so a translation was found for this option.
            Assert.NotEqual(twoPoles.VALUE_CODE, twoPoles.LIBELLE);
            // A key with no translation comes back unchanged.
            Assert.Equal("UNKNOWN_KEY", TranslationDAO.getTranslator(GensetDataDAO.tab_OPTION, "fr").Get("UNKNOWN_KEY"));

            Assert.NotEmpty(GROUPED_BOOKMARK.getGroupedBookmarks(options));
            // Grouped bookmarks come from the full option list, but the ATS_2_POLES option on its
            // own yields none.
            Assert.Empty(GROUPED_BOOKMARK.getGroupedBookmarks(new List<OPTION> { twoPoles }));
        }

        [Fact]
        public void A_model_has_its_sound_levels_and_a_user_its_nearest_distributor()
        {
            ModelSoundLevel levels = new ModelSoundLevelDAO().GetSoundLevelsByModel("BD150");
            // For BD150 the weather level must be above level 1, which must be above level 2.
            Assert.True(levels.WeatherSoundLevel > levels.SoundLevel1 && levels.SoundLevel1 > levels.SoundLevel2);

            distributorDAO dao = new distributorDAO();
            CountryModel usa = new CountryModel { id = 235, name = "United States" };
            // The zip comes from the first USA row in the table, read by plain SQL, so the test
            // does not depend on a fixed zip value.
            DistributorModel exact = dao.GetNearestDistributor(new UserModel { country = usa, zip_code = ZipOfFirstUsaRow() });
            Assert.Equal(ZipOfFirstUsaRow(), exact.zipcode);
            // Format "00000" keeps leading zeros, so zip "01234" becomes "01235". A zip one above
            // still maps to the same distributor.
            DistributorModel near = dao.GetNearestDistributor(new UserModel { country = usa, zip_code = (int.Parse(ZipOfFirstUsaRow()) + 1).ToString("00000") });
            Assert.Equal(exact.id, near.id);
            // A US user with a zip far from the first row still gets a USA distributor.
            Assert.Equal("USA", Country(dao.GetNearestDistributor(new UserModel { country = usa, zip_code = "75008" })));
            // A Canadian user with the unknown state "ZZ" still gets a Canadian distributor.
            Assert.Equal("Canada", Country(dao.GetNearestDistributor(new UserModel { country = new CountryModel { name = "Canada" }, state = "ZZ" })));
            // A country with no distributors falls back to a USA distributor.
            Assert.Equal("USA", Country(dao.GetNearestDistributor(new UserModel { country = new CountryModel { name = "Nowhere" } })));
        }

        private static string ZipOfFirstUsaRow() => Query("SELECT zipcode FROM distributor WHERE Country = 'USA' ORDER BY id LIMIT 1");

        private static string Country(DistributorModel distributor) => Query("SELECT Country FROM distributor WHERE id = " + distributor.id);

        /// <summary>
        /// Opens the genset database by its name and returns the first value of the first row as
        /// text. Both helpers above read the table through this method, not through the DAO being
        /// tested.
        /// </summary>
        private static string Query(string sql) =>
            new QuicksizeDAL.QuickSizeMobile.SqliteDatabase(BaseDAO.GENSET_DATABASE_NAME).ExecuteQuery(sql).Rows[0].Values.First().ToString();
    }
}
