using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using Engine.MultiThreading.Export;
using Newtonsoft.Json;

namespace Engine.MultiThreading.Storage
{
	/// <summary>
	/// Combines result tables into one export table, keyed by a key column and a position column.
	/// </summary>
	public class DataTableMerger
	{
		public string LastSavedRow;

		/// <summary>
		/// Holds one integer state per data owner object. Owners are matched by the dictionary's
		/// default equality.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<object, int> dataOwnerStates;

		/// <summary>
		/// orderedColumnNamesForOrderedDataTable fixes the column order of the returned table.
		/// detailTables are merged alongside the original table.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public global::System.Data.DataTable Merge(global::System.Data.DataTable mergedTable, bool useSingleLineMerge, string keyColumnName, string positionColumnName, global::System.Data.DataTable originalTable, global::System.Collections.Generic.List<string> orderedColumnNamesForOrderedDataTable, global::System.Collections.Generic.IEnumerable<global::System.Data.DataTable> detailTables, global::Engine.MultiThreading.Export.AsyncExcelFileCreator excelFileCreator)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RememberDataOwnerState(object dataOwner, int state)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GetDataOwnerState(object dataOwner)
		{
			return default(int);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private global::System.Data.DataTable OrderColumns(global::System.Data.DataTable table, global::System.Collections.Generic.List<string> columnNames)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DataTableMerger()
		{
		}
	}
}
