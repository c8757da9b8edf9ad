using System;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// Says which found URLs are kept.
    /// </summary>
    public class UrlFilter
    {
    }
}
