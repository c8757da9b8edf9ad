using System;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// URLs waiting to become tasks.
    /// </summary>
    public class PendingNewTasks
    {
    }
}
