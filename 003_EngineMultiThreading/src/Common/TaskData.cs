using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Engine.MultiThreading.Common
{
	/// <summary>
	/// Every type in this library runs a license check in its static constructor, so the first use
	/// of the type fails if validation fails.
	/// </summary>
	[LicenseProvider(typeof(AssemblyLicenseProvider))]
	public class TaskData
	{
		public bool IsRestoredFromStorage;

		public object Entity;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public TaskData()
		{
		}

	static TaskData()
		{
			// Runs once per AppDomain, before any instance or static member is used.
			LicenseManager.Validate(typeof(TaskData));
		}
	}
}
