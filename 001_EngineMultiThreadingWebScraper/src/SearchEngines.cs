using System;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// The search engines of the search-engines file.
    /// </summary>
    public class SearchEngines
    {
    }
}
