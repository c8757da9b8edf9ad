using System.Threading;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace Engine.MultiThreading.Storage
{
	/// <summary>
	/// File-backed queue of pending tasks. The files are identified by a path and a session GUID,
	/// so separate sessions in the same folder keep separate files.
	/// </summary>
	public class PendingTasks
	{
		/// <summary>
		/// Static, so one signal is shared by every queue in the process, whatever its session.
		/// </summary>
		protected static readonly global::System.Threading.ManualResetEvent isReadyForNextPortionOfTasks;

		/// <summary>
		/// Upper item threshold. permittedLimitItemsCount is the lower one, 2000 against 5000.
		/// </summary>
		protected const int maxItemsCount = 5000;

		protected const int permittedLimitItemsCount = 2000;

		/// <summary>
		/// Volatile, because worker threads read this flag without taking a lock.
		/// </summary>
		protected static volatile bool isBlockedForNextPortions;

		protected string pathToFile;

		protected string sessionGuid;

		protected string fullFileName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return null;
			}
		}

		static PendingTasks()
		{
			global::Engine.MultiThreading.Storage.PendingTasks.isBlockedForNextPortions = false;
			// Starts signaled, so waiters pass straight through until something resets the event.
			global::Engine.MultiThreading.Storage.PendingTasks.isReadyForNextPortionOfTasks = new global::System.Threading.ManualResetEvent(initialState: true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PendingTasks(string pathToFile, string sessionGuid)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsReadyForNextPortionOfTasks()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void LetBeReadyForNextPortionOfTasks()
		{
		}

		/// <summary>
		/// Static so a session's files can be removed without building a queue instance.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void DeleteAllFiles(string pathToFile, string sessionGuid)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected string GetFirstSessionFile()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected string GetNewSessionFile()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetSessionFilePattern(string path, string guid)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string[] GetSessionFiles()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string[] GetSessionFiles(string pattern)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int GetFileNumber(string fileName)
		{
			return default(int);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetFileNameByNumber(int number)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetFullFileNameByNumber(int number)
		{
			return null;
		}
	}
}
