#region Using Directives

using System;
using System.Threading;
using System.Xml;

#endregion Using Directives

namespace Engine.MultiThreading.Common
{
	/// <summary>
	/// This class is shared between the Client-side Component and the Execution Engine for both 
	/// the client and the management aspects.
	/// </summary>
	public static class TaskShared
	{
		#region Constructor
		
		/// <summary>
		/// Static field initializers run before the static constructor, so the value set here is
		/// the one in effect.
		/// </summary>
		static TaskShared()
		{
			LockWaitTime = 1000;
		}
		
		#endregion Constructor

		#region Task State
		
		/// <summary>
		/// These are public, non-readonly static fields, so any code can reassign them; states are
		/// compared by string value.
		/// </summary>
		public static class GenericState
		{		
			public static string None = "None";
			public static string Pending = "Pending";
			public static string Run = "Run";
			public static string ContinueSavedSession = "ContinueSavedSession";
			public static string Pause = "Pause";
			public static string Resume = "Resume";
			public static string Done = "Done";
			public static string Abort = "Abort";
		}
		#endregion Task State

		/// <summary>
		/// Tells where a task currently sits: in the input queue, the execution list or the output
		/// queue.
		/// </summary>
		public enum PlaceInProcessor
		{
			None,
			InputQueue,
			ExecutionList,
			OutputQueue,
			NotRelevant
		}

		/// <summary>
		/// States of a task, stored in its TaskInfo by name. A processor sets WaitingForSchedule
		/// when the task enters its input queue, Executing in its execution list, then Executed,
		/// or Failed when the task ends with LastException set.
		/// </summary>
		public enum TaskState
		{
			WaitingForSchedule,
			Executing,
			Executed,
			Failed
		}

		public enum TaskExecutorMode
		{
			ThreadPool,
			Custom
		}

		#region AsyncResult

		/// <summary>
		/// Holds the outcome of an asynchronous call: its source, its result or the exception
		/// thrown. Locker may be null.
		/// </summary>
		public class AsyncResult
		{
			public object Source = null;
			public object Result = null;
			public Exception Exception;
			public System.Threading.ManualResetEvent Locker = null;
		}
		#endregion AsyncResult

		/// <summary>
		/// Writes a child object into a parent XML element of a shared document; SetXml reads it
		/// back from a node.
		/// </summary>
		public interface ISerializableChild
		{
			XmlElement GetXml(XmlDocument xmlDocument, XmlElement parentNode);

			void SetXml(XmlNode node);
		}

		/// <summary>
		/// Round-trips a whole object through an XML string.
		/// </summary>
		public interface ISerializable
		{
			string GetXml();

			void SetXml(string xml);
		}

		/// <summary>
		/// Lock wait time in milleseconds
		/// </summary>
		internal static int LockWaitTime = 1000;
	}
}
