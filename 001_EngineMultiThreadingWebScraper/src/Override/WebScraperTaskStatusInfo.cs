/*
 * Describes one scraping task's state as it moves through request, download and parse. The state
 * includes URL and redirect data, response header values, sizes, progress, errors, extracted page
 * parts such as meta tags, head and scripts, and parsed values grouped by key. It extends
 * TaskStatusInfo and implements ICloneable, so a separate object with the same field values can be
 * produced. Children and ParentInfo let statuses be linked into a tree.
 */
using System;
using System.Collections.Generic;
using Engine.MultiThreading.Common;

namespace Engine.MultiThreading.WebScraper.Override
{
    [global::System.ComponentModel.LicenseProvider(typeof(ScraperLicenseProvider))]
    public class WebScraperTaskStatusInfo : TaskStatusInfo, ICloneable
    {

        public string Url = "";
        public string Title = "";
        public string RedirectedUrl = "";
        public int Level = 0;

        public string TaskUniqueName = "";
        public string ParentTaskUniqueName = "";

        public string ReferrerUrl = "";
        public string StateDescription = "";
        public int Percent = 0;
        public string ProxyName = "";
        public long UrlSize = 0;
        public long DownloadedSize = 0;
        public string BodyFileName = "";
        public string BodyCharacterSet = "";
        public bool IsSaveCookie = false;
        public bool IsXml = false;
        public string Date = "";
        public string Expires = "";
        public string LastModified = "";
        public TimeSpan ResponseTime = new TimeSpan();
        public string ErrorMessage = "";
        /// <summary>
        /// Created empty by the constructor and replaceable only from inside the class, as Clone
        /// does; callers add entries to the existing dictionary.
        /// </summary>
        public Dictionary<string,List<HashAndValue>> ParsedData { get; private set; }

        public string AnchorTag = "";
        public string BackgroundImage = "";
        public string Body = "";
        public string ChangedData = "";
        public string ChangedTypes = "";
        /// <summary>
        /// Children, Errors and Redirects are not created by the constructor and stay null until
        /// assigned, so readers must check before use.
        /// </summary>
        public List<WebScraperTaskStatusInfo> Children;
        public int Count = 0;
        public List<string> Errors;
        public DateTime EventDate;
        public string Header = "";
        public string ImgTag = "";
        public string Head = "";
        public bool IsLiveHandle = false;
        public bool IsOK = false;
        public string MetaDescription = "";
        public string MetaKeywords = "";
        public string MetaRedirectUrl = "";
        public string MetaTitle = "";
        /// <summary>
        /// Link to the parent status; Clone copies this reference, not the parent object.
        /// </summary>
        public WebScraperTaskStatusInfo ParentInfo;
        public long ParentObjectUniqueNumber = 0;
        public string ParserGroupName = "";
        public int ProceedProgress = 0;
        public double ProgressSpeed = 0;
        public List<string> Redirects;
        public int RedirectsQty = 0;
        public string ResponseError = "";
        public string Scripts = "";
        public string State = "";
        public string StatusDescription = "";
        public bool Success = false;

        static WebScraperTaskStatusInfo()
        {
            global::System.ComponentModel.LicenseManager.Validate(typeof(WebScraperTaskStatusInfo));
        }

        public WebScraperTaskStatusInfo()
        {
            ParsedData = new Dictionary<string, List<HashAndValue>>();
        }
        /// <summary>
        /// Left empty, so calling Init resets none of the fields declared here; a reused instance
        /// keeps its earlier values.
        /// </summary>
        public override void Init()
        {
        }
        /// <summary>
        /// Shallow copy: value fields and strings are copied, but Children, Errors, Redirects,
        /// ParsedData and ParentInfo are the same objects in both. Adding to a list or dictionary
        /// through the copy therefore also changes the source.
        /// </summary>
        public object Clone()
        {
            // The empty dictionary made by the constructor is dropped once ParsedData is
            // reassigned from the source.
            WebScraperTaskStatusInfo retVal = new WebScraperTaskStatusInfo();
            retVal.AnchorTag = AnchorTag;
            retVal.BackgroundImage = BackgroundImage;
            retVal.Body = Body;
            retVal.BodyCharacterSet = BodyCharacterSet;
            retVal.BodyFileName = BodyFileName;
            retVal.ChangedData = ChangedData;
            retVal.ChangedTypes = ChangedTypes;
            retVal.Children = Children;
            retVal.Count = Count;
            retVal.DownloadedSize = DownloadedSize;
            retVal.Errors = Errors;
            retVal.ErrorMessage = ErrorMessage;
            retVal.EventDate = EventDate;
            retVal.Expires = Expires;
            retVal.Header = Header;
            retVal.ImgTag = ImgTag;
            retVal.Date = Date;
            retVal.Head = Head;
            retVal.IsLiveHandle = IsLiveHandle;
            retVal.IsOK = IsOK;
            retVal.IsXml = IsXml;
            retVal.LastModified = LastModified;
            retVal.Level = Level;
            retVal.MetaDescription = MetaDescription;
            retVal.MetaKeywords = MetaKeywords;
            retVal.MetaRedirectUrl = MetaRedirectUrl;
            retVal.MetaTitle = MetaTitle;
            retVal.ParentInfo = ParentInfo;
            retVal.ParentObjectUniqueNumber = ParentObjectUniqueNumber;
            retVal.ParentTaskUniqueName = ParentTaskUniqueName;
            retVal.ParsedData = ParsedData;
            retVal.ParserGroupName = ParserGroupName;
            retVal.Percent = Percent;
            retVal.ProceedProgress = ProceedProgress;
            retVal.ProgressSpeed = ProgressSpeed;
            retVal.ProxyName = ProxyName;
            retVal.Redirects = Redirects;
            retVal.RedirectsQty = RedirectsQty;
            retVal.ReferrerUrl = ReferrerUrl;
            retVal.RedirectedUrl = RedirectedUrl;
            retVal.ResponseError = ResponseError;
            retVal.ResponseTime = ResponseTime;
            retVal.Scripts = Scripts;
            retVal.StateDescription = StateDescription;
            retVal.IsSaveCookie = IsSaveCookie;
            retVal.State = State;
            retVal.StatusDescription = StatusDescription;
            retVal.Success = Success;
            retVal.Title = Title;
            retVal.TaskUniqueName = TaskUniqueName;        
            retVal.Title = Title;
            retVal.Url = Url;
            retVal.UrlSize = UrlSize;
            return retVal;
        }
    }
}
