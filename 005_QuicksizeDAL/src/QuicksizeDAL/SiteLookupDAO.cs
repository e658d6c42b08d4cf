/*
 * Reads four lookup tables from the user SQLite database into model lists. Each getter goes
 * through Select, which writes the query into the inherited _queryBuilder and _dataTable fields,
 * opens a new SqliteDatabase on _user_connectionString and returns its rows. The last call's query
 * and table stay in those fields.
 */
using System;
using System.Text;
using System.Collections.Generic;
using QuicksizeDAL.QuickSizeMobile;
using QuickSizeBO;

namespace QuicksizeDAL
{
    /// <summary>
    /// Voltages, alternator temperature rises, applications and countries of the user database
    /// </summary>
    public class SiteLookupDAO : BaseDAO
    {
        public SiteLookupDAO(string dbPath = null) : base(dbPath) { }

        public List<VoltageModel> GetVoltages()
        {
            List<VoltageModel> voltages = new List<VoltageModel>();
            // Convert.ToInt32 throws on a NULL id, which arrives as DBNull, while a NULL name
            // becomes an empty string through DBNull's ToString.
            foreach (DataRow dr in Select("voltage"))
                voltages.Add(new VoltageModel { id = Convert.ToInt32(dr[ID]), name = dr[NAME].ToString() });
            return voltages;
        }

        public List<AltTempRiseDutyModel> GetAltTempRiseDuties()
        {
            List<AltTempRiseDutyModel> duties = new List<AltTempRiseDutyModel>();
            // Convert.ToDecimal turns SQLite's integer or real value for the temperature into a
            // decimal.
            foreach (DataRow dr in Select(ALT_TEMP_RISE_DUTY_TABLE))
                duties.Add(new AltTempRiseDutyModel { id = Convert.ToInt32(dr[ID]), name = dr[NAME].ToString(), temp = Convert.ToDecimal(dr[TEMP]) });
            return duties;
        }

        public List<ApplicationModel> GetApplications()
        {
            List<ApplicationModel> applications = new List<ApplicationModel>();
            foreach (DataRow dr in Select(APPLICATION_TABLE))
                applications.Add(new ApplicationModel { id = Convert.ToInt32(dr[ID]), name = dr[NAME].ToString() });
            return applications;
        }

        public List<CountryModel> GetCountries()
        {
            List<CountryModel> countries = new List<CountryModel>();
            foreach (DataRow dr in Select("country"))
                countries.Add(new CountryModel { id = Convert.ToInt32(dr[ID]), fips = dr["fips"].ToString(), name = dr[NAME].ToString() });
            return countries;
        }

        private List<DataRow> Select(string table)
        {
            _queryBuilder = new StringBuilder();
            // Countries come sorted by name, every other table by id.
            _queryBuilder.AppendFormat("SELECT * FROM {0} ORDER BY {1}", table, table == "country" ? NAME : ID);
            // The file opens in ReadWrite mode, so it must already exist; a relative path is
            // resolved against BaseDAO.staticdbPath.
            _dataTable = new SqliteDatabase(_user_connectionString).ExecuteQuery(_queryBuilder.ToString());
            return _dataTable.Rows;
        }
    }
}
