/*
 * Finds one distributor record for a user by choosing a lookup from the user's country name. US
 * users get an exact zip match, then the closest zip among USA rows. Canadian users get a state
 * match, then the first Canadian row. Any other country is matched by its stored key, then falls
 * back to the first USA row. Each lookup rebuilds the shared _queryBuilder through BuildQuery,
 * puts a quoted value in place of '?', and runs the query on the genset connection into
 * _dataTable. FeedDistributorFromQuery then maps row 0, so one lookup must finish before another
 * starts on the same instance.
 */
using QuicksizeDAL.QuickSizeMobile;
using System.Text;

namespace QuicksizeDAL
{
    public class distributorDAO : BaseDAO
    {
        /// <summary>
        /// Column names in the distributor table. BuildQuery selects each one under the alias
        /// distributor_&lt;name&gt;, and FeedDistributorFromQuery reads the same aliases back, so a
        /// renamed column must change in both places.
        /// </summary>
        public const string DISTRIB_ID = "id";
        public const string DISTRIB_ZIPCODE = "zipcode";
        public const string DISTRIB_CITY = "city";
        public const string DISTRIB_COUNTY = "county";
        public const string DISTRIB_STATE = "state";
        public const string DISTRIB_DIST_1_NAME = "Dist_1_Name";
        public const string DISTRIB_DIST_1_ADRESS = "Dist_1_Adress";
        public const string DISTRIB_DIST_1_CITY = "Dist_1_City";
        public const string DISTRIB_DIST_1_STATE = "Dist_1_State";
        public const string DISTRIB_DIST_1_ZIP = "Dist_1_Zip";
        public const string DISTRIB_DIST_1_PHONE = "Dist_1_Phone";
        public const string DISTRIB_DIST_1_PHONE2 = "Dist_1_Phone2";
        public const string DISTRIB_DIST_1_WEBSITE = "Dist_1_Website";
        public const string DISTRIB_DIST_1_MAIL = "Dist_1_Mail";
        public const string DISTRIB_DIST_1_AM_MAIL = "Dist_1_AM_Email";
        public const string DISTRIB_DIST_2_NAME = "Dist_2_Name";
        public const string DISTRIB_DIST_2_ADRESS = "Dist_2_Adress";
        public const string DISTRIB_DIST_2_CITY = "Dist_2_City";
        public const string DISTRIB_DIST_2_STATE = "Dist_2_State";
        public const string DISTRIB_DIST_2_ZIP = "Dist_2_Zip";
        public const string DISTRIB_DIST_2_PHONE = "Dist_2_Phone";
        public const string DISTRIB_DIST_2_PHONE2 = "Dist_2_Phone2";
        public const string DISTRIB_DIST_2_WEBSITE = "Dist_2_Website";
        public const string DISTRIB_DIST_2_MAIL = "Dist_2_Mail";
        public const string DISTRIB_DIST_2_AM_MAIL = "Dist_2_AM_Email";
        public const string DISTRIB_COUNTRY = "Country";
        /// <summary>
        /// dbPath defaults to null and is passed unchanged to the base constructor, which sets up
        /// the connection strings.
        /// </summary>
        public distributorDAO(string dbPath = null) : base(dbPath)
        {
        }
        /// <summary>
        /// Returns null only when the chosen lookup and its fallback both find no row. user.country
        /// must be non-null, and the US branch also needs user.zip_code, the Canada branch
        /// user.state.
        /// </summary>
        public QuickSizeBO.DistributorModel GetNearestDistributor(QuickSizeBO.UserModel user)
        {
            QuickSizeBO.DistributorModel distributor = null;
            // The switch compares the display name exactly, including case. Names with spaces or
            // dots map to keys without them, for example "U.S. Virgin Islands" becomes
            // "USVirginIslands". Saint Helena is looked up under "AscensionIsland".
            switch (user.country.name)
            {
                case "United States":
                    // The exact match runs first. The nearest-zip query would pick the same row
                    // anyway, because an equal zip has a distance of 0, but the exact query does
                    // not need arithmetic ordering.
                    distributor = TryExactMatch(user.zip_code);
                    if (distributor != null)
                        return distributor;
                    // The country key here is "USA", which is the value the US queries filter on,
                    // not the display name "United States".
                    return TryZipCodeDifferentialMatch(user.zip_code.ToString(), "USA");
                case "Canada":
                    return CanadaGetFromState(user.state);
                case "Angola":
                    return GetFromCountry(user.country.name);
                case "Saint Helena":
                    return GetFromCountry("AscensionIsland");
                case "American Samoa":
                    return GetFromCountry("AmericanSamoa");
                case "Dominican Republic":
                    return GetFromCountry("DominicanRepublic");
                case "Hong Kong":
                    return GetFromCountry("HongKong");
                case "New Caledonia":
                    return GetFromCountry("NewCaledonia");
                case "New Zealand":
                    return GetFromCountry("NewZealand");
                case "Papua New Guinea":
                    return GetFromCountry("PapuaNewGuinea");
                case "Puerto Rico":
                    return GetFromCountry("PuertoRico");
                case "Saudi Arabia":
                    return GetFromCountry("SaudiArabia");
                case "South Korea":
                    return GetFromCountry("SouthKorea");
                case "Sri Lanka":
                    return GetFromCountry("SriLanka");
                case "U.S. Virgin Islands":
                    return GetFromCountry("USVirginIslands");
                default:
                    // Countries without a case are searched under their display name as given. If
                    // no row matches, GetFromCountry returns the first USA row instead of null.
                    return GetFromCountry(user.country.name);
            }
        }
        /// <summary>
        /// Returns null when no row has both this zip and country 'USA', which lets the caller fall
        /// through to the nearest-zip search.
        /// </summary>
        private QuickSizeBO.DistributorModel TryExactMatch(string zipCode)
        {
            BuildQuery(SelectGeneric(), QueryExactMatch());
            _dataTable = new DataTable();
            // StringBuilder.Replace swaps every '?' in the whole query, so the WHERE text must be
            // the only place that holds one. Quote doubles any single quote inside the value, so
            // O'Neil becomes 'O''Neil'.
            _queryBuilder = _queryBuilder.Replace(('?').ToString(), Quote(zipCode.ToString()));
            _dataTable = new SqliteDatabase(_genset_connectionString).ExecuteQuery(_queryBuilder.ToString());
            if (_dataTable.Rows.Count > 0)
                return FeedDistributorFromQuery();
            return null;
        }
        /// <summary>
        /// Picks the single row whose zip is numerically closest to the user's. For example, for
        /// zip 30301 and stored zips 30305 and 30290, the distances are 4 and 11, so 30305 is
        /// returned.
        /// </summary>
        private QuickSizeBO.DistributorModel TryZipCodeDifferentialMatch(string zipCode, string DBcountry)
        {
            // OrderedDifferential already quotes both values, so this query has no placeholder
            // step.
            BuildQuery(SelectGeneric(), OrderedDifferential(zipCode, DBcountry));
            _dataTable = new DataTable();
            _dataTable = new SqliteDatabase(_genset_connectionString).ExecuteQuery(_queryBuilder.ToString());
            if (_dataTable.Rows.Count > 0)
                return FeedDistributorFromQuery();
            return null;
        }
        /// <summary>
        /// First tries Canadian rows whose state equals the user's state. If none match, it takes
        /// the first Canadian row, so the result is null only when the table has no Canadian row at
        /// all.
        /// </summary>
        private QuickSizeBO.DistributorModel CanadaGetFromState(string state)
        {
            BuildQuery(SelectGeneric(), QueryCanada());
            _dataTable = new DataTable();
            _queryBuilder = _queryBuilder.Replace(('?').ToString(), Quote(state.ToString()));
            _dataTable = new SqliteDatabase(_genset_connectionString).ExecuteQuery(_queryBuilder.ToString());
            if (_dataTable.Rows.Count <= 0)
            {
                BuildQuery(SelectGeneric(), QueryFirstCanada());
                _dataTable = new DataTable();
                _queryBuilder = _queryBuilder.Replace(('?').ToString(), state);
                _dataTable = new SqliteDatabase(_genset_connectionString).ExecuteQuery(_queryBuilder.ToString());
            }
            // Maps whichever of the two queries ran last, because both write into the same
            // _dataTable.
            return FeedDistributorFromQuery();
        }
        /// <summary>
        /// Matches the Country column exactly. If nothing matches, it returns the first USA row, so
        /// an unknown or misspelled key still yields a distributor while any USA row exists.
        /// </summary>
        private QuickSizeBO.DistributorModel GetFromCountry(string country)
        {
            BuildQuery(SelectGeneric(), QueryCountryExactMatch());
            _dataTable = new DataTable();
            _queryBuilder = _queryBuilder.Replace(('?').ToString(), Quote(country));
            _dataTable = new SqliteDatabase(_genset_connectionString).ExecuteQuery(_queryBuilder.ToString());
            if (_dataTable.Rows.Count <= 0)
            {
                BuildQuery(SelectGeneric(), QueryFirstUS());
                _dataTable = new DataTable();
                _queryBuilder = _queryBuilder.Replace(('?').ToString(), country);
                _dataTable = new SqliteDatabase(_genset_connectionString).ExecuteQuery(_queryBuilder.ToString());
            }
            return FeedDistributorFromQuery();
        }
        /// <summary>
        /// Wraps the value in single quotes and doubles any quote inside it, so the value stays one
        /// SQL string literal. Null becomes ''.
        /// </summary>
        private static string Quote(string value)
        {
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }
        /// <summary>
        /// The trailing space keeps "SELECT" apart from the first column that BuildQuery appends.
        /// </summary>
        private string SelectGeneric()
        {
            return string.Format("SELECT ");
        }
        /// <summary>
        /// The '?' is formatted into the text as a character and later replaced by the quoted zip
        /// code.
        /// </summary>
        private string QueryExactMatch()
        {
            return string.Format("WHERE {0}.{1} = {2} AND {0}.{3} = 'USA'", DISTRIBUTOR_TABLE, DISTRIB_ZIPCODE, '?', DISTRIB_COUNTRY);
        }
        private string QueryCanada()
        {
            return string.Format("WHERE {0}.{1} = 'Canada' AND {2}.{3} = {4}", DISTRIBUTOR_TABLE, DISTRIB_COUNTRY, DISTRIBUTOR_TABLE, "state", '?');
        }
        /// <summary>
        /// LIMIT 1 without ORDER BY returns whichever Canadian row SQLite yields first, and no
        /// particular row is guaranteed.
        /// </summary>
        private string QueryFirstCanada()
        {
            return string.Format("WHERE {0}.{1} = 'Canada' LIMIT 1", DISTRIBUTOR_TABLE, DISTRIB_COUNTRY);
        }
        private string QueryCountryExactMatch()
        {
            return string.Format("WHERE {0}.{1} = {2}", DISTRIBUTOR_TABLE, DISTRIB_COUNTRY, '?');
        }
        private string QueryFirstUS()
        {
            return string.Format("WHERE {0}.{1} = 'USA' LIMIT 1", DISTRIBUTOR_TABLE, DISTRIB_COUNTRY);
        }
        /// <summary>
        /// In SQLite, subtraction turns the quoted zip into a number, so ABS gives the distance
        /// between zips. The lowest distance sorts first, and LIMIT 1 keeps only that row.
        /// </summary>
        private string OrderedDifferential(string zipCode, string DBcountry)
        {
            return "WHERE distributor.Country = " + Quote(DBcountry) + " ORDER BY ABS(distributor.zipcode - " + Quote(zipCode) + ") LIMIT 1";
        }
        /// <summary>
        /// Starts a new StringBuilder each time, so nothing is left over from an earlier query.
        /// Both arguments go through AppendFormat as format strings, so they must not contain { or
        /// }.
        /// </summary>
        private void BuildQuery(string selectCondition, string whereCondition)
        {
            _queryBuilder = new StringBuilder();
            _queryBuilder.AppendFormat(selectCondition);
            // The alias pattern '{0}_{1}' gives keys such as distributor_zipcode, which
            // FeedDistributorFromQuery reads back. The state column uses the literal "state", not
            // the constant.
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ",
                                        DISTRIBUTOR_TABLE, ID);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ",
                                        DISTRIBUTOR_TABLE, DISTRIB_ZIPCODE);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ",
                        DISTRIBUTOR_TABLE, DISTRIB_CITY);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ",
                        DISTRIBUTOR_TABLE, DISTRIB_COUNTY);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ",
                        DISTRIBUTOR_TABLE, "state");
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ",
                        DISTRIBUTOR_TABLE, DISTRIB_DIST_1_NAME);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ",
                        DISTRIBUTOR_TABLE, DISTRIB_DIST_1_ADRESS);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ",
                        DISTRIBUTOR_TABLE, DISTRIB_DIST_1_CITY);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ",
                        DISTRIBUTOR_TABLE, DISTRIB_DIST_1_STATE);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ",
                        DISTRIBUTOR_TABLE, DISTRIB_DIST_1_ZIP);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ",
                        DISTRIBUTOR_TABLE, DISTRIB_DIST_1_PHONE);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ",
                        DISTRIBUTOR_TABLE, DISTRIB_DIST_1_PHONE2);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ",
                        DISTRIBUTOR_TABLE, DISTRIB_DIST_1_WEBSITE);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ",
                        DISTRIBUTOR_TABLE, DISTRIB_DIST_1_MAIL);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ",
                        DISTRIBUTOR_TABLE, DISTRIB_DIST_1_AM_MAIL);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ",
                        DISTRIBUTOR_TABLE, DISTRIB_DIST_2_NAME);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ",
                        DISTRIBUTOR_TABLE, DISTRIB_DIST_2_ADRESS);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ",
                        DISTRIBUTOR_TABLE, DISTRIB_DIST_2_CITY);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ",
                        DISTRIBUTOR_TABLE, DISTRIB_DIST_2_STATE);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ",
                        DISTRIBUTOR_TABLE, DISTRIB_DIST_2_ZIP);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ",
                        DISTRIBUTOR_TABLE, DISTRIB_DIST_2_PHONE);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ",
                        DISTRIBUTOR_TABLE, DISTRIB_DIST_2_PHONE2);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ",
                        DISTRIBUTOR_TABLE, DISTRIB_DIST_2_WEBSITE);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ",
                        DISTRIBUTOR_TABLE, DISTRIB_DIST_2_MAIL);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ",
                        DISTRIBUTOR_TABLE, DISTRIB_DIST_2_AM_MAIL);

            // The last column has no trailing comma, so the FROM clause follows it directly and
            // the SQL stays valid.
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}' ",
                        DISTRIBUTOR_TABLE, DISTRIB_COUNTRY);

            _queryBuilder.AppendFormat("FROM {0} ", (DISTRIBUTOR_TABLE));
            _queryBuilder.AppendFormat(whereCondition);
        }

        /// <summary>
        /// Reads only the first row of _dataTable and returns null when it is empty. The id goes
        /// through Convert.ToInt32, and every other field is copied as ToString() of its cell. The
        /// country column is selected but is not copied into the model.
        /// </summary>
        private QuickSizeBO.DistributorModel FeedDistributorFromQuery()
        {
            if (_dataTable.Rows.Count == 0)
                return null;
            QuickSizeBO.DistributorModel distributor = new QuickSizeBO.DistributorModel();
            distributor.id = System.Convert.ToInt32(_dataTable.Rows[0]["distributor_id"]);
            distributor.zipcode = _dataTable.Rows[0]["distributor_zipcode"].ToString();
            distributor.city = _dataTable.Rows[0]["distributor_city"].ToString();
            distributor.county = _dataTable.Rows[0]["distributor_county"].ToString();
            distributor.state = _dataTable.Rows[0]["distributor_state"].ToString();
            distributor.dist_1_name = _dataTable.Rows[0]["distributor_" + DISTRIB_DIST_1_NAME].ToString();
            distributor.dist_1_adress = _dataTable.Rows[0]["distributor_" + DISTRIB_DIST_1_ADRESS].ToString();
            distributor.dist_1_city = _dataTable.Rows[0]["distributor_" + DISTRIB_DIST_1_CITY].ToString();
            distributor.dist_1_state = _dataTable.Rows[0]["distributor_" + DISTRIB_DIST_1_STATE].ToString();
            distributor.dist_1_zip = _dataTable.Rows[0]["distributor_" + DISTRIB_DIST_1_ZIP].ToString();
            distributor.dist_1_phone = _dataTable.Rows[0]["distributor_" + DISTRIB_DIST_1_PHONE].ToString();
            distributor.dist_1_phone2 = _dataTable.Rows[0]["distributor_" + DISTRIB_DIST_1_PHONE2].ToString();
            distributor.dist_1_website = _dataTable.Rows[0]["distributor_" + DISTRIB_DIST_1_WEBSITE].ToString();
            distributor.dist_1_mail = _dataTable.Rows[0]["distributor_" + DISTRIB_DIST_1_MAIL].ToString();
            distributor.dist_1_am_email = _dataTable.Rows[0]["distributor_" + DISTRIB_DIST_1_AM_MAIL].ToString();
            distributor.dist_2_name = _dataTable.Rows[0]["distributor_" + DISTRIB_DIST_2_NAME].ToString();
            distributor.dist_2_adress = _dataTable.Rows[0]["distributor_" + DISTRIB_DIST_2_ADRESS].ToString();
            distributor.dist_2_city = _dataTable.Rows[0]["distributor_" + DISTRIB_DIST_2_CITY].ToString();
            distributor.dist_2_state = _dataTable.Rows[0]["distributor_" + DISTRIB_DIST_2_STATE].ToString();
            distributor.dist_2_zip = _dataTable.Rows[0]["distributor_" + DISTRIB_DIST_2_ZIP].ToString();
            distributor.dist_2_phone = _dataTable.Rows[0]["distributor_" + DISTRIB_DIST_2_PHONE].ToString();
            distributor.dist_2_phone2 = _dataTable.Rows[0]["distributor_" + DISTRIB_DIST_2_PHONE2].ToString();
            distributor.dist_2_website = _dataTable.Rows[0]["distributor_" + DISTRIB_DIST_2_WEBSITE].ToString();
            distributor.dist_2_mail = _dataTable.Rows[0]["distributor_" + DISTRIB_DIST_2_MAIL].ToString();
            distributor.dist_2_am_email = _dataTable.Rows[0]["distributor_" + DISTRIB_DIST_2_AM_MAIL].ToString();
            return distributor;
        }
    }
}
