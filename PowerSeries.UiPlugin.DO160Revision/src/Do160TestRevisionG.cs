using NorveRex.Views.TestStandards;
using NorveRex.Views.TestStandards.DO160.Software.Revisions;
using PowerSeries.Common;
using PowerSeries.UiPlugin.Core;
using System.ComponentModel.Composition;

namespace PowerSeries.UIPlugin.DO160.Revisions
{
    /// <summary>
    /// Represents Do160 RevisionG plugin class. Do160RevisionG depends on TestStandards module and Do160 standard.
    /// </summary>
    [Export(typeof(ITestRevision))]
    public class Do160TestRevisionG : Do160TestRevisionF
    {
        IniFileProviderForMil704Do160AbdBoeing787Test testDataProvider = new IniFileProviderForMil704Do160AbdBoeing787Test();

        /// <summary>
        /// Initializes a new instance of the Do160TestRevisionG class.
        /// </summary>
        public Do160TestRevisionG()
        {
            // The constructor overwrites values set by the Do160TestRevisionF constructor, which
            // runs first, so these assignments are what make this export report revision G rather
            // than F.
            RevisionName = "DO160_RevG";
            TestStandard = new TestStandard { TestStandardName = "DO160" };
            // Relative path, so it resolves against the working directory of the host process.
            IniFolderPath = @"TestLibrary\DO160\DO160_RevG";
            WaveformsListFileName = "Do160G_WaveformList.txt";
        }

        /// <summary>
        /// Overrides only forward to the base property, so getting and setting behave exactly as in
        /// Do160TestRevisionF.
        /// </summary>
        public override string IniFolderPath
        {
            get
            {
                return base.IniFolderPath;

            }
            set
            {
                base.IniFolderPath = value;
            }
        }
    }
}
