using System;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// One saved session file of a batch.
    /// </summary>
    public class BatchSession
    {
        /// <summary>
        /// The session group, which is also the name of the batch sub-folder that holds the file.
        /// </summary>
        public string Group { get; private set; }

        /// <summary>
        /// Full name of the session file.
        /// </summary>
        public string FileName { get; private set; }

        public BatchSession(string group, string fileName)
        {
            Group = group;
            FileName = fileName;
        }
    }
}
