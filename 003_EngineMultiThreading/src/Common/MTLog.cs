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

		public static string CurrentDirectory
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return null;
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
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Message(string message)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Exception(Exception ex)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void Write(string text)
		{
		}

		/// <summary>
		/// BlockBegin and BlockEnd are meant to be used as a pair around a group of log lines.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string BlockBegin()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string BlockEnd()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void Flush()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Close()
		{
		}
	}
}
