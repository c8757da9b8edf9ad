/*
 * Coordinates a set of named TaskProcessors through one background loop thread. Init must run
 * before AddProcessor, which builds each processor by reflection and hands it executeLoopLocker,
 * so the processor can wake the loop when a task reaches its output queue. Start or
 * ContinueSavedSession starts every processor and then the loop, which drains each output queue
 * into OnPassToNextProcessor and ends once no queue or execution list holds a task.
 * FinishExecuteLoop then marks the run Done, unless Stop has already marked it Abort. Status
 * snapshots are built on a pool thread one at a time, and GetXml and SetXml save and restore the
 * state and every processor's tasks.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Xml;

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
        /// <summary>
        /// Guards genericState and the running flag across Start, Stop, Pause, Resume and
        /// FinishExecuteLoop.
        /// </summary>
        private object locker_state;
        /// <summary>
        /// Guards totalTasksCount; currentTasksCount changes through Interlocked instead.
        /// </summary>
        private object locker_currentTasksCount;
        private Thread executeLoopThread;
        /// <summary>
        /// True from Executing until FinishExecuteLoop or StopExecuteLoop clears it; Stop returns
        /// early while it is false.
        /// </summary>
        private bool isExecuteLoopRunning;
        /// <summary>
        /// Reset while a status collection runs and set when it completes, so Dispose can wait for
        /// it.
        /// </summary>
        private ManualResetEvent waitGetStatusInfo;
        private DateTime startTime;
        private DateTime finishTime;
        /// <summary>
        /// Static, so it counts the tasks in flight across every dispatcher in the process, not
        /// just this one.
        /// </summary>
        private static int currentTasksCount;
        /// <summary>
        /// Counts every task started in the run and never goes down; StartNew resets it and SetXml
        /// restores it.
        /// </summary>
        private int totalTasksCount;
        private string genericState;
        /// <summary>
        /// Shared with every processor, which sets it when a task enters its output queue, waking
        /// ExecuteLoop before its timed wait ends.
        /// </summary>
        private AutoResetEvent executeLoopLocker;
        private ManualResetEvent executeLoopFinished;
        private Common.ContextSettings settings;
        private object locker_statusInfo;
        private Common.DispatcherStatusInfo dispatcherStatusInfo;
        /// <summary>
        /// Starts signalled; AsyncCollectStatusInfo takes it and CollectStatusInfoCompleted gives
        /// it back, so at most one collection runs.
        /// </summary>
        private AutoResetEvent collectStatusInfoLocker;
        /// <summary>
        /// Callback of the collection in progress; one field suffices because only one collection
        /// runs at a time.
        /// </summary>
        private AsyncCallback collectStatusInfoCallback;

        public Dictionary<string, TaskProcessor> TaskProcessors
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return taskProcessors; }
        }

        public String GenericState
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { lock (locker_state) { return genericState; } }
        }

        public DispatcherStateEntity State
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new DispatcherStateEntity(this); }
        }

        public AutoResetEvent ExecuteLoopLocker
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return executeLoopLocker; }
        }

        public ManualResetEvent ExecuteLoopFinished
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return executeLoopFinished; }
        }

        public Common.ContextSettings Settings
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return settings; }
        }

        public Common.DispatcherStatusInfo DispatcherStatusInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { lock (locker_statusInfo) { return dispatcherStatusInfo; } }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { lock (locker_statusInfo) { dispatcherStatusInfo = value; } }
        }

        internal Abstract.IProcessorContext ProcessorContext { get; private set; }

        public event EventHandler OnBeforeStart;
        public event EventHandler OnAfterFinish;
        public event EventHandler OnAfterAbort;
        public event TaskDispatcher.PassToNextProcessorHandler OnPassToNextProcessor;
        public event TaskDispatcher.GetStatusInfoHandler OnGetStatusInfo;

        public delegate void PassToNextProcessorHandler(Task task);
        public delegate void GetStatusInfoHandler(Common.DispatcherStatusInfo statusInfo);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TaskDispatcher(Abstract.IProcessorContext processorContext)
        {
            this.ProcessorContext = processorContext;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TaskProcessor AddProcessor(string processorName, Type processorType) 
        {
            // processorType derives from TaskProcessor and keeps its constructor's parameters. An
            // exception of that constructor reaches the caller as it was thrown.
            TaskProcessor taskProcessor;
            try
            {
                taskProcessor = (TaskProcessor)Activator.CreateInstance(processorType, processorName, executeLoopLocker, ProcessorContext);
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                // Never reached, as Throw does not return; it satisfies the language's
                // definite-assignment rule for taskProcessor.
                throw;
            }
            // A duplicate name makes Dictionary.Add throw, and the processor just built is not
            // kept.
            taskProcessors.Add(processorName, taskProcessor);
            return taskProcessor; 
        }

        /// <summary>
        /// Lets the thread pool start at least the estimated number of worker threads without
        /// delay, up to EngineGlobal.MAX_THREADS.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ConfigureThreadPool(int estimatedWorkerThreads)
        {
            int workerThreads, completionPortThreads;
            // Example: with 12 estimated and MAX_THREADS above 12, threads is 12; the maximum is
            // raised only when it is below 12, and before the minimum, because the pool refuses a
            // minimum above its maximum.
            int threads = Math.Min(estimatedWorkerThreads, EngineGlobal.MAX_THREADS);
            ThreadPool.GetMaxThreads(out workerThreads, out completionPortThreads);
            if (workerThreads < threads)
                ThreadPool.SetMaxThreads(threads, completionPortThreads);
            ThreadPool.GetMinThreads(out workerThreads, out completionPortThreads);
            // The minimum is set even when this lowers it; the completion-port counts are kept as
            // they were.
            ThreadPool.SetMinThreads(threads, completionPortThreads);
        }

        #region Контроль Задач "Сквозной Задачи"
        public static int CurrentTasksCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return currentTasksCount; }
        }
        internal int TotalTasksCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { lock (locker_currentTasksCount) { return totalTasksCount; } }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int IncCurrentTasksCount()
        {
            lock (locker_currentTasksCount)
            {
                totalTasksCount++;
                // Both counts rise together under the lock, so TotalTasksCount never lags behind a
                // started task; the return value is the new in-flight count.
                return Interlocked.Increment(ref currentTasksCount);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int DecCurrentTasksCount()
        {
            // Only the in-flight count drops; the total keeps counting finished tasks.
            return Interlocked.Decrement(ref currentTasksCount);
        }
        #endregion Контроль Задач "Сквозной Задачи"

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Init() 
        {
            // Called once after the constructor, before processors are added.
            taskProcessors = new Dictionary<string, TaskProcessor>();
            locker_state = new object();
            locker_currentTasksCount = new object();
            locker_statusInfo = new object();
            executeLoopLocker = new AutoResetEvent(false);
            executeLoopFinished = new ManualResetEvent(false);
            // Both events start signalled: no collection is running, so the first
            // AsyncCollectStatusInfo may begin at once.
            waitGetStatusInfo = new ManualResetEvent(true);
            collectStatusInfoLocker = new AutoResetEvent(true);
            settings = new Common.ContextSettings();
            dispatcherStatusInfo = new Common.DispatcherStatusInfo();
            dispatcherStatusInfo.Init();
            genericState = Common.TaskShared.GenericState.None;
            totalTasksCount = 0;
        }

        /// <summary>
        /// Collects the status on a pool thread, then stores it in DispatcherStatusInfo, raises
        /// OnGetStatusInfo and calls asyncCallback with state. A call made while a collection is
        /// still running is skipped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AsyncCollectStatusInfo(Object state, AsyncCallback asyncCallback)
        {
            // WaitOne(0) does not block: while a collection is still running it fails, and this
            // call returns without ever calling asyncCallback.
            if (!collectStatusInfoLocker.WaitOne(0))
                return;
            waitGetStatusInfo.Reset();
            collectStatusInfoCallback = asyncCallback;
            Func<Common.DispatcherStatusInfo> collect = CollectDispatcherStatusInfo;
            // BeginInvoke runs CollectDispatcherStatusInfo on a pool thread and calls
            // CollectStatusInfoCompleted with state when it ends.
            collect.BeginInvoke(CollectStatusInfoCompleted, state);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Start()
        {
            lock (locker_state)
            {
                StartNew();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartNew()
        {
            lock (locker_currentTasksCount)
            {
                // A fresh run restarts the total, whereas ContinueSavedSession keeps the total
                // that SetXml restored.
                totalTasksCount = 0;
            }
            Executing(Common.TaskShared.GenericState.Run);
        }

        /// <summary>
        /// Runs on with the counts and tasks that SetXml restored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ContinueSavedSession()
        {
            lock (locker_state)
            {
                Executing(Common.TaskShared.GenericState.ContinueSavedSession);
            }
        }

        /// <summary>
        /// Raises OnBeforeStart, starts every processor (or continues its saved session) and then
        /// the execute loop thread; e is the generic state of the run.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Executing(string e)
        {
            // Runs under locker_state, taken by Start or ContinueSavedSession, so Stop cannot see
            // a half-started run.
            genericState = e;
            startTime = DateTime.Now;
            EngineGlobal.IsAborted = false;
            // Reset before the loop thread exists, so a waiter on ExecuteLoopFinished waits for
            // this run's loop and not for the previous run's signal.
            executeLoopFinished.Reset();
            isExecuteLoopRunning = true;
            if (OnBeforeStart != null)
                OnBeforeStart(this, EventArgs.Empty);
            foreach (TaskProcessor taskProcessor in taskProcessors.Values)
            {
                if (e == Common.TaskShared.GenericState.ContinueSavedSession)
                    taskProcessor.ContinueSavedSession();
                else
                    taskProcessor.Start();
            }
            // The loop starts after every processor, and as a background thread it does not keep
            // the process alive.
            executeLoopThread = new Thread(ExecuteLoop);
            executeLoopThread.IsBackground = true;
            executeLoopThread.Name = "TaskDispatcher";
            executeLoopThread.Start();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Pause()
        {
            lock (locker_state)
            {
                genericState = Common.TaskShared.GenericState.Pause;
                foreach (TaskProcessor taskProcessor in taskProcessors.Values)
                    taskProcessor.Pause();
            }
            // Set outside locker_state through the property, which takes locker_statusInfo. The
            // dispatcher loop keeps running, so tasks that finish are still passed on while
            // paused.
            DispatcherStatusInfo.PausedTime = DateTime.Now;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Resume()
        {
            lock (locker_state)
            {
                genericState = Common.TaskShared.GenericState.Resume;
                foreach (TaskProcessor taskProcessor in taskProcessors.Values)
                    taskProcessor.Resume();
            }
        }

        /// <summary>
        /// Aborts a running dispatcher: stops the processors and the loop, then raises
        /// OnAfterAbort. A dispatcher that is not running is left as it is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Stop()
        {
            lock (locker_state)
            {
                // A dispatcher that has already finished or never started has nothing to abort.
                if (!isExecuteLoopRunning)
                    return;
                // Abort is set before the processors stop, so FinishExecuteLoop sees it and skips
                // Done, its own processor stop and OnAfterFinish.
                genericState = Common.TaskShared.GenericState.Abort;
            }
            // The flag is process-wide; Executing clears it for the next run.
            EngineGlobal.IsAborted = true;
            foreach (TaskProcessor taskProcessor in taskProcessors.Values)
                taskProcessor.Stop();
            StopExecuteLoop();
            if (OnAfterAbort != null)
                OnAfterAbort(this, EventArgs.Empty);
        }

        /// <summary>
        /// Woken by the processors whenever a task reaches an output queue, the loop passes on
        /// every finished task, and ends once no processor holds a task in any queue or list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExecuteLoop()
        {
            try
            {
                while (isExecuteLoopRunning)
                {
                    foreach (TaskProcessor taskProcessor in taskProcessors.Values)
                    {
                        Task task;
                        // Finished tasks are passed on before the count, so a task routed into
                        // another processor's input queue is counted in this same pass.
                        while ((task = taskProcessor.QueueOutput.SafeDequeue()) != null)
                            PassToNextProcessor(task);
                    }
                    // Input queue first, then list, then output: the order the tasks move in.
                    int tasksCount = 0;
                    foreach (TaskProcessor taskProcessor in taskProcessors.Values)
                        tasksCount += taskProcessor.QueueInput.SafeTotalCount() + taskProcessor.ExecutionList.SafeCount() + taskProcessor.QueueOutput.SafeTotalCount();
                    // Example: one processor holding 2 queued tasks gives 2, and the loop waits; 0
                    // everywhere ends the run, so a run started with no tasks ends on its first
                    // pass.
                    if (tasksCount == 0)
                        break;
                    // The timeout makes the loop check again even when no processor wakes it.
                    executeLoopLocker.WaitOne(Common.TaskShared.LockWaitTime);
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed so that FinishExecuteLoop still runs and sets
                // ExecuteLoopFinished, which Stop and Dispose may be waiting on.
                Common.MTLog.Exception(ex);
            }
            FinishExecuteLoop();
        }

        /// <summary>
        /// The subscriber of OnPassToNextProcessor routes the task: it adds it to the next
        /// processor (task.AcquiredByTaskProcessor names the one it left), or ends it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PassToNextProcessor(Task task)
        {
            // Cleared first; a task that the subscriber adds to no processor is left in no queue,
            // so it no longer counts toward ending the loop.
            task.PlaceInProcessor = Common.TaskShared.PlaceInProcessor.None;
            if (OnPassToNextProcessor != null)
                OnPassToNextProcessor(task);
        }

        /// <summary>
        /// Waits for the loop to end, unless the loop itself asks to stop (from an event).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StopExecuteLoop()
        {
            isExecuteLoopRunning = false;
            // Wakes the loop out of its timed wait so it sees the cleared flag at once.
            executeLoopLocker.Set();
            // On the loop thread this wait would never return, because ExecuteLoopFinished is set
            // only after ExecuteLoop exits.
            if (Thread.CurrentThread != executeLoopThread)
                executeLoopFinished.WaitOne();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CollectStatusInfoCompleted(IAsyncResult asyncResult)
        {
            try
            {
                // The delegate is taken from the remoting AsyncResult that BeginInvoke returned,
                // so EndInvoke can be called; EndInvoke rethrows any exception the collection
                // raised, and the catch logs it.
                Func<Common.DispatcherStatusInfo> collect = (Func<Common.DispatcherStatusInfo>)((System.Runtime.Remoting.Messaging.AsyncResult)asyncResult).AsyncDelegate;
                Common.DispatcherStatusInfo statusInfo = collect.EndInvoke(asyncResult);
                DispatcherStatusInfo = statusInfo;
                if (OnGetStatusInfo != null)
                    OnGetStatusInfo(statusInfo);
                if (collectStatusInfoCallback != null)
                    collectStatusInfoCallback(asyncResult);
            }
            catch (Exception ex)
            {
                Common.MTLog.Exception(ex);
            }
            finally
            {
                // Both events are released even after a failure, so a later collection can start
                // and Dispose does not wait forever.
                waitGetStatusInfo.Set();
                collectStatusInfoLocker.Set();
            }
        }

        /// <summary>
        /// A copy of the current status info (of the caller's derived type, if it set one), with
        /// the status of every executing task and the task counts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Common.DispatcherStatusInfo CollectDispatcherStatusInfo()
        {
            // Cloned so the stored object is not changed while readers use it; the clone's task
            // list is then refilled from scratch.
            Common.DispatcherStatusInfo statusInfo = (Common.DispatcherStatusInfo)DispatcherStatusInfo.Clone();
            statusInfo.TaskStatusInfoList.Clear();
            CollectStatusInfo(statusInfo.TaskStatusInfoList);
            statusInfo.CurrentTasksCount = CurrentTasksCount;
            statusInfo.TotalTasksCount = TotalTasksCount;
            return statusInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CollectStatusInfo(List<Common.TaskStatusInfo> taskStatusInfoList)
        {
            foreach (TaskProcessor taskProcessor in taskProcessors.Values)
            {
                // The list lock is held while reading, because ExecutingInThreadPool removes
                // finished tasks under the same lock.
                taskProcessor.ExecutionList.Lock();
                try
                {
                    foreach (Task task in taskProcessor.ExecutionList.List)
                        taskStatusInfoList.Add(task.PrepareStatusInfo());
                }
                finally
                {
                    taskProcessor.ExecutionList.UnLock();
                }
            }
        }

        /// <summary>
        /// Ends the run: a run that was not aborted is Done, its processors are stopped and
        /// OnAfterFinish is raised; ExecuteLoopFinished is set last.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FinishExecuteLoop()
        {
            bool isAborted;
            lock (locker_state)
            {
                // Cleared under the lock, so a Stop after this point returns early.
                isExecuteLoopRunning = false;
                isAborted = genericState == Common.TaskShared.GenericState.Abort;
                if (!isAborted)
                    genericState = Common.TaskShared.GenericState.Done;
            }
            finishTime = DateTime.Now;
            if (!isAborted)
            {
                // The processors are stopped outside locker_state.
                foreach (TaskProcessor taskProcessor in taskProcessors.Values)
                    taskProcessor.Stop();
                if (OnAfterFinish != null)
                    OnAfterFinish(this, EventArgs.Empty);
            }
            // Set last, so a thread waiting on ExecuteLoopFinished resumes only after
            // OnAfterFinish has run.
            executeLoopFinished.Set();
        }

        #region ISerializable

        [MethodImpl(MethodImplOptions.NoInlining)]
        public String GetXml()
        {
            XmlDocument xmlDocument = new XmlDocument();
            XmlElement root = xmlDocument.CreateElement("TaskDispatcher");
            root.SetAttribute("GenericState", GenericState);
            // Only the total is saved; the in-flight count is not.
            root.SetAttribute("TotalTasksCount", TotalTasksCount.ToString());
            xmlDocument.AppendChild(root);
            foreach (TaskProcessor taskProcessor in taskProcessors.Values)
            {
                XmlDocumentFragment fragment = xmlDocument.CreateDocumentFragment();
                // Assigning InnerXml parses each processor's XML into child elements rather than
                // escaped text.
                fragment.InnerXml = taskProcessor.GetXml();
                root.AppendChild(fragment);
            }
            return xmlDocument.OuterXml;
        }

        /// <summary>
        /// Loads what GetXml saved into this dispatcher, whose processors were added under the
        /// same names beforehand.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetXml(String xml)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(xml);
            lock (locker_state)
            {
                // The restored state is only stored here; ContinueSavedSession is what starts the
                // run.
                genericState = xmlDocument.DocumentElement.GetAttribute("GenericState");
            }
            lock (locker_currentTasksCount)
            {
                // A missing or non-numeric attribute makes int.Parse throw.
                totalTasksCount = int.Parse(xmlDocument.DocumentElement.GetAttribute("TotalTasksCount"));
            }
            foreach (XmlElement element in xmlDocument.DocumentElement.SelectNodes("TaskProcessor"))
                taskProcessors[element.GetAttribute("Name")].SetXml(element.OuterXml);
        }

        #endregion ISerializable

        #region IDisposable

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // Stop comes first so that no loop thread touches the processors while they are
            // disposed; on a dispatcher that is not running it does nothing.
            Stop();
            // A status collection still running finishes before the processors go.
            waitGetStatusInfo.WaitOne();
            foreach (TaskProcessor taskProcessor in taskProcessors.Values)
                taskProcessor.Dispose();
            taskProcessors.Clear();
            DispatcherStatusInfo.Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Close()
        {
            Dispose();
        }
        #endregion IDisposable
    }
}
