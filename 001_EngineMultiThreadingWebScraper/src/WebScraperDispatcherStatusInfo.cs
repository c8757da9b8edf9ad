using System;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// Status snapshot of a scraper run.
    /// </summary>
    public class WebScraperDispatcherStatusInfo : global::Engine.MultiThreading.Common.DispatcherStatusInfo
    {
    }
}
