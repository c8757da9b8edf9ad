using System;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// Says which found e-mails are kept.
    /// </summary>
    public class EmailFilter
    {
    }
}
