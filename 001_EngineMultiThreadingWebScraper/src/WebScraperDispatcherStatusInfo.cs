using System;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// Status snapshot of a scraper run.
    /// </summary>
    public class WebScraperDispatcherStatusInfo : global::Engine.MultiThreading.Common.DispatcherStatusInfo
    {
        public long BytesDownloaded;
        public int ReceivedPages;
        /// <summary>
        /// Download speed in bytes per second over the last sample period.
        /// </summary>
        public int Speed;
        public int FoundResults;
        public int BadUrls;

        public override void Init()
        {
            base.Init();
            BytesDownloaded = 0;
            ReceivedPages = 0;
            Speed = 0;
            FoundResults = 0;
            BadUrls = 0;
        }
    }
}
