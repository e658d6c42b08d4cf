/*
 * Reads, inserts and updates four kinds of profile rows (electrical, engine, requirements and
 * site) in a SQLite database, and maps each row to a model whose lookup fields are nested models.
 * Each Get method builds a SELECT that LEFT JOINs the lookup tables and aliases every column as
 * table_column, then builds the model from the first row returned, or returns null if there is
 * none. Each Create method runs one INSERT built from the model's nested ids, then runs SELECT
 * max(id) on the same SqliteDatabase to fill in profile.id. Each Update method rewrites every
 * column of the row whose id is profile.id. Every method reassigns the inherited _queryBuilder and
 * opens its own SqliteDatabase on _user_connectionString, so concurrent calls on one instance
 * would overwrite each other's query text.
 */
using System.Globalization;
using System;
using System.Text;
using Newtonsoft.Json;
using QuickSizeBO;
using QuicksizeDAL.QuickSizeMobile;

namespace QuicksizeDAL
{
    /// <summary>
    /// Takes its table and column name constants, the _dataTable and _queryBuilder fields and the
    /// connection string from BaseDAO, and declares no fields of its own.
    /// </summary>
    public class ProfilesDAO : BaseDAO
    {
        /// <summary>
        /// dbPath is passed to BaseDAO unchanged; nothing here reads it directly.
        /// </summary>
        public ProfilesDAO(string dbPath) : base(dbPath)
        {
        }

