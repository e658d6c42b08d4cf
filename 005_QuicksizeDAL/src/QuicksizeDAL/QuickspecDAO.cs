/*
 * Reads the configuration choices for a named generator model from a SQLite database. These
 * include the battery, bookmark and document pairs, warranties, silencers, fuel tanks and their
 * options, enclosures, circuit breakers, starting voltages, sound levels, air cleaners,
 * accessories, contact kits, controllers and cooling systems. Each querying method rebuilds the
 * inherited _queryBuilder clause by clause, and most of them join to the model table by name. The
 * query runs through a new SqliteDatabase on the inherited _connectionString, and each row of the
 * resulting _dataTable is mapped into a small model object. Several lists feed others: material
 * ids select enclosure types, type ids select enclosure options, rating ids select breaker amps,
 * and a sound level selects its dBA text.
 */
using System.Globalization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using QuicksizeDAL.QuickSizeMobile;
using QuickSizeBO.Quickspec;

namespace QuicksizeDAL {
    /// <summary>
    /// Each method replaces the inherited _queryBuilder and _dataTable. After any call, those
    /// fields hold only the text and rows of the latest query.
    /// </summary>
    public class QuickspecDAO : GeneratorDAO {
        /// <summary>
        /// Column names used both in the query text and as keys when reading rows. The other table
        /// and column names come from GeneratorDAO.
        /// </summary>
        private const string BOOKMARK = "bookmark";
        private const string DOCUMENT = "document";
        private const string STATE_TANK = "state_tank";
        private const string SOUND_LEVEL = "sound_level";
        private const string DBA = "dba";
        private const string MIN_KW = "min_kw";
        private const string MAX_KW = "max_kw";
        private const string ENGINEERING_SPECIAL_ONLY = "engineering_special_only";

        /// <summary>
        /// Hands the optional database path to GeneratorDAO. The methods here use only the
        /// _connectionString that class supplies.
        /// </summary>
        public QuickspecDAO(String dbPath = null)
            : base(dbPath) { }

        [Obsolete]
        public int? GetBatteries() {
            _queryBuilder = new StringBuilder();
            _queryBuilder.AppendFormat("SELECT {0} ", ID_BATTERY);
            _queryBuilder.AppendFormat("FROM {0} ", MODEL_BATTERY_TABLE);

            return null;
        }

        /// <summary>
        /// Finds the battery whose kW band holds model_kw, optionally limited to one fuel type. It
        /// returns the battery id and name from the first matching row, or null when nothing
        /// matches.
        /// </summary>
        public Tuple<int, string> GetModelBattery(double model_kw, int? fuel_type_id = null) {
            _queryBuilder = new StringBuilder();
            _queryBuilder.AppendFormat("SELECT {0}, {1} ", ID_BATTERY, NAME);
            _queryBuilder.AppendFormat("FROM {0}, {1} ", MODEL_BATTERY_TABLE, BATTERY_TABLE);
            // Joins the model-battery rows to the battery table so that the battery name can be
            // read beside its id.
            _queryBuilder.AppendFormat("WHERE {0}.{1}={2}.{3} ", MODEL_BATTERY_TABLE, ID_BATTERY, BATTERY_TABLE, ID);
            // The literal comes first, so the test reads, for example, "12.5 BETWEEN min_kw AND
            // max_kw". This keeps rows where min_kw <= 12.5 <= max_kw. InvariantCulture forces a
            // dot as the decimal mark, so a comma culture cannot turn 12.5 into the text 12,5.
            _queryBuilder.AppendFormat(CultureInfo.InvariantCulture, "AND {0} BETWEEN {1} AND {2} ", model_kw, MIN_KW, MAX_KW);
            // A null fuel type adds no clause, so batteries of any fuel type can match.
            if(fuel_type_id != null)
                _queryBuilder.AppendFormat("AND {0}={1}", ID_FUEL_TYPE, fuel_type_id);
            
            _dataTable = new SqliteDatabase(_connectionString).ExecuteQuery(_queryBuilder.ToString());
            // The loop returns on its first pass, so only the first row counts. If several kW
            // bands overlap, the row the database returns first wins.
            foreach(DataRow row in _dataTable.Rows) {
                return new Tuple<int, string>(Convert.ToInt32(row[ID_BATTERY]), row[NAME].ToString());
            }
            return null;
        }

