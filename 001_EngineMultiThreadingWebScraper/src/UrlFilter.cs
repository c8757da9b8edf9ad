using System;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// Says which found URLs are kept.
    /// </summary>
    public class UrlFilter
    {
        /// <summary>
        /// A regular expression a found or followed URL must match; empty keeps every URL.
        /// </summary>
        public string Pattern;
    }
}
