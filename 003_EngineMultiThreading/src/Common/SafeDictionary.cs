using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Engine.MultiThreading.Common
{
	/// <summary>
	/// Dictionary keyed by string, with its own lock object so several threads can share it.
	/// </summary>
	[LicenseProvider(typeof(AssemblyLicenseProvider))]
	public class SafeDictionary<T>
	{
		/// <summary>
		/// This is static, so there is one value for each closed generic type, such as
		/// SafeDictionary&lt;int&gt;, and not one for each instance.
		/// </summary>
		public static int WaitTime;

		private Dictionary<string, T> dictionary;

		private object syncRoot;

		public Dictionary<string, T> Dictionary
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return dictionary;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SafeAdd(string key, T value)
		{
			lock (syncRoot)
			{
				dictionary.Add(key, value);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int SafeCount()
		{
			lock (syncRoot)
			{
				return dictionary.Count;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SafeClear()
		{
			lock (syncRoot)
			{
				dictionary.Clear();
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
	public SafeDictionary()
		{
			dictionary = new Dictionary<string, T>();
			syncRoot = new object();
		}

	static SafeDictionary()
		{
			LicenseManager.Validate(typeof(SafeDictionary<T>));
			// Copies TaskShared.LockWaitTime once, when this generic type is first used; later
			// changes to that value are not picked up.
			SafeDictionary<T>.WaitTime = TaskShared.LockWaitTime;
		}
	}
}
