namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// Routes a task that leaves one processor of the dispatcher.
    /// </summary>
    public interface ITaskRouter
    {
        void TaskRoute(Task task);
    }
}
