using System;
using System.ComponentModel;

namespace Engine.MultiThreading.Common
{
	/// <summary>
	/// The licence check of this library's checked types. It accepts no key: the shipped keys
	/// and their format can't be had, so it grants no licence and every checked type refuses
	/// on first use (LicenseManager.Validate throws the LicenseException).
	/// </summary>
	public class AssemblyLicenseProvider : LicenseProvider
	{
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			return null;
		}
	}
}
