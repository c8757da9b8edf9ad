using System;

namespace Engine.MultiThreading.Common
{
	/// <summary>
	/// The stored entity of a task, kept in TaskData.Entity. State holds the name of a
	/// TaskShared.TaskState value.
	/// </summary>
	public class TaskInfo
	{
		public string UniqueName;

		public string ParentUniqueName;

		public string GenericState;

		public string AcquiredByTaskProcessor;

		public string State;

		public DateTime CreatedDateTime;

		public bool IsMainTask;

		/// <summary>
		/// Total job time of the task in milliseconds.
		/// </summary>
		public long Total;
	}
}
