using System;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// Runs the scraper's dispatcher.
    /// </summary>
    public interface IDispatcherController
    {
    }
}
