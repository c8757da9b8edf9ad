using System;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// Says which found phone and fax numbers are kept.
    /// </summary>
    public class FaxPhoneFilter
    {
    }
}
