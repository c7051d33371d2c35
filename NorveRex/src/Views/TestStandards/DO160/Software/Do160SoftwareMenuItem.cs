/*
 * Exports the DO 160 Software entry through MEF as an IMenuItem so a host can discover it. Its
 * identity, display text, group and command values are fixed. Its view controller is read from
 * Do160SoftwareViewController. Only IsEnabled and IsLicencedItem keep assigned values.
 */
using System.ComponentModel.Composition;
using System.Windows;

namespace NorveRex.Views.TestStandards.DO160.Software
{
    /// <summary>
    /// Do160 Software menu item
    /// </summary>
    [Export(typeof(PowerSeries.UiPlugin.Core.IMenuItem))]
    public class Do160SoftwareMenuItem : PowerSeries.UiPlugin.Core.IMenuItem
    {
        private bool _isEnabled;
        public Do160SoftwareMenuItem()
        {
            IsLicencedItem = false;
        }

        public bool IsLicencedItem { get; set; }

        public string Id
        {
            get { return typeof(Do160SoftwareMenuItem).Name; }
            // Assignments are discarded, so the Id and Name always come from the class name, and
            // renaming the class changes them.
            set { }
        }
        public string Name
        {
            get { return typeof(Do160SoftwareMenuItem).Name; }
            set { }
        }
        public string DisplayName
        {
            get { return "DO 160-Software"; }
            set { }
        }

        public string CommandParamter
        {
            // CommandParamter and ViewControllerName both use nameof on the controller type, so
            // they stay equal and follow a rename of that class.
            get { return nameof(Do160SoftwareViewController); }
            set { }
        }
        public string ViewControllerName
        {
            get { return nameof(Do160SoftwareViewController); }
        }
        public string MenuGroupName
        {
            get { return "RTCA/DO160"; }
            set { }
        }
        public PowerSeries.UiPlugin.Core.IViewController ViewController
        {
            // Reads the controller's static Instance member instead of creating a controller here.
            get { return Do160SoftwareViewController.Instance; }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { _isEnabled = value; }
        }
    }
}