        /// <summary>
        /// Collects (bookmark, document) pairs from the bookmark-document table, narrowed by
        /// whichever filters are not null. The list comes back empty, not null, when no row
        /// matches.
        /// </summary>
        public List<Tuple<string, string>> GetBookmarkAndDocument(
            string model,
            int? id_fuel_type,
            int? id_model_battery = null,
            List<int> id_enclosures_options = null,
            List<int> id_fuel_tank_options = null) {

            List<Tuple<string, string>> documentList = new List<Tuple<string, string>>();

            _queryBuilder = new StringBuilder();
            _queryBuilder.AppendFormat("SELECT {0}.* ", BOOKMARK_DOCUMENT_TABLE);
            _queryBuilder.AppendFormat("FROM {0} ", BOOKMARK_DOCUMENT_TABLE);
            // With a model name, the table is joined to the model table and filtered by that name.
            // With no name, only rows that have a document are kept. In both branches a WHERE is
            // opened, so each later filter can start with AND.
            if(!string.IsNullOrEmpty(model)) {
                _queryBuilder.AppendFormat(",{0} ", "model");
                _queryBuilder.AppendFormat("WHERE {0}={1}.{2} ", "id_model", "model", ID);
                _queryBuilder.AppendFormat("AND {0}.{1}='{2}' ", "model", NAME, EscapeSqlString(model));
            }
            else
                _queryBuilder.AppendFormat("WHERE {0} IS NOT NULL ", DOCUMENT);

            // Each optional filter is skipped when null. A non-null list, even an empty one, adds
            // its IN clause.
            if(id_fuel_type != null)
                _queryBuilder.AppendFormat("AND {0}={1} ", ID_FUEL_TYPE, id_fuel_type.Value);

            if(id_model_battery != null)
                _queryBuilder.AppendFormat("AND {0}={1} ", ID_MODEL_BATTERY, id_model_battery.Value);

            if(id_enclosures_options != null)
                _queryBuilder.AppendFormat("AND {0} IN ({1}) ", ID_ENCLOSURE_OPTION, string.Join(",", id_enclosures_options.Select(iid => iid.ToString()).ToArray()));

            if(id_fuel_tank_options != null)
                _queryBuilder.AppendFormat("AND {0} IN ({1}) ", ID_FUEL_TANK_OPTION, string.Join(",", id_fuel_tank_options.Select(iid => iid.ToString()).ToArray()));

            _dataTable = new SqliteDatabase(_connectionString).ExecuteQuery(_queryBuilder.ToString());

            foreach(DataRow row in _dataTable.Rows) {
                documentList.Add(new Tuple<string, string>(row[BOOKMARK].ToString(), row[DOCUMENT].ToString()));
            }

            return documentList;
        }

        /// <summary>
        /// Maps accessory id, as text, to its bookmark and document for one model. Rows tied to
        /// that model and rows with no model at all are both kept.
        /// </summary>
        public Dictionary<string, BookmarkDocumentModel> GetAccessoriesBookmarkAndDocument(
            string model,
            List<int> id_accessories = null) {
            Dictionary<string, BookmarkDocumentModel> documentList = new Dictionary<string, BookmarkDocumentModel>();
            _dataTable = new DataTable();
            _queryBuilder = new StringBuilder();
            _queryBuilder.AppendFormat("SELECT {0}.* ", BOOKMARK_DOCUMENT_TABLE);
            _queryBuilder.AppendFormat("FROM {0} ", BOOKMARK_DOCUMENT_TABLE);
            // The LEFT JOIN keeps rows whose id_model is null. The OR branch below then admits
            // them as entries that apply to any model.
            _queryBuilder.AppendFormat("LEFT JOIN {0} on {1} = {0}.{2}  ", "model", "id_model", ID);
            _queryBuilder.AppendFormat("WHERE (({0}={1}.{2} ", "id_model", "model", ID);
            _queryBuilder.AppendFormat("AND {0}.{1}='{2}') ", "model", NAME, EscapeSqlString(model));
            _queryBuilder.AppendFormat("OR {0} IS NULL) ", "id_model");
            // A null id list keeps every accessory. Otherwise only the listed accessory ids are
            // returned.
            if (id_accessories != null)
                _queryBuilder.AppendFormat("AND {0} IN ({1}) ", ID_ACCESSORY, string.Join(",", id_accessories.Select(iid => iid.ToString()).ToArray()));

            _dataTable = new SqliteDatabase(_connectionString).ExecuteQuery(_queryBuilder.ToString());
            foreach (DataRow row in _dataTable.Rows) {
                // Only the first row for each accessory id is stored, and later rows with the same
                // id are skipped. The query has no ORDER BY, so whether a model-specific or a
                // model-free row is kept follows the order the database returns.
                if(!documentList.ContainsKey(row[ID_ACCESSORY].ToString())) {
                    documentList.Add(row[ID_ACCESSORY].ToString(),
                        new BookmarkDocumentModel { bookmark = row["bookmark"].ToString(), document = row["document"].ToString() });
                }
            }

            return documentList;
        }

