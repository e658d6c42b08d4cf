/*
 * Reads the language table from the user SQLite database, returning either every row or the row
 * whose two-letter ISO code matches. Both methods build the same SELECT with table_column aliases
 * and run it through SqliteDatabase on the user connection string. Each row is then mapped into a
 * LanguageModel. Both methods overwrite the inherited _dataTable and _queryBuilder fields on every
 * call, so those fields only ever hold the latest query.
 */
using System;
using System.Collections.Generic;
using QuicksizeDAL.QuickSizeMobile;
using QuickSizeBO;
using System.Text;

namespace QuicksizeDAL
{
    public class LanguageDAO : BaseDAO
    {
        public LanguageDAO(String dbPath)
            : base(dbPath) { }
        
        public List<LanguageModel> GetLanguages()        
        {
            this._dataTable = new QuicksizeDAL.QuickSizeMobile.DataTable();
            this._queryBuilder = new StringBuilder();
            // Every column is aliased as table_column, and the keys read from each row below
            // depend on these aliases. Renaming a column therefore means changing both places.
            this._queryBuilder.AppendFormat("SELECT {0}.{1} AS '{0}_{1}',  ", LANGUAGE_TABLE, ID);
            this._queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", LANGUAGE_TABLE, NAME);
            this._queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", LANGUAGE_TABLE, IS0_2_LETTERS);
            this._queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}'  ", LANGUAGE_TABLE, IS0_3_LETTERS);
            this._queryBuilder.AppendFormat("FROM {0} ", LANGUAGE_TABLE);

            this._dataTable = new SqliteDatabase(this._user_connectionString).ExecuteQuery(this._queryBuilder.ToString());
            List<LanguageModel> result = new List<LanguageModel>();

            foreach (DataRow row in this._dataTable.Rows)
            {
                LanguageModel language = new LanguageModel()
                {
                    id = Convert.ToInt16(row["language_id"]),
                    name = row["language_name"].ToString(),
                    iso_two_letters = row["language_iso_two_letters"].ToString(),
                    iso_three_letters = row["language_iso_three_letters"].ToString()
                };

                result.Add(language);
            }

            return result;
        }

        public LanguageModel GetLanguage(string iso_two_letters)
        {
            this._dataTable = new QuicksizeDAL.QuickSizeMobile.DataTable();
            this._queryBuilder = new StringBuilder();
            this._queryBuilder.AppendFormat("SELECT {0}.{1} AS '{0}_{1}',  ", LANGUAGE_TABLE, ID);
            this._queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", LANGUAGE_TABLE, NAME);
            this._queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}',  ", LANGUAGE_TABLE, IS0_2_LETTERS);
            this._queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}'  ", LANGUAGE_TABLE, IS0_3_LETTERS);
            this._queryBuilder.AppendFormat("FROM {0} ", LANGUAGE_TABLE);
            // Doubling each single quote keeps the code inside the SQL string literal. Without %
            // or _ in it, LIKE acts as an equality test that SQLite by default applies without
            // regard to ASCII case, so "EN" matches "en".
            this._queryBuilder.AppendFormat("WHERE {0}.{1} LIKE '{2}'", LANGUAGE_TABLE, IS0_2_LETTERS, iso_two_letters.Replace("'", "''"));

            this._dataTable = new SqliteDatabase(this._user_connectionString).ExecuteQuery(this._queryBuilder.ToString());
            // When no row matches, this default-constructed model is returned rather than null.
            // When several rows match, the loop leaves the last row's values.
            LanguageModel result = new LanguageModel();

            foreach (DataRow row in this._dataTable.Rows)
            {
                result.id = Convert.ToInt16(row["language_id"]);
                result.name = row["language_name"].ToString();
                result.iso_two_letters = row["language_iso_two_letters"].ToString();
                result.iso_three_letters = row["language_iso_three_letters"].ToString();
            }

            return result;
        }
    }
}
