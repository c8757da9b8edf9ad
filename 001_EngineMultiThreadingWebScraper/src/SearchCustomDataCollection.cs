using System;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// The custom data definitions of a session.
    /// </summary>
    public class SearchCustomDataCollection
    {
    }
}