        /// <summary>
        /// Lists every literature kit as id and name, without any model filter.
        /// </summary>
        public List<LiteratureKitModel> GetLiteratureKits() {
            List<LiteratureKitModel> kitList = new List<LiteratureKitModel>();
            _queryBuilder = new StringBuilder("SELECT * ");
            _queryBuilder.AppendFormat("FROM {0} ", LITERATURE_KIT_TABLE);

            _dataTable = new SqliteDatabase(_connectionString).ExecuteQuery(_queryBuilder.ToString());
            foreach(DataRow row in _dataTable.Rows) {
                kitList.Add(new LiteratureKitModel { id = Convert.ToInt32(row[ID]), name = row[NAME].ToString() });
            }

            return kitList;
        }

        /// <summary>
        /// Returns the warranties linked to a model through the model-warranty table. DISTINCT
        /// removes repeats when a warranty is linked more than once.
        /// </summary>
        public List<WarrantyModel> GetModelWarranties(string model) {
            List<WarrantyModel> warrantyList = new List<WarrantyModel>();
            _queryBuilder = new StringBuilder();
            _queryBuilder.AppendFormat("SELECT DISTINCT {0}.* ", WARRANTY_TABLE);
            _queryBuilder.AppendFormat("FROM {0}, {1}, {2} ", WARRANTY_TABLE, MODEL_WARRANTY_TABLE, "model");
            _queryBuilder.AppendFormat("WHERE {0} = {1}.{2} ", "id_model", "model", ID);
            _queryBuilder.AppendFormat("AND {0}.{1} = '{2}' ", "model", NAME, EscapeSqlString(model));
            _queryBuilder.AppendFormat("AND {0}.{1} = {2}.{3} ", MODEL_WARRANTY_TABLE, ID_WARRANTY, WARRANTY_TABLE, ID);

            _dataTable = new SqliteDatabase(_connectionString).ExecuteQuery(_queryBuilder.ToString());
            foreach(DataRow row in _dataTable.Rows) {
                warrantyList.Add(new WarrantyModel { id = Convert.ToInt32(row[ID]), name = row[NAME].ToString() });
            }

            return warrantyList;
        }

        /// <summary>
        /// Returns the silencers linked to the named model through the model-silencer table, with
        /// DISTINCT removing repeated links.
        /// </summary>
        public List<SilencerModel> GetModelSilencers(string model, bool ul2200) {
            List<SilencerModel> silencerList = new List<SilencerModel>();
            _queryBuilder = new StringBuilder();
            _queryBuilder.AppendFormat("SELECT DISTINCT {0}.* ", SILENCER_TABLE);
            _queryBuilder.AppendFormat("FROM {0}, {1}, {2} ", SILENCER_TABLE, MODEL_SILENCER_TABLE, "model");
            _queryBuilder.AppendFormat("WHERE {0} = {1}.{2} ", "id_model", "model", ID);
            _queryBuilder.AppendFormat("AND {0}.{1} = '{2}' ", "model", NAME, EscapeSqlString(model));
            _queryBuilder.AppendFormat("AND {0}.{1} = {2}.{3} ", MODEL_SILENCER_TABLE, ID_SILENCER, SILENCER_TABLE, ID);

            _dataTable = new SqliteDatabase(_connectionString).ExecuteQuery(_queryBuilder.ToString());
            foreach(DataRow row in _dataTable.Rows) {
                silencerList.Add(new SilencerModel { id = Convert.ToInt32(row[ID]), name = row[NAME].ToString() });
            }

            return silencerList;
        }

        /// <summary>
        /// Returns the subbase fuel tanks for a model that match the engine's CSA flag, smallest
        /// tank first.
        /// </summary>
        public List<FuelTankModel> GetModelFuelTanks(string model, bool csaCertifiedEngine) {
            List<FuelTankModel> fuelTankList = new List<FuelTankModel>();
            _queryBuilder = new StringBuilder();
            _queryBuilder.AppendFormat("SELECT DISTINCT {0}.* ", MODEL_SUBBASE_FUEL_TANK_TABLE);
            _queryBuilder.AppendFormat("FROM {0}, {1} ", MODEL_SUBBASE_FUEL_TANK_TABLE, "model");
            _queryBuilder.AppendFormat("WHERE {0} = {1}.{2} ", "id_model", "model", ID);
            _queryBuilder.AppendFormat("AND {0}.{1} = '{2}' ", "model", NAME, EscapeSqlString(model));
            // Convert.ToInt32 turns the flag into 1 for true and 0 for false to match the stored
            // column.
            _queryBuilder.AppendFormat("AND {0}.{1} = {2} ", MODEL_SUBBASE_FUEL_TANK_TABLE, CSA_CERTIFIED_ENGINE, Convert.ToInt32(csaCertifiedEngine));
            // In SQL a NULL compared with != 1 is not true, so rows whose flag is NULL are dropped
            // along with rows flagged 1.
            _queryBuilder.AppendFormat("AND {0} != 1 ", ENGINEERING_SPECIAL_ONLY);
            // Sorting by gallons fixes the order of the returned list.
            _queryBuilder.AppendFormat("ORDER BY {0} ", NUMBER_OF_GALLONS);

            _dataTable = new SqliteDatabase(_connectionString).ExecuteQuery(_queryBuilder.ToString());
            foreach(DataRow row in _dataTable.Rows) {
                // A NULL gallon count becomes a null numberOfGallons instead of making Convert
                // throw. The two flag columns are read as booleans.
                fuelTankList.Add(new FuelTankModel {
                    id = Convert.ToInt32(row[ID]), numberOfGallons = (row[NUMBER_OF_GALLONS] == DBNull.Value) 
                    ? (int?)null : Convert.ToInt32(row[NUMBER_OF_GALLONS]), stateTank = Convert.ToBoolean(row[STATE_TANK]),
                    engineeringSpecialOnly = Convert.ToBoolean(row[ENGINEERING_SPECIAL_ONLY])
                });
            }
            return fuelTankList;
        }

