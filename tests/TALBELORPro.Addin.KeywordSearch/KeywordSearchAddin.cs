/*
 * Turns a text input into one search URL per keyword. ParseInputData keeps the non-empty lines as
 * keywords and builds a KeywordUrlEmitter over that same array. SaveResultsData writes that array
 * to OutputFile, one keyword per line. The emitter accepts every link from a result page
 * unchanged, never asks for authorization, never reports a redirect, and hands each parsed result
 * to any ResultParsing handler before returning it.
 */
using System;
using System.IO;
using System.Linq;
using TALBELORPro.Addin.Common;
using TALBELORPro.Addin.Common.Model;
using TALBELORPro.Addin.Common.Model.Abstract;

namespace TALBELORPro.Addin.KeywordSearch
{
    /// <summary>
    /// A sample add-in, as a caller hands one in: its input file holds one keyword a line, and its
    /// URL emitter gives one search URL for each keyword.
    /// </summary>
    public class KeywordSearchAddin : CommonAddin
    {
        /// <summary>
        /// Starts as an empty array, so SaveResultsData writes an empty file if it runs before any
        /// input is parsed.
        /// </summary>
        private string[] keywords = new string[0];

        public override string AddinName { get { return "KeywordSearch"; } }

        public override string AddinDescription { get { return "Searches for each keyword of a list"; } }

        public override void ParseInputData(string text)
        {
            // Splitting on both characters with RemoveEmptyEntries handles CR LF, LF and blank
            // lines: "a\r\n\r\nb" gives a and b, while lines of spaces are kept.
            keywords = text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            UrlEmitter = new KeywordUrlEmitter(keywords);
        }

        public override void SaveResultsData()
        {
            File.WriteAllLines(OutputFile, keywords);
        }
    }

    public class KeywordUrlEmitter : ISearchEngineUrlEmitter
    {
        private readonly string[] keywords;

        public KeywordUrlEmitter(string[] keywords)
        {
            this.keywords = keywords;
        }

        public int CurrentSearchEngineIndex { get { return 0; } }

        public IKeywordGenerator KeywordGenerator { get; set; }

        /// <summary>
        /// The setter discards the emitter it is given, so no default emitter is ever used.
        /// </summary>
        public ISearchEngineUrlEmitter DefaultUrlEmitter { set { } }

        public event Action<SearchEngineResult> ResultParsing;

        public SearchEngineUrl[] EmitSearchEngineUrls()
        {
            // Country is any for every URL, and the keyword is escaped, so "a b" goes into the
            // query as a%20b.
            return keywords.Select(k => new SearchEngineUrl { Country = "any", Url = "https://search.example/?q=" + Uri.EscapeDataString(k) }).ToArray();
        }

        public bool IsValidHyperLinkFromSearchEngineResultPage(AddinHyperLink addinHyperLink, out string updatedUrl)
        {
            updatedUrl = addinHyperLink.Url;
            return true;
        }

        public SearchEngineResult Parse(Uri referrerSearchEngineUri, Uri downloadedUri, string cachedBodyFileName, string body)
        {
            SearchEngineResult result = new SearchEngineResult(referrerSearchEngineUri, downloadedUri, cachedBodyFileName, body);
            // The null check skips raising the event when no handler is attached, and the result
            // is returned either way.
            if (ResultParsing != null)
                ResultParsing(result);
            return result;
        }

        public bool DoesUrlRequireAuthorization(string url)
        {
            return false;
        }

        public bool DidBodyAuthorize(string url, string body)
        {
            return true;
        }

        public bool HasBodyRedirect(string url, string body, ref string redirectedUrl)
        {
            return false;
        }
    }
}
