using System;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// One saved session file of a batch.
    /// </summary>
    public class BatchSession
    {
    }
}
