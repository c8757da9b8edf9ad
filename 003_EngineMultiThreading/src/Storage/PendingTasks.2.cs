using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
				lock (syncRoot)
				{
					return items.Concat(newItems).ToList();
				}
			}
		}

		/// <summary>
		/// The oldest items. The session files hold newer ones, and newItems the newest, so the
		/// order is items, then the files by number, then newItems.
		/// </summary>
		private Queue<T> items;

		private List<T> newItems;

		private object syncRoot;

		private bool isDisposed;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PendingTasks(string pathToFile, string sessionGuid) : base(pathToFile, sessionGuid)
		{
			items = new Queue<T>();
			newItems = new List<T>();
			syncRoot = new object();
		}

		/// <summary>
		/// taskCreator is given each item as it is taken from the queue. neededItems caps how many
		/// are requested.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void GetItems(int neededItems, global::System.Func<T, bool> taskCreator)
		{
			// An item counts towards neededItems only when taskCreator accepts it.
			int createdItems = 0;
			while (createdItems < neededItems)
			{
				T item;
				lock (syncRoot)
				{
					if (items.Count == 0 && !LoadNextFile())
					{
						if (newItems.Count == 0)
						{
							break;
						}
						newItems.ForEach(EnqueueItem);
						newItems.Clear();
					}
					item = DequeueItem();
				}
				if (taskCreator(item))
				{
					createdItems++;
				}
			}
			if (createdItems > 0)
			{
				isBlockedForNextPortions = true;
				isReadyForNextPortionOfTasks.Reset();
			}
		}

		/// <summary>
		/// Queues in memory up to maxItemsCount; past that, and while older items wait in files,
		/// items gather in newItems and are saved to a new file every permittedLimitItemsCount.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Add(T taskData)
		{
			lock (syncRoot)
			{
				if (newItems.Count == 0 && items.Count < maxItemsCount && GetFirstSessionFile() == null)
				{
					EnqueueItem(taskData);
					return;
				}
				newItems.Add(taskData);
				if (newItems.Count >= permittedLimitItemsCount)
				{
					SaveItemsToFile();
				}
			}
		}

		/// <summary>
		/// Releases the queue. isDisposed records that this has already happened.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
			lock (syncRoot)
			{
				items.Clear();
				newItems.Clear();
				isDisposed = true;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void EnqueueItem(T taskData)
		{
			items.Enqueue(taskData);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private T DequeueItem()
		{
			return items.Dequeue();
		}

		/// <summary>
		/// Moves the items of the first session file into the memory queue and deletes the file;
		/// false when there is no file.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool LoadNextFile()
		{
			string file = GetFirstSessionFile();
			if (file == null)
			{
				return false;
			}
			JsonConvert.DeserializeObject<List<T>>(File.ReadAllText(file)).ForEach(EnqueueItem);
			File.Delete(file);
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveItemsToFile()
		{
			Directory.CreateDirectory(pathToFile);
			File.WriteAllText(GetNewSessionFile(), JsonConvert.SerializeObject(newItems));
			newItems.Clear();
		}
	}
}
