/*
 * Keeps a DataTable's rows on disk and pages them into memory. Each stored row puts its cells'
 * UTF-8 bytes at the end of a data file and adds a fixed-size record of their positions and
 * lengths to an index file, so row i's record lies at i * recordSize and the row count comes from
 * the index length. Init must run first, and columns must be added before any file is opened,
 * because the record size comes from the column count and cells are matched to columns by
 * position. Setting Filter builds a second index and data file that hold the matching rows only,
 * and reads, appends and removals then go through them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using System.IO;


namespace Engine.MultiThreading.Storage
{
    public class StorableDataTable: IDisposable
    {
        /// <summary>
        /// Serializes file access (appends, reads, removals, export) and Dispose so streams are not
        /// closed while a row is being written or read.
        /// </summary>
        private object fileLock = new object();

        private const long MAX_POSITION_ROW_APPEND = Int64.MaxValue;

        private static System.Text.RegularExpressions.Regex newLinesRegex;

        /// <summary>
        /// Main index, with one record per stored row in append order.
        /// </summary>
        FileStream _storageIndexStream;

        /// <summary>
        /// Index of the rows that matched the filter; it is open only while a filter is set.
        /// </summary>
        FileStream _storageIndexFilterStream;

        /// <summary>
        /// Records taken out by RemoveRow, appended in removal order.
        /// </summary>
        FileStream _storageIndexDeleteStream;

        /// <summary>
        /// Cell bytes. Which file this is depends on the filter, and a non-null value marks the
        /// streams as open.
        /// </summary>
        FileStream _storageDataStream;

        string _dataTableUniqueUID;
        StorableDataColumns _storableDataColumns;
        StorableDataRows _storableDataRows;
        
        public int PageSize;
        public string UniqueID;

        /// <summary>
        /// Row count of the index in use, filtered or not; it is recomputed on open and kept up to
        /// date by appends and removals.
        /// </summary>
        int totalItemsCount;
        int lastOpenedRowIndex = 0;

        /// <summary>
        /// Inclusive range of stored rows held in table after the last Load.
        /// </summary>
        int loadedStartRowIndex = 0;
        int loadedEndRowIndex = 0;
        int trimLengthInChars = 0;

        string storageFolder;

        /// <summary>
        /// Setting a value rebuilds that filter's files at once, and null or empty goes back to the
        /// full index. The streams are closed either way and reopen on next use.
        /// </summary>
        public string Filter
        {
            set
            {
                storageFilter = value;
                initStreams();
            }
        }

        DataTable table;

        string storageFilter;


        /// <summary>
        /// Index that reads, appends and removals use: the filter index while a filter is set,
        /// otherwise the main one.
        /// </summary>
        private FileStream __storageIndexStream
        {
            get
            {
                return String.IsNullOrEmpty(storageFilter) ? this._storageIndexStream : this._storageIndexFilterStream;
            }
        }

        /// <summary>
        /// One index record per row: the positions, then the lengths, of its cells in the data file.
        /// </summary>
        private int recordSize
        {
            get
            {
                // Two longs per column, so with 3 columns a record is 48 bytes and row 2's record
                // starts at byte 96.
                return _storableDataColumns.NamesAndTitles.Count * 2 * sizeof(long);
            }
        }

        /// <summary>
        /// The in-memory page filled by Load, not the stored rows; RowCount counts the same rows.
        /// </summary>
        public DataRowCollection Rows
        {
            get
            {
                return table.Rows;
            }
        }

        public DataColumnCollection Columns
        {
            get
            {
                return table.Columns;
            }
        }

        public int RowCount
        {
            get
            {
                return table.Rows.Count;
            }
        }

        /// <summary>
        /// Count of stored rows in the index in use, unlike RowCount.
        /// </summary>
        public int TotalItemsCount
        {
            get
            {
                return totalItemsCount;
            }
        }

        public int LoadedStartRowIndex
        {
            get
            {
                return loadedStartRowIndex;
            }
        }

        public int LoadedEndRowIndex
        {
            get
            {
                return loadedEndRowIndex;
            }
        }

        public string StorageFolder
        {
            get
            {
                return storageFolder;
            }
            set
            {
                // A forced folder overrides any value given and is kept as it is, with no
                // backslash added.
                if (!String.IsNullOrEmpty(ForcedStorageFolder))
                {
                    storageFolder = ForcedStorageFolder;
                    return;
                }
                // Empty means file names carry no folder, so the files resolve against the current
                // directory.
                if (String.IsNullOrEmpty(value))
                {
                    storageFolder = "";
                    return;
                }
                // Ensures a trailing backslash so UniqueID can be appended, so "C:\data" becomes
                // "C:\data\".
                if (!value.EndsWith(@"\"))
                {
                    storageFolder = value + @"\";
                }
                else
                {
                    storageFolder = value;
                }
            }
        }

        internal string StorageIndexFileName
        {
            get
            {
                return StorageFolder + UniqueID + ".indexStream";
            }
        }

        internal string StorageIndexFilterFileName
        {
            get
            {
                var idx = StorageIndexFileName;
                return idx + ".filter";
            }
        }

        internal string StorageIndexDeleteFileName
        {
            get
            {
                var idx = StorageIndexFileName;
                return idx + ".deleted";
            }
        }

        internal string StorageDataFileName
        {
            get
            {
                // The filter text is part of the name, so each filter gets its own data file. The
                // folder's trailing backslash is dropped and an underscore added, so the file sits
                // beside the folder: "D:\store\" and "u1" give "D:\store_u1_.dataStream"
                // unfiltered and "D:\store_u1_x.dataStream" with filter "x".
                var dataStorageFileVersion = storageFilter;
                return StorageFolder.TrimEnd(new char[] { '\\' }) + '_' + UniqueID + "_" + dataStorageFileVersion + ".dataStream";
            }
        }

        public DataTable Table
        {
            get { return table; }
        }

        /// <summary>
        /// When set before StorageFolder, it replaces whatever StorageFolder is given.
        /// </summary>
        public string ForcedStorageFolder { get; set; }


        public StorableDataTable()
        {
        }
        
        /// <summary>
        /// Must run before the other instance members. It creates the table and the column and row
        /// lists and gives the table a new Guid as UniqueID, so each Init names a new set of files;
        /// setting UniqueID afterwards points the table at existing files.
        /// </summary>
        public void Init()
        {
            this.table = new DataTable();
            _storableDataColumns = new StorableDataColumns();
            _storableDataRows = new StorableDataRows(_storableDataColumns);
            _dataTableUniqueUID = System.Guid.NewGuid().ToString();
            this.UniqueID = _dataTableUniqueUID;
            PageSize = 50;
        }

        /// <summary>
        /// Resets the loaded range and empties the column list and pending rows. The DataTable, the
        /// open streams and the files stay as they are, and totalItemsCount is reset only by the
        /// next NewRow.
        /// </summary>
        public void Clear()
        {
            this.loadedStartRowIndex = 0;
            this.loadedEndRowIndex = 0;
            this._storableDataColumns.Clear();
            this._storableDataRows.ClearRows();
        }
                
        /// <summary>
        /// A call made while the row list is empty, as after Init or Clear, also resets the
        /// counters. The returned DataRow is not yet in the table; AddRow adds it.
        /// </summary>
        public DataRow NewRow()
        {
            if (this._storableDataRows.Rows.Count == 0)
            {
                totalItemsCount = 0;
                loadedStartRowIndex = 0;
                loadedEndRowIndex = 0;
            }
            var newRow = _storableDataRows.AddRow();
            return table.NewRow();
        }

        public DataRow AddRow()
        {
            var newRow = this.NewRow();
            this.table.Rows.Add(newRow);
            return newRow;
        }

        public void ClearColumns()
        {
            _storableDataColumns.Clear();
            table.Columns.Clear();
        }
        
        /// <summary>
        /// Column order here is the cell order in stored records, so the column list and the
        /// DataTable must receive columns in the same order, which this method keeps by adding to
        /// both.
        /// </summary>
        public DataColumn AddColumn(string columnName, string columnCaption)
        {           
            _storableDataColumns.Add(columnName, columnCaption);
            var column = table.Columns.Add(columnName);
            column.Caption = columnCaption;
            return column;
        }

        public void RenameColumn(string oldColumnName, string newColumnName)
        {
            var columns = _storableDataColumns.NamesAndTitles;
            // A missing name gives -1 here, and the indexer below then throws before the DataTable
            // is changed.
            var i = columns.FindIndex(c => c.Key == oldColumnName);
            columns[i] = new KeyValuePair<string, string>(newColumnName, columns[i].Value);
            table.Columns[oldColumnName].ColumnName = newColumnName;
        }

        public void SetValue(DataRow dataRow, string columnName, string value)
        {
            dataRow[columnName] = value;
        }

        public string GetValue(DataRow dataRow, string columnName)
        {
            string res = null;
            // Gives null when the cell holds DBNull or a non-string value.
            res = dataRow[columnName] as string;
            return res;
        }

        public int AppendRowToEndOfFile(DataRow sourceDataRow)
        {
            lock (fileLock)
            {
                // Opens the files first, so the append goes to the index chosen by the current
                // filter.
                OpenStreamsIfNeed();
                var storable = new StorableDataRows(_storableDataColumns);
                var row = storable.AddRow();
                for (var i = 0; i < row.ColumnsCount; i++)
                {
                    // Cells are read by column name, so the DataRow may come from a table whose
                    // columns are in another order; Convert.ToString turns each value into the
                    // stored text.
                    row[i] = Convert.ToString(sourceDataRow[_storableDataColumns.NamesAndTitles[i].Key]);
                }
                var res = writeRow(storable, __storageIndexStream, _storageDataStream);
                // The result is the new row's position, so the count is one more: appending to an
                // index of 4 records returns 4 and sets the count to 5.
                totalItemsCount = res + 1;
                return res;
            }
        }

        
        /// <summary>
        /// Takes the row's record out of the index, so later rows move up by one; the record is
        /// kept in the deleted index.
        /// </summary>
        public void RemoveRow(int itemIndex)
        {
            lock (fileLock)
            {
                OpenStreamsIfNeed();
                var index = __storageIndexStream;
                // Reads from the removed record to the end of the index. With 48-byte records and
                // 5 rows, removing row 1 reads 192 bytes from offset 48; the first 48 go to the
                // deleted index, and the other 144 are written back at offset 48, leaving a
                // 192-byte index.
                var bytes = new byte[index.Length - (long)itemIndex * recordSize];
                index.Seek((long)itemIndex * recordSize, SeekOrigin.Begin);
                index.Read(bytes, 0, bytes.Length);
                _storageIndexDeleteStream.Seek(0, SeekOrigin.End);
                _storageIndexDeleteStream.Write(bytes, 0, recordSize);
                index.Seek((long)itemIndex * recordSize, SeekOrigin.Begin);
                index.Write(bytes, recordSize, bytes.Length - recordSize);
                // Truncates the last record, which is now a duplicate. The cells stay in the data
                // file and only the index drops them. itemIndex must be below TotalItemsCount.
                index.SetLength(index.Length - recordSize);
                totalItemsCount--;
            }
        }
        
        public void Load(int startRowIndex, int endRowIndex, int trimLength, bool shouldReplaceNonPrintableCharacters)
        {
            OpenStreamsIfNeed();
            // Both bounds are inclusive and the end must be a stored row, so with 100 rows
            // Load(50, 99, ...) loads the last 50 rows.
            if (startRowIndex < 0 || startRowIndex > endRowIndex) throw new Exception(String.Format("Arguments startRowIndex and endRowIndex must be >=0 and startRowIndex <= endRowIndex"));
            if (endRowIndex>=totalItemsCount) throw new Exception(String.Format("Argument endRowIndex must be less than (totalItemsCount-1), totalItemsCount is {0}", totalItemsCount));
            
            
            this.clear();             
            loadedStartRowIndex = startRowIndex;
            loadedEndRowIndex = endRowIndex;
            // Replaces what was loaded before rather than adding to it.
            table.Rows.Clear();
            loadRows(startRowIndex, endRowIndex, trimLength, shouldReplaceNonPrintableCharacters, table.Rows);
        }

        
        private void loadRows(int startRowIndex, int endRowIndex, int trimLength, bool shouldReplaceNonPrintableCharacters, DataRowCollection appendToRows)
        {
            lock (fileLock)
            {
                // Rows are read one record at a time under the lock, each from the index in use.
                for (var i = startRowIndex; i <= endRowIndex; i++)
                {
                    var storableRow = readRow(__storageIndexStream, i)[0];
                    var dataRow = table.NewRow();
                    // Cells go into the DataRow by position, so the DataTable's columns must be in
                    // stored order.
                    for (var c = 0; c < storableRow.ColumnsCount; c++)
                    {
                        var value = storableRow[c];
                        // A trimLength of zero or less keeps values whole, and trimming happens
                        // before the character replacement.
                        if (trimLength > 0 && value.Length > trimLength)
                        {
                            value = value.Substring(0, trimLength);
                        }
                        // Tab, LF and CR are outside the replaced range, so the line breaks left
                        // by cleanUpText survive.
                        if (shouldReplaceNonPrintableCharacters)
                        {
                            // Control characters become spaces; runs of line breaks become one.
                            value = Regex.Replace(cleanUpText(value), @"[\x00-\x08\x0b\x0c\x0e-\x1f\x7f]", " ");
                        }
                        dataRow[c] = value;
                    }
                    appendToRows.Add(dataRow);
                }
            }
        }
        
        /// <summary>
        /// Opens the index, deleted-index, filter-index (with a filter only) and data files, creating
        /// them if missing, and counts the rows from the index length.
        /// </summary>
        public void OpenStreamsIfNeed()
        {
            // An open data stream stands for all the streams being open; CloseStreams sets it back
            // to null.
            if (_storageDataStream != null)
            {
                return;
            }
            createStorableIndexFolder();
            _storageIndexStream = openStream(StorageIndexFileName);
            _storageIndexDeleteStream = openStream(StorageIndexDeleteFileName);
            if (!String.IsNullOrEmpty(storageFilter))
            {
                // The filter index is opened only when a filter is set, so it stays null
                // otherwise.
                _storageIndexFilterStream = openStream(StorageIndexFilterFileName);
            }
            _storageDataStream = openStream(StorageDataFileName);
            // The row count comes from the index in use. With no columns the record size is zero
            // and this division throws.
            totalItemsCount = (int)(__storageIndexStream.Length / recordSize);
        }

        private static FileStream openStream(string fileName)
        {
            // OpenOrCreate keeps existing contents, so a table with the same folder and UniqueID
            // sees the rows stored earlier; ReadWrite sharing lets other handles open the same
            // files.
            return new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
        }

        /// <summary>
        /// Writes the first row of storable to the end of data and its record to the end of index;
        /// returns the record's row index.
        /// </summary>
        private int writeRow(StorableDataRows storable, Stream index, Stream data)
        {
            data.Seek(0, SeekOrigin.End);
            // The positions are absolute offsets in data, counted from where its end was.
            var positions = storable.WriteToStream(data.Position, data);
            var bytes = new byte[positions.Length * sizeof(long)];
            // Copies the longs into bytes in machine byte order, positions first and then lengths.
            Buffer.BlockCopy(positions, 0, bytes, 0, bytes.Length);
            index.Seek(0, SeekOrigin.End);
            index.Write(bytes, 0, bytes.Length);
            // The last record is the one just written, so a 240-byte index with 48-byte records
            // gives row 4.
            return (int)(index.Length / recordSize) - 1;
        }

        /// <summary>
        /// Reads the row whose record is at itemIndex in index; the result holds that one row.
        /// </summary>
        private StorableDataRows readRow(Stream index, int itemIndex)
        {
            var bytes = new byte[recordSize];
            index.Seek((long)itemIndex * recordSize, SeekOrigin.Begin);
            // The record is turned back into the positions-then-lengths array that WriteToStream
            // produced.
            index.Read(bytes, 0, bytes.Length);
            var positions = new long[bytes.Length / sizeof(long)];
            Buffer.BlockCopy(bytes, 0, positions, 0, bytes.Length);
            var storable = new StorableDataRows(_storableDataColumns);
            // An empty row must exist before reading, since each cell view is set into row 0 by
            // position.
            storable.AddRow();
            // Cells are read from the data stream opened for the current filter, so the index and
            // data file must belong together.
            storable.ReadFromStream(positions, _storageDataStream);
            return storable;
        }

        public void CloseStreams()
        {
            if (_storageIndexStream != null)
            {
                _storageIndexStream.Close();
            }
            if (_storageIndexDeleteStream != null)
            {
                _storageIndexDeleteStream.Close();
            }
            if (_storageIndexFilterStream != null)
            {
                _storageIndexFilterStream.Close();
            }
            if (_storageDataStream != null)
            {
                _storageDataStream.Close();
            }
            // Nulling the fields makes the next OpenStreamsIfNeed reopen the files, and a second
            // call closes nothing more.
            _storageIndexStream = null;
            _storageIndexDeleteStream = null;
            _storageIndexFilterStream = null;
            _storageDataStream = null;
        }

        /// <summary>
        /// Deletes the table's index files and its data files for every filter.
        /// </summary>
        public static void DeleteFiles(string storageFolder, string dataTableUniqueUID)
        {
            // A bare instance, without Init, only builds the file names from the folder and
            // UniqueID. With no filter the data name has an empty filter part.
            var names = new StorableDataTable { StorageFolder = storageFolder, UniqueID = dataTableUniqueUID };
            foreach (var file in new[] { names.StorageIndexFileName, names.StorageIndexFilterFileName, names.StorageIndexDeleteFileName, names.StorageIndexFileName + ".columns" })
            {
                if (File.Exists(file))
                {
                    File.Delete(file);
                }
            }
            var dataFile = names.StorageDataFileName;
            // Splits the data file name into its folder and file parts; with no folder, the
            // current directory is searched.
            var cut = dataFile.LastIndexOfAny(new[] { '\\', '/' }) + 1;
            var folder = cut > 0 ? dataFile.Substring(0, cut) : ".";
            if (Directory.Exists(folder))
            {
                // Adds a wildcard before the extension, so "store_u1_.dataStream" becomes
                // "store_u1_*.dataStream" and matches the data file of every filter.
                foreach (var file in Directory.GetFiles(folder, dataFile.Substring(cut).Replace(".dataStream", "*.dataStream")))
                {
                    File.Delete(file);
                }
            }
        }

        /// <summary>
        /// With a filter, copies the rows that hold the filter text in any cell (case ignored) into
        /// the filter index and the filter's data file; the streams reopen on the next use.
        /// </summary>
        private void initStreams()
        {
            lock (fileLock)
            {
                // Closing first means the filter files are rebuilt from the main index, not from
                // an earlier filter's files.
                CloseStreams();
                if (String.IsNullOrEmpty(storageFilter))
                {
                    return;
                }
                var filter = storageFilter;
                // Clearing the filter briefly makes OpenStreamsIfNeed open the main index and the
                // unfiltered data file and count all stored rows. Restoring it then makes the
                // names below point at the filter's files.
                storageFilter = null;
                OpenStreamsIfNeed();
                storageFilter = filter;
                // FileMode.Create truncates any earlier files for the same filter text.
                using (var index = new FileStream(StorageIndexFilterFileName, FileMode.Create))
                using (var data = new FileStream(StorageDataFileName, FileMode.Create))
                {
                    for (var i = 0; i < totalItemsCount; i++)
                    {
                        var storable = readRow(_storageIndexStream, i);
                        var isMatch = false;
                        for (var c = 0; c < storable[0].ColumnsCount; c++)
                        {
                            // A case-insensitive substring match on each cell, so filter "ab"
                            // matches a cell "xABy".
                            isMatch |= storable[0][c].IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0;
                        }
                        if (isMatch)
                        {
                            // Matching rows are copied in order, so the filter index holds them as
                            // rows 0, 1, 2 and so on, with positions in the new data file.
                            writeRow(storable, index, data);
                        }
                    }
                }
                // Closes the main streams so the next use reopens through the filter index and
                // recounts the rows from it.
                CloseStreams();
            }
        }

        private void clear()
        {
            lastOpenedRowIndex = 0;
        }

        private string getRowAsTab(string parsedText)
        {
            return parsedText;
        }

        private void copyIndexTo(string strPathTo)
        {
        }

        private void createStorableIndexFolder()
        {
            if (!String.IsNullOrEmpty(StorageFolder))
            {
                // CreateDirectory does nothing if the folder already exists.
                Directory.CreateDirectory(StorageFolder);
            }
        }

        public Dictionary<string, string> GetItemFromFileByIndex(int itemIndex)
        {
            lock (fileLock)
            {
                OpenStreamsIfNeed();
                // Reads through the index in use, so while a filter is set itemIndex is a position
                // among the filtered rows.
                var storableRow = readRow(__storageIndexStream, itemIndex)[0];
                var res = new Dictionary<string, string>();
                for (var c = 0; c < storableRow.ColumnsCount; c++)
                {
                    res[_storableDataColumns.NamesAndTitles[c].Key] = storableRow[c];
                }
                return res;
            }
        }                

        /// <summary>
        /// Writes every row as one line of tab-separated cells; the parent index column only when
        /// isIncludeParent.
        /// </summary>
        public void ExportToFile(string fileName, bool isEncodeUtf8, bool isIncludeParent)
        {
            lock (fileLock)
            {
                OpenStreamsIfNeed();
                // This is -1 when the table has no parent index column, and every column is then
                // written.
                var parentColumn = _storableDataColumns.NamesAndTitles.FindIndex(c => c.Key == ServiceDataColumns.ParentItemIndexColumnName);
                // Without UTF-8, the platform's default encoding is used.
                using (var writer = new StreamWriter(fileName, false, isEncodeUtf8 ? System.Text.Encoding.UTF8 : System.Text.Encoding.Default))
                {
                    for (var i = 0; i < totalItemsCount; i++)
                    {
                        var storableRow = readRow(__storageIndexStream, i)[0];
                        var values = new List<string>();
                        for (var c = 0; c < storableRow.ColumnsCount; c++)
                        {
                            if (isIncludeParent || c != parentColumn)
                            {
                                values.Add(storableRow[c]);
                            }
                        }
                        // Cells are joined as they are, so a tab or line break inside a value is
                        // written unchanged.
                        writer.WriteLine(String.Join("\t", values));
                    }
                }
            }
        }
                
        #region IDisposable Members

        public void Dispose()
        {
            lock (fileLock)
            {

                this.CloseStreams();

                // Expects Init to have run, since the table is created there.
                this.table.Dispose();
            }            
        }
        
        #endregion

        static StorableDataTable()
        {
            // Each alternative is one line break, so "\n\n\n" becomes "\r\n". A single CRLF
            // matches as CR then LF and is rewritten as the same CRLF, while a lone "\n" is left
            // alone.
            newLinesRegex = new System.Text.RegularExpressions.Regex(@"(\x0d|\x0d\x0a|\x0a){2,}", System.Text.RegularExpressions.RegexOptions.Compiled);

        }

        private static string cleanUpText(string text)
        {
            return newLinesRegex.Replace(text, "\x0d\x0a");
        }
    }
}
