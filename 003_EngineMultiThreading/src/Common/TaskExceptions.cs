using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Engine.MultiThreading.Common
{
	/// <summary>
	/// Holds the shared exception messages and the task exception types used across the engine.
	/// </summary>
	[LicenseProvider(typeof(AssemblyLicenseProvider))]
	public static class TaskExceptions
	{
		/// <summary>
		/// The messages below are filled from the string table once, in the static constructor;
		/// until then they are null.
		/// </summary>
		public static string AbortProcessingMessage;

		public static string TimeoutProcessingMessage;

		public static string TimeoutRequestProcessingMessage;

		public static string TimeoutDownloadProcessingMessage;

		public static string TimeoutParseProcessingMessage;

	static TaskExceptions()
		{
			// Validation comes first, so the message fields are never filled if the license check
			// throws.
			LicenseManager.Validate(typeof(TaskExceptions));
			// Each message is looked up by its own string-table index, so changing an index
			// changes the text that callers see.
			TaskExceptions.AbortProcessingMessage = StringsEn.Get(928);
			TaskExceptions.TimeoutProcessingMessage = StringsEn.Get(932);
			TaskExceptions.TimeoutRequestProcessingMessage = StringsEn.Get(936);
			TaskExceptions.TimeoutDownloadProcessingMessage = StringsEn.Get(940);
			TaskExceptions.TimeoutParseProcessingMessage = StringsEn.Get(944);
		}

		/// <summary>
		/// Exception type used to mark a task whose processing was aborted.
		/// </summary>
		[LicenseProvider(typeof(AssemblyLicenseProvider))]
		public class AbortProcessing : Exception
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public AbortProcessing()
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
		public AbortProcessing(string message) : base(message)
			{
			}

		static AbortProcessing()
			{
				LicenseManager.Validate(typeof(AbortProcessing));
			}
		}

		/// <summary>
		/// Exception type that carries the name of a backup together with its message.
		/// </summary>
		[LicenseProvider(typeof(AssemblyLicenseProvider))]
		public class DatabaseWasDamaged : Exception
		{
			/// <summary>
			/// Name of the backup, passed in through the constructor.
			/// </summary>
			public string BackupName;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public DatabaseWasDamaged(string backupName, string message) : base(message)
			{
				BackupName = backupName;
			}

		static DatabaseWasDamaged()
			{
				LicenseManager.Validate(typeof(DatabaseWasDamaged));
			}
		}

		/// <summary>
		/// This is a nested type, so it is separate from System.TimeoutException; a catch clause
		/// must name this one to catch it.
		/// </summary>
		[LicenseProvider(typeof(AssemblyLicenseProvider))]
		public class TimeoutException : Exception
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public TimeoutException()
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
		public TimeoutException(string message) : base(message)
			{
			}

		static TimeoutException()
			{
				LicenseManager.Validate(typeof(TimeoutException));
			}
		}
	}
}
