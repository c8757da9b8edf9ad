using System;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// The request, download and parse processors of a scraper run.
    /// </summary>
    public interface IWebProcessors
    {
        TaskProcessor Requester { get; }
        TaskProcessor Downloader { get; }
        TaskProcessor Parser { get; }
    }
}
