/*
 * Names the columns the storage reserves for its own data, and CheckName throws ArgumentException
 * for any of them.
 */
using System;
using System.Runtime.CompilerServices;

namespace Engine.MultiThreading.Storage
{
	public static class ServiceDataColumns
	{
		public const string KeyColumnName = "Key";

		public const string ParentItemIndexColumnName = "ParentItemIndex";

		public const string DefaultColumnName = "Value";

		public const string StandardColumnURL = "URL";

		public const string StandardColumnPosition = "Position";

		public const string StandardColumnValue = "Value";

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void CheckName(string name)
		{
			// StandardColumnValue equals DefaultColumnName, so "Value" is covered; the comparison
			// is case-sensitive, so "key" passes.
			if (name == KeyColumnName || name == ParentItemIndexColumnName || name == DefaultColumnName || name == StandardColumnURL || name == StandardColumnPosition)
			{
				throw new ArgumentException("The column name '" + name + "' is reserved.", "name");
			}
		}
	}
}
