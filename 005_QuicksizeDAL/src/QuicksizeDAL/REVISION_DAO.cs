/*
 * Reads and writes the database revision pair, major and minor, in the revision table. Each method
 * takes an optional connection string. When it is given null or empty, the method falls back to
 * the genset connection string captured in the constructor.
 */
using System;
using System.Text;
using QuicksizeDAL.QuickSizeMobile;
namespace QuicksizeDAL
{
	public class RevisionDAO :BaseDAO
	{
        private string _connectionString;
        public RevisionDAO( string dbPath) :base(dbPath)
        {
            _connectionString = _genset_connectionString;
        }

        /// <summary>
        /// Returns {major, minor}. With no rows it returns {0, 0}, and with several rows the last
        /// one read is kept.
        /// </summary>
        public int[] GetRevision(string customCnxString = null)
        {
            if (string.IsNullOrEmpty(customCnxString))
                customCnxString = _connectionString;
            int major = 0;
            int minor = 0;
            _dataTable = new DataTable();
            StringBuilder queryBuilder = new System.Text.StringBuilder();
            queryBuilder.AppendFormat("SELECT {0}, {1} FROM {2} ", MAJOR , MINOR, REVISION_TABLE);
            _dataTable = new SqliteDatabase(customCnxString).ExecuteQuery(queryBuilder.ToString());
            foreach (DataRow row in _dataTable.Rows)
            {
                major = Convert.ToInt32(row[MAJOR]);
                minor = Convert.ToInt32(row[MINOR]);
            }
            return new int[] { major, minor };
        }

        public void InsertRevision(string cnxString, int major, int minor)
        {
            if (string.IsNullOrEmpty(cnxString))
                cnxString = _connectionString;
            _queryBuilder = new StringBuilder();
            // The two numbers are written into the SQL as plain integer literals.
            _queryBuilder.AppendFormat("INSERT INTO {0} ({1}, {2}) VALUES ({3}, {4}) ", REVISION_TABLE, MAJOR, MINOR, major, minor);
            new SqliteDatabase(cnxString).ExecuteQuery(_queryBuilder.ToString());
        }

        public void dropRev(string cnxString)
        {
            if (string.IsNullOrEmpty(cnxString))
                cnxString = _connectionString;
            _queryBuilder = new StringBuilder();
            // Deletes every row of the revision table.
            _queryBuilder.AppendFormat("DELETE FROM {0} ", REVISION_TABLE);
            new SqliteDatabase(cnxString).ExecuteQuery(_queryBuilder.ToString());
        }

    }
}
