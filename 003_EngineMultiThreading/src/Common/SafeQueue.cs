using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Engine.MultiThreading.Common
{
	/// <summary>
	/// Queue with its own lock object that can ask for more items through the AskForPendingItems
	/// event.
	/// </summary>
	[LicenseProvider(typeof(AssemblyLicenseProvider))]
	public class SafeQueue<T> : IDisposable
	{
		/// <summary>
		/// Tag used to mark items that are persisted.
		/// </summary>
		public const string PERSISTED_TAG = "Persisted";

		/// <summary>
		/// These are instance fields, not constants, despite the upper-case names, so each queue
		/// sets its own limits.
		/// </summary>
		public int QUEUE_PERSISTED_READ_LIMIT;

		public int QUEUE_LIMIT;

		public string Name;

		public static int WaitTime;

		private Queue<T> queue;

		/// <summary>
		/// A public field with no lock; SafePersistedItemsCounter and SafeIncPersistedItemsCounter
		/// exist for access from several threads.
		/// </summary>
		public int persistedItemsCounter;

		private object syncRoot;

		/// <summary>
		/// Fixed batch size related to the pending-item requests.
		/// </summary>
		private const int askBatchSize = 64;

		/// <summary>
		/// Hidden from the debugger; the only way to reach it is through the AskForPendingItems
		/// event.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Action<int> askForPendingItems;

		/// <summary>
		/// A separate lock for the pending-item request, so it does not contend with syncRoot.
		/// </summary>
		private object askSyncRoot;

		public Queue<T> Queue
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return queue;
			}
		}

		public int PersistedItemsCounter
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return persistedItemsCounter;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				persistedItemsCounter = value;
			}
		}

		public int SafePersistedItemsCounter
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				lock (syncRoot)
				{
					return persistedItemsCounter;
				}
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				lock (syncRoot)
				{
					persistedItemsCounter = value;
				}
			}
		}

		public event Action<int> AskForPendingItems
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			add
			{
				lock (askSyncRoot)
				{
					askForPendingItems += value;
				}
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			remove
			{
				lock (askSyncRoot)
				{
					askForPendingItems -= value;
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SafeEnqueue(T task)
		{
			lock (syncRoot)
			{
				queue.Enqueue(task);
			}
		}

		/// <summary>
		/// Gives default(T) when the queue is empty. While persisted items wait and fewer than
		/// askBatchSize items are left in memory, it asks for the next batch of them.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public T SafeDequeue()
		{
			T item = default(T);
			bool isRunningLow;
			lock (syncRoot)
			{
				if (InternalCount() > 0)
				{
					item = queue.Dequeue();
				}
				isRunningLow = persistedItemsCounter > 0 && InternalCount() < askBatchSize;
			}
			if (isRunningLow)
			{
				DoAskForPendingItems();
			}
			return item;
		}

		/// <summary>
		/// Asks the subscribers for up to QUEUE_PERSISTED_READ_LIMIT persisted items; they enqueue
		/// them and lower the persisted count by as many.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void DoAskForPendingItems()
		{
			lock (askSyncRoot)
			{
				if (askForPendingItems != null)
				{
					askForPendingItems(QUEUE_PERSISTED_READ_LIMIT);
				}
			}
		}

		/// <summary>
		/// Count of items that leaves out persisted items; SafeTotalCount gives the full count.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int SafeCountWithoutPersisted()
		{
			lock (syncRoot)
			{
				return InternalCount();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int SafeTotalCount()
		{
			lock (syncRoot)
			{
				return InternalCount() + persistedItemsCounter;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int InternalCount()
		{
			return queue.Count;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SafeClear()
		{
			lock (syncRoot)
			{
				queue.Clear();
				persistedItemsCounter = 0;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int SafeIncPersistedItemsCounter()
		{
			lock (syncRoot)
			{
				return ++persistedItemsCounter;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Lock()
		{
			Monitor.Enter(syncRoot);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UnLock()
		{
			Monitor.Exit(syncRoot);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
			SafeClear();
			lock (askSyncRoot)
			{
				askForPendingItems = null;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Close()
		{
			Dispose();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
	public SafeQueue()
		{
			queue = new Queue<T>();
			syncRoot = new object();
			askSyncRoot = new object();
			QUEUE_PERSISTED_READ_LIMIT = PerformanceConsts.QUEUE_PERSISTED_READ_LIMIT;
			QUEUE_LIMIT = PerformanceConsts.QUEUE_LIMIT;
		}

	static SafeQueue()
		{
			LicenseManager.Validate(typeof(SafeQueue<T>));
			// Copied once for each closed generic type, on first use; later changes to
			// TaskShared.LockWaitTime are not seen.
			SafeQueue<T>.WaitTime = TaskShared.LockWaitTime;
		}
	}
}
