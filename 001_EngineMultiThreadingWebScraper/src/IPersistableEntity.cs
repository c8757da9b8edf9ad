namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// An entity that knows when it has been stored.
    /// </summary>
    public interface IPersistableEntity
    {
        void MarkAsPersisted();
    }
}
