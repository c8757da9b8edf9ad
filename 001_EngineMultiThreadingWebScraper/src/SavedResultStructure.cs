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
            Clear();
        }

        #endregion Public constructors

        #region Public methods

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            FieldTitles = new List<string>();
            SaveRemoveLineBreaks = false;
            SaveDoubleQuotes = false;
            SaveAppendToFile = false;
            UseSingleLineMerge = false;
            LastSavedFileName = string.Empty;
            ExportToExcelFile = false;
            SplitSize = 0;
        }

        /// <summary>
        /// Gets the XML.
        /// </summary>
        /// <returns>XML</returns>
        public string GetXml()
        {
            XmlDocument xmlDocument = new XmlDocument();
            XmlElement root = xmlDocument.CreateElement("SavedResultStructure");
            xmlDocument.AppendChild(root);
            root.SetAttribute("SaveRemoveLineBreaks", SaveRemoveLineBreaks.ToString());
            root.SetAttribute("SaveDoubleQuotes", SaveDoubleQuotes.ToString());
            root.SetAttribute("SaveAppendToFile", SaveAppendToFile.ToString());
            root.SetAttribute("UseSingleLineMerge", UseSingleLineMerge.ToString());
            root.SetAttribute("LastSavedFileName", LastSavedFileName);
            root.SetAttribute("ExportToExcelFile", ExportToExcelFile.ToString());
            root.SetAttribute("SplitSize", SplitSize.ToString());
            foreach (string fieldTitle in FieldTitles)
            {
                XmlElement field = xmlDocument.CreateElement("FieldTitle");
                field.SetAttribute("Title", fieldTitle);
                root.AppendChild(field);
            }
            return xmlDocument.OuterXml;
        }

        /// <summary>
        /// Sets the XML.
        /// </summary>
        /// <param name="xml">The XML.</param>
        public void SetXml(string xml)
        {
            Clear();
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(xml);
            XmlElement root = xmlDocument.DocumentElement;
            SaveRemoveLineBreaks = GetXmlValue(root.Attributes["SaveRemoveLineBreaks"], SaveRemoveLineBreaks);
            SaveDoubleQuotes = GetXmlValue(root.Attributes["SaveDoubleQuotes"], SaveDoubleQuotes);
            SaveAppendToFile = GetXmlValue(root.Attributes["SaveAppendToFile"], SaveAppendToFile);
            UseSingleLineMerge = GetXmlValue(root.Attributes["UseSingleLineMerge"], UseSingleLineMerge);
            LastSavedFileName = GetXmlValue(root.Attributes["LastSavedFileName"], LastSavedFileName);
            ExportToExcelFile = GetXmlValue(root.Attributes["ExportToExcelFile"], ExportToExcelFile);
            SplitSize = GetXmlValue(root.Attributes["SplitSize"], SplitSize);
            foreach (XmlElement field in root.GetElementsByTagName("FieldTitle"))
            {
                FieldTitles.Add(GetXmlValue(field.Attributes["Title"], string.Empty));
            }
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
            return xmlAttribute == null ? defaultValue : xmlAttribute.Value;
        }

        /// <summary>
        /// Gets the XML value.
        /// </summary>
        /// <param name="xmlAttribute">The XML attribute.</param>
        /// <param name="defaultValue">if set to <c>true</c> [default value].</param>
        /// <returns>XML Value</returns>
        private bool GetXmlValue(XmlAttribute xmlAttribute, bool defaultValue)
        {
            bool value;
            return xmlAttribute != null && bool.TryParse(xmlAttribute.Value, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Gets the XML value.
        /// </summary>
        /// <param name="xmlAttribute">The XML attribute.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>XML Value</returns>
        private int GetXmlValue(XmlAttribute xmlAttribute, int defaultValue)
        {
            int value;
            return xmlAttribute != null && int.TryParse(xmlAttribute.Value, out value) ? value : defaultValue;
        }
        #endregion Private methods
    }
}
