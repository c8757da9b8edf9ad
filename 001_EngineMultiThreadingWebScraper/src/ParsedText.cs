using System;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// A node of the parser tree: one kind of data searched for in a page.
    /// </summary>
    public class ParsedText
    {
    }
}
