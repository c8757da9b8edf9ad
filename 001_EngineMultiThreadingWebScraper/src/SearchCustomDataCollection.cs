using System;
using System.Collections.Generic;
using System.Xml;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// The custom data definitions of a session.
    /// </summary>
    public class SearchCustomDataCollection : List<SearchCustomData>
    {
        /// <summary>
        /// Gets the XML: one SearchCustomData element per item.
        /// </summary>
        /// <returns>XML</returns>
        public string GetXml()
        {
            XmlDocument xmlDocument = new XmlDocument();
            XmlElement root = xmlDocument.CreateElement("SearchCustomDataCollection");
            xmlDocument.AppendChild(root);
            foreach (SearchCustomData item in this)
            {
                root.InnerXml += item.GetXml();
            }
            return xmlDocument.OuterXml;
        }

        /// <summary>
        /// Sets the XML, replacing the items.
        /// </summary>
        /// <param name="xml">The XML.</param>
        public void SetXml(string xml)
        {
            Clear();
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(xml);
            foreach (XmlElement element in xmlDocument.DocumentElement.ChildNodes)
            {
                SearchCustomData item = new SearchCustomData();
                item.SetXml(element.OuterXml);
                Add(item);
            }
        }
    }
}
