using System.Collections.Generic;

namespace QuickSizeBO.QuickspecData
{
    /// <summary>
    /// Data of one spec, sent to the web API's spec generator: the template to fill, the documents to insert at its
    /// bookmarks, the values of its variables and the grouped bookmarks whose options are all chosen
    /// </summary>
    public class QSD_DonneesDeGeneration
    {
        /// <summary>
        /// Language of the document (two-letter ISO code)
        /// </summary>
        public string language { get; set; }

        /// <summary>
        /// Form of the result ("FILE")
        /// </summary>
        public string outputType { get; set; }

        /// <summary>
        /// Template document (TEMPLATE_DOC); null for a generator, whose model document goes to its bookmark
        /// </summary>
        public string template { get; set; }

        /// <summary>
        /// Documents to insert, by bookmark
        /// </summary>
        public Dictionary<string, List<string>> documents { get; set; }

        /// <summary>
        /// Values of the variables and texts of the bookmarks, by name
        /// </summary>
        public Dictionary<string, string> variables { get; set; }

        /// <summary>
        /// Grouped bookmarks (GROUPED_BOOKMARK) to keep
        /// </summary>
        public List<string> groupedBookmarks { get; set; }

        public QSD_DonneesDeGeneration()
        {
            documents = new Dictionary<string, List<string>>();
            variables = new Dictionary<string, string>();
            groupedBookmarks = new List<string>();
        }
    }
}
