using System;

using Core2.Utils;
using Engine.MultiThreading.Common;
using Engine.MultiThreading.Abstract;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// Receives the dispatcher's lifecycle events (start, finish, abort) and periodic status
    /// snapshots for the scraper.
    /// </summary>
    public class WebScraperDispatcherStatusReceiver : IDispatcherStatusReceiver
    {
        IDispatcherStatusReceiverGUI gui;

        public WebScraperDispatcherStatusReceiver(IDispatcherStatusReceiverGUI guiObject)
        {
        }

        public void OnBeforeStart(object sender, EventArgs e)
        {
        }

        public void OnAfterFinish(object sender, EventArgs e)
        {
        }

        public void OnAfterAbort(object sender, EventArgs e)
        {
        }

        public void OnGetStatusInfo(DispatcherStatusInfo statusInfo)
        {
        }
    }
}
