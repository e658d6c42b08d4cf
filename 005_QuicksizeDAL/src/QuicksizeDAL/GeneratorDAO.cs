/*
 * Reads and writes generator set rows in the genset SQLite database by building SQL text in the
 * inherited _queryBuilder and running each statement through a new SqliteDatabase. InsertGenerator
 * turns one GeneratorModel into a single INSERT whose 93 columns and 93 values must stay in
 * matching order. Drop empties the generator table and clears its autoincrement counter.
 * GetAllGenerators joins the frequency, fuel type, voltage and region tables, appends optional
 * filters, and maps each result row back into a GeneratorModel. Each query method rebuilds the
 * shared _queryBuilder first, so one instance should run one query at a time.
 */
using System.Globalization;
using QuickSizeBO;
using QuicksizeDAL.QuickSizeMobile;
using System;
using System.Collections.Generic;
using System.Text;

namespace QuicksizeDAL
{
    /// <summary>
    /// Extends BaseDAO, which supplies the query builder, data table, table and column name
    /// constants, connection strings and helper methods used below. GeneratorModelDAO derives from
    /// this class to reuse _connectionString and EscapeSqlValue.
    /// </summary>
    public class GeneratorDAO : BaseDAO
    {
        // Constantes
        protected const string ID_MODEL = "id_model";
        protected const string ID_COOLING_SYSTEM = "id_cooling_system";
        protected const string ID_TEMP_RISE_DUTY = "id_temp_rise_duty";
        public const string NUMBER_OF_GALLONS = "number_of_gallons";
        private const string DATABASE_NAME = "GensetData.db";
        /// <summary>
        /// Default connection for every method here. It is set once in the constructor and
        /// overridden only when a caller passes a non-empty custom string to Drop or
        /// InsertGenerator.
        /// </summary>
        protected string _connectionString;


        /// <summary>
        /// DAO
        /// </summary>
        /// <param name="dbPath"></param>
        public GeneratorDAO(String dbPath = null) : base(dbPath)
        {

            // Points this DAO at the genset connection, while GensetApplicationDAO and Iso8528DAO
            // query through _user_connectionString. dbPath is only passed on to BaseDAO.
            _connectionString = _genset_connectionString;


        }

