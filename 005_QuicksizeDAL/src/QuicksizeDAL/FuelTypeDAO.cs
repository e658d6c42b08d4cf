/*
 * Loads all rows of the fuel type table over the user connection string and returns them as
 * FuelTypeModel objects holding id and name. Columns are aliased as table_column, and the loop
 * looks values up by "fuel_type_id" and "fuel_type_name", so the table and column constants must
 * produce exactly those aliases.
 */
using System;
using System.Collections.Generic;
using System.Text;
using QuicksizeDAL.QuickSizeMobile;

namespace QuicksizeDAL
{
    public class FuelTypeDAO : BaseDAO
    {
        public FuelTypeDAO(string dbPath) : base(dbPath) { }

        public List<QuickSizeBO.FuelTypeModel> GetFuelTypes()
        {
            _dataTable = new DataTable();
            _queryBuilder = new StringBuilder();

            _queryBuilder.AppendFormat("SELECT {0}.{1} AS '{0}_{1}',  ", (FUEL_TYPE_TABLE), (ID));
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}' ",               (FUEL_TYPE_TABLE), (NAME));
            _queryBuilder.AppendFormat("FROM {0} ",                           (FUEL_TYPE_TABLE));
            _dataTable = new SqliteDatabase(_user_connectionString).ExecuteQuery(_queryBuilder.ToString());

            List<QuickSizeBO.FuelTypeModel> fuelTypes = new List<QuickSizeBO.FuelTypeModel>();

            foreach (DataRow dr in _dataTable.Rows)
            {
                // Ids go through Convert.ToInt32, so a value that is not numeric throws; a table
                // with no rows returns an empty list, not null.
                QuickSizeBO.FuelTypeModel fuelTypeModel = new QuickSizeBO.FuelTypeModel
                {
                    id = System.Convert.ToInt32(dr["fuel_type_id"]),
                    name = dr["fuel_type_name"].ToString()
                };
                fuelTypes.Add(fuelTypeModel);
            }
            return fuelTypes;
        }
    }
}
