using EO.WebBrowser;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// Class that represent serializable structure of Search Custom Data class.
    /// </summary>
    public class SearchCustomData
    {
        /// <summary>
        /// Gets the data block as reg exp
        /// </summary>
        /// <value>The data block as reg exp.</value>
        public string DataBlockAsRegExp { get; }

        /// <summary>
        /// If true, the ScrappedDataForm can request append posibility of this instance
        /// </summary>
        public bool IsChanged;

        /// <summary>
        /// Gets the contains as reg exp
        /// </summary>
        /// <value>The contains as reg exp.</value>
        public string ContainsAsRegExp { get; }

        /// <summary>
        /// User defined name that must be unique
        /// </summary>
        public string DataName;

        /// <summary>
        /// If true, data must be searched with case that is like in Contains property
        /// </summary>
        public bool IsMatchCase;

        /// <summary>
        /// If true, all new line chars replacing to '[new_line]' before contains matching (when setting up especially, don`t forget to take it into account)
        /// </summary>
        public bool IsMatchNewLine;

        /// <summary>
        /// If true, html tags are removed before matching (but only from searched string) 
        /// (all tags will be wrapped in &lt;&gt; (tag) or &lt;&gt;&lt;/&gt; (closing tag))
        /// </summary>
        public bool IsRemoveHtmlTags;

        /// <summary>
        /// If true, in resultFile will contains only unique items
        /// </summary>
        public bool IsRemoveDuplicates;

        /// <summary>
        /// If true, Url after data will be replaced with value of attribute {please, see EO description}
        /// </summary>
        public bool IsGetRedirectedUrl;

        /// <summary>
        /// Searched string must start with
        /// </summary>
        public string DataStarts;

        /// <summary>
        /// Searched string must contain
        /// </summary>
        public string DataContains;

        /// <summary>
        /// Searched string must end with
        /// </summary>
        public string DataEnds;

        #region Public constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchCustomData" /> class.
        /// </summary>
        public SearchCustomData()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchCustomData" /> class.
        /// </summary>
        /// <param name="dataName">Name of the data.</param>
        public SearchCustomData(string dataName)
        {
        }

        #endregion Public constructors

        #region Public methods

        /// <summary>
        /// Gets the XML.
        /// </summary>
        /// <returns>XML</returns>
        public string GetXml()
        {
            return null;
        }

        /// <summary>
        /// Sets the XML.
        /// </summary>
        /// <param name="xml">The XML.</param>
        public void SetXml(string xml)
        {
        }

        #endregion Public methods
    }
}
