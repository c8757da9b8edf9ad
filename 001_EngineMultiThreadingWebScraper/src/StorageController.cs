using System;
using System.Collections.Generic;
using System.Linq;
using Engine.MultiThreading.Storage;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// The scraper's sessions kept in the engine's session database (EntityStorage). A session's
    /// SessionData is a JSON object holding the scraper's settings XML and the ids of its result
    /// tables and hash lists ("my_unique_id", "hash_unique_id"), so deleting the session finds
    /// their files.
    /// </summary>
    internal class StorageController : IStorageController
    {
        public SessionInfo ActiveSessionInfo { get { return EntityStorage.ActiveSessionInfo; } }

        public int TaskSavedStatesInPercents { get; private set; }

        public int TaskLoadedStatesInPercents { get; private set; }

        public int CreateNewSession(string sessionGroup, string sessionTitle)
        {
            EntityStorage.Open();
            SessionInfo sessionInfo = new SessionInfo { Id = EntityStorage.CreateNewSession(sessionTitle) };
            EntityStorage.LoadSessionInfo(sessionInfo);
            sessionInfo.SessionGroup = sessionGroup;
            EntityStorage.UpdateSessionInfo(sessionInfo);
            EntityStorage.ActiveSessionInfo = sessionInfo;
            return sessionInfo.Id;
        }

        public SessionInfo[] LoadSessionsInfo(DateTime startDate, DateTime endDate)
        {
            EntityStorage.Open();
            return EntityStorage.GetSessions(startDate, endDate, string.Empty);
        }

        public void LoadSession(int sessionId)
        {
            EntityStorage.Open();
            TaskLoadedStatesInPercents = 0;
            SessionInfo sessionInfo = new SessionInfo { Id = sessionId };
            EntityStorage.LoadSessionInfo(sessionInfo);
            EntityStorage.ActiveSessionInfo = sessionInfo;
            TaskLoadedStatesInPercents = 100;
        }

        /// <summary>
        /// The settings XML kept in the session's data.
        /// </summary>
        public string GetSessionData(SessionInfo sessionInfo)
        {
            return (string)JObject.Parse(sessionInfo.SessionData)["settings"];
        }

        /// <summary>
        /// The first id is the session's own table ("my_unique_id"); every id is listed as a
        /// "hash_unique_id".
        /// </summary>
        public void SaveActiveSession(string settingsXml, IList<string> uniqueIds)
        {
            EntityStorage.Open();
            TaskSavedStatesInPercents = 0;
            JObject sessionData = new JObject();
            sessionData["my_unique_id"] = uniqueIds[0];
            sessionData["tables"] = new JArray(uniqueIds.Select(id => new JObject { ["hash_unique_id"] = id }));
            sessionData["settings"] = settingsXml;
            ActiveSessionInfo.SessionData = sessionData.ToString(Formatting.None);
            EntityStorage.UpdateSessionInfo(ActiveSessionInfo);
            TaskSavedStatesInPercents = 100;
        }

        /// <summary>
        /// Drops the active session without saving it; its saved states are no longer needed.
        /// </summary>
        public void CancelActiveSession()
        {
            EntityStorage.Open();
            EntityStorage.ClearAllStatesInSession(ActiveSessionInfo);
            EntityStorage.ActiveSessionInfo = null;
        }

        /// <summary>
        /// An aborted session keeps its saved states so it can be continued; a finished one does
        /// not need them.
        /// </summary>
        public void CloseSession(bool isAborted)
        {
            EntityStorage.Open();
            ActiveSessionInfo.DateTimeStopped = DateTime.Now;
            if (!isAborted)
            {
                EntityStorage.ClearAllStatesInSession(ActiveSessionInfo);
            }
            EntityStorage.UpdateSessionInfo(ActiveSessionInfo);
            EntityStorage.ActiveSessionInfo = null;
        }

        public void DeleteSession(int sessionId, string extendedStoragePath, string folderForDownloadedPages)
        {
            EntityStorage.Open();
            EntityStorage.DeleteSession(sessionId, extendedStoragePath, folderForDownloadedPages);
        }

        public void Vacuum()
        {
            EntityStorage.Open();
            EntityStorage.Vacuum();
        }
    }
}