        /// <summary>
        /// Returns the electrical profile with the given id, with its frequency, alternator
        /// temperature rise duty and voltage filled in as nested models, or null when no row has
        /// that id.
        /// </summary>
        public ProfileElectricalModel GetProfileElectrical(int _id)
        {
            _dataTable = new DataTable();
            _queryBuilder = new StringBuilder();

            // Each alias joins the table and column names with an underscore, and the row lookups
            // below depend on these keys, for example the voltage table with ID is read back as
            // voltage_id.
            _queryBuilder.AppendFormat("SELECT {0}.{1} AS '{0}_{1}',  ", PROFILE_ELECTRICAL_TABLE, ID);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", PROFILE_ELECTRICAL_TABLE, PHASE);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", PROFILE_ELECTRICAL_TABLE, QTE_GENS);

            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", FREQUENCY_TABLE, ID);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", FREQUENCY_TABLE, NAME);

            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", ALT_TEMP_RISE_DUTY_TABLE, ID);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", ALT_TEMP_RISE_DUTY_TABLE, NAME);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", ALT_TEMP_RISE_DUTY_TABLE, TEMP);

            // The voltage table is named by a literal here and in its join, not by a constant, so
            // its aliases come out as voltage_id and voltage_name.
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", "voltage", ID);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}'  ", "voltage", NAME);

            _queryBuilder.AppendFormat("FROM {0} ", PROFILE_ELECTRICAL_TABLE);

            // LEFT JOIN keeps the profile row when a lookup row is missing, but the mapping below
            // passes these joined ids to Convert.ToInt32, which throws on DBNull. Every one of the
            // three foreign keys must therefore point at an existing row.
            _queryBuilder.AppendFormat("LEFT JOIN {0} ON {0}.{1} = {2}.{3} ", FREQUENCY_TABLE, ID, PROFILE_ELECTRICAL_TABLE, ID_FREQUENCY);
            _queryBuilder.AppendFormat("LEFT JOIN {0} ON {0}.{1} = {2}.{3} ", ALT_TEMP_RISE_DUTY_TABLE, ID, PROFILE_ELECTRICAL_TABLE, ID_ALT_TEMP_RISE_DUTY);
            _queryBuilder.AppendFormat("LEFT JOIN {0} ON {0}.{1} = {2}.{3} ", "voltage", ID, PROFILE_ELECTRICAL_TABLE, ID_VOLTAGE);

            _queryBuilder.AppendFormat("WHERE {0}.{1} = {2}", PROFILE_ELECTRICAL_TABLE, ID, _id);
            var database = new SqliteDatabase(_user_connectionString);
            _dataTable = database.ExecuteQuery(_queryBuilder.ToString());

            // The loop returns on its first pass, so only the first row is read, and an empty
            // result falls through to return null.
            foreach (DataRow row in _dataTable.Rows)
            {
                FrequencyModel frequency = new FrequencyModel()
                {
                    id = Convert.ToInt32(row["frequency_id"]),
                    name = row["frequency_name"].ToString()
                };
                AltTempRiseDutyModel alt_temp_rise_duty = new AltTempRiseDutyModel()
                {
                    id = Convert.ToInt32(row["alt_temp_rise_duty_id"]),
                    name = row["alt_temp_rise_duty_name"].ToString(),
                    temp = Convert.ToInt32(row["alt_temp_rise_duty_temp"])
                };
                VoltageModel voltage = new VoltageModel()
                {
                    id = Convert.ToInt32(row["voltage_id"]),
                    name = row["voltage_name"].ToString()
                };

                // The id comes from the argument rather than the row, and both hold the same value
                // because of the WHERE clause.
                var profile = new ProfileElectricalModel()
                {
                    id = _id,
                    voltage = voltage,
                    phase = Convert.ToInt32(row["profile_electrical_phase"]),
                    qte_gens = Convert.ToInt32(row["profile_electrical_qte_gens"]),
                    frequency = frequency,
                    alt_temp_rise_duty = alt_temp_rise_duty,
                };

                return profile;
            }

            return null;
        }
        /// <summary>
        /// Inserts the model as a new row and returns the same instance with id set, or returns
        /// null if any step throws.
        /// </summary>
        public ProfileElectricalModel CreateProfileElectrical(ProfileElectricalModel profile)
        {
            // A null argument is replaced by a default model, but the VALUES line reads
            // voltage.id, frequency.id and alt_temp_rise_duty.id, so those nested models must be
            // set.
            if (profile == null)
                profile = new ProfileElectricalModel();

            _queryBuilder = new StringBuilder();

            _queryBuilder.AppendFormat("INSERT INTO {0} ({1}, {2}, {3}, {4}, {5}) ", PROFILE_ELECTRICAL_TABLE, ID_VOLTAGE, PHASE, ID_FREQUENCY, ID_ALT_TEMP_RISE_DUTY, QTE_GENS);
            // The values follow the column order of the INSERT line: voltage, phase, frequency,
            // temperature rise duty, generator count.
            _queryBuilder.AppendFormat("VALUES ({0}, {1}, {2}, {3}, {4})  ", profile.voltage.id, profile.phase, profile.frequency.id, profile.alt_temp_rise_duty.id, profile.qte_gens);

            // Only this create method and the electrical update catch exceptions. The engine,
            // requirements and site methods let them reach the caller.
            try
            {
                var database = new SqliteDatabase(_user_connectionString);
                database.ExecuteNonQuery(_queryBuilder.ToString());


                // The new id is read as the largest id in the table, which is the inserted row's
                // id when ids grow with each insert. The local _dataTable hides the inherited
                // field, so that field keeps its earlier contents.
                var _dataTable = database.ExecuteQuery("SELECT max(id) FROM profile_electrical");

                // SQLite names an unaliased result column after its expression text, so the value
                // is looked up under the key max(id).
                profile.id = Convert.ToInt32(_dataTable.Rows[0]["max(id)"]);

                return profile;
            }
            catch(Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Returns false for a null model or for any exception. True means only that the UPDATE
        /// ran, because the number of affected rows is not checked.
        /// </summary>
        public bool UpdateProfileElectrical(ProfileElectricalModel profile)
        {
            if (profile != null)
            {
                _queryBuilder = new StringBuilder();

                // Placeholders {1} to {5} are the column names and {6} to {10} their values in the
                // same order, so {1} = {6} becomes the voltage column set to profile.voltage.id.
                _queryBuilder.AppendFormat("UPDATE {0} SET {1} = {6}, {2} = {7}, {3} = {8}, {4} = {9}, {5} = {10} ", PROFILE_ELECTRICAL_TABLE, ID_VOLTAGE, PHASE, ID_FREQUENCY, ID_ALT_TEMP_RISE_DUTY, QTE_GENS, profile.voltage.id, profile.phase, profile.frequency.id, profile.alt_temp_rise_duty.id, profile.qte_gens);
                _queryBuilder.AppendFormat("WHERE {0} = {1} ", ID, profile.id);

                try
                {
                    var database = new SqliteDatabase(_user_connectionString);
                    database.ExecuteNonQuery(_queryBuilder.ToString());

                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the engine profile with the given id, with its fuel type and optional genset
        /// application level, or null when no row matches.
        /// </summary>
        public ProfileEngineModel GetProfileEngine(int _id)
        {
            _dataTable = new DataTable();
            _queryBuilder = new StringBuilder();

            _queryBuilder.AppendFormat("SELECT {0}.{1} AS '{0}_{1}',  ", PROFILE_ENGINE_TABLE, ID);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", PROFILE_ENGINE_TABLE, MAX_LOAD);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", PROFILE_ENGINE_TABLE, MIN_LOAD);


            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", FUEL_TYPE_TABLE, ID);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", FUEL_TYPE_TABLE, NAME);

            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", GENSET_APPLICATION_TABLE, ID);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}'  ", GENSET_APPLICATION_TABLE, NAME);

            _queryBuilder.AppendFormat("FROM {0} ", PROFILE_ENGINE_TABLE);

            _queryBuilder.AppendFormat("LEFT JOIN {0} ON {0}.{1} = {2}.{3} ", FUEL_TYPE_TABLE, ID, PROFILE_ENGINE_TABLE, ID_FUEL_TYPE);
            _queryBuilder.AppendFormat("LEFT JOIN {0} ON {0}.{1} = {2}.{3} ", GENSET_APPLICATION_TABLE, ID, PROFILE_ENGINE_TABLE, ID_GENSET_APPLICATION_LEVEL);

            _queryBuilder.AppendFormat("WHERE {0}.{1} = {2}", PROFILE_ENGINE_TABLE, ID, _id);
            var database = new SqliteDatabase(_user_connectionString);
            _dataTable = database.ExecuteQuery(_queryBuilder.ToString());



            foreach (DataRow row in _dataTable.Rows)
            {
                // The fuel type is converted without a DBNull check, so a profile without a
                // matching fuel type row throws here.
                FuelTypeModel fuel_type = new FuelTypeModel()
                {
                    id = Convert.ToInt32(row["fuel_type_id"]),
                    name = row["fuel_type_name"].ToString()
                };
                // The genset application level is optional. When the joined id is DBNull it stays
                // null instead of becoming a model with default values.
                GensetApplicationModel applicationLevel = null;
                if (row["genset_application_id"] != DBNull.Value)
                {
                    applicationLevel = new GensetApplicationModel()
                    {
                        id = Convert.ToInt32(row["genset_application_id"]),
                        name = row["genset_application_name"].ToString()
                    };
                }

                // The loads are read as doubles, matching the culture-invariant way the create and
                // update methods write them.
                var profile = new ProfileEngineModel()
                {
                    id = _id,
                    max_load = Convert.ToDouble(row["profile_engine_max_load"]),
                    min_load = Convert.ToDouble(row["profile_engine_min_load"]),
                    fuel_type = fuel_type,
                    genset_application = applicationLevel
                };

                return profile;
            }



            return null;
        }
        /// <summary>
        /// Inserts the engine profile and returns it with the id of the new row. It has no
        /// try/catch, so database errors reach the caller.
        /// </summary>
        public ProfileEngineModel CreateProfileEngine(ProfileEngineModel profile)
        {
            if (profile == null)
                profile = new ProfileEngineModel();

            // A missing genset application is written as the SQL keyword null rather than as 0.
            int? genset_application_id = null;

            if (profile.genset_application != null)
            {
                genset_application_id = profile.genset_application.id;
            }

            _queryBuilder = new StringBuilder();

            _queryBuilder.AppendFormat("INSERT INTO {0} ({1}, {2}, {3}, {4}) ", PROFILE_ENGINE_TABLE, ID_FUEL_TYPE, ID_GENSET_APPLICATION_LEVEL, MAX_LOAD, MIN_LOAD);
            // InvariantCulture always writes max_load as 0.75. A culture with a comma separator
            // would write 0,75, which splits into two VALUES items and breaks the column count.
            _queryBuilder.AppendFormat(CultureInfo.InvariantCulture, "VALUES ({0}, {1}, {2}, {3})  ", profile.fuel_type.id, genset_application_id.HasValue ? genset_application_id.Value.ToString() : "null", profile.max_load, profile.min_load);

            // Writes the full INSERT text to the Unity console before it runs.
            UnityEngine.Debug.Log(_queryBuilder.ToString());
            var database = new SqliteDatabase(_user_connectionString);
            database.ExecuteNonQuery(_queryBuilder.ToString());

            // Unlike the electrical and site create methods, this assigns the inherited _dataTable
            // field.
            _dataTable = database.ExecuteQuery("SELECT max(id) FROM profile_engine");

            profile.id = Convert.ToInt32(_dataTable.Rows[0]["max(id)"]);

            return profile;
        }
        /// <summary>
        /// Returns false only for a null model. Otherwise it returns true once the UPDATE runs, and
        /// exceptions propagate.
        /// </summary>
        public bool UpdateProfileEngine(ProfileEngineModel profile)
        {
            if (profile != null)
            {
                int? genset_application_id = null;

                if (profile.genset_application != null)
                {
                    genset_application_id = profile.genset_application.id;
                }
                _queryBuilder = new StringBuilder();

                // Columns are {1} to {4} and their values {5} to {8}. InvariantCulture here covers
                // the two load doubles.
                _queryBuilder.AppendFormat(CultureInfo.InvariantCulture, "UPDATE {0} SET {1} = {5}, {2} = {6}, {3} = {7}, {4} = {8} ", PROFILE_ENGINE_TABLE, ID_FUEL_TYPE, ID_GENSET_APPLICATION_LEVEL, MAX_LOAD, MIN_LOAD, profile.fuel_type.id, genset_application_id.HasValue ? genset_application_id.Value.ToString() : "null", profile.max_load, profile.min_load);
                _queryBuilder.AppendFormat("WHERE {0} = {1} ", ID, profile.id);

                var database = new SqliteDatabase(_user_connectionString);
                database.ExecuteNonQuery(_queryBuilder.ToString());


                return true;

            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the requirements profile with the given id, including its dips, harmonic
        /// distortion, certification flags and optional ISO 8528 class, or null when none matches.
        /// </summary>
        public ProfileRequirementsModel GetProfileRequirements(int _id)
        {
            _dataTable = new DataTable();
            _queryBuilder = new StringBuilder();

            _queryBuilder.AppendFormat("SELECT {0}.{1} AS '{0}_{1}',  ", PROFILE_REQUIREMENTS_TABLE, ID);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", PROFILE_REQUIREMENTS_TABLE, VOLTAGE_DIP);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", PROFILE_REQUIREMENTS_TABLE, FREQUENCY_DIP);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", PROFILE_REQUIREMENTS_TABLE, HARMONIC_DISTORSION);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", PROFILE_REQUIREMENTS_TABLE, SEISMIC);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", PROFILE_REQUIREMENTS_TABLE, UL_2200);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", PROFILE_REQUIREMENTS_TABLE, CSA);

            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", ISO_8528_TABLE, ID);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", ISO_8528_TABLE, NAME);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", ISO_8528_TABLE, VOLTAGE_DIP);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}'  ", ISO_8528_TABLE, FREQUENCY_DIP);

            _queryBuilder.AppendFormat("FROM {0} ", PROFILE_REQUIREMENTS_TABLE);


            // ISO 8528 is the only join here, and a missing match is handled below.
            _queryBuilder.AppendFormat("LEFT JOIN {0} ON {0}.{1} = {2}.{3} ", ISO_8528_TABLE, ID, PROFILE_REQUIREMENTS_TABLE, ID_ISO_8528);

            _queryBuilder.AppendFormat("WHERE {0}.{1} = {2}", PROFILE_REQUIREMENTS_TABLE, ID, _id);
            var database = new SqliteDatabase(_user_connectionString);
            _dataTable = database.ExecuteQuery(_queryBuilder.ToString());

            foreach (DataRow row in _dataTable.Rows)
            {
                Iso8528Model iso_8528 = null;
                // The ISO class is left null when the joined id is DBNull or null, so a profile
                // without one still loads.
                if (row["iso_8528_id"] != DBNull.Value && row["iso_8528_id"] != null)
                {
                    iso_8528 = new Iso8528Model
                    {
                        id = Convert.ToInt32(row["iso_8528_id"]),
                        name = row["iso_8528_name"].ToString(),
                        voltage_dip = Convert.ToDouble(row["iso_8528_voltage_dip"]),
                        frequency_dip = Convert.ToDouble(row["iso_8528_frequency_dip"]),
                    };
                }

                // harmonic_distorsion becomes a nullable double and stays null for DBNull. The
                // three flags are stored as 1 or 0 and are read back through Convert.ToBoolean.
                var profile = new ProfileRequirementsModel()
                {
                    id = _id,
                    voltage_dip = Convert.ToDouble(row["profile_requirements_voltage_dip"]),
                    frequency_dip = Convert.ToDouble(row["profile_requirements_frequency_dip"]),
                    harmonic_distorsion = row["profile_requirements_harmonic_distorsion"] != DBNull.Value && row["profile_requirements_harmonic_distorsion"] != null ? Convert.ToDouble(row["profile_requirements_harmonic_distorsion"]) : (double?)null,
                    seismic = Convert.ToBoolean(row["profile_requirements_seismic"]),
                    ul_2200 = Convert.ToBoolean(row["profile_requirements_ul_2200"]),
                    csa = Convert.ToBoolean(row["profile_requirements_csa"]),
                    iso_8528 = iso_8528
                };

                return profile;
            }
            return null;
        }
        /// <summary>
        /// Inserts the requirements profile and returns it with its new id. A null iso_8528 is
        /// written as NULL, and an id of 0 is written as given.
        /// </summary>
        public ProfileRequirementsModel CreateProfileRequirement(ProfileRequirementsModel profile)
        {
            if (profile == null)
                profile = new ProfileRequirementsModel();

            int? iso_8528 = null; 
            if(profile.iso_8528 != null)
            {
                iso_8528 = profile.iso_8528.id;
            }


            _queryBuilder = new StringBuilder();

            _queryBuilder.AppendFormat("INSERT INTO {0} ({1}, {2}, {3}, {4}, {5}, {6}, {7}) ", PROFILE_REQUIREMENTS_TABLE, ID_ISO_8528, VOLTAGE_DIP, FREQUENCY_DIP, HARMONIC_DISTORSION, SEISMIC, UL_2200, CSA);
            // Booleans go in as 1 or 0, since the statement is plain SQL text. With seismic true
            // and csa false, the last three values read like 1, 0, 0 depending on ul_2200. The
            // doubles use invariant formatting so that decimal points stay periods.
            _queryBuilder.AppendFormat(CultureInfo.InvariantCulture, "VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6})  ", iso_8528.HasValue ? iso_8528.Value.ToString() : "null", profile.voltage_dip, profile.frequency_dip, profile.harmonic_distorsion.HasValue ? profile.harmonic_distorsion.Value.ToString(CultureInfo.InvariantCulture) : "null", profile.seismic ? 1 : 0, profile.ul_2200 ? 1 : 0, profile.csa ? 1 : 0);

            var database = new SqliteDatabase(_user_connectionString);
            database.ExecuteNonQuery(_queryBuilder.ToString());


            _dataTable = database.ExecuteQuery("SELECT max(id) FROM profile_requirements");

            profile.id = Convert.ToInt32(_dataTable.Rows[0]["max(id)"]);

            return profile;
        }
        /// <summary>
        /// Returns false only for a null model. Otherwise it rewrites all seven columns and returns
        /// true without checking how many rows changed.
        /// </summary>
        public bool UpdateProfileRequirement(ProfileRequirementsModel profile)
        {
            if (profile != null)
            {
                int? iso_8528 = null;
                // Unlike the create path, an ISO model whose id is 0 is also stored as NULL, so
                // clearing the class can be done with a default model.
                if (profile.iso_8528 != null && profile.iso_8528.id != 0)
                {
                    iso_8528 = profile.iso_8528.id;
                }
                _queryBuilder = new StringBuilder();

                // Columns {1} to {7} pair with values {8} to {14}, which follow the same order as
                // the INSERT in CreateProfileRequirement.
                _queryBuilder.AppendFormat(CultureInfo.InvariantCulture, "UPDATE {0} SET {1} = {8}, {2} = {9}, {3} = {10}, {4} = {11}, {5} = {12}, {6} = {13}, {7} = {14} ", PROFILE_REQUIREMENTS_TABLE, ID_ISO_8528, VOLTAGE_DIP, FREQUENCY_DIP, HARMONIC_DISTORSION, SEISMIC, UL_2200, CSA, iso_8528.HasValue ? iso_8528.Value.ToString() : "null", profile.voltage_dip, profile.frequency_dip, profile.harmonic_distorsion.HasValue ? profile.harmonic_distorsion.Value.ToString(CultureInfo.InvariantCulture) : "null", profile.seismic ? 1 : 0, profile.ul_2200 ? 1 : 0, profile.csa ? 1 : 0);
                _queryBuilder.AppendFormat("WHERE {0} = {1} ", ID, profile.id);

                var database = new SqliteDatabase(_user_connectionString);
                database.ExecuteNonQuery(_queryBuilder.ToString());

                return true;

            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the site profile with the given id, with country, unit category and application
        /// as nested models, or null when none matches.
        /// </summary>
        public ProfileSiteModel GetProfileSite(int _id)
        {
            _dataTable = new DataTable();
            _queryBuilder = new StringBuilder();

            _queryBuilder.AppendFormat("SELECT {0}.{1} AS '{0}_{1}',  ", PROFILE_SITE_TABLE, ID);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", PROFILE_SITE_TABLE, ALTITUDE);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", PROFILE_SITE_TABLE, MAX_AMBIANT_TEMP);


            // The country table is named by a literal, and its aliases become country_id and
            // country_name.
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", "country", ID);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", "country", NAME);

            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", UNIT_CATEGORY_TABLE, ID);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", UNIT_CATEGORY_TABLE, NAME);

            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", APPLICATION_TABLE, ID);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}'  ", APPLICATION_TABLE, NAME);

            _queryBuilder.AppendFormat("FROM {0} ", PROFILE_SITE_TABLE);

            _queryBuilder.AppendFormat("LEFT JOIN {0} ON {0}.{1} = {2}.{3} ", "country", ID, PROFILE_SITE_TABLE, ID_COUNTRY);
            _queryBuilder.AppendFormat("LEFT JOIN {0} ON {0}.{1} = {2}.{3} ", UNIT_CATEGORY_TABLE, ID, PROFILE_SITE_TABLE, ID_UNIT_CATEGORY);
            _queryBuilder.AppendFormat("LEFT JOIN {0} ON {0}.{1} = {2}.{3} ", APPLICATION_TABLE, ID, PROFILE_SITE_TABLE, ID_APPLICATION);

            _queryBuilder.AppendFormat("WHERE {0}.{1} = {2}", PROFILE_SITE_TABLE, ID, _id);
            var database = new SqliteDatabase(_user_connectionString);
            _dataTable = database.ExecuteQuery(_queryBuilder.ToString());

            // All three lookups are converted without DBNull checks, so each foreign key must
            // match an existing row.
            foreach (DataRow row in _dataTable.Rows)
            {
                CountryModel country = new CountryModel()
                {
                    id = Convert.ToInt32(row["country_id"]),
                    name = row["country_name"].ToString()
                };
                ApplicationModel application = new ApplicationModel()
                {
                    id = Convert.ToInt32(row["application_id"]),
                    name = row["application_name"].ToString()
                };
                UnitCategoryModel unit_category = new UnitCategoryModel()
                {
                    id = Convert.ToInt32(row["unit_category_id"]),
                    name = row["unit_category_name"].ToString()
                };

                // Altitude and maximum ambient temperature are read as integers.
                var profile = new ProfileSiteModel()
                {
                    id = _id,
                    country = country,
                    unit_category = unit_category,
                    altitude = Convert.ToInt32(row["profile_site_altitude"]),
                    max_ambiant_temp = Convert.ToInt32(row["profile_site_max_ambiant_temp"]),
                    application = application
                };

                return profile;
            }

            return null;
        }
        /// <summary>
        /// Inserts the site profile and returns it with the id of the new row. A null model is
        /// replaced by a default one, but the nested country, unit category and application models
        /// must still be set.
        /// </summary>
        public ProfileSiteModel CreateProfileSite(ProfileSiteModel profile)
        {
            if (profile == null)
                profile = new ProfileSiteModel();

            _queryBuilder = new StringBuilder();

            _queryBuilder.AppendFormat("INSERT INTO {0} ({1}, {2}, {3}, {4}, {5}) ", PROFILE_SITE_TABLE, ID_COUNTRY, ID_UNIT_CATEGORY, ALTITUDE, MAX_AMBIANT_TEMP, ID_APPLICATION);
            // Values follow the INSERT column order: country, unit category, altitude, maximum
            // ambient temperature, application.
            _queryBuilder.AppendFormat(CultureInfo.InvariantCulture, "VALUES ({0}, {1}, {2}, {3}, {4})  ", profile.country.id, profile.unit_category.id, profile.altitude, profile.max_ambiant_temp, profile.application.id);

            var database = new SqliteDatabase(_user_connectionString);
            database.ExecuteNonQuery(_queryBuilder.ToString());

            // The local _dataTable hides the inherited field, as it does in
            // CreateProfileElectrical.
            var _dataTable = database.ExecuteQuery("SELECT max(id) FROM profile_site");

            profile.id = Convert.ToInt32(_dataTable.Rows[0]["max(id)"]);

            return profile;
        }
        /// <summary>
        /// Returns false only for a null model. Otherwise it returns true once the UPDATE runs, and
        /// exceptions propagate.
        /// </summary>
        public bool UpdateProfileSite(ProfileSiteModel profile)
        {
            if (profile != null)
            {
                _queryBuilder = new StringBuilder();

                // Columns {1} to {5} pair with values {6} to {10}, in the same order as the INSERT
                // in CreateProfileSite.
                _queryBuilder.AppendFormat(CultureInfo.InvariantCulture, "UPDATE {0} SET {1} = {6}, {2} = {7}, {3} = {8}, {4} = {9}, {5} = {10} ", PROFILE_SITE_TABLE, ID_COUNTRY, ID_UNIT_CATEGORY, ALTITUDE, MAX_AMBIANT_TEMP, ID_APPLICATION, profile.country.id, profile.unit_category.id, profile.altitude, profile.max_ambiant_temp, profile.application.id);
                _queryBuilder.AppendFormat("WHERE {0} = {1} ", ID, profile.id);

                var database = new SqliteDatabase(_user_connectionString);
                database.ExecuteNonQuery(_queryBuilder.ToString());


                return true;

            }
            else
            {
                return false;
            }
        }
    }
}
