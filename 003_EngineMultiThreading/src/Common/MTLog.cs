using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Microsoft.Win32;

namespace Engine.MultiThreading.Common
{
	/// <summary>
	/// Process-wide log; all of its state is static, so there is a single log for each AppDomain.
	/// </summary>
	[LicenseProvider(typeof(AssemblyLicenseProvider))]
	public static class MTLog
	{
		private static string logFileName;

		public static string AppName;

		private static FileStream logStream;

		/// <summary>
		/// One lock object shared by every thread that writes to the log.
		/// </summary>
		private static object syncRoot;

		/// <summary>
		/// Written text is buffered; this value sets the buffer limit, which starts at 2048.
		/// </summary>
		private static int bufferLimit;

		private static StringBuilder buffer;

		private static bool isEnabled;

		private static bool isInitialized;

		private static string logDirectory;

		/// <summary>
		/// The application's folder, where the log file is written.
		/// </summary>
		public static string CurrentDirectory
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return AppDomain.CurrentDomain.BaseDirectory;
			}
		}

	/// <summary>
	/// Fields are assigned here in order before the try block, because the catch block calls
	/// MTLog.Exception, which may depend on them.
	/// </summary>
	static MTLog()
		{
			LicenseManager.Validate(typeof(MTLog));
			MTLog.logFileName = string.Empty;
			MTLog.AppName = string.Empty;
			MTLog.logStream = null;
			MTLog.syncRoot = new object();
			MTLog.bufferLimit = 2048;
			MTLog.buffer = new StringBuilder();
			MTLog.isEnabled = true;
			MTLog.isInitialized = false;
			MTLog.logDirectory = string.Empty;
			try
			{
				// The executable's file name, without its path, is used as the value name, so the
				// settings apply only to this process.
				string fileName = Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName);
				// Writes per-process DWORD values under keys taken from the string table; each key
				// and value pair depends on the other.
				Registry.SetValue(StringsEn.Get(948), fileName, 11001, RegistryValueKind.DWord);
				Registry.SetValue(StringsEn.Get(952), fileName, 1, RegistryValueKind.DWord);
				Registry.SetValue(StringsEn.Get(956), fileName, 0, RegistryValueKind.DWord);
				Registry.SetValue(StringsEn.Get(960), fileName, 1, RegistryValueKind.DWord);
				Registry.SetValue(StringsEn.Get(964), fileName, 1, RegistryValueKind.DWord);
				Registry.SetValue(StringsEn.Get(968), fileName, 1, RegistryValueKind.DWord);
			}
			catch (Exception ex)
			{
				MTLog.Exception(ex);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Init()
		{
			lock (syncRoot)
			{
				if (isInitialized)
				{
					return;
				}
				// The file is named after AppName, or "MTLog" while AppName is empty, and grows
				// from run to run.
				logDirectory = CurrentDirectory;
				logFileName = Path.Combine(logDirectory, (string.IsNullOrEmpty(AppName) ? "MTLog" : AppName) + ".log");
				logStream = new FileStream(logFileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
				isInitialized = true;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Message(string message)
		{
			Write(string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}", DateTime.Now, Environment.CurrentManagedThreadId, message));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Exception(Exception ex)
		{
			Message(ex.ToString());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void Write(string text)
		{
			if (!isEnabled)
			{
				return;
			}
			lock (syncRoot)
			{
				buffer.AppendLine(text);
				if (buffer.Length >= bufferLimit)
				{
					Flush();
				}
			}
		}

		/// <summary>
		/// BlockBegin and BlockEnd are meant to be used as a pair around a group of log lines.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string BlockBegin()
		{
			// Each writes its framing line and gives it back to the caller.
			string text = "----- block begin -----";
			Message(text);
			return text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string BlockEnd()
		{
			string text = "----- block end -----";
			Message(text);
			return text;
		}

		/// <summary>
		/// Called under syncRoot; opens the log file on first need.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void Flush()
		{
			if (!isInitialized)
			{
				Init();
			}
			byte[] bytes = Encoding.UTF8.GetBytes(buffer.ToString());
			logStream.Write(bytes, 0, bytes.Length);
			logStream.Flush();
			buffer.Clear();
		}

		/// <summary>
		/// Writes what is buffered and closes the file; a later line opens it again.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Close()
		{
			lock (syncRoot)
			{
				Flush();
				logStream.Close();
				logStream = null;
				isInitialized = false;
			}
		}
	}
}
