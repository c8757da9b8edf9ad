namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// A downloaded page as the downloader hands it on.
    /// </summary>
    public interface IWebPageData
    {
    }
}
