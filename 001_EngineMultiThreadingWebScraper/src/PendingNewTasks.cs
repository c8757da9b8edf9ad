using System;
using Engine.MultiThreading.Storage;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// URLs waiting to become tasks, kept in the session's pending files beyond the memory limit.
    /// </summary>
    public class PendingNewTasks : PendingTasks<NewTaskData>
    {
        private readonly SessionInfo sessionInfo;

        /// <summary>
        /// Raised with the session after a URL joined the queue.
        /// </summary>
        public event SessionInfo.SessionSavingHandler OnAddNewTaskData;

        public PendingNewTasks(string pathToFile, string sessionGuid, SessionInfo sessionInfo) : base(pathToFile, sessionGuid)
        {
            this.sessionInfo = sessionInfo;
        }

        public new void Add(NewTaskData newTaskData)
        {
            base.Add(newTaskData);
            if (OnAddNewTaskData != null)
                OnAddNewTaskData(sessionInfo);
        }
    }
}
