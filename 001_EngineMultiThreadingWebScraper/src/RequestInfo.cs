using System;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// How a URL is requested.
    /// </summary>
    public class RequestInfo
    {
        /// <summary>
        /// The User-Agent header the request carries.
        /// </summary>
        public string UserAgent;
    }
}
