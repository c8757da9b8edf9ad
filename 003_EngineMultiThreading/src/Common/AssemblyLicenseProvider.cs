using System.ComponentModel;

namespace Engine.MultiThreading.Common
{
	/// <summary>
	/// The licence check of this library's checked types: a key is a &lt;Type.FullName&gt;.lic file
	/// beside the assembly, or a runtime key saved in the calling application. No key ships, so
	/// every checked type refuses on first use.
	/// </summary>
	public class AssemblyLicenseProvider : LicFileLicenseProvider
	{
	}
}
