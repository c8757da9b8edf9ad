/*
 * Keeps a persistent set of hashes, each with an optional value, in EntityStorage under one list
 * row. Init must run after UniqueID is set and before other calls, because it sets listId and
 * itemCount. Writes run inside the storage transaction and are committed in batches by count or
 * age; Close and Dispose commit what is left. One lock serialises every instance call.
 */
using System;
using System.Runtime.CompilerServices;

namespace Engine.MultiThreading.Storage
{
	public class StorableHashList : global::System.IDisposable
	{
		/// <summary>
		/// Loaded from storage in Init, adjusted on each add and delete, and written back on
		/// commit.
		/// </summary>
		private int itemCount;

		public int Count
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return itemCount;
			}
		}

		public string UniqueID;

		/// <summary>
		/// Row id of this list from AddStorableList; every detail call is scoped by it.
		/// </summary>
		private int listId;

		private object lockObject;

		/// <summary>
		/// Time of the last commit, used for the ten-second age check.
		/// </summary>
		private global::System.DateTime lastCommitTime;

		/// <summary>
		/// Changes since the last commit.
		/// </summary>
		private int pendingChangesCount;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Init()
		{
			lock (lockObject)
			{
				OpenConnection();
				CreateTables();
				// Starts from the rows already stored under this list, so a reopened list keeps
				// its count.
				itemCount = EntityStorage.CountRowInStorableList(listId);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool AddHash(string hash, out int id)
		{
			return AddHashAndValue(hash, null, out id);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool AddHashAndValue(string hash, string value, out int id)
		{
			lock (lockObject)
			{
				// Changes run inside the storage's transaction, committed in batches.
				EntityStorage.StorageProvider.StartTransaction();
				// When storage reports false, the count and batch stay unchanged and no commit is
				// checked.
				if (!EntityStorage.AddStorableListDetail(listId, hash, value, out id))
				{
					return false;
				}
				itemCount++;
				pendingChangesCount++;
				CommitChangesIfDue();
				return true;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OpenConnection()
		{
			EntityStorage.Open();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CreateTables()
		{
			// Every list lives in the storage's shared list tables, under its own list row.
			listId = EntityStorage.AddStorableList(UniqueID);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CommitChanges()
		{
			if (pendingChangesCount > 0)
			{
				// The count is written inside the same transaction, so it is committed together
				// with the changes it counts.
				EntityStorage.UpdateStorableListDetailCount(listId, itemCount);
				EntityStorage.StorageProvider.CommitTransaction();
				pendingChangesCount = 0;
			}
			// Reset even when nothing was pending, so Close also restarts the age window.
			lastCommitTime = global::System.DateTime.Now;
		}

		/// <summary>
		/// A batch is committed once it holds MAX_EXECUTED_SQL_IN_ONE_TRANSACTION changes or is ten
		/// seconds old.
		/// </summary>
		private void CommitChangesIfDue()
		{
			// Checked only when a change is made: one change 11 seconds after the last commit
			// commits at once, while an idle batch waits for the next change or Close.
			if (pendingChangesCount >= global::Engine.MultiThreading.PerformanceConsts.MAX_EXECUTED_SQL_IN_ONE_TRANSACTION || global::System.DateTime.Now - lastCommitTime > global::System.TimeSpan.FromSeconds(10))
			{
				CommitChanges();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UpdateHashValue(string hash, string newValue)
		{
			lock (lockObject)
			{
				EntityStorage.StorageProvider.StartTransaction();
				EntityStorage.UpdateStorableListDetail(listId, hash, newValue);
				pendingChangesCount++;
				CommitChangesIfDue();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void DeleteHash(string hash)
		{
			lock (lockObject)
			{
				// An unknown hash (id 0) returns before any transaction, so itemCount drops only
				// for stored hashes.
				if (EntityStorage.GetHashID(listId, hash) == 0)
				{
					return;
				}
				EntityStorage.StorageProvider.StartTransaction();
				EntityStorage.DeleteStorableListDetail(listId, hash);
				itemCount--;
				pendingChangesCount++;
				CommitChangesIfDue();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void DeleteListAndDetails(string listUniqueUID)
		{
			// Static, works by unique id without Init.
			EntityStorage.DeleteStorableListAndDetails(listUniqueUID);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool ContainsHash(string hash, out string value)
		{
			lock (lockObject)
			{
				// Reads take the same lock, so they never interleave with a batched write.
				return EntityStorage.ContainsHash(listId, hash, out value);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GetHashID(string hash)
		{
			lock (lockObject)
			{
				return EntityStorage.GetHashID(listId, hash);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetValueByHash(string hash)
		{
			lock (lockObject)
			{
				return EntityStorage.GetValueByHash(listId, hash);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string CalculateHash(string source)
		{
			// MD5 of the text, as 32 lower-case hex digits.
			return Engine.MultiThreading.Common.EngineUtils.CalcMD5OfUnicodeString(source);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Close()
		{
			lock (lockObject)
			{
				// Commits any pending batch and restarts the age window.
				CommitChanges();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
			Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public StorableHashList()
		{
			lockObject = new object();
			// The first age window counts from construction.
			lastCommitTime = global::System.DateTime.Now;
		}
	}
}
