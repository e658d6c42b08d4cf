/*
 * Reads load connection rows from the user SQLite database in pos order. For one-phase use, it
 * narrows them both in the SQL query and afterwards in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using QuicksizeDAL.QuickSizeMobile;
using QuickSizeBO;
using System.Text;

namespace QuicksizeDAL
{
    public class LoadConnectionDAO : BaseDAO 
    {
        /// <summary>
        /// Column name compared in the WHERE clause when only one-phase connections are asked for.
        /// </summary>
        private const String ONE_PHASE = "one_phase";

        #region Constructors

        public LoadConnectionDAO(String dbPath = null) : base(dbPath) { }
        #endregion

        #region GetMethods
        public List<LoadConnectionModel> GetLoadConnections(bool one_phase)
        {
            this._dataTable = new QuicksizeDAL.QuickSizeMobile.DataTable();
            this._queryBuilder = new StringBuilder();

            this._queryBuilder.AppendFormat("SELECT {0}.{1} AS '{0}_{1}',  ", LOAD_CONNECTION_TABLE, ID);
            this._queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}' ", LOAD_CONNECTION_TABLE, NAME);
            this._queryBuilder.AppendFormat("FROM {0} ", LOAD_CONNECTION_TABLE);
            // true.ToString() gives "True", which is lowered to "true", so the filter becomes
            // one_phase='true'. With false, no WHERE is added and every row comes back.
            if(one_phase) this._queryBuilder.AppendFormat("WHERE {0}='{1}'", ONE_PHASE, one_phase.ToString().ToLower());
            this._queryBuilder.AppendFormat("ORDER BY {0} ", POS);

            this._dataTable = new SqliteDatabase(this._user_connectionString).ExecuteQuery(this._queryBuilder.ToString());
            List<LoadConnectionModel> result = new List<LoadConnectionModel>();

            foreach(DataRow row in this._dataTable.Rows)
            {
                LoadConnectionModel con = new LoadConnectionModel()
                {
                    id = Convert.ToInt32(row["load_connection_id"]),
                    name = row["load_connection_name"].ToString()
                };
                result.Add(con);
            }

            // After the SQL filter, only ids 2, 5 and 6 are kept, so a row flagged one-phase with
            // any other id is still dropped. Where keeps the pos order.
            if (one_phase)
                return result.Where(x => x.id == 2 ||
                                      x.id == 5 ||
                                      x.id == 6).ToList();

            return result;
        }
        #endregion
    }
}
