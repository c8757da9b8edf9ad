using System;
using System.IO;
using System.Runtime.CompilerServices;
using Engine.MultiThreading.Common.DataTableUtils;
using Engine.MultiThreading.Common.FileSystemExtensions;
using Engine.MultiThreading.Common.Interfaces;
using Engine.MultiThreading.Common.Utilities;
using Engine.MultiThreading.Storage;
using Dt = Engine.MultiThreading.Common.DataTableUtils.DataTableFunctions;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// Data recoverer class
    /// </summary>
    public class DataRecoverer
    {
       /// <summary>
       /// Only code inside DataRecoverer can set this. Outside code can only read it.
       /// </summary>
       public string ExtendedStorageFolder { get; private set; }

        /// <summary>
        /// Read-only outside the class, like ExtendedStorageFolder.
        /// </summary>
        public string ResultsFolder { get; private set; }

        /// <summary>
        /// Unlike the folders, the date range has public setters, so it can change after
        /// construction.
        /// </summary>
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataRecoverer" /> class.
        /// </summary>
        /// <param name="extendedStorageFolder">The extended storage folder.</param>
        /// <param name="resultsFolder">The results folder.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        public DataRecoverer(string extendedStorageFolder, string resultsFolder, DateTime fromDate, DateTime toDate)
        {
            ExtendedStorageFolder = extendedStorageFolder;
            ResultsFolder = resultsFolder;
            FromDate = fromDate;
            ToDate = toDate;
        }

        /// <summary>
        /// Extracts the data.
        /// </summary>
        public void ExtractData()
        {
            // Each storable table has one index file in the folder, named by its UniqueID; it is
            // written whenever a row is added or removed.
            foreach (string indexFileName in Directory.GetFiles(ExtendedStorageFolder, "*.indexStream"))
            {
                DateTime lastWriteTime = File.GetLastWriteTime(indexFileName);
                if (lastWriteTime < FromDate || lastWriteTime > ToDate)
                {
                    continue;
                }
                using (StorableDataTable storableDataTable = new StorableDataTable())
                {
                    storableDataTable.Init();
                    storableDataTable.StorageFolder = ExtendedStorageFolder;
                    storableDataTable.UniqueID = Path.GetFileNameWithoutExtension(indexFileName);
                    // The column names that ResultsStorableDataTable keeps beside the index.
                    foreach (string columnName in File.ReadAllLines(indexFileName + ".columns"))
                    {
                        storableDataTable.AddColumn(columnName, columnName);
                    }
                    storableDataTable.ExportToFile(Path.Combine(ResultsFolder, storableDataTable.UniqueID + ".txt"), true, false);
                }
            }
        }
    }
}
