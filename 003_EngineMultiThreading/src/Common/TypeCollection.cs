using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Engine.MultiThreading.Common
{
	/// <summary>
	/// Registry of types, each kept under a string name.
	/// </summary>
	[LicenseProvider(typeof(AssemblyLicenseProvider))]
	public class TypeCollection : IEnumerable<KeyValuePair<string, Type>>, IEnumerable
	{
		/// <summary>
		/// Holds the name-to-type entries that the indexer, Add, Contains and enumeration work on.
		/// </summary>
		private Dictionary<string, Type> types;

		public Type this[string name]
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// An unknown name reads as null.
				Type type;
				types.TryGetValue(name, out type);
				return type;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				types[name] = value;
			}
		}

		/// <summary>
		/// Keeps the type under its full name.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Add(Type type)
		{
			types[type.FullName] = type;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Contains(string typeName)
		{
			return types.ContainsKey(typeName);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Clear()
		{
			types.Clear();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		IEnumerator<KeyValuePair<string, Type>> IEnumerable<KeyValuePair<string, Type>>.GetEnumerator()
		{
			return types.GetEnumerator();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		IEnumerator IEnumerable.GetEnumerator()
		{
			return types.GetEnumerator();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
	public TypeCollection()
		{
			types = new Dictionary<string, Type>();
		}

	/// <summary>
	/// If validation throws here, the type cannot be used for the rest of the AppDomain's life.
	/// </summary>
	static TypeCollection()
		{
			// Runs before the first instance is created or any static member is used.
			LicenseManager.Validate(typeof(TypeCollection));
		}
	}
}
