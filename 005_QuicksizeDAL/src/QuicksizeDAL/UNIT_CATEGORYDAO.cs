/*
 * Lists the unit categories stored in the user database as UnitCategoryModel objects, each with an
 * id and a name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using QuicksizeDAL.QuickSizeMobile;

namespace QuicksizeDAL
{
	public class UnitCategoryDAO : BaseDAO
	{
        public UnitCategoryDAO (string dbPath) :base(dbPath)
        {
        }
        #region public methods

        /// <summary>
        /// Get all Units Categories
        /// </summary>
        /// <returns></returns>
        public List<QuickSizeBO.UnitCategoryModel> GetUnitCategories()
        {
            _dataTable = new DataTable();
            _queryBuilder = new StringBuilder();
            // Columns are aliased as table_column. The loop reads unit_category_id and
            // unit_category_name, so the aliases must come out as exactly those names.
            _queryBuilder.AppendFormat("SELECT {0}.{1} AS '{0}_{1}',  ", UNIT_CATEGORY_TABLE, ID);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}' ", UNIT_CATEGORY_TABLE, NAME);
            _queryBuilder.AppendFormat("FROM {0} ", UNIT_CATEGORY_TABLE);
            // Runs against the user connection string, not the genset database used by the option
            // classes.
            _dataTable = new SqliteDatabase(_user_connectionString).ExecuteQuery(_queryBuilder.ToString());

            var result = new List<QuickSizeBO.UnitCategoryModel>();
            // Returns an empty list when the table has no rows.
            foreach (DataRow row in _dataTable.Rows)
            {
                QuickSizeBO.UnitCategoryModel unitCategory = new QuickSizeBO.UnitCategoryModel()
                {
                    id = Convert.ToInt32(row["unit_category_id"]),
                    name = row["unit_category_name"].ToString()
                };
                result.Add(unitCategory);
            }
            return result;
        }
        #endregion

    }
}
