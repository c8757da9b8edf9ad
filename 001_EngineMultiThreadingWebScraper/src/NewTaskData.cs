using System;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// The data of a task still to be created.
    /// </summary>
    public class NewTaskData
    {
    }
}