        /// <summary>
        /// Returns the fuel tank options for a model, limited to the state-tank or non-state-tank
        /// set by matching the state column to 1 or 0.
        /// </summary>
        public List<OptionModel> GetModelFuelTankOptions(string model, bool stateTank) {
            List<OptionModel> fuelTankOptionList = new List<OptionModel>();
            _queryBuilder = new StringBuilder();
            _queryBuilder.AppendFormat("SELECT DISTINCT {0}.* ", FUEL_TANK_OPTION_TABLE);
            _queryBuilder.AppendFormat("FROM {0}, {1}, {2} ", FUEL_TANK_OPTION_TABLE, MODEL_FUEL_TANK_OPTION_TABLE, "model");
            _queryBuilder.AppendFormat("WHERE {0} = {1}.{2} ", "id_model", "model", ID);
            _queryBuilder.AppendFormat("AND {0}.{1} = '{2}' ", "model", NAME, EscapeSqlString(model));
            _queryBuilder.AppendFormat("AND {0}.{1} = {2}.{3} ", MODEL_FUEL_TANK_OPTION_TABLE, ID_FUEL_TANK_OPTION, FUEL_TANK_OPTION_TABLE, ID);
            _queryBuilder.AppendFormat("AND {0}.{1} = {2} ", MODEL_FUEL_TANK_OPTION_TABLE, STATE, Convert.ToInt32(stateTank));
            
            _dataTable = new SqliteDatabase(_connectionString).ExecuteQuery(_queryBuilder.ToString());
            foreach(DataRow row in _dataTable.Rows) {
                fuelTankOptionList.Add(new OptionModel { id = Convert.ToInt32(row[ID]), name = row[NAME].ToString() });
            }

            return fuelTankOptionList;
        }

        /// <summary>
        /// Returns the enclosure materials a model offers. The ids returned here are the values
        /// GetModelEnclosureTypes expects as materialId.
        /// </summary>
        public List<EnclosureMaterialModel> GetModelEnclosureMaterials(string model) {
            List<EnclosureMaterialModel> enclosureMaterialList = new List<EnclosureMaterialModel>();
            _queryBuilder = new StringBuilder();
            _queryBuilder.AppendFormat("SELECT DISTINCT {0}.* ", ENCLOSURE_MATERIAL_TABLE);
            _queryBuilder.AppendFormat("FROM {0}, {1}, {2} ", ENCLOSURE_MATERIAL_TABLE, MODEL_ENCLOSURE_TABLE, "model");
            _queryBuilder.AppendFormat("WHERE {0} = {1}.{2} ", "id_model", "model", ID);
            _queryBuilder.AppendFormat("AND {0}.{1} = '{2}' ", "model", NAME, EscapeSqlString(model));
            _queryBuilder.AppendFormat("AND {0}.{1} = {2}.{3} ", MODEL_ENCLOSURE_TABLE, ID_ENCLOSURE_MATERIAL, ENCLOSURE_MATERIAL_TABLE, ID);

            _dataTable = new SqliteDatabase(_connectionString).ExecuteQuery(_queryBuilder.ToString());
            foreach(DataRow row in _dataTable.Rows) {
                enclosureMaterialList.Add(new EnclosureMaterialModel { id = Convert.ToInt32(row[ID]), name = row[NAME].ToString() });
            }

            return enclosureMaterialList;
        }

