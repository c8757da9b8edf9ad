/*
 * Carries the record kept for a URL whose download failed: error text, referrer, response time,
 * byte counts and the task names that tie it to its parent task.
 */
using System;

namespace Engine.MultiThreading.WebScraper.Override
{
     [global::System.ComponentModel.LicenseProvider(typeof(ScraperLicenseProvider))]
    public class BadUrlInfo
    {
       

        public string ReferrerUrl = "";
        public string ErrorMessage = "";
        public TimeSpan ResponseTime = new TimeSpan();
        public string TaskUniqueName = "";
        public string ParentTaskUniqueName = "";
        public string OriginalUrl = "";
        public long DownloadedSize = 0;
        public long UrlSize = 0;

        /// <summary>
        /// The type initializer runs once, before the type is first used, and
        /// LicenseManager.Validate throws if no valid license is granted for the type.
        /// </summary>
        static BadUrlInfo()
        {
            global::System.ComponentModel.LicenseManager.Validate(typeof(BadUrlInfo));
        }

        public BadUrlInfo()
        {

        }
    }
}
