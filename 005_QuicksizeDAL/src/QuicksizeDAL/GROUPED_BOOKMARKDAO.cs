/*
 * Reads grouped bookmarks: each bookmark belongs to a template document and is linked to a set of
 * options through OPTION_GROUP. getGroupedBookmarks returns the bookmarks whose full option set
 * lies inside a given list of options. Each instance can also resolve the name of its template
 * document on demand, keeping the name once it is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using QuicksizeDAL.QuickSizeMobile;

namespace QuicksizeDAL
{
    public class GROUPED_BOOKMARK : GensetDataDAO
    {
        public int ID_GROUPED_BOOKMARK { get; set; }
        public string BOOKMARK_NAME { get; set; }
        public int ID_TEMPLATE_DOC { get; set; }

        /// <summary>
        /// Null until a template name has been read; if the lookup finds no row it stays null, and
        /// the next access queries again.
        /// </summary>
        private string _templateName = null;

        public string templateName
        {
            get
            {
                if (_templateName == null)
                {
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
                        // If several rows match, the last one read wins.
                        foreach (DataRow row in tablei.Rows)
                        {
                            _templateName = row[col_TEMPLATE_NAME].ToString();
                        }
                    }
                }
                return _templateName;
            }
        }

        public static List<GROUPED_BOOKMARK> getGroupedBookmarks(List<OPTION> options)
        {
            List<GROUPED_BOOKMARK> result = new List<GROUPED_BOOKMARK>();
            var query = new StringBuilder();
            // Built as comma-separated ids for the IN clause, e.g. options with ids 3, 7 and 9
            // give "3,7,9".
            var options_list = "";
            bool first = true;
            foreach (var option in options)
            {
                if (first)
                {
                    options_list = options_list + option.ID_OPTION;
                    first = false;
                }
                else
                {
                    options_list = options_list + "," + option.ID_OPTION;
                }
            }

            var param = new object[] {
                    tab_GROUPED_BOOKMARK, col_ID_GROUPED_BOOKMARK,
                    col_BOOKMARK_NAME, col_ID_TEMPLATE_DOC,
                    col_ID_OPTION, tab_OPTION_GROUP,
                    options_list
                };
            // For each bookmark the inner query counts all its OPTION_GROUP rows and those whose
            // option is in the list, and keeps the bookmark only when both counts are equal.
            // Example: bookmark 5 linked to options 3 and 4, with the list "3,7,9", has total 2
            // and selected 1, so it is left out. A bookmark with no OPTION_GROUP rows never
            // appears, because of the inner join.
            query.AppendFormat(@"select
	{0}.{1},
	{0}.{2},
	{0}.{3}
from
	{0} where {1} in
	(
		select 
			ALLGROUPBOOKMARK.{1}
		from
			(select 
				{1},
				count({4}) as TOTAL_OPT
			from
				{5}
			group by {1}) as ALLGROUPBOOKMARK
			inner join (
			select 
				{1},
				count({4}) as SELECTED_OPT
			from
				{5}
			where 
				{4} in ({6})
			group by {1} 
			) as RESTRICTEDGROUPBOOKMARK ON ALLGROUPBOOKMARK.{1} = RESTRICTEDGROUPBOOKMARK.{1}
		where
			TOTAL_OPT = SELECTED_OPT
	)", param);

            var data = new DataTable();
            var dataBase = new SqliteDatabase(GENSET_DATABASE_NAME);
            data = dataBase.ExecuteQuery(query.ToString());
            foreach (DataRow row in data.Rows)
            {
                result.Add(new GROUPED_BOOKMARK()
                {
                    ID_GROUPED_BOOKMARK = Convert.ToInt32(row[col_ID_GROUPED_BOOKMARK]),
                    ID_TEMPLATE_DOC = Convert.ToInt32(row[col_ID_TEMPLATE_DOC]),
                    BOOKMARK_NAME = row[col_BOOKMARK_NAME].ToString()
                });
            }

            return result;
        }

    }
}