        /// <summary>
        /// Doubles single quotes so a text value can sit inside a quoted SQL literal
        /// </summary>
        protected static string EscapeSqlValue(string value)
        {
            // Only single quotes are doubled, so a value such as 2'x3 becomes 2''x3 and stays one
            // literal. A null value comes back as null through the null-conditional call.
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Delete table
        /// </summary>
        public void Drop(string customCnxString = null)
        {
            // A null or empty custom string falls back to the default genset connection, so a
            // caller reaches another database only by passing a non-empty string.
            if (string.IsNullOrEmpty(customCnxString))
                customCnxString = _connectionString;

            _queryBuilder = new StringBuilder();
            // There is no WHERE clause, so every row is removed while the table itself stays.
            _queryBuilder.AppendFormat("DELETE FROM {0}", GENERATOR_TABLE);

            SqliteDatabase sqlDB;
            sqlDB = new SqliteDatabase(customCnxString);
            sqlDB.ExecuteNonQuery(_queryBuilder.ToString());

            _queryBuilder = new StringBuilder();
            // sqlite_sequence is the SQLite table holding the highest AUTOINCREMENT value per
            // table. Deleting this table's entry after its rows are gone makes the next insert
            // number from 1 again instead of continuing from the old maximum.
            _queryBuilder.AppendFormat("DELETE FROM sqlite_sequence WHERE name='{0}'", GENERATOR_TABLE);

            // The second statement gets its own SqliteDatabase instance built from the same
            // connection string.
            sqlDB = new SqliteDatabase(customCnxString);
            sqlDB.ExecuteNonQuery(_queryBuilder.ToString());
        }

        /// <summary>
        /// Insert generator
        /// </summary>
        /// <param name="genset"></param>
        /// <returns></returns>
        public int InsertGenerator(GeneratorModel genset, string customCnxString = null)
        {
            // Same fallback as Drop: a null or empty custom string means the default genset
            // connection.
            if (string.IsNullOrEmpty(customCnxString))
                customCnxString = _connectionString;

            // A null model builds no SQL and never touches the database; the else branch returns
            // 0.
            if (genset != null)
            {
                _queryBuilder = new StringBuilder();
                // Format index 0 is the table name, so the column placeholders from
                // GenerateParameterString run from 1 to 93, covering the 93 column names that
                // follow. Adding a column means widening this range and the values range, and
                // putting the name and value at the same position in both lists.
                _queryBuilder.AppendFormat("INSERT INTO {0} ("
                            + GenerateParameterString(1, 93)
                            + ") ",
                            GENERATOR_TABLE,
                            "model",
                            ACTIVE,
                            STATIONARY_EMERGENCY,
                            STATIONARY_EMERGENCY_T4,
                            STATIONARY_NON_EMERGENCY,
                            NONROAD,
                            EMISSION_LEVEL,
                            UL_2200,
                            SEISMIC,
                            CSA,
                            MODEL_KW,
                            ALTERNATOR,
                            ALTERNATOR_LEAD,
                            EXCITATION_SYSTEM,
                            BASE_KVA,
                            SUB_TRANS_REACT,
                            ID_VOLTAGE,
                            ID_FUEL_TYPE,
                            CSTANDBY_150,
                            CSTANDBY_130,
                            CPRIME_125,
                            CPRIME_105,
                            CCONTINUOUS_125,
                            CCONTINUOUS_105,
                            CCONTINUOUS_80,
                            STARTING_KVA,
                            ENGINE_DISP,
                            STARTING_POWER,
                            ENGINE_BHP,
                            NUM_CYLINDERS,
                            RPM,
                            ID_FREQUENCY,
                            ENGINE_MODEL,
                            BASE_ALT,
                            BASE_TEMP,
                            ALT_DERATE_BASE,
                            ALT_DERATE_SLOPE,
                            TEMP_DERATE_BASE,
                            TEMP_DERATE_SLOPE,
                            BASE_FREQ_DIP_KW,
                            BASE_FREQ_DIP,
                            ALT_X4,
                            ALT_X3,
                            ALT_X2,
                            ALT_X1,
                            FREQ_X4,
                            FREQ_X3,
                            FREQ_X2,
                            FREQ_X1,
                            REGEN_KW,
                            ALT_T,
                            ALT_T_X4,
                            ALT_T_X3,
                            ALT_T_X2,
                            ALT_T_X1,
                            FREQ_T,
                            FREQ_T_X4,
                            FREQ_T_X3,
                            FREQ_T_X2,
                            FREQ_T_X1,
                            VOLT_RECOVERY_TIME,
                            FREQ_RECOVERY_TIME,
                            ENGINE_EXHAUST_OUTLET_IN,
                            FLEX_LENGHT_IN,
                            EXHAUST_FLOW_M3,
                            EXHAUST_TEMP_C,
                            MAX_BACK_PRESSURE_KPA,
                            CRITICAL_SILENCER_INLET_DIAMETER_IN,
                            HOSPITAL_SILENCER_INLET_DIAMETER_IN,
                            PHASE,
                            CRITICAL_SIEO_BACK_PRESSURE_KPA,
                            HOSPITAL_SIEO_BACK_PRESSURE_KPA,
                            LENGHT,
                            WIDTH,
                            TOTAL_HEIGHT_WITH_FLEX,
                            WEIGHT,
                            RADIATOR_TO_SKID,
                            EXHAUST_OFFSET_LEFT_RIGHT,
                            EXHAUST_HEIGHT,
                            RAD_DUCT_HEIGHT,
                            OUTLET_DUCT_AREA,
                            RAD_DUCT_WIDTH,
                            INLET_DUCT_AREA,
                            INLET_DUCT_AREA1,
                            SKID_TO_DUCT_FLANGE_HEIGHT,
                            FUEL_SUPPLY_INLET,
                            FUEL_CONSUMPTION,
                            INLET_FUEL_PRESSURE,
                            GS_LENGHT,
                            GS_WIDTH,
                            GS_HEIGHT,
                            BRIVETIA_SITE_ID,
							K_FACTOR
							);

                // Values use indexes 0 to 92, one per column above in the same order.
                // InvariantCulture writes a double such as 1.5 as 1.5, never 1,5, which SQL would
                // read as two values. Only text fields pass through EscapeSqlValue. voltage,
                // fuel_type and frequency must be non-null because their id is read directly.
                // Array fields fill the Xn column from index n-1, so ALT_X4 receives alt_X[3].
                _queryBuilder.AppendFormat(CultureInfo.InvariantCulture, "VALUES ("
                            + GenerateParameterString(0, 92)
                            + ")  ",
                            EscapeSqlValue(genset.model),
                            genset.active,
                            genset.stationary_emergency,
                            genset.stationary_emergency_T4,
                            genset.stationary_non_emergency,
                            genset.non_road,
                            EscapeSqlValue(genset.emission_level),
                            genset.ul_2200,
                            genset.seismic,
                            genset.CSA_certified,
                            genset.model_kw,
                            EscapeSqlValue(genset.alternator),
                            EscapeSqlValue(genset.alternator_leads),
                            EscapeSqlValue(genset.excitation_system),
                            genset.base_kva,
                            genset.sub_trans_react,
                            genset.voltage.id,
                            genset.fuel_type.id,
                            genset.cstandby_150,
                            genset.cstandby_130,
                            genset.cprime_125,
                            genset.cprime_105,
                            genset.ccontinuous_125,
                            genset.ccontinuous_105,
                            genset.ccontinuous_80,
                            genset.starting_kva,
                            genset.engine_displacement,
                            genset.starting_kw,
                            genset.engine_bhp,
                            genset.nb_cylinders,
                            genset.RPM,
                            genset.frequency.id,
                            EscapeSqlValue(genset.engine_model),
                            genset.base_alt,
                            genset.base_temp,
                            genset.base_alt_derate,
                            genset.slope_alt_derate,
                            genset.base_temp_derate,
                            genset.slope_temp_derate,
                            genset.base_freq_dip_kw,
                            genset.base_freq_dip,
                            genset.alt_X[3],
                            genset.alt_X[2],
                            genset.alt_X[1],
                            genset.alt_X[0],
                            genset.freq_X[3],
                            genset.freq_X[2],
                            genset.freq_X[1],
                            genset.freq_X[0],
                            genset.regen_KW,
                            genset.alt_t,
                            genset.alt_t_X[3],
                            genset.alt_t_X[2],
                            genset.alt_t_X[1],
                            genset.alt_t_X[0],
                            genset.freq_t,
                            genset.freq_t_X[3],
                            genset.freq_t_X[2],
                            genset.freq_t_X[1],
                            genset.freq_t_X[0],
                            genset.volt_recovery_time,
                            genset.freq_recovery_time,
                            genset.engine_exhaust_outlet_in,
                            genset.flex_lenght_in,
                            genset.exhaust_flow_m3_min,
                            genset.exhaust_temp_c,
                            genset.max_back_pressure_kpa,
                            genset.critical_silencer_inlet_diameter_in,
                            genset.hospital_silencer_inlet_diameter_in,
                            genset.phase,
                            genset.critical_sieo_back_pressure_kpa,
                            genset.hospital_sieo_back_pressure_kpa,
                            genset.lenght,
                            genset.width,
                            genset.total_height_with_flex,
                            genset.weight,
                            genset.radiator_to_skid,
                            genset.exhaust_offset_left_right,
                            genset.exhaust_height,
                            genset.rad_duct_height,
                            genset.outlet_duct_area,
                            genset.rad_duct_width,
                            genset.inlet_duct_area,
                            genset.inlet_duct_area1,
                            genset.skid_to_duct_flange_height,
                            genset.fuel_supply_inlet,
                            genset.fuel_consumption,
                            genset.inlet_fuel_pressure,
                            genset.gs_lenght,
                            genset.gs_width,
                            genset.gs_height,
                            EscapeSqlValue(genset.brivetia_site_id),
							genset.k_factor);

                try
                {
                    SqliteDatabase sqlDB;

                    sqlDB = new SqliteDatabase(customCnxString);
                    sqlDB.ExecuteNonQuery(_queryBuilder.ToString());

                    // The insert runs on customCnxString, while the returned id is whatever
                    // GetLastRowID reports for the inherited _connexion.
                    return GetLastRowID(_connexion);
                }
                catch (Exception)
                {
                    // throw; rethrows the original exception with its stack trace, so insert
                    // failures reach the caller unchanged.
                    throw;
                }

            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Get all generators with filters
        /// </summary>
        public List<GeneratorModel> GetAllGenerators(int countryId, bool _GetInactives = false, VoltageModel _voltage = null, FrequencyModel _freqency = null, int _phase = 0, FuelTypeModel _fuelType = null, GensetApplicationModel _gensetApplication = null, AltTempRiseDutyModel _altTempRiseDuty = null, bool _ul2200_required = false, bool _seismic_required = false, bool _epa_required = false)
        {
            // Both the builder and the table are reset first, so nothing from an earlier call on
            // this instance carries into this query.
            _dataTable = new DataTable();
            _queryBuilder = new StringBuilder();
            _queryBuilder.AppendFormat("SELECT *,  ");
            // SELECT * alone would return several columns named ID and NAME from the joined
            // tables. These aliases give each one a distinct key, which the row mapping reads as
            // generator_id, frequency_id, frequency_name, fuel_type_id, fuel_type_name, voltage_id
            // and voltage_name.
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ", GENERATOR_TABLE, ID);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ", FREQUENCY_TABLE, ID);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ", FREQUENCY_TABLE, NAME);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ", FUEL_TYPE_TABLE, ID);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ", FUEL_TYPE_TABLE, NAME);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ", "voltage", ID);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}' ", "voltage", NAME);
            _queryBuilder.AppendFormat("FROM {0} ", GENERATOR_TABLE);
            // LEFT JOINs keep a generator in the joined rows even when a referenced frequency,
            // fuel type or voltage row is missing.
            _queryBuilder.AppendFormat("LEFT JOIN {0} ON {0}.{1} = {2}.{3} ", FREQUENCY_TABLE, ID, GENERATOR_TABLE, ID_FREQUENCY);
            _queryBuilder.AppendFormat("LEFT JOIN {0} ON {0}.{1} = {2}.{3} ", FUEL_TYPE_TABLE, ID, GENERATOR_TABLE, ID_FUEL_TYPE);
            _queryBuilder.AppendFormat("LEFT JOIN {0} ON {0}.{1} = {2}.{3} ", "voltage", ID, GENERATOR_TABLE, ID_VOLTAGE);
            // The two region joins link each generator to countries through its regions. A
            // generator in several regions produces several joined rows, which the GROUP BY at the
            // end folds back into one.
            _queryBuilder.AppendFormat("LEFT JOIN {0} ON {0}.{1} = {2}.{3} ", GENERATOR_REGION_TABLE, ID_GENERATOR, GENERATOR_TABLE, ID);
            _queryBuilder.AppendFormat("LEFT JOIN {0} ON {0}.{1} = {2}.{3} ", COUNTRY_REGION_TABLE, ID_REGION, GENERATOR_REGION_TABLE, ID_REGION);
            // This condition is always present and supplies the WHERE keyword, so every optional
            // filter below can start with AND whichever of them are active. It also drops rows
            // whose model is NULL.
            _queryBuilder.AppendFormat("WHERE {0}.{1} IS NOT NULL ", GENERATOR_TABLE, "model"); //Required to set all filters after
            // Testing the country side of the LEFT JOIN discards generators with no region mapped
            // to countryId, so only generators linked to that country come back. countryId is
            // written into the SQL as a plain integer.
            _queryBuilder.AppendFormat("AND {0}.{1} = {2} ", COUNTRY_REGION_TABLE, ID_COUNTRY, countryId);
            // By default only active generators are returned; passing true for _GetInactives
            // returns both active and inactive ones.
            if (!_GetInactives)
                _queryBuilder.AppendFormat("AND {0} = 1 ", ACTIVE);
            // A null model, or a phase of 0, adds no filter on that field; otherwise the id or
            // phase must match exactly.
            if (_voltage != null)
                _queryBuilder.AppendFormat("AND {0} = {1} ", ID_VOLTAGE, _voltage.id);
            if (_freqency != null)
                _queryBuilder.AppendFormat("AND {0} = {1} ", ID_FREQUENCY, _freqency.id);
            if (_phase != 0)
                _queryBuilder.AppendFormat("AND {0} = {1} ", PHASE, _phase);
            if (_fuelType != null)
                _queryBuilder.AppendFormat("AND {0} = {1} ", ID_FUEL_TYPE, _fuelType.id);
            // The three requirement flags only narrow the result when true; false does not require
            // the column to be 0. The EPA check accepts either stationary emergency flag, so a
            // generator with only STATIONARY_EMERGENCY_T4 set still passes.
            if (_ul2200_required)
                _queryBuilder.AppendFormat("AND {0} = 1 ", UL_2200);
            if (_seismic_required)
                _queryBuilder.AppendFormat("AND {0} = 1 ", SEISMIC);
            if (_epa_required)
                _queryBuilder.AppendFormat("AND ({0} = 1 OR {1} = 1) ", STATIONARY_EMERGENCY, STATIONARY_EMERGENCY_T4);
            //Epa based on Genset Application
            if (_gensetApplication != null)
            {
                // This condition is ANDed with the EPA check above. For example, _epa_required
                // together with application id 2 keeps only generators that have an emergency flag
                // and also the non-emergency flag.
                switch (_gensetApplication.id)
                {
                    case 1: //Stationary Emergency
                        _queryBuilder.AppendFormat("AND {0} = {1} ", STATIONARY_EMERGENCY, 1);
                        break;
                    case 4: //Stationary Emergency T4
                        _queryBuilder.AppendFormat("AND {0} = {1} ", STATIONARY_EMERGENCY_T4, 1);
                        break;
                    case 2: //Stationary Non Emergency
                        _queryBuilder.AppendFormat("AND {0} = {1} ", STATIONARY_NON_EMERGENCY, 1);
                        break;
                    case 3: //Non-Road
                        _queryBuilder.AppendFormat("AND {0} = {1} ", NONROAD, 1);
                        break;
                    // Any id outside 1 to 4 adds no condition, leaving the list unfiltered by
                    // application flags.
                    default: //Domestic
                        break;
                }
            }
            //TR / DT / C
            if (_altTempRiseDuty != null)
            {
                // Ids 1 to 7 each require a positive value in one rating column. For example, id 3
                // adds CPRIME_125 > 0, which drops generators with zero or less in that column.
                // Any other id adds nothing, since the switch has no default.
                switch (_altTempRiseDuty.id)
                {
                    case 1:
                        _queryBuilder.AppendFormat("AND {0} > {1} ", CSTANDBY_150, 0);
                        break;
                    case 2:
                        _queryBuilder.AppendFormat("AND {0} > {1} ", CSTANDBY_130, 0);
                        break;
                    case 3:
                        _queryBuilder.AppendFormat("AND {0} > {1} ", CPRIME_125, 0);
                        break;
                    case 4:
                        _queryBuilder.AppendFormat("AND {0} > {1} ", CPRIME_105, 0);
                        break;
                    case 5:
                        _queryBuilder.AppendFormat("AND {0} > {1} ", CCONTINUOUS_125, 0);
                        break;
                    case 6:
                        _queryBuilder.AppendFormat("AND {0} > {1} ", CCONTINUOUS_105, 0);
                        break;
                    case 7:
                        _queryBuilder.AppendFormat("AND {0} > {1} ", CCONTINUOUS_80, 0);
                        break;
                }
            }

