using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace TALBELORPro.Addin.Common.BLL
{
    public static class AddinLoader
    {
        // all TALBELOR addins are DLLs with name starting with 'TALBELORPro.Addin'
        private const string ADDIN_ASSEMBLY_PREFIX = "TALBELORPro.Addin.";

        // TALBELORPro.Addin.Common.dll contains common types for all addins; it is not an addin implementation
        private const string ADDIN_COMMON_ASSEMBLY = "TALBELORPro.Addin.Common.dll";

        private static List<CommonAddin> loadedAddins = new List<CommonAddin>();

        public static IEnumerable<CommonAddin> LoadedAddins { get { return loadedAddins; } }

        public static void Load(string sourceDir)
        {
            // Each call replaces the whole list, so addins from an earlier folder are dropped.
            loadedAddins.Clear();

            DirectoryInfo assemblyDirectory = new DirectoryInfo(sourceDir);

            // Matching is case-sensitive on both the prefix and the ".dll" extension, so "X.DLL"
            // is skipped.
            var dllFiles = assemblyDirectory.EnumerateFiles().Where(fn => fn.Name.StartsWith(ADDIN_ASSEMBLY_PREFIX) && fn.Extension == ".dll" && fn.Name != ADDIN_COMMON_ASSEMBLY);

            Type commonAddinType = typeof(CommonAddin);

            foreach (var f in dllFiles)
            {
                // Only the first concrete type assignable to CommonAddin is used; it needs a public
                // parameterless constructor. A file with none is skipped.
                Type addinType = Assembly.LoadFrom(f.FullName)
                                    .GetTypes()
                                    .Where(t => commonAddinType.IsAssignableFrom(t) && !t.IsAbstract)
                                    .FirstOrDefault();
                if (addinType == null)
                {
                    continue;
                }

                CommonAddin addin = Activator.CreateInstance(addinType) as CommonAddin;

                loadedAddins.Add(addin);
            }
        }
    }
}
