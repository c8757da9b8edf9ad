/*
 * Carries the data reported for a newly fetched URL. That covers response header values such as
 * dates and character set, byte counts, timing, the file the body was saved to, and its place in
 * the crawl by level and parent task. Only five fields are set by the constructor; the rest keep
 * their empty or zero defaults until assigned.
 */
using System;

namespace Engine.MultiThreading.WebScraper.Override
{
    [global::System.ComponentModel.LicenseProvider(typeof(ScraperLicenseProvider))]
    public class NewUrlInfo
    {
       
        public string TaskUniqueName = "";
        public string ParentTaskUniqueName = "";
        public string ReferrerUrl = "";
        public long DownloadedSize = 0;
        public long UrlSize = 0;

        public string BodyCharacterSet = "";
        public string PageBodyFileName = "";
        public bool IsSaveCookie = false;
        public bool IsXml = false;

        public string LastModified = "";
        public string Date = "";
        public string Expires = "";
        public TimeSpan ResponseTime = new TimeSpan();

        public string UniqueNumber = "";

        public string RedirectedUrl = "";
        public string OriginalUrl = "";

        public string Title = "";
        public int Level = 0;

        static NewUrlInfo()
        {
            global::System.ComponentModel.LicenseManager.Validate(typeof(NewUrlInfo));
        }

        /// <summary>
        /// Arguments are stored exactly as given, with no checks, so a null passed here ends up in
        /// the matching string field.
        /// </summary>
        public NewUrlInfo(string uniqueNumber,string originalUrl,string redirectedUrl, string title, int level)
        {
            UniqueNumber = uniqueNumber;
            OriginalUrl = originalUrl;
            RedirectedUrl = redirectedUrl;
            Title = title;
            Level = level;
        }
        
    }
}
