using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Engine.MultiThreading.Common
{
	/// <summary>
	/// XML serializer for task objects of type T; it is internal to this assembly.
	/// </summary>
	[LicenseProvider(typeof(AssemblyLicenseProvider))]
	internal class TaskSerializator<T>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Save(T profile, string fileName)
		{
		}

		/// <summary>
		/// Reads T from an XML string, whereas Load reads it from a file.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public T LoadXml(string xml)
		{
			return default(T);
		}

		/// <summary>
		/// Reads T from the given file, in the same form that Save writes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public T Load(string fileName)
		{
			return default(T);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
	public TaskSerializator()
		{
		}

	/// <summary>
	/// The license check runs once for each closed generic type.
	/// </summary>
	static TaskSerializator()
		{
			LicenseManager.Validate(typeof(TaskSerializator<T>));
		}
	}
}
