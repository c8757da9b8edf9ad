using System;
using System.Runtime.CompilerServices;
using Engine.MultiThreading.Common.DataTableUtils;
using Engine.MultiThreading.Common.FileSystemExtensions;
using Engine.MultiThreading.Common.Interfaces;
using Engine.MultiThreading.Common.Utilities;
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

        }

        /// <summary>
        /// Extracts the data.
        /// </summary>
        public void ExtractData()
        {
        }
    }
}
