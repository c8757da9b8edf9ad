using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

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
			using (StreamWriter writer = new StreamWriter(fileName))
			{
				new XmlSerializer(typeof(T)).Serialize(writer, profile);
			}
		}

		/// <summary>
		/// Reads T from an XML string, whereas Load reads it from a file.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public T LoadXml(string xml)
		{
			using (StringReader reader = new StringReader(xml))
			{
				return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
			}
		}

		/// <summary>
		/// Reads T from the given file, in the same form that Save writes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public T Load(string fileName)
		{
			using (StreamReader reader = new StreamReader(fileName))
			{
				return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
			}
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
