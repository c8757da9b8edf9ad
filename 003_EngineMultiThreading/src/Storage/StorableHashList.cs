using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace Engine.MultiThreading.Storage
{
	/// <summary>
	/// Persistent list of hashes, stored through SQLite and used to spot items that were seen
	/// before.
	/// </summary>
	public class StorableHashList : global::System.IDisposable
	{
		private int itemCount;

		public int Count
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return default(int);
			}
		}

		/// <summary>
		/// Identifies which stored list this instance reads and writes. It is also the key passed
		/// to DeleteListAndDetails.
		/// </summary>
		public string UniqueID;

		private int listId;

		/// <summary>
		/// Guards the shared connection and counters between threads.
		/// </summary>
		private object lockObject;

		private global::System.DateTime lastCommitTime;

		/// <summary>
		/// Counts changes made since lastCommitTime, so the two together show how much work is
		/// still uncommitted.
		/// </summary>
		private int pendingChangesCount;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Init()
		{
		}

		/// <summary>
		/// id is an out parameter, so callers always receive a value, whatever the result.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool AddHash(string hash, out int id)
		{
			id = 0;
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool AddHashAndValue(string hash, string value, out int id)
		{
			id = 0;
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OpenConnection()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CreateTables()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CommitChanges()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UpdateHashValue(string hash, string newValue)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void DeleteHash(string hash)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void DeleteListAndDetails(string listUniqueUID)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool ContainsHash(string hash, out string value)
		{
			value = null;
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GetHashID(string hash)
		{
			return default(int);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetValueByHash(string hash)
		{
			return null;
		}

		/// <summary>
		/// Static and instance-free, so the same source string yields the same hash in every list.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string CalculateHash(string source)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Close()
		{
		}

		/// <summary>
		/// Dispose and Close are both public. Callers can use either one to end the list's use of
		/// storage.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public StorableHashList()
		{
		}
	}
}
