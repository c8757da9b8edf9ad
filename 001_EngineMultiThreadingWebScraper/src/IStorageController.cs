namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// The scraper's access to its session storage.
    /// </summary>
    public interface IStorageController
    {
        SessionInfo ActiveSessionInfo { get; }
    }
}