        /// <summary>
        /// Returns the enclosure options for a model and one enclosure type. The type id comes from
        /// the ids listed by GetModelEnclosureTypes.
        /// </summary>
        public List<OptionModel> GetModelEnclosureOptions(string model, int enclosureTypeId) {
            List<OptionModel> enclosureOptionList = new List<OptionModel>();
            _queryBuilder = new StringBuilder();
            _queryBuilder.AppendFormat("SELECT DISTINCT {0}.* ", ENCLOSURE_OPTION_TABLE);
            _queryBuilder.AppendFormat("FROM {0}, {1}, {2} ", ENCLOSURE_OPTION_TABLE, MODEL_ENCLOSURE_OPTION_TABLE, "model");
            _queryBuilder.AppendFormat("WHERE {0} = {1}.{2} ", "id_model", "model", ID);
            _queryBuilder.AppendFormat("AND {0}.{1} = '{2}' ", "model", NAME, EscapeSqlString(model));
            _queryBuilder.AppendFormat("AND {0}.{1} = {2}.{3} ", MODEL_ENCLOSURE_OPTION_TABLE, ID_ENCLOSURE_OPTION, ENCLOSURE_OPTION_TABLE, ID);
            _queryBuilder.AppendFormat("AND {0}.{1} = {2}", MODEL_ENCLOSURE_OPTION_TABLE, ID_ENCLOSURE_TYPE, enclosureTypeId);

            _dataTable = new SqliteDatabase(_connectionString).ExecuteQuery(_queryBuilder.ToString());
            foreach(DataRow row in _dataTable.Rows) {
                enclosureOptionList.Add(new OptionModel { id = Convert.ToInt32(row[ID]), name = row[NAME].ToString() });
            }

            return enclosureOptionList;
        }

        /// <summary>
        /// Returns the enclosure types a model offers in one material. The model-enclosure table
        /// links model, material and type, so both filters apply to the same link row.
        /// </summary>
        public List<EnclosureModel> GetModelEnclosureTypes(string model, int materialId) {
            List<EnclosureModel> enclosureTypeList = new List<EnclosureModel>();
            _queryBuilder = new StringBuilder();
            _queryBuilder.AppendFormat("SELECT DISTINCT {0}.* ", ENCLOSURE_TYPE_TABLE);
            _queryBuilder.AppendFormat("FROM {0}, {1}, {2} ", ENCLOSURE_TYPE_TABLE, MODEL_ENCLOSURE_TABLE, "model");
            _queryBuilder.AppendFormat("WHERE {0} = {1}.{2} ", "id_model", "model", ID);
            _queryBuilder.AppendFormat("AND {0}.{1} = '{2}' ", "model", NAME, EscapeSqlString(model));
            _queryBuilder.AppendFormat("AND {0}.{1} = {2}.{3} ", MODEL_ENCLOSURE_TABLE, ID_ENCLOSURE_TYPE, ENCLOSURE_TYPE_TABLE, ID);
            _queryBuilder.AppendFormat("AND {0}.{1} = {2}", MODEL_ENCLOSURE_TABLE, ID_ENCLOSURE_MATERIAL, materialId);

            _dataTable = new SqliteDatabase(_connectionString).ExecuteQuery(_queryBuilder.ToString());
            foreach(DataRow row in _dataTable.Rows) {
                enclosureTypeList.Add(new EnclosureModel { id = Convert.ToInt32(row[ID]), name = row[NAME].ToString() });
            }

            return enclosureTypeList;
        }

        /// <summary>
        /// Lists every circuit breaker rating with no model filter. The ids feed
        /// GetModelAvailableCircuitBreakerAmps.
        /// </summary>
        public List<CircuitBreakerRatingModel> GetModelAvailableCircuitBreakerRating() {
            List<CircuitBreakerRatingModel> circuitBreakerRatingList = new List<CircuitBreakerRatingModel>();
            _queryBuilder = new StringBuilder();
            _queryBuilder.AppendFormat("SELECT {0}.* ", CIRCUIT_BREAKER_RATING_TABLE);
            _queryBuilder.AppendFormat("FROM {0} ", CIRCUIT_BREAKER_RATING_TABLE);

            _dataTable = new SqliteDatabase(_connectionString).ExecuteQuery(_queryBuilder.ToString());
            foreach(DataRow row in _dataTable.Rows) {
                circuitBreakerRatingList.Add(new CircuitBreakerRatingModel { id = Convert.ToInt32(row[ID]), name = row[NAME].ToString() });
            }

            return circuitBreakerRatingList;
        }

        /// <summary>
        /// Returns the breaker amp values for a model under one rating. The query has no DISTINCT,
        /// so a value stored in several rows appears once per row.
        /// </summary>
        public List<int> GetModelAvailableCircuitBreakerAmps(string model, int ratingId) {
            List<int> circuitBreakerAmpsList = new List<int>();
            _queryBuilder = new StringBuilder();
            _queryBuilder.AppendFormat("SELECT {0}.{1} ", CIRCUIT_BREAKER_AMP_TABLE, VALUE);
            _queryBuilder.AppendFormat("FROM {0}, {1} ", CIRCUIT_BREAKER_AMP_TABLE, "model");
            _queryBuilder.AppendFormat("WHERE {0} = {1}.{2} ", "id_model", "model", ID);
            _queryBuilder.AppendFormat("AND {0}.{1} = {2} ", CIRCUIT_BREAKER_AMP_TABLE, ID_RATING, ratingId);
            _queryBuilder.AppendFormat("AND {0}.{1} = '{2}' ", "model", NAME, EscapeSqlString(model));

            _dataTable = new SqliteDatabase(_connectionString).ExecuteQuery(_queryBuilder.ToString());
            foreach(DataRow row in _dataTable.Rows) {
                circuitBreakerAmpsList.Add(Convert.ToInt32(row[VALUE]));
            }

            return circuitBreakerAmpsList;
        }

