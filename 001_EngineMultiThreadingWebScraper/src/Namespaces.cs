// Namespaces that the files import but from which nothing is used.
namespace EO.WebBrowser { }
namespace EO.WebBrowser.WinForm { }
namespace Core2.Utils { }
namespace Core2.Utils.Helpers { }
namespace TALBELORPro.Addin.Common.Annotations { }
namespace Engine.MultiThreading.Common.FileSystemExtensions { }
namespace Engine.MultiThreading.Common.StringExtensions { }
namespace Engine.MultiThreading.Common.Utilities { }
namespace Engine.MultiThreading.Common.Interfaces { }
namespace Engine.MultiThreading.Common.ControlExtensions { }
namespace Engine.MultiThreading.Common.DelegateExtensions { }
namespace Engine.MultiThreading.Common.XmlExtensions { }
namespace Engine.MultiThreading.Data.Entity { }
namespace Engine.MultiThreading.Web { }
namespace Engine.MultiThreading.Web.Model { }
namespace Engine.MultiThreading.Web.Abstract { }
namespace Engine.MultiThreading.Web.Processors { }
namespace Engine.MultiThreading.WebScraper.Batch { }
namespace Engine.MultiThreading.WebScraper.Pending { }
namespace Engine.MultiThreading.WebScraper.Filters { }
namespace Engine.MultiThreading.WebScraper.IgnoreLinks { }
namespace Engine.MultiThreading.WebScraper.RecentUrls { }
namespace Engine.MultiThreading.WebScraper.Search { }
namespace Engine.MultiThreading.WebScraper.Common.HashHelper { }

// Alias targets of DataRecoverer and ResultsStorableDataTable; nothing of them is used.
namespace Engine.MultiThreading.Common.DataTableUtils
{
    /// <summary>
    /// An empty internal static class: it has no members and cannot be instantiated, so it only
    /// gives a using alias a type name to point at.
    /// </summary>
    internal static class DataTableFunctions { }
    /// <summary>
    /// Also empty and static; nothing can be created from it or called on it, and it exists only so
    /// that a name resolves.
    /// </summary>
    internal static class DataSetQueries { }
}
