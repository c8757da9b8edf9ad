using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Engine.MultiThreading.Storage
{
	/// <summary>
	/// Typed queue over the session files. Access to the in-memory queue is guarded by syncRoot.
	/// </summary>
	public class PendingTasks<T> : global::Engine.MultiThreading.Storage.PendingTasks, global::System.IDisposable
	{
		public IEnumerable<T> Items
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return null;
			}
		}

		private Queue<T> items;

		private object syncRoot;

		private bool isDisposed;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PendingTasks(string pathToFile, string sessionGuid) : base(pathToFile, sessionGuid)
		{
		}

		/// <summary>
		/// taskCreator is given each item as it is taken from the queue. neededItems caps how many
		/// are requested.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void GetItems(int neededItems, global::System.Func<T, bool> taskCreator)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Add(T taskData)
		{
		}

		/// <summary>
		/// Releases the queue. isDisposed records that this has already happened.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void EnqueueItem(T taskData)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private T DequeueItem()
		{
			return default(T);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool LoadNextFile()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveItemsToFile()
		{
		}
	}
}
