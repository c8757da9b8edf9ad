using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using Engine.MultiThreading.Common;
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
		/// A detail row belongs to the original row whose position (row index) its
		/// positionColumnName value holds. Each original row gives one merged row per detail row
		/// (the n-th detail rows of every detail table share a line), or with useSingleLineMerge one
		/// row whose detail cells join all its detail values with ", ". Detail columns that the
		/// original table has, and keyColumnName and positionColumnName, are not taken from
		/// details. Rows are added to mergedTable (a copy of originalTable's columns when null);
		/// the ordered result, header first, also goes to excelFileCreator when one is given.
		/// LastSavedRow ends as the keyColumnName value of the last original row.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public global::System.Data.DataTable Merge(global::System.Data.DataTable mergedTable, bool useSingleLineMerge, string keyColumnName, string positionColumnName, global::System.Data.DataTable originalTable, global::System.Collections.Generic.List<string> orderedColumnNamesForOrderedDataTable, global::System.Collections.Generic.IEnumerable<global::System.Data.DataTable> detailTables, global::Engine.MultiThreading.Export.AsyncExcelFileCreator excelFileCreator)
		{
			mergedTable = mergedTable ?? originalTable.Clone();
			var details = detailTables.ToList();
			var detailColumns = details.Select(d => d.FilteredColumns(c => c.ColumnName != keyColumnName && c.ColumnName != positionColumnName && !originalTable.Columns.Contains(c.ColumnName)).ToList()).ToList();
			foreach (var column in detailColumns.SelectMany(c => c).Where(c => !mergedTable.Columns.Contains(c.ColumnName)))
			{
				mergedTable.Columns.Add(column.ColumnName).Caption = column.Caption;
			}
			var detailRows = details.Select(d => d.Rows.Cast<DataRow>().ToLookup(r => Convert.ToString(r[positionColumnName]))).ToList();
			for (var position = 0; position < originalTable.Rows.Count; position++)
			{
				var originalRow = originalTable.Rows[position];
				var matches = detailRows.Select(l => l[position.ToString()].ToList()).ToList();
				var linesCount = useSingleLineMerge ? 1 : Math.Max(1, matches.Select(m => m.Count).DefaultIfEmpty(0).Max());
				for (var line = 0; line < linesCount; line++)
				{
					var row = mergedTable.NewRow();
					foreach (DataColumn column in originalTable.Columns)
					{
						row[column.ColumnName] = originalRow[column];
					}
					for (var d = 0; d < matches.Count; d++)
					{
						foreach (var column in detailColumns[d])
						{
							if (useSingleLineMerge)
							{
								row[column.ColumnName] = string.Join(", ", matches[d].Select(r => r[column.ColumnName]));
							}
							else if (line < matches[d].Count)
							{
								row[column.ColumnName] = matches[d][line][column.ColumnName];
							}
						}
					}
					mergedTable.Rows.Add(row);
				}
				LastSavedRow = Convert.ToString(originalRow[keyColumnName]);
			}
			var result = OrderColumns(mergedTable, orderedColumnNamesForOrderedDataTable);
			if (excelFileCreator != null)
			{
				excelFileCreator.AddRow(result.Columns.Cast<DataColumn>().Select(c => c.Caption));
				foreach (DataRow row in result.Rows)
				{
					excelFileCreator.AddRow(row.ItemArray.Select(Convert.ToString));
				}
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RememberDataOwnerState(object dataOwner, int state)
		{
			dataOwnerStates[dataOwner] = state;
		}

		/// <summary>
		/// 0 for an owner whose state was never remembered.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GetDataOwnerState(object dataOwner)
		{
			int state;
			dataOwnerStates.TryGetValue(dataOwner, out state);
			return state;
		}

		/// <summary>
		/// A new table holding only columnNames, in that order; the table itself when no names are
		/// given.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private global::System.Data.DataTable OrderColumns(global::System.Data.DataTable table, global::System.Collections.Generic.List<string> columnNames)
		{
			return columnNames == null || columnNames.Count == 0 ? table : table.DefaultView.ToTable(false, columnNames.ToArray());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DataTableMerger()
		{
			dataOwnerStates = new Dictionary<object, int>();
		}
	}
}
