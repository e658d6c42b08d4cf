/*
 * Loads controls and their options from the genset SQLite database. The static ControlList reads
 * every row of the CONTROL table on its first access and keeps that list for the life of the
 * process, so rows added later are not seen. Each CONTROL then loads its own OPTION rows through
 * OPTIONS on first access, filtered by its ID_CONTROL, and keeps them on the instance. The table
 * and column names in both queries are the constants inherited from GensetDataDAO.
 */
using System;
using System.Collections.Generic;
using System.Text;
using QuicksizeDAL.QuickSizeMobile;

namespace QuicksizeDAL
{
    public class CONTROL : GensetDataDAO
    {
        public int ID_CONTROL { get; set; }
        public string CONTROL_NAME { get; set; }

        /// <summary>
        /// Stays null until OPTIONS is first read; after that it holds the loaded list, even when
        /// empty, so the query runs only once per instance.
        /// </summary>
        List<OPTION> _OPTIONS = null;


        /// <summary>
        /// Save the List of Controls in STATIC var for Speed <<
        /// </summary>
        static List<CONTROL> _ControlList = null;
        /// <summary>
        /// Each CONTROL row becomes a new CONTROL holding only its id and name; the options of each
        /// one are loaded separately, on demand.
        /// </summary>
        public static List<CONTROL> ControlList
        {
            get{
                
                if(_ControlList == null)
                {
                    _ControlList = new List<CONTROL>();
                    StringBuilder queryBuilder = new System.Text.StringBuilder();
                    queryBuilder.AppendFormat("SELECT * FROM {0}", tab_CONTROL);
                    var data = new DataTable();
                    var dataBase = new SqliteDatabase(GENSET_DATABASE_NAME);
                    data = dataBase.ExecuteQuery(queryBuilder.ToString());
                    //Add results to List
                    foreach (DataRow row in data.Rows)
                    {
                        _ControlList.Add(new CONTROL {
                            ID_CONTROL = Convert.ToInt32(row[col_ID_CONTROL]),
                            CONTROL_NAME = row[col_CONTROL_NAME].ToString()
                        });
                    }
                }
                return _ControlList;
            }
        }//    ControlList >>

        public List<OPTION> OPTIONS
        {
            get
            {
                if (_OPTIONS == null)
                {
                    _OPTIONS = new List<OPTION>();
                    _queryBuilder = new StringBuilder();
                    var param = new object[] {
                        col_ID_OPTION, col_ID_CONTROL, col_ID_TEMPLATE_DOC,
                        col_VALUE_CODE, col_BOOKMARK, tab_OPTION,
                        col_ID_CONTROL, this.ID_CONTROL, col_BRIVETIA_CODE
                    };
                    // Format slots 0 to 4 and 8 are the selected columns, slot 5 is the OPTION
                    // table and slots 6 and 7 form the filter, e.g. ID_CONTROL 3 gives WHERE
                    // ID_CONTROL = '3'.
                    _queryBuilder.AppendFormat("SELECT {0},{1},{2},{3},{4},{8} FROM {5} WHERE {6} = '{7}' ", param);
                    var data = new DataTable();
                    var dataBase = new SqliteDatabase(GENSET_DATABASE_NAME);
                    data = dataBase.ExecuteQuery(_queryBuilder.ToString());
                    //Add results to List
                    foreach (DataRow row in data.Rows)
                    {
                        // A DBNull ID_TEMPLATE_DOC becomes a null int? and a DBNull BRIVETIA_CODE
                        // a null string, while the other columns are converted directly.
                        _OPTIONS.Add(new OPTION()
                        {
                            ID_OPTION = Convert.ToInt32(row[col_ID_OPTION]),
                            ID_CONTROL = Convert.ToInt32(row[col_ID_CONTROL]),
                            ID_TEMPLATE_DOC = row[col_ID_TEMPLATE_DOC] == DBNull.Value ? null : new int?(Convert.ToInt32(row[col_ID_TEMPLATE_DOC])),
                            VALUE_CODE = row[col_VALUE_CODE].ToString(),
                            BOOKMARK = row[col_BOOKMARK].ToString(),
                            BRIVETIA_CODE = row[col_BRIVETIA_CODE] == DBNull.Value ? null : row[col_BRIVETIA_CODE].ToString()
                        });
                    }
                }
                return _OPTIONS;
            }
        }


    }
}