            // Collapses the duplicate rows that appear when several of a generator's regions map
            // to the same country. SQLite fills the other selected columns from one of the grouped
            // rows.
            _queryBuilder.AppendFormat("GROUP BY {0}.{1} ", GENERATOR_TABLE, ID);

            //Execute
            _dataTable = new SqliteDatabase(_connectionString).ExecuteQuery(_queryBuilder.ToString());

            // Rows are mapped by column name, so the aliases above and the BaseDAO column
            // constants must match the table schema.
            List<GeneratorModel> _listGen = new List<GeneratorModel>();
            foreach (DataRow dr in _dataTable.Rows)
            {

                // Lookup models are created fresh for each row, so no two generators share a
                // FrequencyModel, FuelTypeModel or VoltageModel instance.
                FrequencyModel _freq = new FrequencyModel()
                {
                    id = Convert.ToInt32(dr["frequency_id"]),
                    name = dr["frequency_name"].ToString()
                };

                FuelTypeModel _ft = new FuelTypeModel()
                {
                    id = Convert.ToInt32(dr["fuel_type_id"]),
                    name = dr["fuel_type_name"].ToString()
                };

                VoltageModel _voltageModel = new VoltageModel()
                {
                    id = Convert.ToInt32(dr["voltage_id"]),
                    name = dr["voltage_name"].ToString()
                };

                // The five temperature rise columns become null when they hold DBNull;
                // InsertGenerator does not write these columns. brivetia_site_id falls back to an
                // empty string when the column is absent or null, so a database without that
                // column still loads.
                GeneratorModel _genset = new GeneratorModel()
                {
                    id = Convert.ToInt32(dr["generator_id"]),
                    model = dr["model"].ToString(),
                    active = Convert.ToBoolean(dr[ACTIVE]),
                    stationary_emergency = Convert.ToBoolean(dr[STATIONARY_EMERGENCY]),
                    stationary_emergency_T4 = Convert.ToBoolean(dr[STATIONARY_EMERGENCY_T4]),
                    stationary_non_emergency = Convert.ToBoolean(dr[STATIONARY_NON_EMERGENCY]),
                    non_road = Convert.ToBoolean(dr[NONROAD]),
                    emission_level = dr[EMISSION_LEVEL].ToString(),
                    ul_2200 = Convert.ToBoolean(dr[UL_2200]),
                    seismic = Convert.ToBoolean(dr[SEISMIC]),
                    CSA_certified = Convert.ToBoolean(dr[CSA]),
                    model_kw = Convert.ToDouble(dr[MODEL_KW]),
                    alternator = dr[ALTERNATOR].ToString(),
                    alternator_leads = dr[ALTERNATOR_LEAD].ToString(),
                    excitation_system = dr[EXCITATION_SYSTEM].ToString(),
                    base_kva = Convert.ToDouble(dr[BASE_KVA]),
                    sub_trans_react = Convert.ToDouble(dr[SUB_TRANS_REACT]),
                    phase = Convert.ToInt16(dr[PHASE]),
                    voltage = _voltageModel,
                    fuel_type = _ft,
                    cstandby_150 = Convert.ToDouble(dr[CSTANDBY_150]),
                    cstandby_130 = Convert.ToDouble(dr[CSTANDBY_130]),
                    cprime_125 = Convert.ToDouble(dr[CPRIME_125]),
                    cprime_105 = Convert.ToDouble(dr[CPRIME_105]),
                    ccontinuous_125 = Convert.ToDouble(dr[CCONTINUOUS_125]),
                    ccontinuous_105 = Convert.ToDouble(dr[CCONTINUOUS_105]),
                    ccontinuous_80 = Convert.ToDouble(dr[CCONTINUOUS_80]),
                    starting_kva = Convert.ToDouble(dr[STARTING_KVA]),
                    engine_displacement = Convert.ToDouble(dr[ENGINE_DISP]),
                    starting_kw = Convert.ToDouble(dr[STARTING_POWER]),
                    engine_bhp = Convert.ToDouble(dr[ENGINE_BHP]),
                    nb_cylinders = Convert.ToInt16(dr[NUM_CYLINDERS]),
                    RPM = Convert.ToInt32(dr[RPM]),
                    frequency = _freq,
                    engine_model = dr[ENGINE_MODEL].ToString(),
                    base_alt = Convert.ToInt32(dr[BASE_ALT]),
                    base_temp = Convert.ToInt32(dr[BASE_TEMP]),
                    base_alt_derate = Convert.ToInt32(dr[ALT_DERATE_BASE]),
                    slope_alt_derate = Convert.ToDouble(dr[ALT_DERATE_SLOPE]),
                    base_temp_derate = Convert.ToInt32(dr[TEMP_DERATE_BASE]),
                    slope_temp_derate = Convert.ToDouble(dr[TEMP_DERATE_SLOPE]),
                    base_freq_dip_kw = Convert.ToDouble(dr[BASE_FREQ_DIP_KW]),
                    base_freq_dip = Convert.ToDouble(dr[BASE_FREQ_DIP]),
                    alt_temp_rise_80C = dr[ALT_TEMP_RISE_80C] != DBNull.Value ? (double?) Convert.ToDouble(dr[ALT_TEMP_RISE_80C]) : null,
                    alt_temp_rise_105C = dr[ALT_TEMP_RISE_105C] != DBNull.Value ? (double?) Convert.ToDouble(dr[ALT_TEMP_RISE_105C]) : null,
                    alt_temp_rise_125C = dr[ALT_TEMP_RISE_125C] != DBNull.Value ? (double?) Convert.ToDouble(dr[ALT_TEMP_RISE_125C]) : null,
                    alt_temp_rise_130C = dr[ALT_TEMP_RISE_130C] != DBNull.Value ? (double?) Convert.ToDouble(dr[ALT_TEMP_RISE_130C]) : null,
                    alt_temp_rise_150C = dr[ALT_TEMP_RISE_150C] != DBNull.Value ? (double?) Convert.ToDouble(dr[ALT_TEMP_RISE_150C]) : null,
                    brivetia_site_id = dr.ContainsKey(BRIVETIA_SITE_ID) ? dr[BRIVETIA_SITE_ID] == null ? "" : dr[BRIVETIA_SITE_ID].ToString() : "",
                    regen_KW = Convert.ToDouble(dr[REGEN_KW]),
                    alt_t = Convert.ToDouble(dr[ALT_T]),
                    freq_t = Convert.ToDouble(dr[FREQ_T]),
                    volt_recovery_time = Convert.ToDouble(dr[VOLT_RECOVERY_TIME]),
                    freq_recovery_time = Convert.ToDouble(dr[FREQ_RECOVERY_TIME]),
                    engine_exhaust_outlet_in = Convert.ToDouble(dr[ENGINE_EXHAUST_OUTLET_IN]),
                    flex_lenght_in = Convert.ToDouble(dr[FLEX_LENGHT_IN]),
                    exhaust_flow_m3_min = Convert.ToDouble(dr[EXHAUST_FLOW_M3]),
                    exhaust_temp_c = Convert.ToInt32(dr[EXHAUST_TEMP_C]),
                    max_back_pressure_kpa = Convert.ToDouble(dr[MAX_BACK_PRESSURE_KPA]),
                    critical_silencer_inlet_diameter_in = Convert.ToDouble(dr[CRITICAL_SILENCER_INLET_DIAMETER_IN]),
                    hospital_silencer_inlet_diameter_in = Convert.ToDouble(dr[HOSPITAL_SILENCER_INLET_DIAMETER_IN]),
                    critical_sieo_back_pressure_kpa = Convert.ToDouble(dr[CRITICAL_SIEO_BACK_PRESSURE_KPA]),
                    hospital_sieo_back_pressure_kpa = Convert.ToDouble(dr[HOSPITAL_SIEO_BACK_PRESSURE_KPA]),
                    lenght = Convert.ToDouble(dr[LENGHT]),
                    width = Convert.ToDouble(dr[WIDTH]),
                    total_height_with_flex = Convert.ToDouble(dr[TOTAL_HEIGHT_WITH_FLEX]),
                    weight = Convert.ToDouble(dr[WEIGHT]),
                    radiator_to_skid = Convert.ToDouble(dr[RADIATOR_TO_SKID]),
                    exhaust_offset_left_right = Convert.ToDouble(dr[EXHAUST_OFFSET_LEFT_RIGHT]),
                    exhaust_height = Convert.ToDouble(dr[EXHAUST_HEIGHT]),
                    rad_duct_height = Convert.ToDouble(dr[RAD_DUCT_HEIGHT]),
                    outlet_duct_area = Convert.ToDouble(dr[OUTLET_DUCT_AREA]),
                    rad_duct_width = Convert.ToDouble(dr[RAD_DUCT_WIDTH]),
                    inlet_duct_area = Convert.ToDouble(dr[INLET_DUCT_AREA]),
                    inlet_duct_area1 = Convert.ToDouble(dr[INLET_DUCT_AREA1]),
                    skid_to_duct_flange_height = Convert.ToDouble(dr[SKID_TO_DUCT_FLANGE_HEIGHT]),
                    fuel_supply_inlet = Convert.ToDouble(dr[FUEL_SUPPLY_INLET]),
                    fuel_consumption = Convert.ToDouble(dr[FUEL_CONSUMPTION]),
                    inlet_fuel_pressure = Convert.ToDouble(dr[INLET_FUEL_PRESSURE]),
                    gs_lenght = Convert.ToDouble(dr[GS_LENGHT]),
                    gs_width = Convert.ToDouble(dr[GS_WIDTH]),
                    gs_height = Convert.ToDouble(dr[GS_HEIGHT]),
                    k_factor = Convert.ToDouble(dr[K_FACTOR])

                } ;

                    // Column X1 maps to index 0 and X4 to index 3, the same mapping
                    // InsertGenerator uses. The model's arrays must already hold at least four
                    // entries, because nothing here allocates them.
                    _genset.alt_X[3] = Convert.ToDouble(dr[ALT_X4]);
                    _genset.alt_X[2] = Convert.ToDouble(dr[ALT_X3]);
                    _genset.alt_X[1] = Convert.ToDouble(dr[ALT_X2]);
                    _genset.alt_X[0] = Convert.ToDouble(dr[ALT_X1]);

                    _genset.freq_X[3] = Convert.ToDouble(dr[FREQ_X4]);
                    _genset.freq_X[2] = Convert.ToDouble(dr[FREQ_X3]);
                    _genset.freq_X[1] = Convert.ToDouble(dr[FREQ_X2]);
                    _genset.freq_X[0] = Convert.ToDouble(dr[FREQ_X1]);

                    _genset.alt_t_X[3] = Convert.ToDouble(dr[ALT_T_X4]);
                    _genset.alt_t_X[2] = Convert.ToDouble(dr[ALT_T_X3]);
                    _genset.alt_t_X[1] = Convert.ToDouble(dr[ALT_T_X2]);
                    _genset.alt_t_X[0] = Convert.ToDouble(dr[ALT_T_X1]);

                    _genset.freq_t_X[3] = Convert.ToDouble(dr[FREQ_T_X4]);
                    _genset.freq_t_X[2] = Convert.ToDouble(dr[FREQ_T_X3]);
                    _genset.freq_t_X[1] = Convert.ToDouble(dr[FREQ_T_X2]);
                    _genset.freq_t_X[0] = Convert.ToDouble(dr[FREQ_T_X1]);

                    _listGen.Add(_genset);
            }

            // When no generator matches, an empty list is returned, never null.
            return _listGen;
        }
    }
}
