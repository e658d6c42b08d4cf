/*
 * Looks up a model's id by name in the model table through the genset connection, reusing the
 * _connectionString and EscapeSqlValue inherited from GeneratorDAO.
 */
using QuickSizeBO;
using QuicksizeDAL.QuickSizeMobile;
using System;
using System.Text;

namespace QuicksizeDAL
{
    public class GeneratorModelDAO : GeneratorDAO
    {

        /// <summary>
        /// DAO
        /// </summary>
        /// <param name="dbPath"></param>
        public GeneratorModelDAO(String dbPath) : base(dbPath)
        {
        }

        /// <summary>
        /// Get Generator Model Id by Model name
        /// </summary>
        public int? GetGeneratorModelId(string modelName)
        {
            try
            {
                _queryBuilder = new StringBuilder();
                // The name is escaped and quoted, so only an exact match counts. With several
                // matches the first returned row's id is used, and no match returns null.
                _queryBuilder.AppendFormat("SELECT {0} FROM {1} WHERE {2} = '{3}' ", ID, "model", NAME, EscapeSqlValue(modelName));

                _dataTable = new SqliteDatabase(_connectionString).ExecuteQuery(_queryBuilder.ToString());

                if (_dataTable.Rows.Count > 0)
                {
                    return Convert.ToInt32(_dataTable.Rows[0][ID]);
                }

                return null;
            }
            catch (Exception be)
            {
                throw be;
            }
        }

    }
}
