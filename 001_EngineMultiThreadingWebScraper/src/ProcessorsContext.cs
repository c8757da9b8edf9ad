using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// The context the scraper hands to its processors.
    /// </summary>
    public class ProcessorsContext : Abstract.IProcessorContext
    {
        public WebScraperEngine.PerformanceSettings Performance;
        public ScraperContext Cache;
        /// <summary>
        /// The engine's work on a downloaded page, run by the parse processor.
        /// </summary>
        public Action<Task> TaskProcess;

        private readonly List<Regex> stopRightNowSites = new List<Regex>();

        public void AddStopRightNowSite(string regexSite)
        {
            lock (stopRightNowSites)
                stopRightNowSites.Add(new Regex(regexSite, RegexOptions.IgnoreCase));
        }

        public bool IsStoppedSite(string url)
        {
            lock (stopRightNowSites)
                return stopRightNowSites.Exists(site => site.IsMatch(url));
        }
    }
}
