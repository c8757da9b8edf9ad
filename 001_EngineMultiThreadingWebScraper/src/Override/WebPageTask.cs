/*
 * A scraper task for one web page: the type checks its license before first use, reports status
 * from a copy of the page's info, and on disposal closes the page's response and may delete the
 * downloaded body file.
 */
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Web;

using Engine.MultiThreading.Common;
using Engine.MultiThreading.Storage;
using Engine.MultiThreading.Web;
using TALBELORPro.Addin.Common.Annotations;

namespace Engine.MultiThreading.WebScraper.Override
{
    [LicenseProvider(typeof(ScraperLicenseProvider))]
    public class WebPageTask : Task, IPersistableEntity
    {
        #region Properties

        private static bool _isDebug;

        public static bool IsDebug
        {
            get { return _isDebug; }
            set { _isDebug = value; }
        } // End Property

        /// <summary>
        /// The page this task requests, downloads and parses.
        /// </summary>
        public IWebPageData Page;

        #endregion End Properties

        /// <summary>
        /// Runs once before the type is first used; LicenseManager.Validate throws a
        /// LicenseException when the provider grants no license, so no task can be created then.
        /// </summary>
        static WebPageTask()
        {
            LicenseManager.Validate(typeof(WebPageTask));
        }

        public WebPageTask(string uniqueName, string parentUniqueName) : base(uniqueName, parentUniqueName)
        {
        }

                #region Methods

        public override TaskStatusInfo PrepareStatusInfo()
        {
            WebScraperTaskStatusInfo statusInfo = (WebScraperTaskStatusInfo)Page.Info.Clone();
            statusInfo.Status = statusInfo.State;
            return statusInfo;
        }

        public void MarkAsPersisted()
        {
            // Once stored, the task's data is what a continued session restores.
            data.IsRestoredFromStorage = true;
        }

        protected override void Disposing()
        {
            // The response is closed before the body file is checked or deleted.
            Close();
            // The body file is deleted only when the behaviour setting does not ask to keep it and
            // the file exists, so a missing file is skipped.
            if (!EngineGlobal.Behaviour.ShouldNonDeleteBodyFile && File.Exists(Page.Info.BodyFileName))
                File.Delete(Page.Info.BodyFileName);
        }

        public override void Close()
        {
            // A null response is skipped, leaving Close as a no-op.
            if (Page.Response != null)
                Page.Response.Close();
        }

#endregion End Methods
    } // End Class
}
