using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Engine.MultiThreading.Common
{
	/// <summary>
	/// List with its own lock object; it implements IDisposable, so owners should call Dispose or
	/// Close.
	/// </summary>
	[LicenseProvider(typeof(AssemblyLicenseProvider))]
	public class SafeList<T> : IDisposable
	{
		/// <summary>
		/// This is static, so there is one value for each closed generic type, and it is shared by
		/// all of that type's instances.
		/// </summary>
		public static int WaitTime;

		private List<T> list;

		/// <summary>
		/// The lock object used by the Safe methods and by Lock and UnLock.
		/// </summary>
		private object syncRoot;

		public List<T> List
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return list;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SafeAdd(T task)
		{
			lock (syncRoot)
			{
				list.Add(task);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int SafeCount()
		{
			lock (syncRoot)
			{
				return list.Count;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SafeClear()
		{
			lock (syncRoot)
			{
				list.Clear();
			}
		}

		/// <summary>
		/// A call to Lock must be paired with UnLock, or other threads stay blocked.
		/// </summary>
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
		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				SafeClear();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Close()
		{
			Dispose();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
	public SafeList()
		{
			list = new List<T>();
			syncRoot = new object();
		}

	static SafeList()
		{
			LicenseManager.Validate(typeof(SafeList<T>));
			// Copies TaskShared.LockWaitTime once, on first use of this generic type; later
			// changes are not seen.
			SafeList<T>.WaitTime = TaskShared.LockWaitTime;
		}
	}
}
