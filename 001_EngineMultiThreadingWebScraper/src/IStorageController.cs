/*
 * Defines the scraper's session storage: creating or loading a session makes it the active one,
 * which is then saved, cancelled or closed, while listing, reading, deleting and vacuuming work on
 * stored sessions by id or date range.
 */
using System;
using System.Collections.Generic;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// The scraper's access to its session storage.
    /// </summary>
    internal interface IStorageController
    {
        SessionInfo ActiveSessionInfo { get; }

        /// <summary>
        /// Progress of the last save or load as a percentage, from 0 to 100.
        /// </summary>
        int TaskSavedStatesInPercents { get; }

        int TaskLoadedStatesInPercents { get; }

        int CreateNewSession(string sessionGroup, string sessionTitle);

        SessionInfo[] LoadSessionsInfo(DateTime startDate, DateTime endDate);

        void LoadSession(int sessionId);

        string GetSessionData(SessionInfo sessionInfo);

        void SaveActiveSession(string settingsXml, IList<string> uniqueIds);

        void CancelActiveSession();

        void CloseSession(bool isAborted);

        void DeleteSession(int sessionId, string extendedStoragePath, string folderForDownloadedPages);

        void Vacuum();
    }
}
