/*
 * Pairs a search URL with a country string; both are freely settable.
 */
namespace TALBELORPro.Addin.Common.Model
{
    public class SearchEngineUrl
    {
        public string Country { get; set; }

        public string Url { get; set; }
    }
}
