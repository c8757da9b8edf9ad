using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml;
using Engine.MultiThreading.Common;

namespace Engine.MultiThreading
{
    public class TaskProcessor : IDisposable
    {
        private SafeQueue<Task> queueInput;
        private SafeList<Task> executionList;
        private SafeQueue<Task> queueOutput;
        /// <summary>
        /// Public and writable at any time. It bounds how many tasks the execution list is meant to
        /// hold.
        /// </summary>
        public int ListExecLimit;
        public TaskShared.TaskExecutorMode Mode;
        private Thread executeLoopThread;
        protected string name;
        private object locker;
        /// <summary>
        /// This is the dispatcher's own loop event, passed in so the processor can signal the
        /// dispatcher's loop.
        /// </summary>
        private AutoResetEvent dispatcherExecuteLoopLocker;
        private AutoResetEvent executeLoopLocker;
        private AutoResetEvent executeLoopFinished;
        /// <summary>
        /// Protected so that subclasses can block on pause.
        /// </summary>
        protected ManualResetEvent pauseLocker;
        private ContextSettings settings;
        private string genericState;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TaskProcessor(String name, AutoResetEvent dispatcherExecuteLoopLocker, Abstract.IProcessorContext processorContext)
        {
            this.dispatcherExecuteLoopLocker = dispatcherExecuteLoopLocker;
            this.processorContext = processorContext;
            // The execution list is created here, so it is never null once the processor is
            // constructed.
            this.executionList = new SafeList<Task>();
            this.name = name;
            // No field initializer runs before this point, so the check always passes and the
            // input queue always exists after construction. The output queue is not created here.
            if (queueInput == null)
                queueInput = new SafeQueue<Task>();
            // The lock, the loop events, the settings and the open pause gate exist before Start,
            // so callers can configure the processor and add tasks first.
            this.locker = new object();
            this.executeLoopLocker = new AutoResetEvent(false);
            this.executeLoopFinished = new AutoResetEvent(false);
            this.pauseLocker = new ManualResetEvent(true);
            this.settings = new ContextSettings();
            this.genericState = TaskShared.GenericState.None;
        }

        #region Properties

        /// <summary>
        /// Only the constructor sets the context, so subclasses can read it but not replace it.
        /// </summary>
        protected Abstract.IProcessorContext processorContext { get; private set; }

