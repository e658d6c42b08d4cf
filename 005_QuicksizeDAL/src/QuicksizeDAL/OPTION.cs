/*
 * Represents one row of the OPTION table and loads the data linked to it on demand. Each lazy
 * property runs its query the first time it is read, caches the result on the instance and returns
 * that same object afterwards. LIBELLE translates VALUE_CODE through a TranslationDAO shared per
 * language, POSSIBILITIES reads DETERMINE grouped by possibility number, VARIABLES reads
 * name/value pairs from VARIABLE, and templateName resolves ID_TEMPLATE_DOC to a name. Nothing in
 * this class sets is_selected; it is a flag for callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using QuicksizeDAL.QuickSizeMobile;

namespace QuicksizeDAL
{
    public class OPTION : GensetDataDAO
    {

        public int ID_OPTION { get; set; }
        public int ID_CONTROL { get; set; }
        /// <summary>
        /// Nullable because the column may hold NULL; templateName returns an empty string in that
        /// case without querying.
        /// </summary>
        public int? ID_TEMPLATE_DOC { get; set; }
        public string VALUE_CODE { get; set; }
        public string BOOKMARK { get; set; }
        public string BRIVETIA_CODE { get; set; }

        /// <summary>
        /// Evaluated on every read; getTranslator returns the cached translator for the OPTION
        /// group in currentLanguage and loads it only once per language.
        /// </summary>
        public static TranslationDAO traductions
        {
            get
            {
                return TranslationDAO.getTranslator(tab_OPTION, currentLanguage);
            }
        }
        public string LIBELLE
        {
            get {

                // Falls back to VALUE_CODE itself when the code is empty or has no translation,
                // e.g. an untranslated code "X1" is shown as "X1".
                return traductions.Get(this.VALUE_CODE);
                
                
            }
        }

        public bool is_selected { get; set; }

        Dictionary<int, List<OPTION>> _POSSIBILITIES = null;
        public Dictionary<int, List<OPTION>> POSSIBILITIES
        {
            get
            {
                if (_POSSIBILITIES == null)
                {
                    _POSSIBILITIES = new Dictionary<int, List<OPTION>>();
                    //Get sorted & cleaned option from Determine Table
                    _queryBuilder = new StringBuilder();
                    var param = new object[] {
                        tab_OPTION,col_ID_OPTION,col_ID_CONTROL, col_ID_TEMPLATE_DOC,
                        col_VALUE_CODE, col_BOOKMARK, tab_DETERMINE,
                        col_ID_OPTION_FATHER,ID_OPTION,col_BRIVETIA_CODE ,
                        col_POSSIBILITY
                    };
                    // Joins OPTION to DETERMINE on DETERMINE.ID_OPTION_FATHER and keeps the
                    // DETERMINE rows whose ID_OPTION is this option, so the returned options are
                    // the fathers listed for it. Ordering by POSSIBILITY puts the rows of one
                    // possibility next to each other.
                    _queryBuilder.AppendFormat("SELECT {0}.{1},{0}.{2},{0}.{3},{0}.{4},{0}.{5},{0}.{9},{6}.{10} FROM {0} inner join {6} on {0}.{1} = {6}.{7} WHERE {6}.{1} = '{8}' order by {6}.{10}", param);
                    var data = new DataTable();
                    var dataBase = new SqliteDatabase(GENSET_DATABASE_NAME);
                    data = dataBase.ExecuteQuery(_queryBuilder.ToString());
                    // Holds the possibility number of the group being filled. A new list is added
                    // only when the number changes, which relies on the ORDER BY, since
                    // Dictionary.Add throws if a number came back after another one. Example: rows
                    // with possibility 1, 1, 2 give {1: [a, b], 2: [c]}.
                    int poss = -1;
                    //Add results to List
                    foreach (DataRow row in data.Rows)
                    {
                        int loc = Convert.ToInt32(row[col_POSSIBILITY]);
                        if (loc != poss)
                        {
                            _POSSIBILITIES.Add(loc, new List<OPTION>());
                            poss = loc;
                        }
                        var options = _POSSIBILITIES[loc];
                        options.Add(new OPTION()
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
                return _POSSIBILITIES;
            }
        }


        Dictionary<string, string> _VARIABLES = null;
        public Dictionary<string, string> VARIABLES
        {
            get
            {
                if (_VARIABLES == null)
                {
                    _VARIABLES = new Dictionary<string, string>();
                    _queryBuilder = new StringBuilder();
                    var param = new object[] {
                        tab_VARIABLE,col_VAR_NAME,col_VAR_VALUE, col_ID_OPTION,
                        ID_OPTION
                    };
                    _queryBuilder.AppendFormat("SELECT {0}.{1},{0}.{2} FROM {0} where {3} = '{4}' ", param);
                    var data = new DataTable();
                    var dataBase = new SqliteDatabase(GENSET_DATABASE_NAME);
                    data = dataBase.ExecuteQuery(_queryBuilder.ToString());
                    //Add results to List
                    foreach (DataRow row in data.Rows)
                    {
                        // Dictionary.Add throws ArgumentException if the same VAR_NAME appears
                        // twice for this option.
                        _VARIABLES.Add(row[col_VAR_NAME].ToString(), row[col_VAR_VALUE].ToString());
                    }
                }
                return _VARIABLES;
            }
        }

        /// <summary>
        /// Null means not yet loaded; it stays null when no TEMPLATE_DOC row matches, so each
        /// access then repeats the query.
        /// </summary>
        private string _templateName = null;

        public string templateName
        {
            get
            {
                if (_templateName == null)
                {
                    // Sets an empty string, which also marks the name as loaded, so no query ever
                    // runs for this instance.
                    if (ID_TEMPLATE_DOC == null)
                    {
                        _templateName = "";
                    }
                    else
                    {
                        _queryBuilder = new StringBuilder();
                        var param = new object[]
                        {
                            col_TEMPLATE_NAME,tab_TEMPLATE_DOC,
                            col_ID_TEMPLATE_DOC, ID_TEMPLATE_DOC,
                        };
                        _queryBuilder.AppendFormat("SELECT {0} FROM {1} where {2} = '{3}' ", param);
                        DataTable tablei = new DataTable();
                        var DataBase = new SqliteDatabase(GENSET_DATABASE_NAME);
                        tablei = DataBase.ExecuteQuery(_queryBuilder.ToString());
                        // With several matching rows, the last one read is kept.
                        foreach (DataRow row in tablei.Rows)
                        {
                            _templateName = row[col_TEMPLATE_NAME].ToString();
                        }
                    }
                }
                return _templateName;
            }
        }




    }
}
