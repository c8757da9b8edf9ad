using System.Collections.Generic;
using System.Xml;
using Engine.MultiThreading.Common.StringExtensions;
using static Engine.MultiThreading.Common.TaskShared;
using Engine.MultiThreading.Common.Utilities;
using Engine.MultiThreading.Common.XmlExtensions;
using Engine.MultiThreading.Data.Entity;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// Model that saves properties to store scrapped results on disk
    /// </summary>
    public class SavedResultStructure : ISerializable
    {
        /// <summary>
        /// Gets or sets the field titles.
        /// </summary>
        /// <value>The field titles.</value>
        public List<string> FieldTitles { get; private set; }

        /// <summary>
        /// The save remove line breaks
        /// </summary>
        public bool SaveRemoveLineBreaks;

        /// <summary>
        /// The save double quotes
        /// </summary>
        public bool SaveDoubleQuotes;

        /// <summary>
        /// The save append to file
        /// </summary>
        public bool SaveAppendToFile;

        /// <summary>
        /// The use single line merge
        /// </summary>
        public bool UseSingleLineMerge;

        /// <summary>
        /// The last saved file name
        /// </summary>
        public string LastSavedFileName;

        /// <summary>
        /// The export to excel file
        /// </summary>
        public bool ExportToExcelFile;

        /// <summary>
        /// The split size
        /// </summary>
        public int SplitSize;

        #region Public constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SavedResultStructure" /> class.
        /// </summary>
        public SavedResultStructure()
        {
        }

        #endregion Public constructors

        #region Public methods

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
        }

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

        #region Private methods

        /// <summary>
        /// Gets the XML value.
        /// </summary>
        /// <param name="xmlAttribute">The XML attribute.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>XML Value</returns>
        private string GetXmlValue(XmlAttribute xmlAttribute, string defaultValue)
        {
            return null;
        }

        /// <summary>
        /// Gets the XML value.
        /// </summary>
        /// <param name="xmlAttribute">The XML attribute.</param>
        /// <param name="defaultValue">if set to <c>true</c> [default value].</param>
        /// <returns>XML Value</returns>
        private bool GetXmlValue(XmlAttribute xmlAttribute, bool defaultValue)
        {
            return true;
        }

        /// <summary>
        /// Gets the XML value.
        /// </summary>
        /// <param name="xmlAttribute">The XML attribute.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>XML Value</returns>
        private int GetXmlValue(XmlAttribute xmlAttribute, int defaultValue)
        {
            return 0;
        }
        #endregion Private methods
    }
}
