/*
 * Extension methods that select DataTable columns through a predicate and obtain its rows from a
 * caller-supplied producer delegate.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Engine.MultiThreading.Common
{
    public static class DataTableExtension
    {
        public static IEnumerable<DataColumn> FilteredColumns(
            this DataTable dataTable,
            Func<DataColumn, bool> columnsFilter)
        {
            // Runs lazily: the filter is called for each column only while the caller enumerates,
            // in collection order.
            foreach (System.Data.DataColumn col in dataTable.Columns)
            {
                if (columnsFilter(col))
                    yield return col;
            }
        }

        public static IEnumerable<DataRow> YieldRows(
            this DataTable dataTable,
            Func<DataTable, IEnumerable<DataRow>> rowsProducer)
        {
            return rowsProducer(dataTable);
        }
    }
}
