using System;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// How a URL is requested.
    /// </summary>
    public class RequestInfo
    {
    }
}
