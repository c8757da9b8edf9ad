using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Engine.MultiThreading.Common
{
	/// <summary>
	/// Status of a task; subclasses can override Init to reset their own state as well.
	/// </summary>
	[LicenseProvider(typeof(AssemblyLicenseProvider))]
	public class TaskStatusInfo
	{
		/// <summary>
		/// Marks whether the task has run.
		/// </summary>
		public bool IsExecuted;

		public string Status;

		public string Message;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Init()
		{
			IsExecuted = false;
			Status = null;
			Message = null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
	public TaskStatusInfo()
		{
		}

	static TaskStatusInfo()
		{
			LicenseManager.Validate(typeof(TaskStatusInfo));
		}
	}
}
