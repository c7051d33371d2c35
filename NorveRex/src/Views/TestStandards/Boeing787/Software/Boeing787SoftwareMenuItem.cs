/*
 * Describes a menu entry in the Boeing787 group that opens the Boeing787 software view, exported
 * as an IMenuItem so MEF composition can discover it. Its identity, labels and group are fixed
 * values, and the string setters discard anything assigned. It refers to its view both by
 * controller name and by the controller's shared Instance.
 */
using PowerSeries.UiPlugin.Core;
using System.ComponentModel.Composition;

namespace NorveRex.Views.TestStandards.Boeing787.Software
{
    [Export(typeof(IMenuItem))]
    public class Boeing787SoftwareMenuItem : IMenuItem
    {
        public Boeing787SoftwareMenuItem()
        {
            // Starts as not licensed.
            IsLicencedItem = false;
        }

        public bool IsLicencedItem { get; set; }

        public string Id
        {
            get
            {
                return typeof(Boeing787SoftwareMenuItem).Name;
            }
            // Assignments are discarded, so Id always reads the class name, the same value Name
            // returns.
            set { }
        }

        public string Name
        {
            get
            {
                return typeof(Boeing787SoftwareMenuItem).Name;
            }
            set { }
        }

        public string DisplayName
        {
            get
            {
                return "Boeing787-Software";
            }
            set { }
        }

        public string CommandParamter
        {
            get
            {
                // Gives the same controller name as ViewControllerName.
                return nameof(Boeing787SoftwareViewController);
            }
            set { }
        }

        public string ViewControllerName
        {
            get
            {
                // The same controller that ViewController returns.
                return nameof(Boeing787SoftwareViewController);
            }
        }

        public string MenuGroupName
        {
            get
            {
                return "Boeing787";
            }
            set { }
        }

        public IViewController ViewController
        {
            get 
            {
                return Boeing787SoftwareViewController.Instance;
            }
        }

        /// <summary>
        /// Starts false, so the item is disabled until something sets IsEnabled.
        /// </summary>
        private bool _isEnabled;
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { _isEnabled = value; }
        }
    }
}
