/*
 * Loads translations from the translation tables and caches them per language and per group.
 * getTranslator keeps one TranslationDAO for each language code and group name in a static
 * two-level dictionary, building it through the private constructor the first time that pair is
 * requested. The constructor loads all key/value rows for the pair at once, and Get then answers
 * from memory.
 */
using System;
using System.Collections.Generic;
using System.Text;
using QuicksizeDAL.QuickSizeMobile;

namespace QuicksizeDAL
{
    public class TranslationDAO : GensetDataDAO 
    {
        Dictionary<string, string> trads;
        /// <summary>
        /// Language code, then group name, then translator; shared by the whole process and never
        /// cleared, so database changes made after loading are not seen.
        /// </summary>
        static Dictionary<string, Dictionary<string,TranslationDAO>> translations = new Dictionary<string, Dictionary<string, TranslationDAO>>();

        public static TranslationDAO getTranslator(string GroupName, string langue_Code)
        {
            if (!translations.ContainsKey(langue_Code))
            {
                translations.Add(langue_Code, new Dictionary<string, TranslationDAO>()); // si la langue n'existe pas on le créer
            }
            if (translations[langue_Code].ContainsKey(GroupName))
            {
                return translations[langue_Code][GroupName];
            }
            else
            {
                TranslationDAO tr = new TranslationDAO(GroupName, langue_Code); // si la langue existe
                translations[langue_Code].Add(GroupName, tr);
                return tr;
            }
        }

        private TranslationDAO(string GroupName, string langue_Code)
        {
            trads = new Dictionary<string, string>();
            _queryBuilder = new StringBuilder();
            // Single quotes in the language code and group name are doubled so the values stay
            // inside the quoted SQL literals; a null becomes an empty string.
            var param = new object[] {
                        tab_translation,col_KEY,col_VALUE,
                        tab_language,col_LANGUAGEID,col_ID,
                        col_VALUE,(langue_Code ?? "").Replace("'", "''"),col_NAME,
                        (GroupName ?? "").Replace("'", "''")
                    };// avec la requette
            // Joins the translation table to the language table and matches the language by its
            // VALUE column, not by its ID.
            _queryBuilder.AppendFormat("SELECT {0}.{1},{0}.{2} FROM {0} inner join {3} on {0}.{4} = {3}.{5} WHERE {3}.{6} = '{7}' and {0}.{8} = '{9}' ", param);
            DataTable data = new SqliteDatabase(GENSET_DATABASE_NAME).ExecuteQuery(_queryBuilder.ToString());
            // on test le resultat
            foreach (DataRow row in data.Rows)
            {
                // Dictionary.Add throws if a KEY appears twice for the same group and language.
                trads.Add(row[col_KEY].ToString(), row[col_VALUE].ToString());
            }
        }

        /// <summary>
        /// Returns KEY unchanged when it is null, empty or has no translation.
        /// </summary>
        public string Get(string KEY)
        {
            if (string.IsNullOrEmpty(KEY))
                return KEY;
            else if (trads.ContainsKey(KEY))
            {
                return trads[KEY];
            }
            else
            {
                return KEY;
            }
        }

    }


}
