using System;
using System.Text.RegularExpressions;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// Says which found phone and fax numbers are kept.
    /// </summary>
    public class FaxPhoneFilter
    {
        /// <summary>
        /// A regular expression a found number must match; empty keeps every number.
        /// </summary>
        public string Pattern;
        /// <summary>
        /// Comma-separated words that stand before a phone number, or before a fax number.
        /// </summary>
        public string PhonePrefixes;
        public string FaxPrefixes;
        /// <summary>
        /// The fewest digits a number has.
        /// </summary>
        public int NumberLength;

        /// <summary>
        /// A number of at least NumberLength digits (spaces, dots, dashes and brackets between them)
        /// that follows one of the given prefixes.
        /// </summary>
        public string GetNumberPattern(string prefixes)
        {
            string[] words = prefixes.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < words.Length; i++)
                words[i] = Regex.Escape(words[i].Trim());
            return string.Format(@"(?i)\b(?:{0})\b[^\w+]{{0,3}}(?<value>\+?\d(?:[\s().-]{{0,2}}\d){{{1},}})", string.Join("|", words), Math.Max(NumberLength - 1, 0));
        }
    }
}
