using System;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// Says which found e-mails are kept.
    /// </summary>
    public class EmailFilter
    {
        /// <summary>
        /// A regular expression a found e-mail must match; empty keeps every e-mail.
        /// </summary>
        public string Pattern;
    }
}
