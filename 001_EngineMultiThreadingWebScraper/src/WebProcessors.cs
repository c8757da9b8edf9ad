/*
 * A three-stage crawl pipeline built on the engine's task dispatcher. WebDispatcher creates a
 * request stage, a download stage and a parse stage on a shared thread pool, connects the router
 * to move tasks between them and passes on the status events. Every stage first refuses tasks
 * whose URL belongs to a stopped site, then does its work and stamps the task's state. A
 * WebPageData carries the response from the request stage to the download stage. The download
 * stage stores the body and the title that the parse stage hands to the engine's TaskProcess.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Engine.MultiThreading.Abstract;
using Engine.MultiThreading.Common;
using Engine.MultiThreading.WebScraper.Override;
using Plugins;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// The scraper's dispatcher with its request, download and parse processors. A task leaving a
    /// processor goes to the router, which hands it to the next one.
    /// </summary>
    internal class WebDispatcher : IDispatcherController, IWebProcessors
    {
        private readonly TaskDispatcher dispatcher;

        public TaskProcessor Requester { get; private set; }
        public TaskProcessor Downloader { get; private set; }
        public TaskProcessor Parser { get; private set; }

        public WebDispatcher(ProcessorsContext processorsContext, ITaskRouter taskRouter, IDispatcherStatusReceiver dispatcherStatusReceiver)
        {
            WebScraperEngine.PerformanceSettings performance = processorsContext.Performance;
            // The pool is sized to the sum of the stage limits, for example 4 + 8 + 2 = 14
            // threads, so all stages can be full at the same time.
            TaskDispatcher.ConfigureThreadPool(performance.ThreadsRequester + performance.ThreadsDownloader + performance.ThreadsParser);
            dispatcher = new TaskDispatcher(processorsContext);
            dispatcher.Init();
            // Each name is the stage's status key; the state written on success is
            // DownloadedStatus or ParsedStatus for the later stages, which differ from their
            // names.
            Requester = AddProcessor(StatusKeys.RequestStatus, typeof(RequestProcessor), performance.ThreadsRequester);
            Downloader = AddProcessor(StatusKeys.DownloadStatus, typeof(DownloadProcessor), performance.ThreadsDownloader);
            Parser = AddProcessor(StatusKeys.ParseStatus, typeof(ParseProcessor), performance.ThreadsParser);
            // Every task leaving a stage is passed to the router, which chooses what runs next.
            dispatcher.OnPassToNextProcessor += taskRouter.TaskRoute;
            // The status receiver is optional; with null, the start, finish, abort and status
            // events get no handlers.
            if (dispatcherStatusReceiver != null)
            {
                dispatcher.OnBeforeStart += dispatcherStatusReceiver.OnBeforeStart;
                dispatcher.OnAfterFinish += dispatcherStatusReceiver.OnAfterFinish;
                dispatcher.OnAfterAbort += dispatcherStatusReceiver.OnAfterAbort;
                dispatcher.OnGetStatusInfo += dispatcherStatusReceiver.OnGetStatusInfo;
            }
        }

        private TaskProcessor AddProcessor(string name, Type processorType, int threads)
        {
            TaskProcessor processor = dispatcher.AddProcessor(name, processorType);
            processor.Mode = TaskShared.TaskExecutorMode.ThreadPool;
            // The stage's configured thread count becomes its execution limit.
            processor.ListExecLimit = threads;
            return processor;
        }

        public void Start()
        {
            dispatcher.Start();
        }

        public void Pause()
        {
            dispatcher.Pause();
        }

        public void Resume()
        {
            dispatcher.Resume();
        }

        public void Stop()
        {
            dispatcher.Stop();
        }

        public bool IsDone()
        {
            // An aborted run counts as finished as well as a completed one.
            return dispatcher.GenericState == TaskShared.GenericState.Done || dispatcher.GenericState == TaskShared.GenericState.Abort;
        }

        public void AsyncCollectStatusInfo(object state, AsyncCallback asyncCallback)
        {
            dispatcher.AsyncCollectStatusInfo(state, asyncCallback);
        }

        public DispatcherStatusInfo DispatcherStatusInfo
        {
            set { dispatcher.DispatcherStatusInfo = value; }
        }

        public void IncCurrentTasksCount()
        {
            dispatcher.IncCurrentTasksCount();
        }

        public void DecCurrentTasksCount()
        {
            dispatcher.DecCurrentTasksCount();
        }

        public void Dispose()
        {
            dispatcher.Dispose();
        }
    }

    /// <summary>
    /// The page data of a WebPageTask.
    /// </summary>
    internal class WebPageData : IWebPageData
    {
        public NewTaskData Data { get; private set; }
        public WebScraperTaskStatusInfo Info { get; private set; }
        public WebResponse Response { get; set; }

        /// <summary>
        /// Response starts out null; the request stage sets it and the download stage disposes of
        /// it.
        /// </summary>
        public WebPageData(NewTaskData data, WebScraperTaskStatusInfo info)
        {
            Data = data;
            Info = info;
        }
    }

    /// <summary>
    /// One stage of the crawl, run by the base on a pool thread once the run is not paused. A task
    /// of a stopped site is aborted; a task leaves with the stage's status, or with its error.
    /// </summary>
    internal abstract class WebProcessor : TaskProcessor
    {
        private readonly string doneStatus;

        protected WebProcessor(string name, AutoResetEvent dispatcherExecuteLoopLocker, IProcessorContext processorContext, string doneStatus) : base(name, dispatcherExecuteLoopLocker, processorContext)
        {
            this.doneStatus = doneStatus;
        }

        protected ProcessorsContext Context
        {
            get { return (ProcessorsContext)processorContext; }
        }

        /// <summary>
        /// AsyncEnd runs in finally, so the base is told that the task ended even when the site
        /// check or Execute throws; the exception still propagates afterwards.
        /// </summary>
        protected override void AsyncStart(object state)
        {
            WebPageTask task = (WebPageTask)state;
            try
            {
                // The stopped-site patterns are matched case-insensitively against the full URL,
                // while only the host goes into the abort.
                if (Context.IsStoppedSite(task.Page.Info.Url))
                    ThrowAbortExceptionForStoppedSite(new Uri(task.Page.Info.Url).Host);
                Execute(task);
                // This is reached only when Execute returns normally, so a failed task keeps its
                // earlier state.
                task.Page.Info.State = doneStatus;
            }
            finally
            {
                AsyncEnd(state);
            }
        }

        protected abstract void Execute(WebPageTask task);
    }

    /// <summary>
    /// Sends the HTTP request of a page.
    /// </summary>
    internal class RequestProcessor : WebProcessor
    {
        public RequestProcessor(string name, AutoResetEvent dispatcherExecuteLoopLocker, IProcessorContext processorContext) : base(name, dispatcherExecuteLoopLocker, processorContext, StatusKeys.RequestStatus)
        {
        }

        protected override void Execute(WebPageTask task)
        {
            // The cast holds for http and https URLs; another scheme throws here, and GetResponse
            // throws WebException for error status codes.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(task.Page.Info.Url);
            // RequestInfo is dereferenced, so every task needs one.
            request.UserAgent = task.Page.Data.RequestInfo.UserAgent;
            request.Referer = task.Page.Info.ReferrerUrl;
            task.Page.Response = request.GetResponse();
        }
    }

    /// <summary>
    /// Reads the body of a page and keeps it in the downloaded-pages folder.
    /// </summary>
    internal class DownloadProcessor : WebProcessor
    {
        private static readonly Regex titleRegex = new Regex(@"(?is)<title[^>]*>(.*?)</title>");

        public DownloadProcessor(string name, AutoResetEvent dispatcherExecuteLoopLocker, IProcessorContext processorContext) : base(name, dispatcherExecuteLoopLocker, processorContext, StatusKeys.DownloadedStatus)
        {
        }

        protected override void Execute(WebPageTask task)
        {
            WebScraperTaskStatusInfo info = task.Page.Info;
            // The response is disposed of once it has been read.
            using (WebResponse response = task.Page.Response)
            using (Stream stream = response.GetResponseStream())
            using (MemoryStream body = new MemoryStream())
            {
                // The buffer setting is in kilobytes, so 64 gives 65536 bytes; it must be at least
                // 1, because CopyTo rejects a buffer size of zero.
                stream.CopyTo(body, Context.Performance.DownloaderBufferSize * 1024);
                // ContentLength is -1 when the header is missing, whereas DownloadedSize counts
                // the bytes actually read.
                info.UrlSize = response.ContentLength;
                // ResponseUri is the final address after any automatic redirects.
                info.RedirectedUrl = response.ResponseUri.ToString();
                info.DownloadedSize = body.Length;
                // The file is named after the task's unique name, so a second download of the same
                // task overwrites it.
                info.BodyFileName = Context.Cache.GetBodyFileName(task.UniqueName);
                byte[] bytes = body.ToArray();
                File.WriteAllBytes(info.BodyFileName, bytes);
                // The body is decoded as UTF-8 whatever charset the server reports.
                info.Body = Encoding.UTF8.GetString(bytes);
            }
            // The first title element is taken, in any case and across lines; when none is found
            // the group is empty and Title becomes "", and "<title> Home </title>" gives "Home".
            info.Title = titleRegex.Match(info.Body).Groups[1].Value.Trim();
        }
    }

    /// <summary>
    /// Searches a downloaded page through the engine.
    /// </summary>
    internal class ParseProcessor : WebProcessor
    {
        public ParseProcessor(string name, AutoResetEvent dispatcherExecuteLoopLocker, IProcessorContext processorContext) : base(name, dispatcherExecuteLoopLocker, processorContext, StatusKeys.ParsedStatus)
        {
        }

        protected override void Execute(WebPageTask task)
        {
            // TaskProcess must be set before parsing; the engine's own search of the page runs
            // here on the parser's thread.
            Context.TaskProcess(task);
        }
    }
}
