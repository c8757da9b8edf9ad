/*
 * Holds a hyperlink together with the base URL it relates to, flags for how the link relates to
 * that base, and the index of its keywords line.
 */
namespace TALBELORPro.Addin.Common.Model
{
    public class AddinHyperLink
    {
        public string BaseUrl { get; private set; }

        public bool IsBaseUrlAsSearchUrl { get; private set; }

        public bool IsUrlRelativeToBase { get; private set; }

        /// <summary>
        /// Url and KeywordsLineIndex stay publicly settable, so they can be changed after
        /// construction; the other values are fixed by the constructor.
        /// </summary>
        public string Url { get; set; }

        public int KeywordsLineIndex { get; set; }

        public AddinHyperLink(string baseUrl, bool isBaseUrlAsSearchUrl, bool isUrlRelativeToBase, string url, int keywordsLineIndex)
        {
            this.BaseUrl = baseUrl;
            this.IsBaseUrlAsSearchUrl = isBaseUrlAsSearchUrl;
            this.IsUrlRelativeToBase = isUrlRelativeToBase;
            this.Url = url;
            this.KeywordsLineIndex = keywordsLineIndex;
        }
    }
}
