using EO.WebBrowser;
using System.Text.RegularExpressions;
using System.Xml;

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
        public string DataBlockAsRegExp
        {
            // The block runs from DataStarts to the nearest DataEnds; across lines only when IsMatchNewLine.
            get { return (IsMatchCase ? "" : "(?i)") + (IsMatchNewLine ? "(?s)" : "") + Regex.Escape(DataStarts) + ".*?" + Regex.Escape(DataEnds); }
        }

        /// <summary>
        /// If true, the ScrappedDataForm can request append posibility of this instance
        /// </summary>
        public bool IsChanged;

        /// <summary>
        /// Gets the contains as reg exp
        /// </summary>
        /// <value>The contains as reg exp.</value>
        public string ContainsAsRegExp
        {
            get { return (IsMatchCase ? "" : "(?i)") + Regex.Escape(DataContains); }
        }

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
            DataName = DataStarts = DataContains = DataEnds = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchCustomData" /> class.
        /// </summary>
        /// <param name="dataName">Name of the data.</param>
        public SearchCustomData(string dataName)
        {
            DataStarts = DataContains = DataEnds = string.Empty;
            DataName = dataName;
        }

        #endregion Public constructors

        #region Public methods

        /// <summary>
        /// Gets the XML.
        /// </summary>
        /// <returns>XML</returns>
        public string GetXml()
        {
            XmlDocument xmlDocument = new XmlDocument();
            XmlElement root = xmlDocument.CreateElement("SearchCustomData");
            xmlDocument.AppendChild(root);
            root.SetAttribute("DataName", DataName);
            root.SetAttribute("IsMatchCase", IsMatchCase.ToString());
            root.SetAttribute("IsMatchNewLine", IsMatchNewLine.ToString());
            root.SetAttribute("IsRemoveHtmlTags", IsRemoveHtmlTags.ToString());
            root.SetAttribute("IsRemoveDuplicates", IsRemoveDuplicates.ToString());
            root.SetAttribute("IsGetRedirectedUrl", IsGetRedirectedUrl.ToString());
            root.SetAttribute("DataStarts", DataStarts);
            root.SetAttribute("DataContains", DataContains);
            root.SetAttribute("DataEnds", DataEnds);
            return xmlDocument.OuterXml;
        }

        /// <summary>
        /// Sets the XML.
        /// </summary>
        /// <param name="xml">The XML.</param>
        public void SetXml(string xml)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(xml);
            XmlElement root = xmlDocument.DocumentElement;
            DataName = root.GetAttribute("DataName");
            IsMatchCase = bool.Parse(root.GetAttribute("IsMatchCase"));
            IsMatchNewLine = bool.Parse(root.GetAttribute("IsMatchNewLine"));
            IsRemoveHtmlTags = bool.Parse(root.GetAttribute("IsRemoveHtmlTags"));
            IsRemoveDuplicates = bool.Parse(root.GetAttribute("IsRemoveDuplicates"));
            IsGetRedirectedUrl = bool.Parse(root.GetAttribute("IsGetRedirectedUrl"));
            DataStarts = root.GetAttribute("DataStarts");
            DataContains = root.GetAttribute("DataContains");
            DataEnds = root.GetAttribute("DataEnds");
        }

        #endregion Public methods
    }
}
