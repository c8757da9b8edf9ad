/*
 * Holds rows of string cells and stores them as a StorableItem, one view per cell. Views are
 * numbered row by row across the columns, so with 3 columns view 4 is row 1, column 1. A write
 * covers subViewCount views, which is set to the column count, so only the first row's cells are
 * written; StorableDataTable writes and reads one row at a time.
 */
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Engine.MultiThreading.Storage
{
    internal class StorableDataRows: StorableItem
    {
        StorableDataColumns storableDataColumns;
        List<StorableDataRow> rows = new List<StorableDataRow>();

        public List<StorableDataRow> Rows
        {
            get { return rows; }
        }

        public StorableDataRow this[int rowIndex]
        {
            get
            {
                return rows[rowIndex];
            }
            set
            {
                rows[rowIndex] = value;
            }
        }
        
        public const char COLUMNS_DELIMITER = (char)0xffff;
        
        public StorableDataRows(StorableDataColumns storableDataColumns)
        {
            this.storableDataColumns = storableDataColumns;
        }

        public void ClearRows()
        {
            rows.Clear();
        }

        public StorableDataRow AddRow()
        {
            var res = new StorableDataRow(this.storableDataColumns);
            rows.Add(res);
            return res;
        }

        protected override byte[] GetStorableView(int index)
        {
            // subViewCount is set only by WriteToStream below, so this mapping holds during a
            // write.
            var rowIndex = index / subViewCount;
            var columnIndex = index % subViewCount;
            var value = rows[rowIndex][columnIndex];
            byte[] res = Encoding.UTF8.GetBytes(value);
            return res;
        }

        protected override void SetStorableView(int index, byte[] bytes, bool isTrimmed)
        {
            // Uses the current column count, since subViewCount is only set for writes.
            var columnsCount = storableDataColumns.NamesAndTitles.Count;
            rows[index / columnsCount][index % columnsCount] = Encoding.UTF8.GetString(bytes);
        }

        internal override long[] WriteToStream(long postition, Stream stream)
        {
            subViewCount = storableDataColumns.NamesAndTitles.Count;
            return base.WriteToStream(postition, stream);
        }
    }
}
