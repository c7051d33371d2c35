/*
 * Supplies one menu entry, in the AirbusAMD24 group, that opens the AirbusAMD24 software view, and
 * offers it to the host through MEF. Its identity strings are fixed, so the empty setters drop any
 * value assigned to them. It hands out the shared controller instance instead of creating a new
 * one.
 */
using System.ComponentModel.Composition;
using NorveRex.Views.DeviceInterface;
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views.TestStandards.AirbusAMD24.Software
{
    /// <summary>
    /// MEF finds this class through the export under the IMenuItem contract.
    /// </summary>
    [Export(typeof(IMenuItem))]
    public class AirbusAMD24SoftwareMenuItem : IMenuItem
    {
        public AirbusAMD24SoftwareMenuItem()
        {
            // New entries start out unlicensed.
            IsLicencedItem = false;
        }
        #region IMenuItem Members
              
        public bool IsLicencedItem { get; set; }
        /// <summary>
        /// Holds the IsEnabled value, which is false until something sets it.
        /// </summary>
        bool _isEnabled;
        public string Id
        {
            get { return typeof(AirbusAMD24SoftwareMenuItem).Name; }
            set { }
        }

        public string Name
        {
            get { return typeof(AirbusAMD24SoftwareMenuItem).Name; }
            set { }
        }

        public string DisplayName
        {
            get { return "AirbusAMD24-Software"; }
            set { }
        }

        public string CommandParamter
        {
            // The controller's class name serves as the command parameter, so it matches
            // ViewControllerName.
            get { return nameof(AirbusAMD24SoftwareViewController); }
            set { }
        }

        /// <summary>
        /// Names the AirbusAMD24 software controller, the one ViewController returns.
        /// </summary>
        public string ViewControllerName
        {
            get { return nameof(AirbusAMD24SoftwareViewController); }
        }

        public string MenuGroupName
        {
            get { return "AirbusAMD24"; }
            set { }
        }

        public IViewController ViewController
        {
            get { return AirbusAMD24SoftwareViewController.Instance; }
        }

        public bool IsEnabled {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
            }
        }

        #endregion
    }
}
