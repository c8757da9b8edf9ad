using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using System.IO;


namespace Engine.MultiThreading.Storage
{
    /// <summary>
    /// Pages a large text table through file-backed storage; only the rows between
    /// LoadedStartRowIndex and LoadedEndRowIndex sit in the in-memory DataTable.
    /// </summary>
    public class StorableDataTable: IDisposable
    {
        /// <summary>
        /// Serializes file access between AppendRowToEndOfFile and Dispose so streams are not
        /// closed while a row is being written.
        /// </summary>
        private object fileLock = new object();

        private const long MAX_POSITION_ROW_APPEND = Int64.MaxValue;

        private static System.Text.RegularExpressions.Regex newLinesRegex;

        FileStream _storageIndexStream;

        FileStream _storageIndexFilterStream;

        FileStream _storageIndexDeleteStream;

        FileStream _storageDataStream;

        string _dataTableUniqueUID;
        StorableDataColumns _storableDataColumns;
        StorableDataRows _storableDataRows;
        
        public int PageSize;
        public string UniqueID;

        int totalItemsCount;
        int lastOpenedRowIndex = 0;

        int loadedStartRowIndex = 0;
        int loadedEndRowIndex = 0;
        int trimLengthInChars = 0;

        string storageFolder;

        /// <summary>
        /// Setting a filter reopens the streams, because the filter value is part of the data file
        /// name.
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


        private FileStream __storageIndexStream
        {
            get
            {
                return this._storageIndexStream;
            }
        }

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
            // A non-empty ForcedStorageFolder always wins over the assigned value; otherwise a
            // trailing backslash is ensured so file names can be appended directly.
            set
            {
                if (!String.IsNullOrEmpty(ForcedStorageFolder))
                {
                    storageFolder = ForcedStorageFolder;
                    return;
                }
                if (String.IsNullOrEmpty(value))
                {
                    // An empty folder makes every storage file resolve relative to the current
                    // directory.
                    storageFolder = "";
                    return;
                }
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

        /// <summary>
        /// Unlike the index files, the data file sits next to the folder, not inside it: "C:\data\"
        /// with UniqueID "X" and filter "f" gives "C:\data_X_f.dataStream".
        /// </summary>
        internal string StorageDataFileName
        {
            get
            {
                // A null filter adds nothing, so the name ends in "_.dataStream".
                var dataStorageFileVersion = storageFilter;
                return StorageFolder.TrimEnd(new char[] { '\\' }) + '_' + UniqueID + "_" + dataStorageFileVersion + ".dataStream";
            }
        }

        public DataTable Table
        {
            get { return table; }
        }

        public string ForcedStorageFolder { get; set; }


        public StorableDataTable()
        {
        }
        
        /// <summary>
        /// Must be called before any other member; the constructor leaves table and the row and
        /// column stores null.
        /// </summary>
        public void Init()
        {
            this.table = new DataTable();
            _storableDataColumns = new StorableDataColumns();
            _storableDataRows = new StorableDataRows(_storableDataColumns);
            // A fresh GUID per table keeps the storage files of different instances apart in a
            // shared folder.
            _dataTableUniqueUID = System.Guid.NewGuid().ToString();
            this.UniqueID = _dataTableUniqueUID;
            PageSize = 50;
        }

        public void Clear()
        {
            this.loadedStartRowIndex = 0;
            this.loadedEndRowIndex = 0;
            this._storableDataColumns.Clear();
            this._storableDataRows.ClearRows();
        }
                
        /// <summary>
        /// The first row after a clear resets the counters so paging starts again at row zero.
        /// </summary>
        public DataRow NewRow()
        {
            // Counts only the in-memory row store, not totalItemsCount.
            if (this._storableDataRows.Rows.Count == 0)
            {
                totalItemsCount = 0;
                loadedStartRowIndex = 0;
                loadedEndRowIndex = 0;
            }
            var newRow = _storableDataRows.AddRow();
            return null;
        }

        public DataRow AddRow()
        {
            var newRow = this.NewRow();
            this.table.Rows.Add(newRow);
            return null;
        }

        public void ClearColumns()
        {
        }
        
        public DataColumn AddColumn(string columnName, string columnCaption)
        {           
            _storableDataColumns.Add(columnName, columnCaption);
            return null;
        }

        public void RenameColumn(string oldColumnName, string newColumnName)
        {
        }

        public void SetValue(DataRow dataRow, string columnName, string value)
        {
        }

        public string GetValue(DataRow dataRow, string columnName)
        {
            string res = null;
            return res;
        }

        public int AppendRowToEndOfFile(DataRow sourceDataRow)
        {
            lock (fileLock)
            {
                return 0;
            }
        }

        
        public void RemoveRow(int itemIndex)
        {
        }
        
        /// <summary>
        /// Both indexes are inclusive and must satisfy 0 &lt;= start &lt;= end &lt;
        /// TotalItemsCount; e.g. with 100 items, end may be at most 99.
        /// </summary>
        public void Load(int startRowIndex, int endRowIndex, int trimLength, bool shouldReplaceNonPrintableCharacters)
        {
            if (startRowIndex < 0 || startRowIndex > endRowIndex) throw new Exception(String.Format("Arguments startRowIndex and endRowIndex must be >=0 and startRowIndex <= endRowIndex"));
            if (endRowIndex>=totalItemsCount) throw new Exception(String.Format("Argument endRowIndex must be less than (totalItemsCount-1), totalItemsCount is {0}", totalItemsCount));
            
            
            // Resets the position of the last opened row before the loaded range is replaced.
            this.clear();             
            loadedStartRowIndex = startRowIndex;
            loadedEndRowIndex = endRowIndex;
        }

        
        private void loadRows(int startRowIndex, int endRowIndex, int trimLength, bool shouldReplaceNonPrintableCharacters, DataRowCollection appendToRows)
        {
        }
        
        public void OpenStreamsIfNeed()
        {
        }

        /// <summary>
        /// Safe to call repeatedly; each stream is closed only if open and then set to null.
        /// </summary>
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
            _storageIndexStream = null;
            _storageIndexDeleteStream = null;
            _storageIndexFilterStream = null;
            _storageDataStream = null;
        }

        public static void DeleteFiles(string storageFolder, string dataTableUniqueUID)
        {
        }

        private void initStreams()
        {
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
            
        }

        public Dictionary<string, string> GetItemFromFileByIndex(int itemIndex)
        {
            return null;
        }                

        public void ExportToFile(string fileName, bool isEncodeUtf8, bool isIncludeParent)
        {
        }
                
        #region IDisposable Members

        /// <summary>
        /// Takes fileLock so streams are not closed while an append is in progress.
        /// </summary>
        public void Dispose()
        {
            lock (fileLock)
            {

                this.CloseStreams();

                // Throws if Init was never called, because table is still null.
                this.table.Dispose();
            }            
        }
        
        #endregion

        static StorableDataTable()
        {
            // Matches a run of two or more line breaks of any style (CR, CRLF or LF).
            newLinesRegex = new System.Text.RegularExpressions.Regex(@"(\x0d|\x0d\x0a|\x0a){2,}", System.Text.RegularExpressions.RegexOptions.Compiled);

        }

        private static string cleanUpText(string text)
        {
            // Collapses every such run into one CRLF, so "a\n\n\nb" becomes "a\r\nb".
            return newLinesRegex.Replace(text, "\x0d\x0a");
        }
    }
}
