using System;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// Data of a scraper run shared by its processors.
    /// </summary>
    public class ScraperContext
    {
    }
}
