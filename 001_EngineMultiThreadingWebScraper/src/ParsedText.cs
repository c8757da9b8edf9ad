using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Engine.MultiThreading.Common;
using Engine.MultiThreading.Storage;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// A node of the parser tree: one kind of data searched for in a page. A root node searches the
    /// page text; a child searches each value its parent found.
    /// </summary>
    public class ParsedText
    {
        /// <summary>
        /// Names of the built-in kinds of data; a custom data node is named by its DataName.
        /// </summary>
        public const string Email = "Email";
        public const string Url = "Url";
        public const string Domain = "Domain";
        public const string MetaTag = "MetaTag";
        public const string Phone = "Phone";
        public const string Fax = "Fax";
        public const string Proxy = "Proxy";
        public const string TextOnPage = "TextOnPage";

        public readonly string Name;
        /// <summary>
        /// Finds the data: the group named "value" when the pattern has one, else the whole match.
        /// </summary>
        public readonly Regex Regex;
        /// <summary>
        /// A found value is kept only when it matches this; null keeps all.
        /// </summary>
        public readonly Regex Filter;
        /// <summary>
        /// True when a value is stored once per run, not once per page.
        /// </summary>
        public bool IsUnique;
        public readonly List<ParsedText> Children = new List<ParsedText>();

        public ParsedText(string name, string pattern, string filterPattern)
        {
            Name = name;
            Regex = new Regex(pattern);
            if (!string.IsNullOrEmpty(filterPattern))
                Filter = new Regex(filterPattern);
        }

        /// <summary>
        /// The values of this kind found in the text that pass the filter, each with its hash.
        /// </summary>
        public List<HashAndValue> Search(string text)
        {
            List<HashAndValue> found = new List<HashAndValue>();
            foreach (Match match in Regex.Matches(text))
            {
                string value = match.Groups["value"].Success ? match.Groups["value"].Value : match.Value;
                if (Filter == null || Filter.IsMatch(value))
                    found.Add(new HashAndValue(StorableHashList.CalculateHash(value), value));
            }
            return found;
        }
    }
}