        /// <summary>
        /// Returns the starting voltage values a model offers at one frequency. The link table maps
        /// model and frequency to rows of the starting voltage table, and the value column is read
        /// from there.
        /// </summary>
        public List<int> GetStartingVoltages(string model, int frequencyId) {
            List<int> startingVoltages = new List<int>();
            _queryBuilder = new StringBuilder();
            _queryBuilder.AppendFormat("SELECT {0}.* ", STARTING_VOLTAGE_TABLE);
            _queryBuilder.AppendFormat("FROM {0}, {1}, {2} ", MODEL_STARTING_VOLTAGE_TABLE, STARTING_VOLTAGE_TABLE, "model");
            _queryBuilder.AppendFormat("WHERE {0} = {1}.{2} ", ID_STARTING_VOLTAGE, STARTING_VOLTAGE_TABLE, ID);
            // id_frequency is written without a table name, so it must belong to only one of the
            // three joined tables for the query to resolve.
            _queryBuilder.AppendFormat("AND {0} = {1} ", ID_FREQUENCY, frequencyId);
            _queryBuilder.AppendFormat("AND {0} = {1}.{2} ", "id_model", "model", ID);
            _queryBuilder.AppendFormat("AND {0}.{1} = '{2}' ", "model", NAME, EscapeSqlString(model));

            _dataTable = new SqliteDatabase(_connectionString).ExecuteQuery(_queryBuilder.ToString());
            foreach(DataRow row in _dataTable.Rows) {
                startingVoltages.Add(Convert.ToInt32(row[VALUE]));
            }

            return startingVoltages;
        }

        /// <summary>
        /// Returns the circuit count stored for a model, read from the first matching row. It
        /// returns 0 when the model has no entry.
        /// </summary>
        public int GetGeneratorNumberOfCircuitBreakers(string model) {
            int numberOfCircuitBreakers = 0;
            _queryBuilder = new StringBuilder();
            _queryBuilder.AppendFormat("SELECT {0}.{1} ", MODEL_CIRCUIT_NUMBER_TABLE, NUMBER);
            _queryBuilder.AppendFormat("FROM {0}, {1} ", MODEL_CIRCUIT_NUMBER_TABLE, "model");
            _queryBuilder.AppendFormat("WHERE {0} = {1}.{2} ", "id_model", "model", ID);
            _queryBuilder.AppendFormat("AND {0}.{1} = '{2}' ", "model", NAME, EscapeSqlString(model));

            _dataTable = new SqliteDatabase(_connectionString).ExecuteQuery(_queryBuilder.ToString());
            if(_dataTable.Rows.Count > 0)
                return Convert.ToInt32(_dataTable.Rows[0][NUMBER]);

            return 0;
        }

        /// <summary>
        /// Lists the sound levels stored for a model, leaving out level 0. Each value can be passed
        /// to GetModelSoundLevelValue.
        /// </summary>
        public List<int> GetModelSoundLevels(string model) {
            List<int> soundLevelsList = new List<int>();
            _queryBuilder = new StringBuilder();
            _queryBuilder.AppendFormat("SELECT {0} ", SOUND_LEVEL);
            _queryBuilder.AppendFormat("FROM {0}, {1} ", MODEL_SOUND_LEVEL_TABLE, "model");
            _queryBuilder.AppendFormat("WHERE {0} = {1}.{2} ", "id_model", "model", ID);
            _queryBuilder.AppendFormat("AND {0}.{1} = '{2}' ", "model", NAME, EscapeSqlString(model));
            _queryBuilder.AppendFormat("AND {0}.{1} <> '0' ", MODEL_SOUND_LEVEL_TABLE, SOUND_LEVEL);

            _dataTable = new SqliteDatabase(_connectionString).ExecuteQuery(_queryBuilder.ToString());
            foreach(DataRow row in _dataTable.Rows) {
                soundLevelsList.Add(Convert.ToInt32(row[SOUND_LEVEL]));
            }

            return soundLevelsList;
        }

