/*
 * Describes the MIL 1399 software screen as an IMenuItem exported through MEF, so a composition
 * container can find it. Most text properties are fixed, and ViewController returns the shared
 * controller instance.
 */
using System.ComponentModel.Composition;
using NorveRex.Views.DeviceInterface;
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views.TestStandards.MIL1399.Software
{
    [Export(typeof(IMenuItem))]
    public class MIL1399SoftwareMenuItem : IMenuItem
    {
        private bool _isEnabled;

        public MIL1399SoftwareMenuItem()
        {
            IsLicencedItem = false;
        }

        public bool IsLicencedItem { get; set; }
        public string Id
        {
            get => typeof(MIL1399SoftwareMenuItem).Name;
            // The empty setter discards assignments, so Id always reads as the class name; Name
            // works the same way.
            set { }
        }

        public string Name
        {
            get => typeof(MIL1399SoftwareMenuItem).Name;
            set { }
        }

        public string DisplayName
        {
            get => "MIL 1399";
            set { }
        }

        public string CommandParamter
        {
            // Gives the same controller name as ViewControllerName. Both use nameof, so renaming
            // the controller class updates both.
            get => nameof(MIL1399SoftwareViewController);
            set { }
        }

        /// <summary>
        /// Names this screen's controller, the one ViewController returns.
        /// </summary>
        public string ViewControllerName => nameof(MIL1399SoftwareViewController);

        public string MenuGroupName
        {
            get => "MIL 1399";
            set { }
        }

        public IViewController ViewController => MIL1399SoftwareViewController.Instance;

        public bool IsEnabled
        {
            get => _isEnabled;
            // Reads false until a caller sets it, because the field is never initialised.
            set => _isEnabled = value;
        }
    }
}
