/*
 * Gives the data-access classes their shared setup. The constructor builds the paths of the user
 * and genset SQLite files from a folder, falling back to staticdbPath, and aims _connexion at the
 * genset file. Constant lists name the tables and columns, so every query is built from one
 * spelling. Helpers read the highest generator id, build quoted format-item lists for
 * string.Format, and create any missing database file from its SQL script. staticdbPath must be
 * set before a DAO is built with an empty path, or the files resolve as bare relative names.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using QuicksizeDAL.QuickSizeMobile;

namespace QuicksizeDAL
{
    /// <summary>
    /// Base of the DAOs: the two database files of the data folder and the names of their tables and columns
    /// </summary>
    public class BaseDAO
    {
        /// <summary>
        /// These are file names only. The constructor joins them to the folder, and
        /// CreateMissingDatabases looks for a script with the same base name and .sql, e.g.
        /// GensetData.sql.
        /// </summary>
        public const string GENSET_DATABASE_NAME = "GensetData.db";
        public const string USER_DATABASE_NAME = "UserData.db";

        /// <summary>
        /// Folder of the database files, used when a DAO gets no path
        /// </summary>
        public static string staticdbPath;

        /// <summary>
        /// This class never sets these two fields, so they start null and a derived DAO must assign
        /// them before use.
        /// </summary>
        protected StringBuilder _queryBuilder;
        protected DataTable _dataTable;
        /// <summary>
        /// Despite the names, these hold file paths, not connection strings: SqliteDatabase takes a
        /// path and builds the connection string itself.
        /// </summary>
        protected string _user_connectionString;
        protected string _genset_connectionString;
        /// <summary>
        /// Starts as the genset path; being protected, a derived DAO can switch it to the user path
        /// to query that file.
        /// </summary>
        protected string _connexion;

        #region Tables
        /// <summary>
        /// Table names are pasted verbatim into SQL text, so a table renamed in a script must be
        /// renamed here too, or queries fail at run time.
        /// </summary>
        protected const string ACCESSORY_TABLE = "accessory";
        protected const string AIR_CLEANER_TABLE = "air_cleaner";
        protected const string ALT_TEMP_RISE_DUTY_TABLE = "alt_temp_rise_duty";
        protected const string APPLICATION_TABLE = "application";
        protected const string BATTERY_TABLE = "battery";
        protected const string BOOKMARK_DOCUMENT_TABLE = "bookmark_document";
        protected const string CIRCUIT_BREAKER_AMP_TABLE = "circuit_breaker_amp";
        protected const string CIRCUIT_BREAKER_RATING_TABLE = "circuit_breaker_rating";
        protected const string CONTACT_KIT_TABLE = "contact_kit";
        protected const string CONTROLLER_TABLE = "controller";
        protected const string COOLING_SYSTEM_TABLE = "cooling_system";
        protected const string COUNTRY_REGION_TABLE = "country_region";
        protected const string DISTRIBUTOR_TABLE = "distributor";
        protected const string ENCLOSURE_MATERIAL_TABLE = "enclosure_material";
        protected const string ENCLOSURE_OPTION_TABLE = "enclosure_option";
        protected const string ENCLOSURE_TYPE_TABLE = "enclosure_type";
        protected const string FREQUENCY_TABLE = "frequency";
        protected const string FUEL_TANK_OPTION_TABLE = "fuel_tank_option";
        protected const string FUEL_TYPE_TABLE = "fuel_type";
        protected const string GENERATOR_REGION_TABLE = "generator_region";
        protected const string GENERATOR_TABLE = "generator";
        protected const string GENSET_APPLICATION_TABLE = "genset_application";
        protected const string ISO_8528_TABLE = "iso_8528";
        protected const string LANGUAGE_TABLE = "language";
        protected const string LITERATURE_KIT_TABLE = "literature_kit";
        protected const string LOAD_CONNECTION_TABLE = "load_connection";
        protected const string LOAD_UNIT_TABLE = "load_unit";
        protected const string MODEL_ACCESSORY_TABLE = "model_accessory";
        protected const string MODEL_AIR_CLEANER_TABLE = "model_air_cleaner";
        protected const string MODEL_BATTERY_TABLE = "model_battery";
        protected const string MODEL_CIRCUIT_NUMBER_TABLE = "model_circuit_number";
        protected const string MODEL_CONTACT_KIT_TABLE = "model_contact_kit";
        protected const string MODEL_CONTROLLER_TABLE = "model_controller";
        protected const string MODEL_COOLING_SYSTEM_TABLE = "model_cooling_system";
        protected const string MODEL_ENCLOSURE_OPTION_TABLE = "model_enclosure_option";
        protected const string MODEL_ENCLOSURE_TABLE = "model_enclosure";
        protected const string MODEL_FUEL_TANK_OPTION_TABLE = "model_fuel_tank_option";
        protected const string MODEL_SILENCER_TABLE = "model_silencer";
        protected const string MODEL_SOUND_LEVEL_TABLE = "model_sound_level";
        protected const string MODEL_STARTING_VOLTAGE_TABLE = "model_starting_voltage";
        protected const string MODEL_SUBBASE_FUEL_TANK_TABLE = "model_subbase_fuel_tank";
        protected const string MODEL_WARRANTY_TABLE = "model_warranty";
        protected const string PROFILE_ELECTRICAL_TABLE = "profile_electrical";
        protected const string PROFILE_ENGINE_TABLE = "profile_engine";
        protected const string PROFILE_REQUIREMENTS_TABLE = "profile_requirements";
        protected const string PROFILE_SITE_TABLE = "profile_site";
        protected const string REGION_TABLE = "region";
        protected const string REVISION_TABLE = "revision";
        protected const string SILENCER_TABLE = "silencer";
        protected const string STARTING_VOLTAGE_TABLE = "starting_voltage";
        protected const string TRANSFER_SWITCH_TABLE = "transfer_switch";
        protected const string UNIT_CATEGORY_TABLE = "unit_category";
        protected const string WARRANTY_TABLE = "warranty";
        #endregion

        #region Keys
        /// <summary>
        /// ID is the column that GetLastRowID takes the maximum of and reads back by name.
        /// </summary>
        protected const string ID = "id";
        protected const string ID_ACCESSORY = "id_accessory";
        protected const string ID_AIR_CLEANER = "id_air_cleaner";
        protected const string ID_ALT_TEMP_RISE_DUTY = "id_alt_temp_rise_duty";
        protected const string ID_APPLICATION = "id_application";
        protected const string ID_BATTERY = "id_battery";
        protected const string ID_CONTACT_KIT = "id_contact_kit";
        protected const string ID_CONTROLLER = "id_controller";
        protected const string ID_COUNTRY = "id_country";
        protected const string ID_ENCLOSURE_MATERIAL = "id_enclosure_material";
        protected const string ID_ENCLOSURE_OPTION = "id_enclosure_option";
        protected const string ID_ENCLOSURE_TYPE = "id_enclosure_type";
        protected const string ID_FREQUENCY = "id_frequency";
        protected const string ID_FUEL_TANK_OPTION = "id_fuel_tank_option";
        protected const string ID_FUEL_TYPE = "id_fuel_type";
        protected const string ID_GENERATOR = "id_generator";
        /// <summary>
        /// The constant name ends in _LEVEL, but the column it names is id_genset_application.
        /// </summary>
        protected const string ID_GENSET_APPLICATION_LEVEL = "id_genset_application";
        protected const string ID_ISO_8528 = "id_iso_8528";
        protected const string ID_MODEL = "id_model";
        protected const string ID_MODEL_BATTERY = "id_model_battery";
        protected const string ID_RATING = "id_rating";
        protected const string ID_REGION = "id_region";
        protected const string ID_SILENCER = "id_silencer";
        protected const string ID_STARTING_VOLTAGE = "id_starting_voltage";
        protected const string ID_UNIT_CATEGORY = "id_unit_category";
        protected const string ID_VOLTAGE = "id_voltage";
        protected const string ID_WARRANTY = "id_warranty";
        #endregion

        #region Columns
        protected const string ALTITUDE = "altitude";
        protected const string CSA = "csa";
        protected const string CSA_CERTIFIED_ENGINE = "csa_certified_engine";
        protected const string FREQUENCY_DIP = "frequency_dip";
        protected const string HARMONIC_DISTORSION = "harmonic_distorsion";
        /// <summary>
        /// These constant names begin with IS0, with a zero, while the column names are iso_..., so
        /// searches must cover both spellings.
        /// </summary>
        protected const string IS0_2_LETTERS = "iso_two_letters";
        protected const string IS0_3_LETTERS = "iso_three_letters";
        protected const string MAJOR = "major";
        protected const string MAX_AMBIANT_TEMP = "max_ambiant_temp";
        protected const string MAX_LOAD = "max_load";
        protected const string MINOR = "minor";
        protected const string MIN_LOAD = "min_load";
        protected const string NAME = "name";
        protected const string NUMBER = "number";
        protected const string PHASE = "phase";
        protected const string POS = "pos";
        protected const string QTE_GENS = "qte_gens";
        protected const string SEISMIC = "seismic";
        protected const string STATE = "state";
        protected const string TEMP = "temp";
        /// <summary>
        /// UL2200 and UL_2200 are two different column names; use the one that the queried table
        /// actually has.
        /// </summary>
        protected const string UL2200 = "ul2200";
        protected const string UL_2200 = "ul_2200";
        protected const string VALUE = "value";
        protected const string VOLTAGE_DIP = "voltage_dip";
        protected const string VOLT_RECOVERY_TIME = "volt_recovery_time";
        #endregion

        #region Generator columns
        /// <summary>
        /// Column names of the generator table. Spellings such as lenght and flex_lenght_in must
        /// stay as they are to match the columns.
        /// </summary>
        protected const string ACTIVE = "active";
        protected const string ALTERNATOR = "alternator";
        protected const string ALTERNATOR_LEAD = "alternator_lead";
        protected const string ALT_DERATE_BASE = "alt_derate_base";
        protected const string ALT_DERATE_SLOPE = "alt_derate_slope";
        protected const string ALT_T = "alt_t";
        protected const string ALT_TEMP_RISE_105C = "alt_temp_rise_105c";
        protected const string ALT_TEMP_RISE_125C = "alt_temp_rise_125c";
        protected const string ALT_TEMP_RISE_130C = "alt_temp_rise_130c";
        protected const string ALT_TEMP_RISE_150C = "alt_temp_rise_150c";
        protected const string ALT_TEMP_RISE_80C = "alt_temp_rise_80c";
        protected const string ALT_T_X1 = "alt_t_x1";
        protected const string ALT_T_X2 = "alt_t_x2";
        protected const string ALT_T_X3 = "alt_t_x3";
        protected const string ALT_T_X4 = "alt_t_x4";
        protected const string ALT_X1 = "alt_x1";
        protected const string ALT_X2 = "alt_x2";
        protected const string ALT_X3 = "alt_x3";
        protected const string ALT_X4 = "alt_x4";
        protected const string BASE_ALT = "base_alt";
        protected const string BASE_FREQ_DIP = "base_freq_dip";
        protected const string BASE_FREQ_DIP_KW = "base_freq_dip_kw";
        protected const string BASE_KVA = "base_kva";
        protected const string BASE_TEMP = "base_temp";
        protected const string BRIVETIA_SITE_ID = "brivetia_site_id";
        protected const string CCONTINUOUS_105 = "ccontinuous_105";
        protected const string CCONTINUOUS_125 = "ccontinuous_125";
        protected const string CCONTINUOUS_80 = "ccontinuous_80";
        protected const string CPRIME_105 = "cprime_105";
        protected const string CPRIME_125 = "cprime_125";
        protected const string CRITICAL_SIEO_BACK_PRESSURE_KPA = "critical_sieo_back_pressure_kpa";
        protected const string CRITICAL_SILENCER_INLET_DIAMETER_IN = "critical_silencer_inlet_diameter_in";
        protected const string CSTANDBY_130 = "cstandby_130";
        protected const string CSTANDBY_150 = "cstandby_150";
        protected const string EMISSION_LEVEL = "emission_level";
        protected const string ENGINE_BHP = "engine_bhp";
        protected const string ENGINE_DISP = "engine_disp";
        protected const string ENGINE_EXHAUST_OUTLET_IN = "engine_exhaust_outlet_in";
        protected const string ENGINE_MODEL = "engine_model";
        protected const string EXCITATION_SYSTEM = "excitation_system";
        protected const string EXHAUST_FLOW_M3 = "exhaust_flow_m3";
        protected const string EXHAUST_HEIGHT = "exhaust_height";
        protected const string EXHAUST_OFFSET_LEFT_RIGHT = "exhaust_offset_left_right";
        protected const string EXHAUST_TEMP_C = "exhaust_temp_c";
        protected const string FLEX_LENGHT_IN = "flex_lenght_in";
        protected const string FREQ_RECOVERY_TIME = "freq_recovery_time";
        protected const string FREQ_T = "freq_t";
        protected const string FREQ_T_X1 = "freq_t_x1";
        protected const string FREQ_T_X2 = "freq_t_x2";
        protected const string FREQ_T_X3 = "freq_t_x3";
        protected const string FREQ_T_X4 = "freq_t_x4";
        protected const string FREQ_X1 = "freq_x1";
        protected const string FREQ_X2 = "freq_x2";
        protected const string FREQ_X3 = "freq_x3";
        protected const string FREQ_X4 = "freq_x4";
        protected const string FUEL_CONSUMPTION = "fuel_consumption";
        protected const string FUEL_SUPPLY_INLET = "fuel_supply_inlet";
        protected const string GS_HEIGHT = "gs_height";
        protected const string GS_LENGHT = "gs_lenght";
        protected const string GS_WIDTH = "gs_width";
        protected const string HOSPITAL_SIEO_BACK_PRESSURE_KPA = "hospital_sieo_back_pressure_kpa";
        protected const string HOSPITAL_SILENCER_INLET_DIAMETER_IN = "hospital_silencer_inlet_diameter_in";
        protected const string INLET_DUCT_AREA = "inlet_duct_area";
        protected const string INLET_DUCT_AREA1 = "inlet_duct_area1";
        protected const string INLET_FUEL_PRESSURE = "inlet_fuel_pressure";
        protected const string K_FACTOR = "k_factor";
        protected const string LENGHT = "lenght";
        protected const string MAX_BACK_PRESSURE_KPA = "max_back_pressure_kpa";
        protected const string MODEL_KW = "model_kw";
        protected const string NONROAD = "nonroad";
        protected const string NUM_CYLINDERS = "num_cylinders";
        protected const string OUTLET_DUCT_AREA = "outlet_duct_area";
        protected const string RADIATOR_TO_SKID = "radiator_to_skid";
        protected const string RAD_DUCT_HEIGHT = "rad_duct_height";
        protected const string RAD_DUCT_WIDTH = "rad_duct_width";
        protected const string REGEN_KW = "regen_kw";
        protected const string RPM = "rpm";
        protected const string SKID_TO_DUCT_FLANGE_HEIGHT = "skid_to_duct_flange_height";
        protected const string STARTING_KVA = "starting_kva";
        protected const string STARTING_POWER = "starting_power";
        protected const string STATIONARY_EMERGENCY = "stationary_emergency";
        protected const string STATIONARY_EMERGENCY_T4 = "stationary_emergency_t4";
        protected const string STATIONARY_NON_EMERGENCY = "stationary_non_emergency";
        protected const string SUB_TRANS_REACT = "sub_trans_react";
        protected const string TEMP_DERATE_BASE = "temp_derate_base";
        protected const string TEMP_DERATE_SLOPE = "temp_derate_slope";
        protected const string TOTAL_HEIGHT_WITH_FLEX = "total_height_with_flex";
        protected const string WEIGHT = "weight";
        protected const string WIDTH = "width";
        #endregion

        /// <summary>
        /// A null or empty dbPath falls back to staticdbPath, and to "" when that is null too,
        /// which leaves bare file names such as "UserData.db".
        /// </summary>
        public BaseDAO(string dbPath)
        {
            if (string.IsNullOrEmpty(dbPath))
                dbPath = staticdbPath ?? "";
            // Path.Combine("data", USER_DATABASE_NAME) gives "data" + separator + "UserData.db". A
            // rooted dbPath gives a rooted path, which SqliteDatabase then uses unchanged.
            _user_connectionString = Path.Combine(dbPath, USER_DATABASE_NAME);
            _genset_connectionString = Path.Combine(dbPath, GENSET_DATABASE_NAME);
            // Queries go to the genset file unless a derived class changes _connexion.
            _connexion = _genset_connectionString;
        }

        /// <summary>
        /// Id of the last generator inserted in that database
        /// </summary>
        public int GetLastRowID(string cnxString)
        {
            // Takes max(id) over the generator table and aliases it back to id, so the value can
            // be read under the same name. The table name is fixed whatever file cnxString names,
            // so that file needs a generator table. On an empty table max gives SQL NULL, which
            // comes back as DBNull.Value, and Convert.ToInt32 then throws InvalidCastException
            // instead of returning 0.
            DataTable table = new SqliteDatabase(cnxString).ExecuteQuery(string.Format("SELECT max({0}) AS {0} FROM {1}", ID, GENERATOR_TABLE));
            // Rows[0] always exists here, because an aggregate without GROUP BY returns exactly
            // one row.
            return Convert.ToInt32(table.Rows[0][ID]);
        }

        /// <summary>
        /// "'{first}', ..., '{last}'": the format items of a column or value list
        /// </summary>
        public string GenerateParameterString(int first, int last)
        {
            // Example: first 2 and last 4 give a count of 3 and the text "'{2}', '{3}', '{4}'",
            // which string.Format fills later. When last is first - 1 the count is 0 and the
            // result is empty. Any smaller last makes Enumerable.Range throw
            // ArgumentOutOfRangeException.
            return string.Join(", ", Enumerable.Range(first, last - first + 1).Select(i => "'{" + i + "}'"));
        }

        /// <summary>
        /// Makes each database file of the folder from its SQL script when the file is missing
        /// </summary>
        public static void CreateMissingDatabases(string dbFolder, string scriptFolder)
        {
            // The user file is handled first, then the genset file. Each is checked on its own, so
            // an existing file does not stop the other one from being made.
            foreach (string database in new[] { USER_DATABASE_NAME, GENSET_DATABASE_NAME })
            {
                string file = Path.Combine(dbFolder, database);
                // An existing file is left as it is, even if it is empty or has no tables.
                if (File.Exists(file)) continue;
                // Creates the folder and any missing parents; does nothing when the folder exists.
                Directory.CreateDirectory(dbFolder);
                // The script name comes from the database name: UserData.db reads UserData.sql
                // from scriptFolder. A missing script throws FileNotFoundException before any
                // database file is created.
                string script = File.ReadAllText(Path.Combine(scriptFolder, Path.ChangeExtension(database, ".sql")));
                // This connection uses the default mode, which creates the file on open.
                // SqliteDatabase opens with ReadWrite, which does not create a file, so the files
                // must exist before any DAO queries them.
                using (var connection = new Microsoft.Data.Sqlite.SqliteConnection(new Microsoft.Data.Sqlite.SqliteConnectionStringBuilder { DataSource = file }.ToString()))
                using (var command = connection.CreateCommand())
                {
                    connection.Open();
                    command.CommandText = script;
                    // The whole script runs as one command text, and Microsoft.Data.Sqlite runs
                    // its statements in turn. If a statement fails, the file stays on disk partly
                    // built, and later calls skip it because it exists.
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
