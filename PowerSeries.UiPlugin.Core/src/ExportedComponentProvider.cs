/*
 * Builds a MEF container from a plugins folder beside the executing assembly plus already loaded
 * assemblies whose full names start with NorveRex, then fills MenuItems and TestRevisions with
 * every matching export. Until AssembleComponents runs, both properties stay null. The container
 * is stored only after composition succeeds, and any failure is logged and rethrown.
 */
using PowerSeries.Common.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using System.IO;

namespace PowerSeries.UiPlugin.Core
{
    public class ExportedComponentProvider
    {
        [ImportMany(typeof(IMenuItem))]
        public IEnumerable<IMenuItem> MenuItems { get; set; }

        [ImportMany(typeof(ITestRevision))]
        public IEnumerable<ITestRevision> TestRevisions { get; set; }

        private CompositionContainer container;

        public void AssembleComponents()
        {
            try
            {
                AggregateCatalog aggregateCatalog = new AggregateCatalog();

                // Drops the last backslash-separated segment of the assembly path and appends
                // plugins, so C:\App\bin\Core.dll gives C:\App\bin\plugins; forward-slash paths
                // are not split.
                var strPreviousDocumentsLocation = Assembly.GetExecutingAssembly().Location.Split('\\').Reverse().Skip(1).Reverse().Aggregate((a, b) => a+ @"\" + b) + @"\plugins";
                
                if (!Directory.Exists(strPreviousDocumentsLocation))
                    Directory.CreateDirectory(strPreviousDocumentsLocation);

                // Only files matching PowerSeries.UiPlugin.*.dll directly in that folder are
                // scanned.
                DirectoryCatalog directoryCatalog = new DirectoryCatalog(strPreviousDocumentsLocation, @"PowerSeries.UiPlugin.*.dll");

                // Exports from already loaded assemblies whose full name starts with NorveRex are
                // added too; only assemblies loaded at this moment are seen.
                foreach (var item in AppDomain.CurrentDomain.GetAssemblies())
                    if (item.FullName.StartsWith("NorveRex"))
                    {
                        AssemblyCatalog catalog = new AssemblyCatalog(item);
                        aggregateCatalog.Catalogs.Add(catalog);
                    }

                aggregateCatalog.Catalogs.Add(directoryCatalog);
                CompositionContainer _container = new CompositionContainer(aggregateCatalog);
                _container.ComposeParts(this);
                // If ComposeParts throws, the field keeps its earlier value.
                container = _container;
            }
            catch (Exception x)
            {
                Logger.Log(x, x.Message);
                throw x;
            }
        }
    }
}
