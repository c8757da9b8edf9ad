using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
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
        }

        #region Properties

        /// <summary>
        /// Only the constructor sets the context, so subclasses can read it but not replace it.
        /// </summary>
        protected Abstract.IProcessorContext processorContext { get; private set; }

        public SafeQueue<Task> QueueInput
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return null; }
        }

        public SafeList<Task> ExecutionList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return null; }
        }

        public SafeQueue<Task> QueueOutput
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return null; }
        }

        public String Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return null; }
        }

        public AutoResetEvent ExecuteLoopFinished
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return null; }
        }

        public ContextSettings Settings
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return null; }
        }

        public ProcessorStateEntity State
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return null; }
        }

        public String GenericState
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return null; }
        }

        #endregion Properties

        #region Workflow Operations

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Start()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void ContinueSavedSession()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Pause()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Resume()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Stop()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddTask(Task newTask)
        {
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
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void AsyncStart(object state)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void AsyncEnd(object state)
        {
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
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddToExecutionList(IEnumerable<Task> container)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FinishExecuteLoop()
        {
        }

        #endregion Executing

        #region ISetializable

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal String GetXml()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetXml(String xml)
        {
        } 

        #endregion ISetializable

        #region IDisposable

        /// <summary>
        /// To release unmanaged resources
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Close()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ThrowAbortExceptionForStoppedSite(string host)
        {
        }
        #endregion IDisposable
    }
}
