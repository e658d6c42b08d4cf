/*
 * Loads every ISO 8528 row through the user connection into Iso8528Model objects, each carrying an
 * id and name plus voltage dip and frequency dip values. It uses one unfiltered query.
 */
using QuickSizeBO;
using QuicksizeDAL.QuickSizeMobile;
using System;
using System.Collections.Generic;
using System.Text;

namespace QuicksizeDAL
{
    public class Iso8528DAO : BaseDAO
    {

        /// <summary>
        /// DAO
        /// </summary>
        /// <param name="dbPath"></param>
        public Iso8528DAO(String dbPath) : base(dbPath)
        {
        }

        /// <summary>
        /// Get all Iso8528
        /// </summary>
        public List<Iso8528Model> GetIsos()
        {
            _dataTable = new DataTable();
            _queryBuilder = new StringBuilder();
            // Each column is aliased as table_column, so the loop can read iso_8528_id,
            // iso_8528_name, iso_8528_voltage_dip and iso_8528_frequency_dip. Both dip values are
            // converted to double.
            _queryBuilder.AppendFormat("SELECT {0}.{1} AS '{0}_{1}',  ", ISO_8528_TABLE, ID);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ", ISO_8528_TABLE, NAME);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ", ISO_8528_TABLE, VOLTAGE_DIP);
            _queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}' ", ISO_8528_TABLE, FREQUENCY_DIP);
            _queryBuilder.AppendFormat("FROM {0} ", ISO_8528_TABLE);

            _dataTable = new SqliteDatabase(_user_connectionString).ExecuteQuery(_queryBuilder.ToString());

            List<Iso8528Model> _listIso = new List<Iso8528Model>();
            foreach (DataRow dr in _dataTable.Rows)
            {
                Iso8528Model iso = new Iso8528Model()
                {
                    id = Convert.ToInt32(dr["iso_8528_id"]),
                    name = dr["iso_8528_name"].ToString(),
                    voltage_dip = Convert.ToDouble(dr["iso_8528_voltage_dip"]),
                    frequency_dip = Convert.ToDouble(dr["iso_8528_frequency_dip"])
                };

                _listIso.Add(iso);
            }

            // An empty table gives an empty list rather than null.
            return _listIso;
        }
    }
}
