using System;
using System.IO;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// Data of a scraper run shared by its processors: the cache of downloaded pages on disk.
    /// </summary>
    public class ScraperContext
    {
        private readonly string downloadedPagesFolder;

        public ScraperContext(string downloadedPagesFolder)
        {
            this.downloadedPagesFolder = downloadedPagesFolder;
            Directory.CreateDirectory(downloadedPagesFolder);
        }

        /// <summary>
        /// The file that keeps the body of a task's page.
        /// </summary>
        public string GetBodyFileName(string taskUniqueName)
        {
            return Path.Combine(downloadedPagesFolder, taskUniqueName + ".html");
        }
    }
}
