/*
 * Event arguments that carry a dispatcher status object and an optional caller state object, both
 * set at construction and read-only afterwards.
 */
using System;

namespace Engine.MultiThreading.Common
{
    public class StatusInfoEventArgs : EventArgs
    {
        private DispatcherStatusInfo info;
        private object state;

        /// <summary>
        /// Получает данные о состоянии выполнения задач диспетчером
        /// </summary>
        public DispatcherStatusInfo Info
        {
            get { return info; }
        }

        public object State
        {
            get { return state; }
        }

        /// <summary>
        /// With this constructor State stays null, and the info reference is stored as given rather
        /// than cloned.
        /// </summary>
        public StatusInfoEventArgs(DispatcherStatusInfo info)
        {
            this.info = info;
        }

        public StatusInfoEventArgs(DispatcherStatusInfo info, object state)
        {
            this.info = info;
            this.state = state;
        }
    }
}
