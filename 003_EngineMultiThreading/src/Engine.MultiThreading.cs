/*
 * Holds the engine's process-wide settings and its task and session records. Static flag holders,
 * the behaviour presets and constant tables are read by engine code, and EngineMultiThreading
 * creates its two ports once and configures or disposes the file logger. SessionInfo pulls unique
 * IDs out of its serialized SessionData by pattern matching. It also builds a quoted,
 * newline-separated URL list from the webpage table, using the root page in that data as the base.
 * Task wraps a TaskData whose Entity is treated as a TaskInfo; its accessors read and write that
 * entity, it round-trips through JSON or XML, and its Dispose releases any thread waiting on its
 * event.
 */
using DocumentFormat.OpenXml;
using Engine.MultiThreading;
using Engine.MultiThreading.Abstract;
using Engine.MultiThreading.Abstract.Inspectors;
using Engine.MultiThreading.Applications;
using Engine.MultiThreading.Common;
using Engine.MultiThreading.Common.EventArgsStruct;
using Engine.MultiThreading.Exceptions;
using Engine.MultiThreading.Management;
using Engine.MultiThreading.Ports;
using Engine.MultiThreading.Queues;
using Engine.MultiThreading.Storages;
using Bravemex.Data.Common;
using Bravemex.Data.Entities;
using Bravemex.Shared;
using Bravemex.Shared.Data_PagesPersisted;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Engine.MultiThreading
{
	/// <summary>
	/// Neither flag has an initializer, so both start false until some code sets them.
	/// </summary>
	public static class EngineSpecialEditionBehaviour
	{
		public static bool LetProxyEnhancementsElite;

		public static bool NorvoTix;
	}

	public static class EngineGlobal
	{
		public const int MAX_THREADS = 10000;

		/// <summary>
		/// Volatile, so a write from one thread becomes visible to worker threads polling it
		/// without a lock.
		/// </summary>
		public static volatile bool IsAborted;

		public static EngineBehaviour Behaviour;

		/// <summary>
		/// Runs before any member of EngineGlobal is first used, so Behaviour starts as the
		/// all-false preset rather than null.
		/// </summary>
		static EngineGlobal()
		{
			Behaviour = EngineBehaviour.Default();
		}
	}

	public class EngineBehaviour
	{
		public bool ShouldDetectIsSaveCookie;

		public bool ShouldGetResponseTime;

		public bool ShouldNonDeleteBodyFile;

		public bool ShouldDetectSiteMap;

		public bool ShouldUseBatchSessions;

		public bool ShouldCollectCompositeLinks;

		public bool LowerParserPriority;

		public bool TurnOffKeepAlive;

		public bool UsesSaveSessionToFile;

		public bool UsesGZip;

		public bool UsesGZipForSearchEngines;

		public bool UsesUnderConstruction;

		public bool ShouldRemoveCommentsFromPages;

		public bool UseDirectValueControlForDownloader;

		/// <summary>
		/// Private, so every instance comes from one of the three static presets, and each preset
		/// assigns all fourteen flags explicitly.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private EngineBehaviour()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static EngineBehaviour Default()
		{
			EngineBehaviour engineBehaviour = new EngineBehaviour();
			engineBehaviour.ShouldDetectIsSaveCookie = false;
			engineBehaviour.ShouldGetResponseTime = false;
			engineBehaviour.ShouldNonDeleteBodyFile = false;
			engineBehaviour.ShouldUseBatchSessions = false;
			engineBehaviour.ShouldDetectSiteMap = false;
			engineBehaviour.ShouldCollectCompositeLinks = false;
			engineBehaviour.LowerParserPriority = false;
			engineBehaviour.TurnOffKeepAlive = false;
			engineBehaviour.UsesSaveSessionToFile = false;
			engineBehaviour.UsesGZip = false;
			engineBehaviour.UsesGZipForSearchEngines = false;
			engineBehaviour.UsesUnderConstruction = false;
			engineBehaviour.ShouldRemoveCommentsFromPages = false;
			engineBehaviour.UseDirectValueControlForDownloader = false;
			return engineBehaviour;
		}

		/// <summary>
		/// Turns on eight flags: cookie-save detection, response time, sitemap detection, lower
		/// parser priority, keep-alive off, gzip for search engines, comment removal and direct
		/// value control; the other six stay false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static EngineBehaviour Rennerix()
		{
			EngineBehaviour engineBehaviour = new EngineBehaviour();
			engineBehaviour.ShouldDetectIsSaveCookie = true;
			engineBehaviour.ShouldGetResponseTime = true;
			engineBehaviour.ShouldNonDeleteBodyFile = false;
			engineBehaviour.ShouldUseBatchSessions = false;
			engineBehaviour.ShouldDetectSiteMap = true;
			engineBehaviour.ShouldCollectCompositeLinks = false;
			engineBehaviour.LowerParserPriority = true;
			engineBehaviour.TurnOffKeepAlive = true;
			engineBehaviour.UsesSaveSessionToFile = false;
			engineBehaviour.UsesGZip = false;
			engineBehaviour.UsesGZipForSearchEngines = true;
			engineBehaviour.UsesUnderConstruction = false;
			engineBehaviour.ShouldRemoveCommentsFromPages = true;
			engineBehaviour.UseDirectValueControlForDownloader = true;
			return engineBehaviour;
		}

		/// <summary>
		/// Turns on five flags: response time, sitemap detection, composite link collection,
		/// keep-alive off and direct value control. Unlike the previous preset it leaves cookie
		/// detection, parser priority, search-engine gzip and comment removal off.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static EngineBehaviour WebSiteAuditor()
		{
			EngineBehaviour engineBehaviour = new EngineBehaviour();
			engineBehaviour.ShouldDetectIsSaveCookie = false;
			engineBehaviour.ShouldGetResponseTime = true;
			engineBehaviour.ShouldNonDeleteBodyFile = false;
			engineBehaviour.ShouldUseBatchSessions = false;
			engineBehaviour.ShouldDetectSiteMap = true;
			engineBehaviour.ShouldCollectCompositeLinks = true;
			engineBehaviour.LowerParserPriority = false;
			engineBehaviour.TurnOffKeepAlive = true;
			engineBehaviour.UsesSaveSessionToFile = false;
			engineBehaviour.UsesGZip = false;
			engineBehaviour.UsesGZipForSearchEngines = false;
			engineBehaviour.UsesUnderConstruction = false;
			engineBehaviour.ShouldRemoveCommentsFromPages = false;
			engineBehaviour.UseDirectValueControlForDownloader = true;
			return engineBehaviour;
		}
	}

	internal static class PerformanceConsts
	{
		public const int MAX_EXECUTED_SQL_IN_ONE_TRANSACTION = 500;

		public const int QUEUE_PERSISTED_READ_LIMIT = 500;

		public const int QUEUE_LIMIT = 2000;
	}

	public static class EngineMultiThreading
	{
		/// <summary>
		/// Both port fields are assigned only by the static constructor and have no setters, so the
		/// same instances serve for the whole process lifetime.
		/// </summary>
		private static IServicePort servicePort;

		private static IStatusPort statusPort;

		public static IServicePort ServicePort
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return servicePort;
			}
		}

		public static IStatusPort StatusPort
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return statusPort;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Init()
		{
			// AppFolder is built by plain concatenation, so AppPath must already end in a path
			// separator or "data/" runs into its last segment.
			FileLogger.SetSettings(new FileLoggerSettings
			{
				AppFolder = EnginePart.Instance.AppPath + "data/",
				AsynchronousWriting = true,
				MaxLineCount = 100000,
				PageFilterCount = 10000,
				LogLevel = LoggerLevel.INFO,
				FileName = "/engine_{0}.log"
			});
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Close()
		{
			// Disposes the shared file logger, so later log calls no longer go through the
			// settings Init applied.
			FileLogger.Dispose();
		}

		static EngineMultiThreading()
		{
			servicePort = new ServicePort();
			statusPort = new StatusPort();
		}
	}

	public static class StorageConsts
	{
		/// <summary>
		/// Each Name constant has a same-named default in Value: empty strings for the two text
		/// settings and false for the slow-mode switch.
		/// </summary>
		public static class Setting
		{
			public static class Name
			{
				public const string ExtendedStorage = "ExtendedStorage";

				public const string FileName = "StorageFileName";

				public const string IsEnabledSafeButSlowMode = "IsEnabledSafeButSlowMode";
			}

			public static class Value
			{
				public const string ExtendedStorage = "";

				public const string FileName = "";

				public const bool IsEnabledSafeButSlowMode = false;
			}
		}
	}

	public partial class SessionInfo
	{
		/// <summary>
		/// Group 1 captures which listed key matched and group 2 its quoted value, matched lazily
		/// up to the next quote.
		/// </summary>
		private static readonly Regex fileReferencePattern = new Regex(@"""(UniqueName|BodyFile|DownloadDoneFile|DoneFile|BinaryFile)"":""(.+?)""");

		private static readonly Regex remoteLinkPattern = new Regex(@"""(HasNotOffLineLink|RemoteUrl)"":""(.+?)""");

		public int Id;

		internal int RootEntityId;

		public string SessionGroup;

		public string SessionTitle;

		/// <summary>
		/// JSON text; the ID extraction reads it by regex, and the URL list deserializes it to find
		/// the root page.
		/// </summary>
		public string SessionData;

		public DateTime DateTimeStarted;

		public DateTime DateTimePaused;

		public DateTime DateTimeStopped;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string[] ExtractTableAndHashUniqueUIDs()
		{
			HashSet<string> hashSet = new HashSet<string>();
			Match match = Regex.Match(SessionData, "\"my_unique_id\":\"(?<val>.+?)\"");
			if (match == null || match.Length == 0)
			{
				return null;
			}
			// Values are lower-cased before the set dedupes them. For example, "ABC" as
			// my_unique_id plus hash IDs "abc" and "Default" yields just ["abc"]; "default" in any
			// case and whitespace-only values are dropped.
			string item = match.Groups["val"].Value.ToLower();
			if (!("default".Equals(item) | string.IsNullOrWhiteSpace(item)))
			{
				hashSet.Add(item);
			}
			foreach (Match item3 in Regex.Matches(SessionData, "\"hash_unique_id\":\"(?<val>.+?)\""))
			{
				string item2 = item3.Groups["val"].Value.ToLower();
				if (!("default".Equals(item2) | string.IsNullOrWhiteSpace(item2)))
				{
					hashSet.Add(item2);
				}
			}
			// The array follows HashSet enumeration order, so callers must not rely on element
			// order.
			string[] array = new string[hashSet.Count];
			hashSet.CopyTo(array);
			return array;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string ExtractOfflineUrlList()
		{
			StringBuilder stringBuilder = new StringBuilder();
			using (DB dB = new DB(CommonStorageFactory.CreateStorage(null), false, DB.CpuSwitcher.Off, null))
			{
				using (DataTable dataTable = dB.SelectDataFromSql("SELECT HasNotOffLineLink FROM webpage"))
				{
					if (dataTable != null)
					{
						int num = 0;
						foreach (DataRow row in dataTable.Rows)
						{
							if (row.GetValue<bool>(0))
							{
								num++;
							}
						}
						// The extra filter is added when every row is flagged HasNotOffLineLink.
						// That includes an empty table, where both counts are 0.
						string text = ((num == dataTable.Rows.Count) ? "AND HasNotOffLineLink != true" : string.Empty);
						using (DataTable dataTable2 = dB.SelectDataFromSql("SELECT uniqueName, RemoteUrl, RealRemoteUrl FROM webpage WHERE (IsInLinks = true AND ((NoFollow = false AND MetaNoFollow = false) OR (MetaRobots != 'NOINDEX' AND MetaRobots != 'NOFOLLOW' AND MetaRobots != 'NONE'))) " + text + "  AND RemoteUrlHostFormId = " + 1))
						{
							if (dataTable2 != null)
							{
								// The root page's RemoteUrl becomes the base for relative URLs.
								// The Trim with a one-element char array strips NUL characters
								// from the ends, after whitespace has been trimmed.
								Uri root = new Uri(((WebPageInfo)JsonConvert.DeserializeObject<Page.ParametersPersisted>(SessionData.Trim().Trim(new char[1]))).RootPage.RemoteUrl);
								foreach (DataRow row2 in dataTable2.Rows)
								{
									// When RemoteUrl is present, the row is written only if the
									// filter was not added. When RemoteUrl is blank, RealRemoteUrl
									// is written instead, and that value can itself come out as
									// "url_is_null". Each entry is quoted and ends with "\n".
									if (!(Prepare(root, row2.GetValue("RemoteUrl", string.Empty)) == "url_is_null"))
									{
										if (text == string.Empty)
										{
											stringBuilder.AppendFormat("\"{0}\"\n", Prepare(root, row2.GetValue("RemoteUrl", string.Empty)));
										}
										continue;
									}
									stringBuilder.AppendFormat("\"{0}\"\n", Prepare(root, row2.GetValue("RealRemoteUrl", string.Empty)));
								}
							}
						}
						return stringBuilder.ToString();
					}
				}
			}
			return "\"zero_links\"";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public SessionInfo()
		{
		}

		public delegate void SessionSavingHandler(SessionInfo sessionInfo);

		/// <summary>
		/// Makes url absolute against the root page; an empty url answers "url_is_null".
		/// </summary>
		public static string Prepare(Uri root, string url)
		{
			if (string.IsNullOrWhiteSpace(url))
			{
				return "url_is_null";
			}
			return new Uri(root, url).ToString();
		}
	}

	/// <summary>
	/// Every accessor casts data.Entity to TaskInfo, so another Entity type throws
	/// InvalidCastException. Getters return null or the default state, and setters do nothing,
	/// while Entity is null.
	/// </summary>
	public class Task : IDisposable	{
		protected TaskData data;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string cachedUniqueName;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string cachedParentUniqueName;
		private string auxiliaryText;
		private string auxiliaryText2;
		public TaskShared.PlaceInProcessor PlaceInProcessor;
		private object lockObject;
		/// <summary>
		/// Signalled in Dispose, so a thread waiting for the task's asynchronous end is released
		/// once the task is disposed.
		/// </summary>
		public AutoResetEvent AyncEndActionFlag;
		public Exception LastException;

		public TaskData Data
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return data;
			}
		}

		public string UniqueName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (data.Entity == null)
				{
					return null;
				}
				return ((TaskInfo)data.Entity).UniqueName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				if (data.Entity != null)
				{
					((TaskInfo)data.Entity).UniqueName = value;
				}
			}
		}

		public string ParentUniqueName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (data.Entity == null)
				{
					return null;
				}
				return ((TaskInfo)data.Entity).ParentUniqueName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				if (data.Entity != null)
				{
					((TaskInfo)data.Entity).ParentUniqueName = value;
				}
			}
		}

		public TaskShared.TaskState State
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (data.Entity == null)
				{
					return default(TaskShared.TaskState);
				}
				// Enum.Parse throws ArgumentException when the stored text is not a
				// TaskShared.TaskState name or number. A null Entity gives the enum's zero value
				// instead.
				return (TaskShared.TaskState)Enum.Parse(typeof(TaskShared.TaskState), ((TaskInfo)data.Entity).State);
			}
		}

		public string GenericState
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (data.Entity == null)
				{
					return null;
				}
				return ((TaskInfo)data.Entity).GenericState;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (data.Entity != null)
				{
					((TaskInfo)data.Entity).GenericState = value;
				}
			}
		}

		public string AcquiredByTaskProcessor
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (data.Entity == null)
				{
					return null;
				}
				return ((TaskInfo)data.Entity).AcquiredByTaskProcessor;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (data.Entity != null)
				{
					((TaskInfo)data.Entity).AcquiredByTaskProcessor = value;
				}
			}
		}

		/// <summary>
		/// A new task starts as WaitingForSchedule with a local creation time and IsMainTask false.
		/// It is owned by whatever EngineBehaviourManager.CurrentInternalFunctionality holds at
		/// construction.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Task(string uniqueName, string parentUniqueName)
		{
			cachedUniqueName = uniqueName;
			cachedParentUniqueName = parentUniqueName;
			data = new TaskData
			{
				Entity = new TaskInfo
				{
					UniqueName = uniqueName,
					CreatedDateTime = DateTime.Now,
					State = TaskShared.TaskState.WaitingForSchedule.ToString(),
					AcquiredByTaskProcessor = EngineBehaviourManager.CurrentInternalFunctionality,
					ParentUniqueName = parentUniqueName,
					IsMainTask = false
				}
			};
		}

		/// <summary>
		/// Unlike the accessors, this dereferences Entity without a null check, and the message
		/// reads "TotalJobTimeSpanMS:" followed by the entity's Total.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual TaskStatusInfo PrepareStatusInfo()
		{
			// The State getter parses this string back, so the stored text must match a
			// TaskShared.TaskState name.
			return new TaskStatusInfo
			{
				Status = ((TaskInfo)data.Entity).State,
				Message = "TotalJobTimeSpanMS:" + ((TaskInfo)data.Entity).Total
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			return EngineJsonSerializer.Serialize(data);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal string GetXml()
		{
			return XmlHelper.XmlSerializeToString(data);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void SetXml(string xml)
		{
			// Null, "" and "{}" leave the current data untouched. Any other text replaces data
			// wholesale and refreshes both cached names from the new entity.
			if (xml != null && !("".Equals(xml) || "{}".Equals(xml)))
			{
				data = XmlHelper.XmlDeserializeFromString<TaskData>(xml);
				cachedUniqueName = ((TaskInfo)data.Entity).UniqueName;
				cachedParentUniqueName = ((TaskInfo)data.Entity).ParentUniqueName;
				UniqueName = cachedUniqueName;
				ParentUniqueName = cachedParentUniqueName;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void Disposing()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
			try
			{
				LastException = null;
				PlaceInProcessor = TaskShared.PlaceInProcessor.NotRelevant;
				GC.SuppressFinalize(this);
				if (AyncEndActionFlag != null)
				{
					AyncEndActionFlag.Set();
				}
				Disposing();
			}
			catch (Exception ex)
			{
				FileLogger.WriteError("Task.Dispose() error on UniqueName='" + UniqueName + "':" + ExceptionHelper.ExceptionDetailsAsString(ex, true, false));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Close()
		{
			// Close adds nothing of its own; overrides can extend it, but the base only delegates
			// to Dispose.
			Dispose();
		}
	}
}
