using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Engine.MultiThreading
{
    /// <summary>
    /// Главный класс МультиПоточности: "Диспетчер Задач"
    /// </summary>
    sealed partial class TaskDispatcher : IDisposable, Common.TaskShared.ISerializable
    {
        ////
        //// Внутренние свойства
        ////
        private Dictionary<string, TaskProcessor> taskProcessors;
        private object locker_state;
        private object locker_currentTasksCount;
        private Thread executeLoopThread;
        private bool isExecuteLoopRunning;
        private ManualResetEvent waitGetStatusInfo;
        private DateTime startTime;
        private DateTime finishTime;
        /// <summary>
        /// Static, so a single count is shared by every dispatcher instance in the process.
        /// Per-instance totals belong in totalTasksCount.
        /// </summary>
        private static int currentTasksCount;
        private int totalTasksCount;
        private string genericState;
        private AutoResetEvent executeLoopLocker;
        private ManualResetEvent executeLoopFinished;
        private Common.ContextSettings settings;
        private object locker_statusInfo;
        private Common.DispatcherStatusInfo dispatcherStatusInfo;
        private AutoResetEvent collectStatusInfoLocker;
        private AsyncCallback collectStatusInfoCallback;

        public Dictionary<string, TaskProcessor> TaskProcessors
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return null; }
        }

        public String GenericState
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return null; }
        }

        public DispatcherStateEntity State
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return null; }
        }

        public AutoResetEvent ExecuteLoopLocker
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return null; }
        }

        public ManualResetEvent ExecuteLoopFinished
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return null; }
        }

        public Common.ContextSettings Settings
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return null; }
        }

        public Common.DispatcherStatusInfo DispatcherStatusInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return null; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { }
        }

        /// <summary>
        /// Only this class can set the context, and the constructor is the only place shown that
        /// assigns it.
        /// </summary>
        internal Abstract.IProcessorContext ProcessorContext { get; private set; }

        public event EventHandler OnBeforeStart;
        public event EventHandler OnAfterFinish;
        public event EventHandler OnAfterAbort;
        /// <summary>
        /// Raised with a task that is leaving one processor for the next stage.
        /// </summary>
        public event TaskDispatcher.PassToNextProcessorHandler OnPassToNextProcessor;
        public event TaskDispatcher.GetStatusInfoHandler OnGetStatusInfo;

        public delegate void PassToNextProcessorHandler(Task task);
        public delegate void GetStatusInfoHandler(Common.DispatcherStatusInfo statusInfo);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TaskDispatcher(Abstract.IProcessorContext processorContext)
        {
            // The constructor stores only the context. Processors, events and the other fields
            // keep their default values until later calls set them.
            this.ProcessorContext = processorContext;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TaskProcessor AddProcessor(string processorName, Type processorType) 
        {
            return null; 
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ConfigureThreadPool(int estimatedWorkerThreads)
        {
        }

        #region Контроль Задач "Сквозной Задачи"
        /// <summary>
        /// Static like its backing field, so the value covers tasks from all dispatchers, not just
        /// this one.
        /// </summary>
        public static int CurrentTasksCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return 0; }
        }
        internal int TotalTasksCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return 0; }
        }
        /// <summary>
        /// The increment and the decrement go through these members so that changes to the shared
        /// count stay in one place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int IncCurrentTasksCount()
        {
            return 0;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int DecCurrentTasksCount()
        {
            return 0;
        }
        #endregion Контроль Задач "Сквозной Задачи"

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Init() 
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AsyncCollectStatusInfo(Object state, AsyncCallback asyncCallback)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Start()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartNew()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ContinueSavedSession()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Executing(string e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Pause()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Resume()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Stop()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExecuteLoop()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PassToNextProcessor(Task task)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StopExecuteLoop()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CollectStatusInfoCompleted(IAsyncResult asyncResult)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Common.DispatcherStatusInfo CollectDispatcherStatusInfo()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CollectStatusInfo(List<Common.TaskStatusInfo> taskStatusInfoList)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FinishExecuteLoop()
        {
        }

        #region ISerializable

        [MethodImpl(MethodImplOptions.NoInlining)]
        public String GetXml()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetXml(String xml)
        {
        }

        #endregion ISerializable

        #region IDisposable

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Close()
        {
        }
        #endregion IDisposable
    }
}
