using System.Net;
using Engine.MultiThreading.WebScraper.Override;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// A downloaded page as the downloader hands it on.
    /// </summary>
    public interface IWebPageData
    {
        /// <summary>
        /// What the task was created with.
        /// </summary>
        NewTaskData Data { get; }

        /// <summary>
        /// What is known of the page: its state, sizes, body, body file and error.
        /// </summary>
        WebScraperTaskStatusInfo Info { get; }

        /// <summary>
        /// The answer to the request, read by the downloader.
        /// </summary>
        WebResponse Response { get; set; }
    }
}