        /// <summary>
        /// Looks up the dBA text for one sound level of a model. It returns the first matching
        /// row's value, or null when none matches.
        /// </summary>
        public string GetModelSoundLevelValue(string model, int level) {
            _queryBuilder = new StringBuilder();
            _queryBuilder.AppendFormat("SELECT {0} ", DBA);
            _queryBuilder.AppendFormat("FROM {0}, {1} ", MODEL_SOUND_LEVEL_TABLE, "model");
            _queryBuilder.AppendFormat("WHERE {0} = {1}.{2} ", "id_model", "model", ID);
            _queryBuilder.AppendFormat("AND {0}.{1} = '{2}' ", "model", NAME, EscapeSqlString(model));
            _queryBuilder.AppendFormat("AND {0}.{1} = {2} ", MODEL_SOUND_LEVEL_TABLE, SOUND_LEVEL, level);

            _dataTable = new SqliteDatabase(_connectionString).ExecuteQuery(_queryBuilder.ToString());
            foreach(DataRow row in _dataTable.Rows) {
                return row[DBA].ToString();
            }

            return null;
        }

        /// <summary>
        /// Returns the air cleaners linked to a model whose UL2200 column equals 1 for true or 0
        /// for false. Without DISTINCT, a repeated link gives a repeated entry.
        /// </summary>
        public List<AirCleanerModel> GetModelAirCleaners(string model, bool ul2200) {
            List<AirCleanerModel> airCleanerList = new List<AirCleanerModel>();

            _queryBuilder = new StringBuilder();
            _queryBuilder.AppendFormat("SELECT {0}.* ", AIR_CLEANER_TABLE);
            _queryBuilder.AppendFormat("FROM {0}, {1}, {2} ", AIR_CLEANER_TABLE, MODEL_AIR_CLEANER_TABLE, "model");
            _queryBuilder.AppendFormat("WHERE {0}.{1} = {2}.{3} ", MODEL_AIR_CLEANER_TABLE, ID_AIR_CLEANER, AIR_CLEANER_TABLE, ID);
            _queryBuilder.AppendFormat("AND {0} = {1}.{2} ", "id_model", "model", ID);
            _queryBuilder.AppendFormat("AND {0}.{1} = '{2}' ", "model", NAME, EscapeSqlString(model));
            _queryBuilder.AppendFormat("AND {0} = {1} ", UL2200, Convert.ToInt32(ul2200));

            _dataTable = new SqliteDatabase(_connectionString).ExecuteQuery(_queryBuilder.ToString());
            foreach(DataRow row in _dataTable.Rows) {
                airCleanerList.Add(new AirCleanerModel { id = Convert.ToInt32(row[ID]), name = row[NAME].ToString() });
            }

            return airCleanerList;
        }

        /// <summary>
        /// Returns a model's accessories for the given UL2200 flag, as id and name. These ids are
        /// the kind GetAccessoriesBookmarkAndDocument takes in id_accessories.
        /// </summary>
        public List<OptionModel> GetGeneratorAccessories(string model, bool ul2200) {
            List<OptionModel> accessoriesList = new List<OptionModel>();

            _queryBuilder = new StringBuilder();
            _queryBuilder.AppendFormat("SELECT {0}.* ", ACCESSORY_TABLE);
            _queryBuilder.AppendFormat("FROM {0}, {1}, {2} ", ACCESSORY_TABLE, MODEL_ACCESSORY_TABLE, "model");
            _queryBuilder.AppendFormat("WHERE {0}.{1} = {2}.{3} ", MODEL_ACCESSORY_TABLE, ID_ACCESSORY, ACCESSORY_TABLE, ID);
            _queryBuilder.AppendFormat("AND {0} = {1}.{2} ", "id_model", "model", ID);
            _queryBuilder.AppendFormat("AND {0}.{1} = '{2}' ", "model", NAME, EscapeSqlString(model));
            _queryBuilder.AppendFormat("AND {0} = {1} ", UL2200, Convert.ToInt32(ul2200));

            _dataTable = new SqliteDatabase(_connectionString).ExecuteQuery(_queryBuilder.ToString());
            foreach(DataRow row in _dataTable.Rows) {
                accessoriesList.Add(new OptionModel { id = Convert.ToInt32(row[ID]), name = row[NAME].ToString() });
            }

            return accessoriesList;
        }

        /// <summary>
        /// Returns a model's contact kits that match the UL2200 flag, joined through the
        /// model-contact-kit table.
        /// </summary>
        public List<ContactKitModel> GetModelContactKits(string model, bool ul2200) {
            List<ContactKitModel> contactKitList = new List<ContactKitModel>();

            _queryBuilder = new StringBuilder();
            _queryBuilder.AppendFormat("SELECT {0}.* ", CONTACT_KIT_TABLE);
            _queryBuilder.AppendFormat("FROM {0}, {1}, {2} ", CONTACT_KIT_TABLE, MODEL_CONTACT_KIT_TABLE, "model");
            _queryBuilder.AppendFormat("WHERE {0}.{1} = {2}.{3} ", MODEL_CONTACT_KIT_TABLE, ID_CONTACT_KIT, CONTACT_KIT_TABLE, ID);
            _queryBuilder.AppendFormat("AND {0} = {1}.{2} ", "id_model", "model", ID);
            _queryBuilder.AppendFormat("AND {0}.{1} = '{2}' ", "model", NAME, EscapeSqlString(model));
            _queryBuilder.AppendFormat("AND {0} = {1} ", UL2200, Convert.ToInt32(ul2200));

            _dataTable = new SqliteDatabase(_connectionString).ExecuteQuery(_queryBuilder.ToString());
            foreach(DataRow row in _dataTable.Rows) {
                contactKitList.Add(new ContactKitModel { id = Convert.ToInt32(row[ID]), name = row[NAME].ToString() });
            }

            return contactKitList;
        }

