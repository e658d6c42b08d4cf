/*
 * Loads every genset application row, id and name, through the user connection into
 * GensetApplicationModel objects; GetEmissionLevels reads the genset application table.
 * GeneratorDAO.GetAllGenerators treats ids 1 to 4 of these models as flag filters and ignores any
 * other id.
 */
using QuickSizeBO;
using QuicksizeDAL.QuickSizeMobile;
using System;
using System.Collections.Generic;
using System.Text;

namespace QuicksizeDAL
{
    public class GensetApplicationDAO : BaseDAO
    {

        /// <summary>
        /// DAO
        /// </summary>
        /// <param name="dbPath"></param>
        public GensetApplicationDAO(String dbPath) : base(dbPath)
        {
        }

        /// <summary>
        /// Get all Emission Levels
        /// </summary>
        public List<GensetApplicationModel> GetEmissionLevels()
        {
            _dataTable = new DataTable();
            _queryBuilder = new StringBuilder();
            // The aliases yield the keys genset_application_id and genset_application_name that
            // the loop reads back. There is no ORDER BY, so the list follows whatever order SQLite
            // returns.
            _queryBuilder.AppendFormat("SELECT {0}.{1} AS '{0}_{1}',  ", GENSET_APPLICATION_TABLE, ID);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}' ", GENSET_APPLICATION_TABLE, NAME);
            _queryBuilder.AppendFormat("FROM {0} ", GENSET_APPLICATION_TABLE);

            _dataTable = new SqliteDatabase(_user_connectionString).ExecuteQuery(_queryBuilder.ToString());

            List<GensetApplicationModel> _listGensetApplication = new List<GensetApplicationModel>();
            foreach (DataRow dr in _dataTable.Rows)
            {
                GensetApplicationModel gensetApplication = new GensetApplicationModel()
                {
                    id = Convert.ToInt32(dr["genset_application_id"]),
                    name = dr["genset_application_name"].ToString()
                };

                _listGensetApplication.Add(gensetApplication);
            }

            return _listGensetApplication;
        }
    }
}