        public SafeQueue<Task> QueueInput
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return queueInput; }
        }

        public SafeList<Task> ExecutionList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return executionList; }
        }

        public SafeQueue<Task> QueueOutput
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return queueOutput; }
        }

        public String Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return name; }
        }

        public AutoResetEvent ExecuteLoopFinished
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return executeLoopFinished; }
        }

        public ContextSettings Settings
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return settings; }
        }

        public ProcessorStateEntity State
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new ProcessorStateEntity(this); }
        }

        public String GenericState
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return genericState; }
        }

        #endregion Properties

        #region Workflow Operations

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Start()
        {
            lock (locker)
            {
                genericState = TaskShared.GenericState.Run;
                if (queueOutput == null)
                    queueOutput = new SafeQueue<Task>();
                pauseLocker.Set();
                executeLoopThread = new Thread(ExecuteLoop);
                executeLoopThread.IsBackground = true;
                executeLoopThread.Name = name;
                executeLoopThread.Start();
            }
        }

        /// <summary>
        /// Runs the tasks that SetXml restored into the queues.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void ContinueSavedSession()
        {
            Start();
            genericState = TaskShared.GenericState.ContinueSavedSession;
        }

        /// <summary>
        /// Closes the pause gate: the loop takes no new tasks and queued executions wait.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Pause()
        {
            genericState = TaskShared.GenericState.Pause;
            pauseLocker.Reset();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Resume()
        {
            genericState = TaskShared.GenericState.Resume;
            pauseLocker.Set();
        }

        /// <summary>
        /// Ends the loop, then hands every task still in the execution list to AsyncCancelTask.
        /// Executions that had not begun stay in the list, so GetXml saves them to run again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Stop()
        {
            Thread thread;
            lock (locker)
            {
                thread = executeLoopThread;
                executeLoopThread = null;
                genericState = TaskShared.GenericState.Abort;
            }
            pauseLocker.Set();
            executeLoopLocker.Set();
            if (thread != null && thread != Thread.CurrentThread)
                executeLoopFinished.WaitOne();
            executionList.Lock();
            try
            {
                foreach (Task task in executionList.List)
                    AsyncCancelTask(task);
            }
            finally
            {
                executionList.UnLock();
            }
        }

        /// <summary>
        /// Puts the task in the input queue, marked as acquired by this processor, and wakes the
        /// loop.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddTask(Task newTask)
        {
            newTask.AcquiredByTaskProcessor = name;
            newTask.PlaceInProcessor = TaskShared.PlaceInProcessor.InputQueue;
            ((TaskInfo)newTask.Data.Entity).State = TaskShared.TaskState.WaitingForSchedule.ToString();
            queueInput.SafeEnqueue(newTask);
            executeLoopLocker.Set();
        }

        #endregion Workflow Operations

        #region Executing

        /// <summary>
        /// QueueProcessors target implementation
        /// </summary>
        /// <param name="state"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ExecutingInThreadPool(object state)
        {
            Task task = (Task)state;
            pauseLocker.WaitOne();
            if (genericState == TaskShared.GenericState.Abort)
                return;
            // AsyncStart begins the work; whoever ends it calls AsyncEnd, which releases this
            // thread through the task's flag (Task.Dispose releases it too).
            try
            {
                task.LastException = null;
                task.AyncEndActionFlag = new AutoResetEvent(false);
                AsyncStart(task);
                task.AyncEndActionFlag.WaitOne();
            }
            catch (Exception ex)
            {
                task.LastException = ex;
            }
            ((TaskInfo)task.Data.Entity).State = (task.LastException == null ? TaskShared.TaskState.Executed : TaskShared.TaskState.Failed).ToString();
            ((TaskInfo)task.Data.Entity).Total = (long)(DateTime.Now - ((TaskInfo)task.Data.Entity).CreatedDateTime).TotalMilliseconds;
            // The task enters the output queue before it leaves the list, so the dispatcher always
            // finds it in one of them.
            task.PlaceInProcessor = TaskShared.PlaceInProcessor.OutputQueue;
            queueOutput.SafeEnqueue(task);
            executionList.Lock();
            executionList.List.Remove(task);
            executionList.UnLock();
            executeLoopLocker.Set();
            dispatcherExecuteLoopLocker.Set();
        }

        /// <summary>
        /// Derived processors begin the task's work here and call AsyncEnd when it ends. This base
        /// has no work to do, so it ends at once.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void AsyncStart(object state)
        {
            AsyncEnd(state);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void AsyncEnd(object state)
        {
            ((Task)state).AyncEndActionFlag.Set();
        }

		/// <summary>
		/// Derived processors override this to cancel one task in their own way.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void AsyncCancelTask(Task task)
		{
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExecuteLoop()
        {
            while (genericState != TaskShared.GenericState.Abort)
            {
                // Tasks move from the input queue to the execution list under the list's lock, so
                // the dispatcher always finds each one in either.
                List<Task> container = new List<Task>();
                executionList.Lock();
                try
                {
                    Task task;
                    while (executionList.List.Count + container.Count < ListExecLimit && (task = queueInput.SafeDequeue()) != null)
                        container.Add(task);
                    AddToExecutionList(container);
                }
                finally
                {
                    executionList.UnLock();
                }
                executeLoopLocker.WaitOne(TaskShared.LockWaitTime);
                pauseLocker.WaitOne();
            }
            FinishExecuteLoop();
        }

        /// <summary>
        /// In ThreadPool mode each task runs on the thread pool; in Custom mode the derived
        /// processor runs the execution list itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddToExecutionList(IEnumerable<Task> container)
        {
            foreach (Task task in container)
            {
                task.PlaceInProcessor = TaskShared.PlaceInProcessor.ExecutionList;
                ((TaskInfo)task.Data.Entity).State = TaskShared.TaskState.Executing.ToString();
                executionList.SafeAdd(task);
                if (Mode == TaskShared.TaskExecutorMode.ThreadPool)
                    ThreadPool.QueueUserWorkItem(ExecutingInThreadPool, task);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FinishExecuteLoop()
        {
            executeLoopFinished.Set();
        }

        #endregion Executing

        #region ISetializable

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal String GetXml()
        {
            // Each task is kept with its type, its place and its own XML as text.
            XmlDocument xmlDocument = new XmlDocument();
            XmlElement root = xmlDocument.CreateElement("TaskProcessor");
            root.SetAttribute("Name", name);
            root.SetAttribute("GenericState", genericState);
            root.SetAttribute("PersistedItemsCounter", queueInput.SafePersistedItemsCounter.ToString());
            xmlDocument.AppendChild(root);
            List<Task> tasks = new List<Task>();
            queueInput.Lock();
            tasks.AddRange(queueInput.Queue);
            queueInput.UnLock();
            executionList.Lock();
            tasks.AddRange(executionList.List);
            executionList.UnLock();
            if (queueOutput != null)
            {
                queueOutput.Lock();
                tasks.AddRange(queueOutput.Queue);
                queueOutput.UnLock();
            }
            foreach (Task task in tasks)
            {
                XmlElement element = xmlDocument.CreateElement("Task");
                element.SetAttribute("Type", task.GetType().AssemblyQualifiedName);
                element.SetAttribute("PlaceInProcessor", task.PlaceInProcessor.ToString());
                element.InnerText = task.GetXml();
                root.AppendChild(element);
            }
            return root.OuterXml;
        }

        /// <summary>
        /// Restores what GetXml wrote: finished tasks go back to the output queue, the others to
        /// the input queue, to run again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetXml(String xml)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(xml);
            genericState = xmlDocument.DocumentElement.GetAttribute("GenericState");
            queueInput.SafePersistedItemsCounter = int.Parse(xmlDocument.DocumentElement.GetAttribute("PersistedItemsCounter"));
            if (queueOutput == null)
                queueOutput = new SafeQueue<Task>();
            foreach (XmlElement element in xmlDocument.DocumentElement.SelectNodes("Task"))
            {
                Task task = (Task)Activator.CreateInstance(Type.GetType(element.GetAttribute("Type")), new object[] { null, null });
                task.SetXml(element.InnerText);
                task.Data.IsRestoredFromStorage = true;
                if (element.GetAttribute("PlaceInProcessor") == TaskShared.PlaceInProcessor.OutputQueue.ToString())
                {
                    task.PlaceInProcessor = TaskShared.PlaceInProcessor.OutputQueue;
                    queueOutput.SafeEnqueue(task);
                }
                else
                    AddTask(task);
            }
        } 

        #endregion ISetializable

        #region IDisposable

        /// <summary>
        /// To release unmanaged resources
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            Stop();
            queueInput.Dispose();
            executionList.Dispose();
            if (queueOutput != null)
                queueOutput.Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Close()
        {
            Dispose();
        }

        /// <summary>
        /// Derived processors call this for a task whose site was stopped; the abort ends the
        /// task's execution with that exception as its LastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ThrowAbortExceptionForStoppedSite(string host)
        {
            throw new TaskExceptions.AbortProcessing(TaskExceptions.AbortProcessingMessage + " " + host);
        }
        #endregion IDisposable
    }
}
