/*
 * Holds the request, download and parse thread counts and the downloader buffer size used for one
 * run.
 */
namespace Engine.MultiThreading.WebScraper
{
    public partial class WebScraperEngine
    {
        public struct PerformanceSettings
        {
            public int ThreadsRequester;
            public int ThreadsDownloader;
            public int ThreadsParser;
            public int DownloaderBufferSize;
        }
    }
}
