using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using NorveRex.Views.TestStandards.DO160.Software;
using PowerSeries.UiPlugin.Core;
using Xunit;

namespace NorveRex.Tests
{
    /// <summary>
    /// The shell job that runs without WPF: the plug-in import (MEF).
    /// </summary>
    [Collection("DeviceDescriptionController")]
    public class ShellJobTests
    {
        /// <summary>
        /// Composes the exports as ExportedComponentProvider.AssembleComponents does: those of NorveRex and of
        /// PowerSeries.UiPlugin.*.dll in NorveRex's plugins folder. AssembleComponents itself finds that folder by
        /// splitting its own path on backslashes, which a Linux path has none of; and NorveRex's assembly attributes
        /// need WPF, so its exports are taken from the types that load here.
        /// </summary>
        private static ExportedComponentProvider ComposeAsAssembleComponents()
        {
            // tests/NorveRex.Tests/bin/<configuration>/net48 -> NorveRex/bin/<configuration>/net48/plugins
            DirectoryInfo output = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            string plugins = Path.Combine(output.Parent.Parent.Parent.Parent.Parent.FullName, "NorveRex", "bin", output.Parent.Name, output.Name, "plugins");
            Type[] types;
            try
            {
                types = typeof(Do160SoftwareMenuItem).Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                types = ex.Types.Where(x => x != null).ToArray();
            }
            AggregateCatalog catalog = new AggregateCatalog();
            catalog.Catalogs.Add(new TypeCatalog(types.Where(x => x.GetInterfaces().Any(y => y == typeof(IMenuItem) || y == typeof(ITestRevision)))));
            catalog.Catalogs.Add(new DirectoryCatalog(plugins, "PowerSeries.UiPlugin.*.dll"));
            ExportedComponentProvider provider = new ExportedComponentProvider();
            new CompositionContainer(catalog).ComposeParts(provider);
            return provider;
        }

        [Fact]
        public void ImportedPluginPutsDo160RevisionGAmongTheDo160Revisions()
        {
            ExportedComponentProvider provider = ComposeAsAssembleComponents();

            // The filter Do160SoftwareViewController.LoadExportedRevisions applies.
            ITestRevision revision = Assert.Single(provider.TestRevisions, x => x.TestStandard.TestStandardName == "DO160");
            Assert.Equal("Do160TestRevisionG", revision.GetType().Name);
            Assert.Equal("DO160_RevG", revision.RevisionName);
            // It names its own folder and waveform list, which ship, and keeps Rev F's limits file.
            NorveRex.Views.TestStandards.TestStandardRevision revisionG = Assert.IsAssignableFrom<NorveRex.Views.TestStandards.TestStandardRevision>(revision);
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, revisionG.IniFolderPath.Replace('\\', Path.DirectorySeparatorChar));
            Assert.True(File.Exists(Path.Combine(folder, revisionG.DistortionLimitsIniFileName)));
            Assert.True(File.Exists(Path.Combine(folder, revisionG.WaveformsListFileName)));
            Assert.Equal(new NorveRex.Views.TestStandards.DO160.Software.Revisions.Do160TestRevisionF().DistortionLimitsIniFileName, revisionG.DistortionLimitsIniFileName);
        }
    }
}
