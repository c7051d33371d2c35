/*
 * Publishes a MEF-exported, unlicensed menu entry labelled "AirbusABD010018-Software" in the
 * "AirbusABD010018" group, which points to the software view controller.
 */
using PowerSeries.UiPlugin.Core;
using System.ComponentModel.Composition;

namespace NorveRex.Views.TestStandards.AirbusABD010018.Software
{
    /// <summary>
    /// MEF discovers this class through the IMenuItem export, so any importer of IMenuItem sees it.
    /// </summary>
    [Export(typeof(IMenuItem))]
    public class AirbusABD010018SoftwareMenuItem : IMenuItem
    {
        private bool _isEnabled;

        public AirbusABD010018SoftwareMenuItem()
        {
            IsLicencedItem = false;
        }

        #region IMenuItem Members

        public bool IsLicencedItem { get; set; }

        /// <summary>
        /// These setters discard assignments, so the text values stay fixed.
        /// </summary>
        public string Id { get => nameof(AirbusABD010018SoftwareMenuItem); set {} }

        public string Name { get => nameof(AirbusABD010018SoftwareMenuItem); set {} }

        public string DisplayName { get => "AirbusABD010018-Software"; set {} }

        public string CommandParamter { get => nameof(AirbusABD010018SoftwareViewController); set {} }

        public string ViewControllerName => nameof(AirbusABD010018SoftwareViewController);

        public string MenuGroupName { get => "AirbusABD010018"; set {} }

        /// <summary>
        /// Reads the controller's static Instance on each access instead of constructing a new one.
        /// </summary>
        public IViewController ViewController => AirbusABD010018SoftwareViewController.Instance;

        public bool IsEnabled { get => _isEnabled; set => _isEnabled = value; }
        #endregion
    }
}
