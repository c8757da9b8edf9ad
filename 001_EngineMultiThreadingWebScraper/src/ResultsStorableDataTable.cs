using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Engine.MultiThreading.Export;
using Engine.MultiThreading.Storage;
using Engine.MultiThreading.Common.DataTableUtils;
using Engine.MultiThreading.Common.FileSystemExtensions;
using Engine.MultiThreading.Common.Interfaces;
using Engine.MultiThreading.Common.StringExtensions;
using Engine.MultiThreading.Common.Utilities;
using Engine.MultiThreading.WebScraper.Common.HashHelper;
using Dt = Engine.MultiThreading.Common.DataTableUtils.DataTableFunctions;
using DSQ = Engine.MultiThreading.Common.DataTableUtils.DataSetQueries;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// Represents a table that keeps scrapped results on the disc to save RAM. 
    /// </summary>
    public class ResultsStorableDataTable : IDisposable
    {
        /// <summary>
        /// The is enabled hash list
        /// </summary>
        public bool IsEnabledHashList = true;

        /// <summary>
        /// The rows on disk, and the keys of the items added while IsEnabledHashList.
        /// </summary>
        private StorableDataTable storableDataTable = new StorableDataTable();
        private StorableHashList storableHashList;

        /// <summary>
        /// Gets or sets the list unique ID.
        /// </summary>
        /// <value>The list unique ID.</value>
        public string ListUniqueID { get; set; }

        /// <summary>
        /// Gets the items count.
        /// </summary>
        /// <value>The items count.</value>
        public int ItemsCount { get { return storableDataTable.TotalItemsCount; } }

        /// <summary>
        /// One lock object per table, so locking it only blocks other users of the same instance.
        /// </summary>
        private object _exportLocker = new object();

        /// <summary>
        /// Gets the rows.
        /// </summary>
        /// <value>The rows.</value>
        public DataRowCollection Rows { get { return storableDataTable.Rows; } }

        /// <summary>
        /// Gets the columns.
        /// </summary>
        /// <value>The columns.</value>
        public DataColumnCollection Columns { get { return storableDataTable.Columns; } }

        /// <summary>
        /// Sets the filter.
        /// </summary>
        /// <value>The filter.</value>
        public string Filter { set { storableDataTable.Filter = value; } }

        /// <summary>
        /// Gets the table.
        /// </summary>
        /// <value>The table.</value>
        public DataTable Table { get { return storableDataTable.Table; } }

        /// <summary>
        /// Sets the forced storage folder.
        /// </summary>
        /// <value>The forced storage folder.</value>
        public string ForcedStorageFolder { set { storableDataTable.ForcedStorageFolder = value; } }

        #region Public constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ResultsStorableDataTable" /> class.
        /// </summary>
        public ResultsStorableDataTable()
        {
        }

        #endregion Public constructors

        #region Public methods

        /// <summary>
        /// Inits this instance.
        /// </summary>
        public void Init()
        {
            // A table given a ListUniqueID reopens the files and hash list of that ID.
            storableDataTable.Init();
            if (string.IsNullOrEmpty(ListUniqueID))
            {
                ListUniqueID = storableDataTable.UniqueID;
            }
            storableDataTable.UniqueID = ListUniqueID;
            storableDataTable.StorageFolder = (string)EntityStorage.StorageProvider.Settings[StorageConsts.Setting.Name.ExtendedStorage];
            AddColumn(ServiceDataColumns.KeyColumnName, ServiceDataColumns.KeyColumnName);
            AddColumn(ServiceDataColumns.ParentItemIndexColumnName, ServiceDataColumns.ParentItemIndexColumnName);
            if (IsEnabledHashList)
            {
                storableHashList = new StorableHashList();
                storableHashList.UniqueID = ListUniqueID;
                storableHashList.Init();
            }
        }

        /// <summary>
        /// Adds the column.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="columnCaption">The column caption.</param>
        /// <returns>Colun</returns>
        public DataColumn AddColumn(string columnName, string columnCaption)
        {
            DataColumn column = storableDataTable.AddColumn(columnName, columnCaption);
            // The files do not hold the columns: their names are kept beside the index, so that
            // DataRecoverer can reopen the table.
            if (storableDataTable.StorageFolder.Length > 0)
            {
                Directory.CreateDirectory(storableDataTable.StorageFolder);
            }
            File.WriteAllLines(storableDataTable.StorageIndexFileName + ".columns", Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            return column;
        }

        /// <summary>
        /// Adds the item.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="parentItemIndex">Index of the parent item.</param>
        /// <param name="values">The values.</param>
        /// <returns>The row's index, or -1 for a key already held.</returns>
        public int AddItem(string key, string parentItemIndex, List<string> values)
        {
            int id;
            // A key already in the hash list is refused.
            if (IsEnabledHashList && !AddHashValueToHashList(key, out id))
            {
                return -1;
            }
            lock (_exportLocker)
            {
                DataRow newRow = Table.NewRow();
                CreateDataRow(newRow, key, parentItemIndex, values);
                return storableDataTable.AppendRowToEndOfFile(newRow);
            }
        }

        /// <summary>
        /// Removes the item.
        /// </summary>
        /// <param name="hashValue">The hash value.</param>
        public void RemoveItem(string hashValue)
        {
            int itemIndex = IndexOfKey(hashValue);
            if (itemIndex >= 0)
            {
                storableDataTable.RemoveRow(itemIndex);
            }
            if (IsEnabledHashList)
            {
                storableHashList.DeleteHash(hashValue);
            }
        }

        /// <summary>
        /// Adds the hash value to hash list.
        /// </summary>
        /// <param name="hashValue">The hash value.</param>
        /// <param name="id">The id.</param>
        /// <returns><c>true</c> if XXXX, <c>false</c> otherwise</returns>
        public bool AddHashValueToHashList(string hashValue, out int id)
        {
            return storableHashList.AddHash(hashValue, out id);
        }

        /// <summary>
        /// Updates the hash value.
        /// </summary>
        /// <param name="hash">The hash.</param>
        /// <param name="value">The value.</param>
        public void UpdateHashValue(string hash, string value)
        {
            storableHashList.UpdateHashValue(hash, value);
        }
        /// <summary>
        /// Containses the hash.
        /// </summary>
        /// <param name="hashValue">The hash value.</param>
        /// <returns><c>true</c> if XXXX, <c>false</c> otherwise</returns>
        public bool ContainsHash(string hashValue)
        {
            string value;
            return storableHashList.ContainsHash(hashValue, out value);
        }

        /// <summary>
        /// Opens the streams.
        /// </summary>
        public void OpenStreams()
        {
            storableDataTable.OpenStreamsIfNeed();
        }

        /// <summary>
        /// Determines whether [is already loaded rows] [the specified start row index].
        /// </summary>
        /// <param name="startRowIndex">Start index of the row.</param>
        /// <param name="endRowIndex">Index of the end row.</param>
        /// <returns><c>true</c> if [is already loaded rows] [the specified start row index]; otherwise, <c>false</c>.</returns>
        public bool IsAlreadyLoadedRows(int startRowIndex, int endRowIndex)
        {
            return storableDataTable.RowCount > 0 && startRowIndex >= storableDataTable.LoadedStartRowIndex && endRowIndex <= storableDataTable.LoadedEndRowIndex;
        }

        /// <summary>
        /// Loads the specified start row index.
        /// </summary>
        /// <param name="startRowIndex">Start index of the row.</param>
        /// <param name="endRowIndex">Index of the end row.</param>
        /// <param name="trimLength">Length of the trim.</param>
        /// <param name="shouldReplaceNonPrintableCharacters">if set to <c>true</c> [should replace non printable characters].</param>
        public void Load(int startRowIndex, int endRowIndex, int trimLength, bool shouldReplaceNonPrintableCharacters)
        {
            storableDataTable.Load(startRowIndex, endRowIndex, trimLength, shouldReplaceNonPrintableCharacters);
        }

        /// <summary>
        /// Saves the data row.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="parentItemIndex">Index of the parent item.</param>
        /// <param name="values">The values.</param>
        public void SaveDataRow(string key, string parentItemIndex, List<string> values)
        {
            lock (_exportLocker)
            {
                DataRow newRow = Table.NewRow();
                CreateDataRow(newRow, key, parentItemIndex, values);
                storableDataTable.AppendRowToEndOfFile(newRow);
            }
        }

        /// <summary>
        /// Closes the streams.
        /// </summary>
        public void CloseStreams()
        {
            storableDataTable.CloseStreams();
        }

        /// <summary>
        /// Gets the item by index.
        /// </summary>
        /// <param name="itemIndex">Index of the item.</param>
        /// <returns>Dictionary values</returns>
        public Dictionary<string, string> GetItemByIndex(int itemIndex)
        {
            return storableDataTable.GetItemFromFileByIndex(itemIndex);
        }

        /// <summary>
        /// Gets the item by key.
        /// </summary>
        /// <param name="itemKey">The item key.</param>
        /// <returns>Dictionary values</returns>
        public Dictionary<string, string> GetItemByKey(string itemKey)
        {
            int itemIndex = IndexOfKey(itemKey);
            return itemIndex >= 0 ? GetItemByIndex(itemIndex) : null;
        }

        /// <summary>
        /// Export to XLS
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="isExportWithParent">if set to <c>true</c> [is export with parent].</param>
        public void Export(string fileName, bool isExportWithParent)
        {
            lock (_exportLocker)
            {
                OpenStreams();
                if (ItemsCount > 0)
                {
                    Load(0, ItemsCount - 1, 0, false);
                }
                // Every column but the key, and the parent index only when asked for.
                List<string> columnNames = Columns.Cast<DataColumn>().Select(c => c.ColumnName).Where(n => n != ServiceDataColumns.KeyColumnName && (isExportWithParent || n != ServiceDataColumns.ParentItemIndexColumnName)).ToList();
                using (AsyncExcelFileCreator excelFileCreator = new AsyncExcelFileCreator(fileName))
                {
                    new DataTableMerger().Merge(null, false, ServiceDataColumns.KeyColumnName, ServiceDataColumns.ParentItemIndexColumnName, Table, columnNames, new DataTable[0], excelFileCreator);
                }
            }
        }

        /// <summary>
        /// Creates the default object.
        /// </summary>
        /// <returns>ResultsStorableDataTable</returns>
        public static ResultsStorableDataTable CreateDefaultObject()
        {
            ResultsStorableDataTable resultsStorableDataTable = new ResultsStorableDataTable();
            resultsStorableDataTable.Init();
            resultsStorableDataTable.AddColumn(ServiceDataColumns.DefaultColumnName, ServiceDataColumns.DefaultColumnName);
            return resultsStorableDataTable;
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Index of the item with the key, or -1. Removing an item moves the later ones up, so the
        /// rows are searched rather than remembered.
        /// </summary>
        private int IndexOfKey(string key)
        {
            OpenStreams();
            for (int i = ItemsCount - 1; i >= 0; i--)
            {
                if (GetItemByIndex(i)[ServiceDataColumns.KeyColumnName] == key)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Creates the data row.
        /// </summary>
        /// <param name="newRow">The new row.</param>
        /// <param name="key">The key.</param>
        /// <param name="parentItemIndex">Index of the parent item.</param>
        /// <param name="values">The values.</param>
        private void CreateDataRow(DataRow newRow, string key, string parentItemIndex, List<string> values)
        {
            // The values fill the columns after the two service columns, in order.
            newRow[ServiceDataColumns.KeyColumnName] = key;
            newRow[ServiceDataColumns.ParentItemIndexColumnName] = parentItemIndex;
            for (int i = 0; i < values.Count; i++)
            {
                newRow[i + 2] = values[i];
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            storableDataTable.Dispose();
            if (storableHashList != null)
            {
                storableHashList.Dispose();
            }
        }

        #endregion Private methods
    }
}
