/*
 * Reads every row of the frequency table through a new SqliteDatabase on the user connection
 * string and returns one FrequencyModel per row with its id and name. The SELECT aliases each
 * column as table_column, and the loop reads rows back by "frequency_id" and "frequency_name", so
 * the table and column constants must format into exactly those keys.
 */
using System;
using System.Text;
using System.Collections.Generic;
using QuicksizeDAL.QuickSizeMobile;
using QuickSizeBO;

namespace QuicksizeDAL
{
    public class FrequencyDAO : BaseDAO
    {
        public FrequencyDAO(string dbPath) : base(dbPath) { }

        public List<FrequencyModel> GetFrenquencies()
        {
            _dataTable = new DataTable();
            _queryBuilder = new StringBuilder();

            _queryBuilder.AppendFormat("SELECT {0}.{1} AS '{0}_{1}',  ", (FREQUENCY_TABLE), (ID));
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}' ", (FREQUENCY_TABLE), (NAME));
            _queryBuilder.AppendFormat("FROM {0} ", (FREQUENCY_TABLE));
            _dataTable = new SqliteDatabase(_user_connectionString).ExecuteQuery(_queryBuilder.ToString());

            List<FrequencyModel> frequencies = new List<FrequencyModel>();

            foreach (DataRow dr in _dataTable.Rows)
            {
                // Convert.ToInt16 throws if an id is above 32767 or below -32768; an empty table
                // gives an empty list rather than null.
                FrequencyModel frequency = new FrequencyModel
                {
                    id = Convert.ToInt16(dr["frequency_id"]),
                    name = dr["frequency_name"].ToString()
                };
                frequencies.Add(frequency);
            }
            return frequencies;
        }
    }
}
