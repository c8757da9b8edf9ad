/*
 * Identifies one stored entity state row by its id, type and parent.
 */
namespace Engine.MultiThreading.Storage
{
    internal class StorageEntity
    {
        public int EntityId;
        public string EntityType;
        public int ParentEntityId;
    }
}
