using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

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

		/// <summary>
		/// Holds the task's TaskInfo; the attribute lets the XML serializer write it.
		/// </summary>
		[XmlElement(typeof(TaskInfo))]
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
