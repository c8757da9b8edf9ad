/*
 * Holds one downloaded search engine page: the referrer URI, the downloaded URI, the cached body
 * file name and the body text, all fixed by the constructor.
 */
using System;

namespace TALBELORPro.Addin.Common.Model
{
    public class SearchEngineResult
    {
        /// <summary>
        /// The constructor leaves Keyword and NewBody null until a caller assigns them.
        /// </summary>
        public string Keyword { get; set; }
        
        public Uri ReferrerSearchEngineUri { get; private set; }

        public Uri DownloadedUri { get; private set; }

        public string CachedBodyFileName { get; private set; }

        public string Body { get; private set; }

        public string NewBody { get; set; }

        public SearchEngineResult(Uri referrerSearchEngineUri, Uri downloadedUri, string cachedBodyFileName, string body)
        {
            this.ReferrerSearchEngineUri = referrerSearchEngineUri;
            this.DownloadedUri = downloadedUri;
            this.Body = body;
            this.CachedBodyFileName = cachedBodyFileName;
        }
    }
}
