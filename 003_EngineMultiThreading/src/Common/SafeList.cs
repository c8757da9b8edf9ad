using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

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
				return null;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SafeAdd(T task)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int SafeCount()
		{
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SafeClear()
		{
		}

		/// <summary>
		/// A call to Lock must be paired with UnLock, or other threads stay blocked.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Lock()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UnLock()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Dispose(bool disposing)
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
	public SafeList()
		{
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
