using System;
using System.ComponentModel;
using Engine.MultiThreading.Common;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// The window that shows a dispatcher's events and status snapshots. The receiver calls it
    /// on the window's own thread (ISynchronizeInvoke, which a Form already implements).
    /// </summary>
    public interface IDispatcherStatusReceiverGUI : ISynchronizeInvoke
    {
        void OnBeforeStart(object sender, EventArgs e);

        void OnAfterFinish(object sender, EventArgs e);

        void OnAfterAbort(object sender, EventArgs e);

        void OnGetStatusInfo(DispatcherStatusInfo statusInfo);
    }
}
