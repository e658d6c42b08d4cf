/*
 * Builds the shared inputs of the load tests: a 120/208, 60 Hz, three-phase project, unit and
 * connection lookups, a six-pulse rectifier with a nine-order harmonic table, and helpers that
 * prepare a load before its inputs are set. New comes first for every load, then Motor adds the
 * tables a motor load reads and sets the power last. Each call returns new objects, except
 * RectifierICHD, one array that every caller shares.
 */
using QuickSizeBO;

namespace QuickSize.Tests.BO
{
    /// <summary>
    /// A project set as the project screen sets it, and the lookups that the load view models hand to the loads
    /// </summary>
    public static class LoadFixture
    {
        /// <summary>
        /// A new project on every call, so a test that changes its profiles, such as the gen count
        /// or the harmonic limit, affects no other test.
        /// </summary>
        public static ProjectModel Project()
        {
            ProjectModel project = new ProjectModel { name = "Plant" };
            project.profile_electrical.voltage = new VoltageModel { id = 1, name = "120/208" };
            project.profile_electrical.frequency = new FrequencyModel { id = 1, name = "60" };
            project.profile_electrical.phase = 3;
            return project;
        }

        /// <summary>
        /// The id is the enum's numeric value plus one, and the name is the member's name.
        /// </summary>
        public static LoadUnitModel Unit(LoadUnitsEnum unit) => new LoadUnitModel { id = (int)unit + 1, name = unit.ToString() };

        /// <summary>
        /// Every connection has id 1; only the name tells them apart.
        /// </summary>
        public static LoadConnectionModel Connection(string name) => new LoadConnectionModel { id = 1, name = name };

        /// <summary>
        /// readonly fixes only the reference; every model given this array holds the same nine
        /// values.
        /// </summary>
        public static readonly double[] RectifierICHD = { 0.3, 0.2, 0.1, 0.05, 0.05, 0.03, 0.02, 0.01, 0.01 };

        public static UPSTypeModel Rectifier() => new UPSTypeModel
        {
            id = 1, name = "SIX_PULSE", phase = 3, efficiency = 0.9, RPF = 0.9, SPF = 0.8, ITHD = 0.38, ICHD = RectifierICHD
        };

        /// <summary>
        /// Starts a load as GenericLoadViewModel.InitNewLoad does: step, quantity, load factor, connection, voltage
        /// </summary>
        public static T New<T>(T load, ProjectModel project, string connection = "3_PHASES") where T : ALoadInfos
        {
            // Only "3_PHASES" marks the load as three-phase; the other names are single-phase
            // connections.
            load.threePhase = connection == "3_PHASES";
            load.step = 1;
            load.quantity = 1;
            // A factor of 1 leaves the running power unscaled.
            load.LoadFactor = 1.0;
            load.load_connection = Connection(connection);
            load.voltage = project.profile_electrical.voltage;
            return load;
        }

        public static T Motor<T>(T load, double power, LoadUnitsEnum unit = LoadUnitsEnum.HP) where T : BaseMotorLoad
        {
            // Three motor rows at 5, 10 and 20 HP, all with letter G at 6.0 kVA per HP; a 10 HP
            // motor reads the 10 HP row, as the hand calculation in LoadCalculationTests shows.
            MotorCodeLetterModel g = new MotorCodeLetterModel { letter = "G", nema_lrkva_hp = 6.0 };
            load.liste_letters = new List<MotorCodeLetterModel> { g, new MotorCodeLetterModel { letter = "H", nema_lrkva_hp = 6.7 } };
            load.motor_data = new List<MotorDataModel>
            {
                new MotorDataModel { hp = 5, running_kw = 4.3, running_kva = 5.1, efficiency = 0.87, rpf = 0.84, spf = 0.4, iec_lrkva_multip = 7.0, letter_code = g },
                new MotorDataModel { hp = 10, running_kw = 8.3, running_kva = 9.8, efficiency = 0.9, rpf = 0.85, spf = 0.35, iec_lrkva_multip = 6.5, letter_code = g },
                new MotorDataModel { hp = 20, running_kw = 16.4, running_kva = 19.1, efficiency = 0.91, rpf = 0.86, spf = 0.3, iec_lrkva_multip = 6.2, letter_code = g }
            };
            load.motor_single_phase_carac = new MotorSinglePhaseTypeModel { id = 1, name = "CAPACITOR_START", RPF = 0.75 };
            load.phase = 3;
            // A multiplier of 1.0 leaves the starting kVA at letter kVA × HP.
            load.starting_method = new MotorStartingMethodModel { id = 1, name = "ACROSS_THE_LINE", multiplier = 1.0 };
            load.load_unit = Unit(unit);
            // Power is set last, after the unit and tables it is read against.
            load.power = power;
            return load;
        }
    }
}
