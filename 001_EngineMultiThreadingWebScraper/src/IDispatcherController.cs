using System;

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
        /// Count a task that enters the run, and one that leaves it.
        /// </summary>
        void IncCurrentTasksCount();
        void DecCurrentTasksCount();
    }
}
