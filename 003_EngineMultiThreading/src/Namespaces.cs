// Namespaces that the files import but from which nothing is used.
namespace Engine.MultiThreading.Abstract.Inspectors { }
namespace Engine.MultiThreading.Applications { }
namespace Engine.MultiThreading.Common.EventArgsStruct { }
namespace Engine.MultiThreading.Exceptions { }
namespace Engine.MultiThreading.Management { }
namespace Engine.MultiThreading.Ports { }
namespace Engine.MultiThreading.Queues { }
namespace Engine.MultiThreading.Storages { }
