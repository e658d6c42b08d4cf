using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;

namespace QuicksizeDAL.QuickSizeMobile
{
    /// <summary>
    /// A SQLite database file; each call opens its own connection
    /// </summary>
    public class SqliteDatabase
    {
        private readonly string _path;

        /// <summary>
        /// A file name alone is taken in the data folder (BaseDAO.staticdbPath)
        /// </summary>
        public SqliteDatabase(string dbFile)
        {
            _path = Path.IsPathRooted(dbFile) ? dbFile : Path.Combine(BaseDAO.staticdbPath ?? "", dbFile);
        }

        /// <summary>
        /// Runs a statement and returns its rows (none for INSERT, UPDATE, DELETE); SQL NULL comes back as DBNull.Value
        /// </summary>
        public DataTable ExecuteQuery(string query)
        {
            DataTable table = new DataTable();
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = new SqliteCommand(query, connection))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    DataRow row = new DataRow();
                    for (int i = 0; i < reader.FieldCount; i++)
                        row[reader.GetName(i)] = reader.GetValue(i);
                    table.Rows.Add(row);
                }
            }
            return table;
        }

        public void ExecuteNonQuery(string query)
        {
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = new SqliteCommand(query, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        private SqliteConnection Open()
        {
            SqliteConnection connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = _path, Mode = SqliteOpenMode.ReadWrite }.ToString());
            connection.Open();
            return connection;
        }
    }

    public class DataTable
    {
        public List<DataRow> Rows { get; private set; }

        public DataTable()
        {
            Rows = new List<DataRow>();
        }
    }

    /// <summary>
    /// A row by column name; a column name that comes again keeps the last value
    /// </summary>
    public class DataRow : Dictionary<string, object>
    {
        public new object this[string column]
        {
            get
            {
                object value;
                return TryGetValue(column, out value) ? value : null;
            }
            set
            {
                base[column] = value;
            }
        }
    }
}
