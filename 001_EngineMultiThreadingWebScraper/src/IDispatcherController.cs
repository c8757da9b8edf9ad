using System;
using Engine.MultiThreading.Common;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// Runs the scraper's dispatcher.
    /// </summary>
    public interface IDispatcherController : IDisposable
    {
        void Start();
        void Pause();
        void Resume();
        void Stop();
        bool IsDone();
        void AsyncCollectStatusInfo(object state, AsyncCallback asyncCallback);
        /// <summary>
        /// The status the dispatcher reports next.
        /// </summary>
        DispatcherStatusInfo DispatcherStatusInfo { set; }
        /// <summary>
        /// Count a task that enters the run, and one that leaves it.
        /// </summary>
        void IncCurrentTasksCount();
        void DecCurrentTasksCount();
    }
}
