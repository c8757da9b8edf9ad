using Core2.Utils;
using Engine.MultiThreading.Web;
using System.Text.RegularExpressions;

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
            get { return ToGUIPattern(RegexPatternBefore); }
        }
        public string RegexPatternAfter { get; private set; }
        public string RegexGUIPatternAfter
        {
            get { return ToGUIPattern(RegexPatternAfter); }
        }
        public string RegexPattern { get; private set; }

        public VisualExpressionBuilderResult(string regexPatternBefore, string regexPatternAfter)
        {
            RegexPatternBefore = ToRegexPattern(regexPatternBefore);
            RegexPatternAfter = ToRegexPattern(regexPatternAfter);
            // The data between the two parts is the text up to the next tag.
            RegexPattern = RegexPatternBefore + "(" + patternNotTagSymbol + ")" + RegexPatternAfter;
        }

        /// <summary>
        /// Text is matched literally; a tag keeps its name but takes any attributes.
        /// </summary>
        private static string ToRegexPattern(string part)
        {
            return Regex.Replace(part, @"<(/?\w+)[^>]*>|[^<]+|<", m => m.Groups[1].Success ? "<" + m.Groups[1].Value + patternNotTagCloseBracket + ">" : Regex.Escape(m.Value));
        }

        /// <summary>
        /// For display: every run that the pattern leaves open is shown as '*', the rest as plain text.
        /// </summary>
        private static string ToGUIPattern(string pattern)
        {
            return Regex.Unescape(pattern.Replace(patternNotTagCloseBracket, "*"));
        }
    }
}
