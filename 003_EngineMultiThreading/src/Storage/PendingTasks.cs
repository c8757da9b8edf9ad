/*
 * Holds what every pending-task store shares: a static flag and event that say whether the next
 * portion of tasks may be handed out, and the naming of numbered JSON spill files
 * "<sessionGuid>_<n>.json" in a folder. GetNewSessionFile takes the number after the highest one
 * and GetFirstSessionFile the lowest, so the files are consumed oldest first. The static members
 * live in this non-generic class, so all instances share one signal whatever their item type.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace Engine.MultiThreading.Storage
{
	public class PendingTasks
	{
		/// <summary>
		/// Starts signalled; the generic subclass resets it after handing out items and
		/// LetBeReadyForNextPortionOfTasks sets it again.
		/// </summary>
		protected static readonly global::System.Threading.ManualResetEvent isReadyForNextPortionOfTasks;

		protected const int maxItemsCount = 5000;

		protected const int permittedLimitItemsCount = 2000;

		/// <summary>
		/// volatile, so a write from one thread is seen by readers on other threads without a lock.
		/// </summary>
		protected static volatile bool isBlockedForNextPortions;

		protected string pathToFile;

		protected string sessionGuid;

		protected string fullFileName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return Path.Combine(pathToFile, sessionGuid);
			}
		}

		static PendingTasks()
		{
			global::Engine.MultiThreading.Storage.PendingTasks.isBlockedForNextPortions = false;
			global::Engine.MultiThreading.Storage.PendingTasks.isReadyForNextPortionOfTasks = new global::System.Threading.ManualResetEvent(initialState: true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PendingTasks(string pathToFile, string sessionGuid)
		{
			this.pathToFile = pathToFile;
			this.sessionGuid = sessionGuid;
		}

		/// <summary>
		/// False after a portion of items was handed out, until LetBeReadyForNextPortionOfTasks.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsReadyForNextPortionOfTasks()
		{
			return !isBlockedForNextPortions;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void LetBeReadyForNextPortionOfTasks()
		{
			isBlockedForNextPortions = false;
			// Clears the flag and signals the event, so pollers and waiters both see the store as
			// ready.
			isReadyForNextPortionOfTasks.Set();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void DeleteAllFiles(string pathToFile, string sessionGuid)
		{
			// Static, so one session's files can be removed without an instance; other guids'
			// files stay.
			foreach (string file in GetSessionFiles(GetSessionFilePattern(pathToFile, sessionGuid)))
			{
				File.Delete(file);
			}
		}

		/// <summary>
		/// The lowest-numbered session file, which holds the oldest spilled items; null if none.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected string GetFirstSessionFile()
		{
			// Sorted by number, not by name, so "_10" comes after "_9".
			return GetSessionFiles().OrderBy(GetFileNumber).FirstOrDefault();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected string GetNewSessionFile()
		{
			// The first file is number 1; with files 1 and 3 left, the next is 4, and gaps are
			// never reused.
			return GetFullFileNameByNumber(GetSessionFiles().Select(GetFileNumber).DefaultIfEmpty(0).Max() + 1);
		}

		/// <summary>
		/// Session files are named "&lt;sessionGuid&gt;_&lt;number&gt;.json" inside path.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetSessionFilePattern(string path, string guid)
		{
			return Path.Combine(path, guid + "_*.json");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string[] GetSessionFiles()
		{
			return GetSessionFiles(GetSessionFilePattern(pathToFile, sessionGuid));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string[] GetSessionFiles(string pattern)
		{
			string folder = Path.GetDirectoryName(pattern);
			// A missing folder gives an empty list instead of a DirectoryNotFoundException from
			// Directory.GetFiles.
			return Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(pattern)) : new string[0];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int GetFileNumber(string fileName)
		{
			// Strips "<sessionGuid>_": "<sessionGuid>_12.json" gives 12; a matching name whose
			// rest is not a number makes int.Parse throw FormatException.
			return int.Parse(Path.GetFileNameWithoutExtension(fileName).Substring(sessionGuid.Length + 1));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetFileNameByNumber(int number)
		{
			return sessionGuid + "_" + number + ".json";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetFullFileNameByNumber(int number)
		{
			return Path.Combine(pathToFile, GetFileNameByNumber(number));
		}
	}
}
