using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;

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
				return null;
			}
		}

		public int PersistedItemsCounter
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 0;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		public int SafePersistedItemsCounter
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 0;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		public event Action<int> AskForPendingItems
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			add
			{
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			remove
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SafeEnqueue(T task)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public T SafeDequeue()
		{
			return default(T);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void DoAskForPendingItems()
		{
		}

		/// <summary>
		/// Count of items that leaves out persisted items; SafeTotalCount gives the full count.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int SafeCountWithoutPersisted()
		{
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int SafeTotalCount()
		{
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int InternalCount()
		{
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SafeClear()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int SafeIncPersistedItemsCounter()
		{
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Lock()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UnLock()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Close()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
	public SafeQueue()
		{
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
