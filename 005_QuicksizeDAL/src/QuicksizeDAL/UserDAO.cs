/*
 * Stores and reads local user accounts in the SQLite user database. Each SQL string is built by
 * hand: Quote and Number turn values into SQL literals, and Text turns cells back into strings.
 * GetUserInfo joins the country and language tables and loads the four profiles through
 * ProfilesDAO. CreateUserAccount creates the four profiles first and inserts a short row that
 * points to them. It then hands the new id to UpdateUserAccount, which writes every other field.
 * The query builder and the data table are inherited fields that each method replaces on every
 * call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using QuickSizeBO;
using QuicksizeDAL.QuickSizeMobile;

namespace QuicksizeDAL
{
    /// <summary>
    /// Local user accounts (user database); passwords are stored as the app encrypts them
    /// </summary>
    public class UserDAO : BaseDAO
    {
        /// <summary>
        /// Table and column names of the user table; the other column names used below come from
        /// the base class or are written inline.
        /// </summary>
        private const string USER_TABLE = "user";
        private const string LOGIN = "login";
        private const string PASSWORD = "password";
        private const string ID_WEB = "id_web";
        private const string ID_LANGUAGE = "id_language";
        private const string ID_PROFILE_ELECTRICAL = "id_profile_electrical";
        private const string ID_PROFILE_ENGINE = "id_profile_engine";
        private const string ID_PROFILE_REQUIREMENTS = "id_profile_requirements";
        private const string ID_PROFILE_SITE = "id_profile_site";

        /// <summary>
        /// Built from the same dbPath as the base class, null included, so profiles and users are
        /// read from the same database setting.
        /// </summary>
        private readonly ProfilesDAO _profilesDAO;

        public UserDAO(string dbPath = null) : base(dbPath)
        {
            _profilesDAO = new ProfilesDAO(dbPath);
        }

        /// <summary>
        /// The accounts of a login, with their id and password
        /// </summary>
        public List<UserModel> GetUsersIDLoginPassword(string login)
        {
            _queryBuilder = new StringBuilder();
            // A login such as O'Neil becomes 'O''Neil'. The query does not assume logins are
            // unique, so the result holds every matching row and is empty when none match.
            _queryBuilder.AppendFormat("SELECT {0}, {1} FROM {2} WHERE {3} = {4}", ID, PASSWORD, USER_TABLE, LOGIN, Quote(login));
            _dataTable = new SqliteDatabase(_user_connectionString).ExecuteQuery(_queryBuilder.ToString());

            List<UserModel> result = new List<UserModel>();
            foreach (DataRow row in _dataTable.Rows)
            {
                // The login is copied from the argument, because the query does not select that
                // column.
                result.Add(new UserModel() { id = Convert.ToInt32(row[ID]), login = login, password = Text(row[PASSWORD]) });
            }
            return result;
        }

        /// <summary>
        /// The whole account: its fields, country, language and the four profiles; null when there is none
        /// </summary>
        public UserModel GetUserInfo(int id)
        {
            _queryBuilder = new StringBuilder();
            _queryBuilder.AppendFormat("SELECT {0}.*, country.fips AS country_fips, country.name AS country_name, ", USER_TABLE);
            _queryBuilder.AppendFormat("{0}.{1} AS language_name, {0}.{2} AS language_{2}, {0}.{3} AS language_{3} ", LANGUAGE_TABLE, NAME, IS0_2_LETTERS, IS0_3_LETTERS);
            // LEFT JOINs keep the user row even without a matching country or language. The joined
            // columns then come back as DBNull, and Text turns them into null.
            _queryBuilder.AppendFormat("FROM {0} LEFT JOIN country ON country.{1} = {0}.{2} ", USER_TABLE, ID, ID_COUNTRY);
            _queryBuilder.AppendFormat("LEFT JOIN {0} ON {0}.{1} = {2}.{3} ", LANGUAGE_TABLE, ID, USER_TABLE, ID_LANGUAGE);
            _queryBuilder.AppendFormat("WHERE {0}.{1} = {2}", USER_TABLE, ID, id);
            _dataTable = new SqliteDatabase(_user_connectionString).ExecuteQuery(_queryBuilder.ToString());
            // An unknown id gives null, not an empty model.
            if (_dataTable.Rows.Count == 0)
                return null;

            DataRow row = _dataTable.Rows[0];
            return new UserModel()
            {
                id = id,
                login = Text(row[LOGIN]),
                password = Text(row[PASSWORD]),
                id_web = row[ID_WEB] == DBNull.Value ? (int?)null : Convert.ToInt32(row[ID_WEB]),
                is_active = Convert.ToBoolean(row["is_active"]),
                mail_confirmed = Convert.ToBoolean(row["mail_confirmed"]),
                first_name = Text(row["first_name"]),
                last_name = Text(row["last_name"]),
                address = Text(row["address"]),
                address_bis = Text(row["address_bis"]),
                city = Text(row["city"]),
                state = Text(row["state"]),
                zip_code = Text(row["zip_code"]),
                email = Text(row["email"]),
                telephone = Text(row["telephone"]),
                job_title = Text(row["job_title"]),
                company_name = Text(row["company_name"]),
                default_project_path = Text(row["default_project_path"]),
                country = new CountryModel() { id = Convert.ToInt32(row[ID_COUNTRY]), fips = Text(row["country_fips"]), name = Text(row["country_name"]) },
                language = new LanguageModel()
                {
                    id = Convert.ToInt32(row[ID_LANGUAGE]),
                    name = Text(row["language_name"]),
                    iso_two_letters = Text(row["language_" + IS0_2_LETTERS]),
                    iso_three_letters = Text(row["language_" + IS0_3_LETTERS])
                },
                profile_electrical = _profilesDAO.GetProfileElectrical(Convert.ToInt32(row[ID_PROFILE_ELECTRICAL])),
                profile_engine = _profilesDAO.GetProfileEngine(Convert.ToInt32(row[ID_PROFILE_ENGINE])),
                profile_requirements = _profilesDAO.GetProfileRequirements(Convert.ToInt32(row[ID_PROFILE_REQUIREMENTS])),
                profile_site = _profilesDAO.GetProfileSite(Convert.ToInt32(row[ID_PROFILE_SITE]))
            };
        }

        /// <summary>
        /// Creates the account and its four profiles; returns its id, 0 on failure
        /// </summary>
        public int CreateUserAccount(UserModel user)
        {
            try
            {
                // The profiles must exist before the insert, because the user row stores their
                // ids.
                int idElectrical = _profilesDAO.CreateProfileElectrical(user.profile_electrical).id;
                int idEngine = _profilesDAO.CreateProfileEngine(user.profile_engine).id;
                int idRequirements = _profilesDAO.CreateProfileRequirement(user.profile_requirements).id;
                int idSite = _profilesDAO.CreateProfileSite(user.profile_site).id;

                _queryBuilder = new StringBuilder();
                _queryBuilder.AppendFormat("INSERT INTO {0} ({1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}) ", USER_TABLE, LOGIN, PASSWORD, ID_WEB,
                    ID_PROFILE_ELECTRICAL, ID_PROFILE_ENGINE, ID_PROFILE_REQUIREMENTS, ID_PROFILE_SITE, ID_COUNTRY);
                // A null id_web is written as NULL. A null user.country throws here, and the catch
                // then returns 0.
                _queryBuilder.AppendFormat("VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7})", Quote(user.login), Quote(user.password),
                    Number(user.id_web), idElectrical, idEngine, idRequirements, idSite, user.country.id);
                SqliteDatabase database = new SqliteDatabase(_user_connectionString);
                database.ExecuteNonQuery(_queryBuilder.ToString());
                // The new row's id is taken as the largest id in the table right after the insert.
                user.id = Convert.ToInt32(database.ExecuteQuery(string.Format("SELECT max({0}) AS {0} FROM {1}", ID, USER_TABLE)).Rows[0][ID]);
                // The insert wrote only the login, password, id_web, profile ids and country.
                // UpdateUserAccount writes the names, address, language and flags. A failed update
                // makes the result 0, although the row and profiles already exist.
                return UpdateUserAccount(user) ? user.id : 0;
            }
            catch (Exception e)
            {
                // Any exception is logged by its message only and reported as 0.
                UnityEngine.Debug.LogError(e.Message);
                return 0;
            }
        }

        /// <summary>
        /// Saves the account's fields and its four profiles
        /// </summary>
        public bool UpdateUserAccount(UserModel user)
        {
            try
            {
                // The stored row is read first to get the account's profile ids. An unknown
                // user.id returns false before anything is written.
                _dataTable = new SqliteDatabase(_user_connectionString).ExecuteQuery(string.Format("SELECT * FROM {0} WHERE {1} = {2}", USER_TABLE, ID, user.id));
                if (_dataTable.Rows.Count == 0)
                    return false;
                DataRow row = _dataTable.Rows[0];
                // The ids read from the row replace whatever ids the model carried, so each update
                // targets this account's own profiles.
                user.profile_electrical.id = Convert.ToInt32(row[ID_PROFILE_ELECTRICAL]);
                user.profile_engine.id = Convert.ToInt32(row[ID_PROFILE_ENGINE]);
                user.profile_requirements.id = Convert.ToInt32(row[ID_PROFILE_REQUIREMENTS]);
                user.profile_site.id = Convert.ToInt32(row[ID_PROFILE_SITE]);
                // A false from the electrical update stops here, before the other profiles or the
                // user row are written.
                if (!_profilesDAO.UpdateProfileElectrical(user.profile_electrical))
                    return false;
                _profilesDAO.UpdateProfileEngine(user.profile_engine);
                _profilesDAO.UpdateProfileRequirement(user.profile_requirements);
                _profilesDAO.UpdateProfileSite(user.profile_site);

                _queryBuilder = new StringBuilder();
                _queryBuilder.AppendFormat("UPDATE {0} SET {1} = {2}, {3} = {4}, {5} = {6}, ", USER_TABLE, LOGIN, Quote(user.login), PASSWORD, Quote(user.password), ID_WEB, Number(user.id_web));
                // Booleans are stored as 1 and 0. Null strings become SQL NULL through Quote.
                _queryBuilder.AppendFormat("is_active = {0}, mail_confirmed = {1}, first_name = {2}, last_name = {3}, address = {4}, address_bis = {5}, ",
                    user.is_active ? 1 : 0, user.mail_confirmed ? 1 : 0, Quote(user.first_name), Quote(user.last_name), Quote(user.address), Quote(user.address_bis));
                _queryBuilder.AppendFormat("city = {0}, state = {1}, zip_code = {2}, email = {3}, telephone = {4}, job_title = {5}, company_name = {6}, ",
                    Quote(user.city), Quote(user.state), Quote(user.zip_code), Quote(user.email), Quote(user.telephone), Quote(user.job_title), Quote(user.company_name));
                // A null user.country or user.language throws here, and the catch turns that into
                // false.
                _queryBuilder.AppendFormat("{0} = {1}, {2} = {3}, default_project_path = {4} ", ID_COUNTRY, user.country.id, ID_LANGUAGE, user.language.id, Quote(user.default_project_path));
                _queryBuilder.AppendFormat("WHERE {0} = {1}", ID, user.id);
                // Success is reported once the statement runs; the number of rows changed is not
                // checked.
                new SqliteDatabase(_user_connectionString).ExecuteNonQuery(_queryBuilder.ToString());
                return true;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Local id of the account linked to a web account, 0 when there is none
        /// </summary>
        public int GetLocalIDFromWebID(int idWeb)
        {
            _dataTable = new SqliteDatabase(_user_connectionString).ExecuteQuery(string.Format("SELECT {0} FROM {1} WHERE {2} = {3}", ID, USER_TABLE, ID_WEB, idWeb));
            // Returns 0 when no account has that web id; when several do, the first row returned
            // wins.
            return _dataTable.Rows.Count == 0 ? 0 : Convert.ToInt32(_dataTable.Rows[0][ID]);
        }

        /// <summary>
        /// Links the account to its web account (id_web)
        /// </summary>
        public void SetIDWEB(UserModel user)
        {
            // A null id_web writes NULL and so removes the link.
            new SqliteDatabase(_user_connectionString).ExecuteNonQuery(string.Format("UPDATE {0} SET {1} = {2} WHERE {3} = {4}", USER_TABLE, ID_WEB, Number(user.id_web), ID, user.id));
        }

        private static string Quote(string value)
        {
            // Doubling each single quote keeps the value inside one SQL string literal, for
            // example it's becomes 'it''s'. Null becomes the keyword NULL, not the text "NULL".
            return value == null ? "NULL" : "'" + value.Replace("'", "''") + "'";
        }

        private static string Number(int? value)
        {
            // InvariantCulture keeps the digits free of culture-specific formatting, for example
            // -5 stays "-5".
            return value.HasValue ? value.Value.ToString(CultureInfo.InvariantCulture) : "NULL";
        }

        private static string Text(object value)
        {
            // Both null and DBNull map to null, so callers see a single empty value.
            return value == null || value == DBNull.Value ? null : value.ToString();
        }
    }
}
