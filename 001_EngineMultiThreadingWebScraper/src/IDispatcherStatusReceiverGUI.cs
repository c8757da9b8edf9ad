using System;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// The window that shows a dispatcher's events and status snapshots.
    /// </summary>
    public interface IDispatcherStatusReceiverGUI
    {
    }
}
