using Core2.Utils;
using Engine.MultiThreading.Web;

namespace Engine.MultiThreading.WebScraper
{
    public class VisualExpressionBuilderResult
    {
        /// <summary>
        /// Lazy run of characters with no angle bracket, so a match cannot cross into or out of a
        /// tag.
        /// </summary>
        private const string patternNotTagSymbol = "[^<>]*?";
        /// <summary>
        /// Lazy run of anything up to the next '&gt;', so a match stays inside a single tag.
        /// </summary>
        private const string patternNotTagCloseBracket = "[^>]*?";

        public string RegexPatternBefore { get; private set; }
        public string RegexGUIPatternBefore
        {
            get { return null; }
        }
        public string RegexPatternAfter { get; private set; }
        public string RegexGUIPatternAfter
        {
            get { return null; }
        }
        public string RegexPattern { get; private set; }

        public VisualExpressionBuilderResult(string regexPatternBefore, string regexPatternAfter)
        {
        }
    }
}
