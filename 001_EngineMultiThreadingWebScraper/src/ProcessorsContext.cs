using System;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// The context the scraper hands to its processors.
    /// </summary>
    public class ProcessorsContext : Abstract.IProcessorContext
    {
    }
}
