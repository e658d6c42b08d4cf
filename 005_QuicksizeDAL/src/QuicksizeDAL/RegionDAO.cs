/*
 * Lists the regions stored in the user database as RegionModel objects, each with an id and a
 * name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using QuicksizeDAL.QuickSizeMobile;

namespace QuicksizeDAL
{
	public class RegionDAO :  BaseDAO
	{
        public RegionDAO(string dbPath) : base(dbPath)
        {
        }

        public List<QuickSizeBO.RegionModel> GetRegions()
        {
            _dataTable = new DataTable();
            _queryBuilder = new StringBuilder();
            // Each column is aliased as table_column. The reader below looks up region_id and
            // region_name, so these aliases must produce exactly those names.
            _queryBuilder.AppendFormat("SELECT {0}.{1} AS '{0}_{1}',  ", REGION_TABLE, ID);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}' ", REGION_TABLE, NAME);
            _queryBuilder.AppendFormat("FROM {0} ", REGION_TABLE);
            _dataTable = new SqliteDatabase(_user_connectionString).ExecuteQuery(_queryBuilder.ToString());

            var result = new List<QuickSizeBO.RegionModel>();
            // Returns an empty list when the table has no rows.
            foreach (DataRow row in _dataTable. Rows)
            {
                var region = new QuickSizeBO.RegionModel()
                {
                    id = Convert.ToInt32(row["region_id"]), 
                    name = row["region_name"].ToString()
                };
                result.Add(region);
            }
            return result;
        }
    }
}
