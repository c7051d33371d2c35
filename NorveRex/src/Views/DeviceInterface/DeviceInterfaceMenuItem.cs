/*
 * Describes a fixed menu entry in the "Source" group that opens
 * DeviceInterfaceViewController.Instance; among its properties, only IsEnabled and IsLicencedItem
 * keep assigned values.
 */
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views.DeviceInterface
{
    public class DeviceInterfaceMenuItem : IMenuItem
    {
        public DeviceInterfaceMenuItem()
        {
            // New items start with IsLicencedItem false; callers can change it later through its
            // public setter.
            IsLicencedItem = false;
        }

        /// <summary>
        /// The setter is empty, so assignments are ignored; Name and Id both return
        /// "DeviceInterfaceMenuItem".
        /// </summary>
        public string Name
        {
            get => typeof(DeviceInterfaceMenuItem).Name;
            set { }
        }

        public string Id 
        { 
            get => typeof(DeviceInterfaceMenuItem).Name; 
            set { } 
        }

        public string DisplayName 
        { get => "Device Interface"; 
            set { } 
        }
        public string CommandParamter 
        { 
            get => "Device Interface";
            set { } 
        }
        
        public string ViewControllerName => typeof(DeviceInterfaceViewController).Name;

        public string MenuGroupName 
        { 
            get => "Source";
            set { } 
        }

        /// <summary>
        /// Reads the static Instance each time rather than creating a controller.
        /// </summary>
        public IViewController ViewController => DeviceInterfaceViewController.Instance;

        private bool _isEnabled;
        public bool IsEnabled
        {
            get => _isEnabled;
            set => _isEnabled = value;
        }

        public bool IsLicencedItem { get; set; }
    }
}
