using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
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
        /// Gets or sets the list unique ID.
        /// </summary>
        /// <value>The list unique ID.</value>
        public string ListUniqueID { get; set; }

        /// <summary>
        /// Gets the items count.
        /// </summary>
        /// <value>The items count.</value>
        public int ItemsCount { get; }

        /// <summary>
        /// One lock object per table, so locking it only blocks other users of the same instance.
        /// </summary>
        private object _exportLocker = new object();

        /// <summary>
        /// Gets the rows.
        /// </summary>
        /// <value>The rows.</value>
        public DataRowCollection Rows { get; }

        /// <summary>
        /// Gets the columns.
        /// </summary>
        /// <value>The columns.</value>
        public DataColumnCollection Columns { get; }

        /// <summary>
        /// Sets the filter.
        /// </summary>
        /// <value>The filter.</value>
        public string Filter { set { } }

        /// <summary>
        /// Gets the table.
        /// </summary>
        /// <value>The table.</value>
        public DataTable Table { get; }

        /// <summary>
        /// Sets the forced storage folder.
        /// </summary>
        /// <value>The forced storage folder.</value>
        public string ForcedStorageFolder { set { } }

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
        }

        /// <summary>
        /// Adds the column.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="columnCaption">The column caption.</param>
        /// <returns>Colun</returns>
        public DataColumn AddColumn(string columnName, string columnCaption)
        {
            return null;
        }

        /// <summary>
        /// Adds the item.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="parentItemIndex">Index of the parent item.</param>
        /// <param name="values">The values.</param>
        /// <returns>0</returns>
        public int AddItem(string key, string parentItemIndex, List<string> values)
        {
            return 0;
        }

        /// <summary>
        /// Removes the item.
        /// </summary>
        /// <param name="hashValue">The hash value.</param>
        public void RemoveItem(string hashValue)
        {
        }

        /// <summary>
        /// Adds the hash value to hash list.
        /// </summary>
        /// <param name="hashValue">The hash value.</param>
        /// <param name="id">The id.</param>
        /// <returns><c>true</c> if XXXX, <c>false</c> otherwise</returns>
        public bool AddHashValueToHashList(string hashValue, out int id)
        {
            id = 0;
            return true;
        }

        /// <summary>
        /// Updates the hash value.
        /// </summary>
        /// <param name="hash">The hash.</param>
        /// <param name="value">The value.</param>
        public void UpdateHashValue(string hash, string value)
        {
        }
        /// <summary>
        /// Containses the hash.
        /// </summary>
        /// <param name="hashValue">The hash value.</param>
        /// <returns><c>true</c> if XXXX, <c>false</c> otherwise</returns>
        public bool ContainsHash(string hashValue)
        {
            return true;
        }

        /// <summary>
        /// Opens the streams.
        /// </summary>
        public void OpenStreams()
        {
        }

        /// <summary>
        /// Determines whether [is already loaded rows] [the specified start row index].
        /// </summary>
        /// <param name="startRowIndex">Start index of the row.</param>
        /// <param name="endRowIndex">Index of the end row.</param>
        /// <returns><c>true</c> if [is already loaded rows] [the specified start row index]; otherwise, <c>false</c>.</returns>
        public bool IsAlreadyLoadedRows(int startRowIndex, int endRowIndex)
        {
            return true;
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
        }

        /// <summary>
        /// Saves the data row.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="parentItemIndex">Index of the parent item.</param>
        /// <param name="values">The values.</param>
        public void SaveDataRow(string key, string parentItemIndex, List<string> values)
        {
        }

        /// <summary>
        /// Closes the streams.
        /// </summary>
        public void CloseStreams()
        {
        }

        /// <summary>
        /// Gets the item by index.
        /// </summary>
        /// <param name="itemIndex">Index of the item.</param>
        /// <returns>Dictionary values</returns>
        public Dictionary<string, string> GetItemByIndex(int itemIndex)
        {
            return null;
        }

        /// <summary>
        /// Gets the item by key.
        /// </summary>
        /// <param name="itemKey">The item key.</param>
        /// <returns>Dictionary values</returns>
        public Dictionary<string, string> GetItemByKey(string itemKey)
        {
            return null;
        }

        /// <summary>
        /// Export to XLS
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="isExportWithParent">if set to <c>true</c> [is export with parent].</param>
        public void Export(string fileName, bool isExportWithParent)
        {
        }

        /// <summary>
        /// Creates the default object.
        /// </summary>
        /// <returns>ResultsStorableDataTable</returns>
        public static ResultsStorableDataTable CreateDefaultObject()
        {
            return null;
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Creates the data row.
        /// </summary>
        /// <param name="newRow">The new row.</param>
        /// <param name="key">The key.</param>
        /// <param name="parentItemIndex">Index of the parent item.</param>
        /// <param name="values">The values.</param>
        private void CreateDataRow(DataRow newRow, string key, string parentItemIndex, List<string> values)
        {
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion Private methods
    }
}
