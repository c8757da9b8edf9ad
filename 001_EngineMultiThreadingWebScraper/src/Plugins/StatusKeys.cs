/*
 * Defines the fixed string names for task states, from request through download and parse to done,
 * error, no data or already existing.
 */
namespace Plugins
{
    [global::System.ComponentModel.LicenseProvider(typeof(ScraperLicenseProvider))]
    static internal class StatusKeys
    {
        public const string RequestStatus = "Request";
        public const string ErrorStatus = "Error";
        public const string DownloadStatus = "Download";
        public const string DownloadedStatus = "Downloaded";
        public const string ParseStatus = "Parse";
        public const string ParsedStatus = "Parsed";
        public const string NoDataStatus = "NoData";
        public const string DoneStatus = "Done";
        public const string IsAlreadyExistsStatus = "IsAlreadyExists";

        static StatusKeys()
        {
            // Const values are compiled into the code that uses them, so reading these constants
            // does not by itself run this constructor.
            global::System.ComponentModel.LicenseManager.Validate(typeof(StatusKeys));
        }
    }
}
