/*
 * Forwards each dispatcher status callback to the GUI object given to the constructor, with the
 * same arguments, through GUIInvoker. Each of the four callbacks is wrapped in a delegate to the
 * matching GUI handler before it is invoked.
 */
using System;

using Core2.Utils;
using Engine.MultiThreading.Common;
using Engine.MultiThreading.Abstract;

namespace Engine.MultiThreading.WebScraper
{
    public class WebScraperDispatcherStatusReceiver : IDispatcherStatusReceiver
    {
        /// <summary>
        /// Set once by the constructor; every callback is handed to this object's handler of the
        /// same name.
        /// </summary>
        IDispatcherStatusReceiverGUI gui;

        public WebScraperDispatcherStatusReceiver(IDispatcherStatusReceiverGUI guiObject)
        {
            gui = guiObject;
        }

        public void OnBeforeStart(object sender, EventArgs e)
        {
            GUIInvoker.Invoke(gui, new EventHandler(gui.OnBeforeStart), sender, e);
        }

        public void OnAfterFinish(object sender, EventArgs e)
        {
            GUIInvoker.Invoke(gui, new EventHandler(gui.OnAfterFinish), sender, e);
        }

        public void OnAfterAbort(object sender, EventArgs e)
        {
            GUIInvoker.Invoke(gui, new EventHandler(gui.OnAfterAbort), sender, e);
        }

        public void OnGetStatusInfo(DispatcherStatusInfo statusInfo)
        {
            GUIInvoker.Invoke(gui, new Action<DispatcherStatusInfo>(gui.OnGetStatusInfo), statusInfo);
        }
    }
}
