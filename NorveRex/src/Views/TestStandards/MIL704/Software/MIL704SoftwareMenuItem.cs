/*
 * Describes the MIL704 software screen as an IMenuItem exported through MEF, grouped under MIL704
 * and shown as MIL704-Software. The name properties are fixed, and ViewController returns the
 * shared controller instance.
 */
using System.ComponentModel.Composition;
using NorveRex.Views.DeviceInterface;
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views.TestStandards.MIL704.Software
{
    [Export(typeof(IMenuItem))]
    public class MIL704SoftwareMenuItem : IMenuItem
    {
        private bool _isEnabled;

        public MIL704SoftwareMenuItem()
        {
            // Sets false, the same as the bool default; the public setter lets callers change it
            // later.
            IsLicencedItem = false;
        }

        public bool IsLicencedItem { get; set; }
        public string Id
        {
            get => typeof(MIL704SoftwareMenuItem).Name;
            // The empty setter discards assignments, so Id stays the class name; Name behaves the
            // same way.
            set { }
        }

        public string Name
        {
            get => typeof(MIL704SoftwareMenuItem).Name;
            set { }
        }

        public string DisplayName
        {
            get => "MIL704-Software";
            set { }
        }

        public string CommandParamter
        {
            // nameof keeps this string in step with the controller class name when it is renamed.
            get => nameof(MIL704SoftwareViewController);
            set { }
        }

        /// <summary>
        /// The name of this screen's controller, the one ViewController returns.
        /// </summary>
        public string ViewControllerName => nameof(MIL704SoftwareViewController);

        public string MenuGroupName
        {
            get => "MIL704";
            set { }
        }

        public IViewController ViewController => MIL704SoftwareViewController.Instance;

        public bool IsEnabled
        {
            get => _isEnabled;
            set => _isEnabled = value;
        }
    }
}