        /// <summary>
        /// Lists every transfer switch as id and name, without any filter.
        /// </summary>
        public List<TransferSwitchModel> GetTransferSwitches() {
            List<TransferSwitchModel> TransferSwitches = new List<TransferSwitchModel>();

            _queryBuilder = new StringBuilder(String.Format("SELECT *"));
            _queryBuilder.AppendFormat("FROM {0} ", TRANSFER_SWITCH_TABLE);

            _dataTable = new SqliteDatabase(_connectionString).ExecuteQuery(_queryBuilder.ToString());
            foreach (DataRow row in _dataTable.Rows) {
                TransferSwitches.Add(new TransferSwitchModel() {
                    id = Convert.ToInt32(row[ID]),
                    name = row[NAME].ToString()
                });
            }

            return TransferSwitches;
        }

        /// <summary>
        /// Returns the controllers linked to a model at one frequency. The link table supplies
        /// id_controller and id_frequency, and the controller table supplies the name.
        /// </summary>
        public List<ControllerModel> GetControllers(string model, int frequencyId) {
            List<ControllerModel> controllerList = new List<ControllerModel>();
            _queryBuilder = new StringBuilder();
            _queryBuilder.AppendFormat("SELECT {0}.* ", CONTROLLER_TABLE);
            _queryBuilder.AppendFormat("FROM {0}, {1}, {2} ", MODEL_CONTROLLER_TABLE, CONTROLLER_TABLE, "model");
            _queryBuilder.AppendFormat("WHERE {0} = {1}.{2} ", "id_model", "model", ID);
            _queryBuilder.AppendFormat("AND {0} = {1}.{2} ", ID_CONTROLLER, CONTROLLER_TABLE, ID);
            _queryBuilder.AppendFormat("AND {0} = {1} ", ID_FREQUENCY, frequencyId);
            _queryBuilder.AppendFormat("AND {0}.{1} = '{2}' ", "model", NAME, EscapeSqlString(model));

            _dataTable = new SqliteDatabase(_connectionString).ExecuteQuery(_queryBuilder.ToString());
            foreach (DataRow row in _dataTable.Rows) {
                controllerList.Add(new ControllerModel { id = Convert.ToInt32(row[ID]), name = row[NAME].ToString() });
            }

            return controllerList;
        }

        /// <summary>
        /// Returns the cooling systems linked to a model at one frequency, joined the same way as
        /// the controllers.
        /// </summary>
        public List<CoolingSystemModel> GetCoolingSystems(string model, int frequencyId) {
            List<CoolingSystemModel> coolingSystemList = new List<CoolingSystemModel>();
            _queryBuilder = new StringBuilder();
            _queryBuilder.AppendFormat("SELECT {0}.* ", COOLING_SYSTEM_TABLE);
            _queryBuilder.AppendFormat("FROM {0}, {1}, {2} ", MODEL_COOLING_SYSTEM_TABLE, COOLING_SYSTEM_TABLE, "model");
            _queryBuilder.AppendFormat("WHERE {0} = {1}.{2} ", "id_model", "model", ID);
            _queryBuilder.AppendFormat("AND {0} = {1}.{2} ", ID_COOLING_SYSTEM, COOLING_SYSTEM_TABLE, ID);
            _queryBuilder.AppendFormat("AND {0} = {1} ", ID_FREQUENCY, frequencyId);
            _queryBuilder.AppendFormat("AND {0}.{1} = '{2}' ", "model", NAME, EscapeSqlString(model));

            _dataTable = new SqliteDatabase(_connectionString).ExecuteQuery(_queryBuilder.ToString());
            foreach (DataRow row in _dataTable.Rows) {
                coolingSystemList.Add(new CoolingSystemModel { id = Convert.ToInt32(row[ID]), name = row[NAME].ToString() });
            }

            return coolingSystemList;
        }

        /// <summary>
        /// Doubles each single quote so that a model name stays inside its quoted SQL literal. For
        /// example, A'B becomes A''B. A null value comes back as null.
        /// </summary>
        private static string EscapeSqlString(string value) {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
