using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Management;
using System.Diagnostics;

namespace Engine.MultiThreading.Common
{
    /// <summary>
    /// Информация о ходе выполнения текущей задачи диспетчером задач
    /// </summary>
    public class DispatcherStatusInfo : ICloneable, IDisposable
    {
        /// <summary>
        /// Создает экземпляр класса
        /// </summary>
        public DispatcherStatusInfo()
        {
        }

        /// <summary>
        /// Инициализация
        /// </summary>
        public virtual void Init()
        {
            TaskStatusInfoList = new List<TaskStatusInfo>();
        }

        #region ICloneable Members

        public virtual object Clone()
        {
            // The copy gets a list of its own, holding the same items.
            DispatcherStatusInfo clone = (DispatcherStatusInfo)MemberwiseClone();
            if (taskStatusInfoList != null)
            {
                clone.TaskStatusInfoList = new List<TaskStatusInfo>(taskStatusInfoList);
            }
            return clone;
        }

        #endregion
	    #region Properties

        /// <summary>
        /// Список инормаций заданий
        /// </summary>
        public List<TaskStatusInfo> TaskStatusInfoList
        {
            get { return taskStatusInfoList; }
            // Private setter: callers can change the list's items, but only this class can replace
            // the list itself.
            private set
            {
                taskStatusInfoList = value;
            }
        }

        /// <summary>
        /// Hidden in the debugger so the value shows once, through TaskStatusInfoList.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<TaskStatusInfo> taskStatusInfoList;
       
        /// <summary>
        /// Количество текущих заданий
        /// </summary>
        public int CurrentTasksCount = 0;

        /// <summary>
        /// Общее количество заданий
        /// </summary>
        public int TotalTasksCount = 0;
        /// <summary>
        /// Дата начала приостановки
        /// </summary>
        public DateTime PausedTime
        {
            get { return pausedTime; }
            // No check on the value; until it is set, the field holds default(DateTime).
            set   { pausedTime = value; }
        }

        /// <summary>
        /// Hidden in the debugger for the same reason, so only PausedTime shows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime pausedTime
            ;
        #endregion
	
        #region Save\Load

        /// <summary>
        /// Empty virtual hooks; persistence comes only from derived overrides.
        /// </summary>
        public virtual void Save()
        {
        }

        public virtual void Load()
        {
        }

        #endregion

        /// <summary>
        /// Dispose does not call this hook, so an override runs only when a derived class calls it.
        /// </summary>
        protected virtual void Disposing()
        {
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (taskStatusInfoList != null)
            {
                taskStatusInfoList.Clear();
                TaskStatusInfoList = null;
            }
        }

        #endregion
    }
}
