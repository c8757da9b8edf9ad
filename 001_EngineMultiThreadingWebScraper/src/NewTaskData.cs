using System;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// The data of a task still to be created.
    /// </summary>
    public class NewTaskData
    {
        public string Url;
        public RequestInfo RequestInfo;
        public string Refferer;
        /// <summary>
        /// The domain of the site the task belongs to; links to other sites are followed only with
        /// UrlDepth.Offsite.
        /// </summary>
        public string UrlHost;
        /// <summary>
        /// True when the links of the page become tasks too.
        /// </summary>
        public bool IsFollowed;
        /// <summary>
        /// The unique name of the task whose page held the link; null for a first URL.
        /// </summary>
        public string TaskId;
        public int Level;
        public string SearchKeyword;
        /// <summary>
        /// True for a search engine's result page: its links start new sites.
        /// </summary>
        public bool IsSearchEngineUrl;
    }
}
