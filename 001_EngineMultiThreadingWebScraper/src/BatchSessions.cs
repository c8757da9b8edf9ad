using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Engine.MultiThreading.Common.FileSystemExtensions;
using Engine.MultiThreading.Common.StringExtensions;
using Engine.MultiThreading.Common.Utilities;
using Engine.MultiThreading.WebScraper.Batch;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// Holds process-wide batch state in static fields, so every caller sees and changes the same
    /// sessions, filter and current session.
    /// </summary>
    public static class BatchSessions
    {
        /// <summary>
        /// Items returns this same list, not a copy, so changes made through Items change this
        /// list.
        /// </summary>
        private static List<BatchSession> _items;
        private static bool _isRunning;
        private static string _filter;
        /// <summary>
        /// Stays null until a session is made current, so readers of CurrentSession must handle
        /// null.
        /// </summary>
        private static BatchSession _currentSession;
        /// <summary>
        /// Starts as an empty string rather than null, so it can be read before any session has set
        /// it.
        /// </summary>
        private static string _currentSessionResultsFolderName;

        #region Main method

        /// <summary>
        /// Initializes static members of the <see cref="BatchSessions"/> class.
        /// </summary>
        static BatchSessions()
        {
            // A static constructor runs once, before the first access to any member. Unlike the
            // field defaults, it sets the two strings to empty rather than null.
            _items = new List<BatchSession>();
            _isRunning = false;
            _filter = string.Empty;
            _currentSession = null;
            _currentSessionResultsFolderName = string.Empty;
        }

        #endregion Main method

        #region Public properties

        /// <summary>
        /// Gets the batch sessions.
        /// </summary>
        /// <value>The batch sessions.</value>
        public static List<BatchSession> Items
        {
            // Returns the live list, so anything added or removed here shows up for every other
            // caller.
            get { return _items; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is running.
        /// </summary>
        /// <value><c>true</c> if this instance is running; otherwise, <c>false</c>.</value>
        public static bool IsRunning
        {
            get { return _isRunning; }
        }

        /// <summary>
        /// Gets or sets the filter.
        /// </summary>
        /// <value>The filter.</value>
        public static string Filter
        {
            // Any caller can replace the filter, and the new value applies to all users of this
            // class because the field is static.
            get { return _filter; }
            set { _filter = value; }
        }

        /// <summary>
        /// Gets the current session.
        /// </summary>
        /// <value>The current session.</value>
        public static BatchSession CurrentSession
        {
            get { return _currentSession; }
        }

        /// <summary>
        /// Gets the current session results folder name.
        /// </summary>
        /// <value>The current session results folder name.</value>
        public static string CurrentSessionResultsFolderName
        {
            get { return _currentSessionResultsFolderName; }
        }

        /// <summary>
        /// Called when [session added].
        /// </summary>
        public static event EventHandler OnSessionAdded;

        /// <summary>
        /// Called when [stopped].
        /// </summary>
        public static event EventHandler OnStopped;

        /// <summary>
        /// Called when [next session must started].
        /// </summary>
        public static event EventHandler OnNextSessionMustStarted;

        #endregion Public properties

        #region Public methods
        /// <summary>
        /// Loads this instance.
        /// </summary>
        public static void Load()
        {
            _items.Clear();
            foreach (string groupFolder in Directory.GetDirectories(WebScraperEngine.BatchFolder))
            {
                // An empty filter lists every group.
                string group = Path.GetFileName(groupFolder);
                if (_filter.Length > 0 && group != _filter)
                {
                    continue;
                }
                foreach (string fileName in Directory.GetFiles(groupFolder))
                {
                    _items.Add(new BatchSession(group, fileName));
                }
            }
        }

        /// <summary>
        /// Deletes the session.
        /// </summary>
        /// <param name="batchSession">The batch session.</param>
        public static void DeleteSession(BatchSession batchSession)
        {
            File.Delete(batchSession.FileName);
            _items.Remove(batchSession);
        }

        /// <summary>
        /// Adds the batch session.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <param name="fileName">Name of the file.</param>
        public static void AddBatchSession(string group, string fileName)
        {
            string groupFolder = WebScraperEngine.GetBatchFolderIncludeSessionGroup(group);
            BatchSession batchSession = new BatchSession(group, Path.Combine(groupFolder, Path.GetFileName(fileName)));
            File.Copy(fileName, batchSession.FileName, true);
            _items.Add(batchSession);
            if (OnSessionAdded != null)
            {
                OnSessionAdded(batchSession, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public static void Start()
        {
            // Next walks on from no session, that is from the first one.
            _isRunning = true;
            _currentSession = null;
            Next();
        }

        /// <summary>
        /// Stops this instance.
        /// </summary>
        public static void Stop()
        {
            _isRunning = false;
            _currentSession = null;
            _currentSessionResultsFolderName = string.Empty;
            if (OnStopped != null)
            {
                OnStopped(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Nexts this instance.
        /// </summary>
        public static void Next()
        {
            if (!_isRunning)
            {
                return;
            }
            int nextIndex = _items.IndexOf(_currentSession) + 1;
            if (nextIndex < _items.Count)
            {
                StartSession(_items[nextIndex]);
            }
            else
            {
                Stop();
            }
        }

        /// <summary>
        /// Starts the session.
        /// </summary>
        /// <param name="session">The session.</param>
        public static void StartSession(BatchSession session)
        {
            // Each run of a session gets its own results folder beside the session file.
            _isRunning = true;
            _currentSession = session;
            _currentSessionResultsFolderName = Path.Combine(Path.GetDirectoryName(session.FileName), Path.GetFileNameWithoutExtension(session.FileName) + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss"));
            Directory.CreateDirectory(_currentSessionResultsFolderName);
            if (OnNextSessionMustStarted != null)
            {
                OnNextSessionMustStarted(session, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Appends to result file.
        /// </summary>
        /// <param name="resultName">Name of the result.</param>
        /// <param name="stringLines">The string lines.</param>
        public static void AppendToResultFile(string resultName, string stringLines)
        {
            File.AppendAllText(Path.Combine(_currentSessionResultsFolderName, resultName), stringLines + Environment.NewLine);
        }
        #endregion Public methods
    }
}
