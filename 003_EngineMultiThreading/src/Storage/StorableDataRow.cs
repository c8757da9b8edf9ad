/*
 * Holds one row's cells as strings, by column position. The cell count is fixed when the row is
 * built, with one empty string per column defined then; columns added later do not grow it, and an
 * index beyond it throws.
 */
using System.Collections.Generic;

namespace Engine.MultiThreading.Storage
{
    internal class StorableDataRow
    {
        List<string> columnValues;        

        public int ColumnsCount
        {
            get
            {                
                return columnValues.Count;
            }
        }
       
        public string this[int columnIndex]
        {
            get
            {
                return columnValues[columnIndex];
            }
            set
            {
                columnValues[columnIndex] = value;
            }
        }

        internal StorableDataRow(StorableDataColumns storableDataColumns)
        {
            columnValues = new List<string>();
            for (var i = 0; i < storableDataColumns.NamesAndTitles.Count; i++)
            {
                columnValues.Add(string.Empty);
            }
        }
        

    }
}
