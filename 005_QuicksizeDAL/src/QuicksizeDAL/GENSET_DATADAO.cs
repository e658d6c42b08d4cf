/*
 * Base for the genset-data entity classes: holds the table and column names that the CONTROL,
 * OPTION, GROUPED_BOOKMARK and TranslationDAO queries splice into their SQL text, plus the
 * language code shared by the translation lookups. Because the names are written into the SQL
 * verbatim, renaming one here changes every query that uses it, and it must still match the
 * database schema.
 */
using QuicksizeDAL.QuickSizeMobile;

namespace QuicksizeDAL
{
    public class GensetDataDAO : BaseDAO
    {
        #region Caractéristiques des colones ET tables d'origine NON MODIFIABLES (car requises par la synchro)
        /// <summary>
        /// Declared with new, so it hides the BaseDAO member of the same name instead of sharing
        /// it.
        /// </summary>
        public new static string staticdbPath = null;
        public const string tab_CONTROL = "CONTROL";
        public const string tab_OPTION = "OPTION";
        public const string tab_DETERMINE = "DETERMINE";
        public const string tab_OPTION_GROUP = "OPTION_GROUP";
        public const string tab_TEMPLATE_DOC = "TEMPLATE_DOC";
        public const string tab_VARIABLE = "VARIABLE";
        public const string tab_GROUPED_BOOKMARK = "GROUPED_BOOKMARK";

        // TABLES TRADUCTION
        public const string tab_translation = "sys_translations";
        public const string tab_language = "sys_languageid";
        #endregion


        #region Colonnes des différentes Tables

        public const string col_ID_CONTROL = "ID_CONTROL";
        public const string col_CONTROL_NAME = "CONTROL_NAME";

        public const string col_ID_OPTION = "ID_OPTION";
        public const string col_ID_TEMPLATE_DOC = "ID_TEMPLATE_DOC";
        public const string col_VALUE_CODE = "VALUE_CODE";
        public const string col_BOOKMARK = "BOOKMARK";
        public const string col_BRIVETIA_CODE = "BRIVETIA_CODE";
        public const string col_ID_OPTION_FATHER = "ID_OPTION_FATHER";

        public const string col_ID_GROUPED_BOOKMARK = "ID_GROUPED_BOOKMARK";

        public const string col_TEMPLATE_NAME = "TEMPLATE_NAME";
        public const string col_BOOKMARK_NAME = "BOOKMARK_NAME";

        public const string col_ID_VARIABLE = "ID_VARIABLE";
        public const string col_VAR_NAME = "VAR_NAME";
        public const string col_VAR_VALUE = "VAR_VALUE";

        public const string col_ID = "ID";
        public const string col_LANGUAGEID = "LANGUAGEID";
        public const string col_NAME = "NAME";
        public const string col_KEY = "KEY";
        public const string col_VALUE = "VALUE";

        public const string col_POSSIBILITY = "POSSIBILITY";
        #endregion

        #region Common

        /// <summary>
        /// Static and shared by all instances; OPTION.traductions passes it as the language code to
        /// TranslationDAO.getTranslator, so changing it switches later LIBELLE lookups to another
        /// cached translator.
        /// </summary>
        public static string currentLanguage { get; set; }

        #endregion

        #region Constructor
        public GensetDataDAO(string dbPath) : base(dbPath) { }

        /// <summary>
        /// Passes an empty path to BaseDAO; the entity classes use this constructor when they are
        /// created from query rows with new.
        /// </summary>
        public GensetDataDAO() : base("") { }
        #endregion
    }
}
