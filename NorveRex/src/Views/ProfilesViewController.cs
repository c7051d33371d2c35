/*
 * Drives the Profiles screen, which reads, saves and recalls stored setpoint profiles on the
 * device's current channel. A static constructor builds one shared view and view model and binds
 * them. It also resolves the application controller and the communication service from the Unity
 * container, then creates Instance, whose constructor wires the save and apply commands and the
 * combo box handler. Initialize fills the profile names, sets the three range limits and calls
 * Run, which reads the selected profile's voltage, current, OVP and relay state into the view
 * model. Save writes those four values back. Apply saves first, then recalls the profile, asking
 * for confirmation on the UI thread when the relay is on.
 */
using NorveRex.Controller;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.Services;
using PowerSeries.UiPlugin.Core;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using NorveRex.PresentationEntities;
using Telerik.Windows.Controls;
using PowerSeries.Common;

namespace NorveRex.Views
{
    public class ProfilesViewController : IViewController
    {
        #region private members
        /// <summary>
        /// Shared by every instance because the field is static; the static constructor creates it
        /// once and the instance constructor attaches the combo box handler to it.
        /// </summary>
        private static ProfilesControl view;

        /// <summary>
        /// Shared view model; it is the view's DataContext, so values written by the device reads
        /// reach the bound controls through it.
        /// </summary>
        private static ProfilesViewModel viewModel;

        private static ApplicationController controller;

        /// <summary>
        /// Every read and write in this class goes through this service, with command text built
        /// from the device's channel number.
        /// </summary>
        private static DeviceCommunicationService communicationService;

        /// <summary>
        /// Created last in the static constructor, so the shared view and view model already exist
        /// when its constructor wires handlers onto them.
        /// </summary>
        public static readonly ProfilesViewController Instance;

        /// <summary>
        /// This property holds the user action values needed for UI validation.
        /// </summary>
        private UserActionValue IsUserActionForVoltageChange{ get; set; }

        #endregion

        #region ctor

        /// <summary>
        /// The order matters: DataContext is set only after both objects exist, and Instance is
        /// created after them because the instance constructor dereferences view and viewModel.
        /// Constructing ProfilesViewModel also registers it with the application controller.
        /// </summary>
        static ProfilesViewController()
        {
            view = new ProfilesControl();
            viewModel = new ProfilesViewModel();
            
            view.DataContext = viewModel;
            
            // Both lookups cast with 'as', so a registration of another type leaves the field null
            // instead of throwing here.
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            Instance = new ProfilesViewController();
        }

        /// <summary>
        /// Each instance hooks the same shared view and view model, because all four fields are
        /// static. The command parameter is ignored, and both commands act on the view model's
        /// ProfileName.
        /// </summary>
        public ProfilesViewController()
        {
            viewModel.SaveProfileCommand = new RelayCommand<string>(commandParamter => OnSaveProfileCommand(commandParamter));
            viewModel.ApplyProfileCommand = new RelayCommand<string>(commandParamter => OnApplyProfileCommand(commandParamter));

            view.profilesComboBox.SelectionChanged += new SelectionChangedEventHandler(profilesComboBox_SelectionChanged);
            viewModel.PropertyChanged +=new PropertyChangedEventHandler(viewModel_PropertyChanged);

            //Set Initial value to "User action from UI"
            IsUserActionForVoltageChange = UserActionValue.FromUI;
        }

        #endregion

        /// <summary>
        /// Replaces the list on each call, so repeated calls do not pile up names. Profile0 is not
        /// offered, although both name mappings accept it.
        /// </summary>
        public void Initialize()
        {
            SteadyStateControlViewModel steadyStateViewModel = (SteadyStateControlViewModel)controller.ViewModels.FirstOrDefault(x => x is SteadyStateControlViewModel);

            viewModel.ProfileList = new System.Collections.ObjectModel.ObservableCollection<string>();
            viewModel.ProfileList.Add("Profile1");
            viewModel.ProfileList.Add("Profile2");
            viewModel.ProfileList.Add("Profile3");
            viewModel.ProfileList.Add("Profile4");
            viewModel.ProfileList.Add("Profile5");
            viewModel.ProfileList.Add("Profile6");
            viewModel.ProfileList.Add("Profile7");
            viewModel.ProfileList.Add("Profile8");
            viewModel.ProfileList.Add("Profile9");
            // If ProfileName is still null when Run reads it, both mappings fall back to slot 1,
            // which is the same slot as Profile1, the entry selected here.
            view.profilesComboBox.SelectedItem = viewModel.ProfileList[0];

            // New range objects are assigned through the view model setters, so bindings are
            // notified. Their CurrentValue is filled by the device read in Run.
            viewModel.VoltageProfile = new PowerSourceSettingRange();
            viewModel.CurrentProfile = new PowerSourceSettingRange();
            viewModel.OVPProfile = new PowerSourceSettingRange();

            // Voltage and current limits come from the present steady-state limit values, while
            // OVP takes the steady-state OVP maximum.
            viewModel.VoltageProfile.Max = DeviceContext.Instance.SteadyState.VoltageLimit.CurrentValue;
            viewModel.CurrentProfile.Max = DeviceContext.Instance.SteadyState.CurrentLimit.CurrentValue;
            viewModel.OVPProfile.Max = DeviceContext.Instance.SteadyState.OVP.Max;
            Run();
        }

        #region event handler

        void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
        
        /// <summary>
        /// The selected combo box item becomes the profile name. It must be exactly "Profile0" to
        /// "Profile9", or both mappings fall back to slot 1. The device read runs on the UI thread.
        /// </summary>
        private void profilesComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RadComboBox profilesComboBox = sender as RadComboBox;

            if (profilesComboBox != null)
            {
                viewModel.ProfileName = profilesComboBox.SelectedItem as string;
                GetProfileFromDevice(viewModel.ProfileName);
            }
        }

        /// <summary>
        /// Runs the save on a thread-pool thread so the device write does not block the UI. The
        /// profile name is read from the view model when the task runs.
        /// </summary>
        private async void OnSaveProfileCommand(string commandParamter)
        {
            await Task.Run(() => this.SaveProfileToDevice(viewModel.ProfileName));
        }
        /// <summary>
        /// Same pattern for apply; any confirmation dialog it needs is marshalled back to the UI
        /// thread inside ApplyProfileToDevice.
        /// </summary>
        private async void OnApplyProfileCommand(string commandParamter)
        {
            await Task.Run(() => this.ApplyProfileToDevice(viewModel.ProfileName));
        }
        #endregion

        #region IViewController Members

        /// <summary>
        /// Exposes the shared static view model through the plugin interface; the private setter
        /// casts with 'as', so a value of another type stores null.
        /// </summary>
        public IViewModel ViewModel
        {
            get
            {
                return viewModel;
            }
            private set
            {
                viewModel = value as ProfilesViewModel;
            }
        }

        /// <summary>
        /// Same pattern for the shared view, cast to ProfilesControl on set.
        /// </summary>
        public IView View
        {
            get
            {
                return view;

            }
            private set
            {
                view = value as ProfilesControl;
            }
        }

        public string Name
        {
            // Returns the class name, ProfilesViewController.
            get { return typeof(ProfilesViewController).Name; }
        }

        public string ViewName
        {
            get { return "Profiles"; }
        }
        #endregion

        #region public methods

        public void Init(ref IView view, ref IViewModel viewModel)
        {
        }

        /// <summary>
        /// Re-reads the selected profile from the device, which can overwrite unsaved edits in the
        /// three ranges.
        /// </summary>
        public void Run()
        {
            GetProfileFromDevice(viewModel.ProfileName);
        }
        #endregion

        #region private methods
        /// <summary>
        /// Builds the query CALIBRATE&lt;channel&gt;:MOD:SETPOINT&lt;word&gt;?. For example,
        /// channel 2 and Profile3 give CALIBRATE2:MOD:SETPOINTTHREE?. It then parses the reply in
        /// the order voltage, current, OVP, relay. The read blocks on the caller's thread.
        /// </summary>
        private void GetProfileFromDevice(string profileName)
        {
            string strProfileNumber = string.Empty;
            switch(profileName)
            {
                case "Profile0":
                    strProfileNumber = "SETPOINTZERO";
                    break;
                case "Profile1":
                    strProfileNumber = "SETPOINTONE";
                    break;
                case "Profile2":
                    strProfileNumber = "SETPOINTTWO";
                    break;
                case "Profile3":
                    strProfileNumber = "SETPOINTTHREE";
                    break;
                case "Profile4":
                    strProfileNumber = "SETPOINTFOUR";
                    break;
                case "Profile5":
                    strProfileNumber = "SETPOINTFIVE";
                    break;
                case "Profile6":
                    strProfileNumber = "SETPOINTSIX";
                    break;
                case "Profile7":
                    strProfileNumber = "SETPOINTSEVEN";
                    break;
                case "Profile8":
                    strProfileNumber = "SETPOINTEIGHT";
                    break;
                case "Profile9":
                    strProfileNumber = "SETPOINTNINE";
                    break;
                default:
                    strProfileNumber = "SETPOINTONE";
                    break;
            }

            if (strProfileNumber != null)
            {
                ReadOperationResult readOperationResult = communicationService.Read("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":MOD:" + strProfileNumber + "?");
                // An empty reply, or one containing No Error, is treated as carrying no profile
                // data and leaves the view model untouched.
                if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
                {
                    //VOLT,CURR,OVP,RELAY                   
                    string[] arrStringReadValues = readOperationResult.DeviceValue.Split(',');
                    // Replies with fewer than four fields are ignored entirely; fields after the
                    // fourth are not read.
                    if (arrStringReadValues.Length >= 4)
                    {
                        double doubleReadValues=0.0;
                        // The invariant culture reads '.' as the decimal point in any locale. A
                        // field that fails to parse sets the value to 0 rather than keeping the
                        // old one. For the reply 12.5,3,14,1 the ranges become 12.5, 3 and 14.
                        double.TryParse(arrStringReadValues[0], NumberStyles.Float, CultureInfo.InvariantCulture, out doubleReadValues);
                        viewModel.VoltageProfile.CurrentValue =  doubleReadValues;

                        double.TryParse(arrStringReadValues[1], NumberStyles.Float, CultureInfo.InvariantCulture, out doubleReadValues);
                        viewModel.CurrentProfile.CurrentValue = doubleReadValues;
                        double.TryParse(arrStringReadValues[2], NumberStyles.Float, CultureInfo.InvariantCulture, out doubleReadValues);
                        viewModel.OVPProfile.CurrentValue = doubleReadValues;
                        // Only the trimmed text 1 turns the relay on, so 1 with surrounding spaces
                        // or a trailing newline counts, while ON or 1.0 count as off.
                        if (arrStringReadValues[3].Trim() == "1")
                            viewModel.IsProfileRelayOn = true;
                        else
                            viewModel.IsProfileRelayOn = false;
                    }
                }
            }
        }

        /// <summary>
        /// Writes CALIBRATE&lt;channel&gt;:MOD:SETPOINTSAVE followed by the slot digit, voltage,
        /// current, OVP and relay flag, separated by spaces. For example, Profile3 with 12.5, 3, 14
        /// and relay on sends SETPOINTSAVE 3 12.5 3 14 1. Values use the invariant culture so the
        /// decimal separator is always '.'. It runs on a thread-pool thread and reads the view
        /// model there.
        /// </summary>
        private void SaveProfileToDevice(string profileName)
        {            
            string strProfileNumber = GetProfileNumberFromProfileName(profileName);
            string strRelayValue = string.Empty;
            if (viewModel.IsProfileRelayOn)
                strRelayValue = "1";
            else
                strRelayValue = "0";

            communicationService.Write("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":MOD:SETPOINTSAVE "
                                       + strProfileNumber + " " + viewModel.VoltageProfile.CurrentValue.ToString(CultureInfo.InvariantCulture) + " " + viewModel.CurrentProfile.CurrentValue.ToString(CultureInfo.InvariantCulture) + " " + viewModel.OVPProfile.CurrentValue.ToString(CultureInfo.InvariantCulture) + " " + strRelayValue);
        }
        /// <summary>
        /// Saves the edited values first so the recall loads what is on screen. With the relay off
        /// it sends SETPOINTRCL with relay flag 0. With the relay on it does not send the recall
        /// itself; the dialog's Closed handler does, once the user answers.
        /// </summary>
        private void ApplyProfileToDevice(string profileName)
        {
            string strProfileNumber = GetProfileNumberFromProfileName(profileName);
            SaveProfileToDevice(profileName);
            if (!viewModel.IsProfileRelayOn)
            {
                communicationService.Write("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":MOD:SETPOINTRCL  " + strProfileNumber + " 0" );
                
            }
            else
            {
                string messageContent = "Are you sure to apply with output relay ON?";
                DialogParameters confirmationDialogParameters = new DialogParameters();
                confirmationDialogParameters.Content = messageContent;
                confirmationDialogParameters.OkButtonContent = "Yes";
                confirmationDialogParameters.CancelButtonContent = "No";
                confirmationDialogParameters.Closed -= this.OnConfirmationApplyProfileWithRelayClosed;
                confirmationDialogParameters.Closed += this.OnConfirmationApplyProfileWithRelayClosed;
                // This method runs on a thread-pool thread, so the Telerik confirm dialog is shown
                // through the application dispatcher. Invoke waits until the dispatcher has run
                // RadWindow.Confirm.
                Application.Current.Dispatcher.Invoke(new Action(() => RadWindow.Confirm(confirmationDialogParameters)));
            }
            
        }

        /// <summary>
        /// Only an explicit Yes (DialogResult true) recalls with relay 1. No, or a close with a
        /// null result, still recalls the profile with relay 0. The slot comes from ProfileName as
        /// it stands when the dialog closes.
        /// </summary>
        private void OnConfirmationApplyProfileWithRelayClosed(object sender, WindowClosedEventArgs e)
        {
            string strProfileNumber = GetProfileNumberFromProfileName(viewModel.ProfileName);
            if (e.DialogResult == true)
            {
                communicationService.Write("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":MOD:SETPOINTRCL  " + strProfileNumber + " 1");
            }
            else
            {
                communicationService.Write("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":MOD:SETPOINTRCL  " + strProfileNumber + " 0");
            }
        }

        /// <summary>
        /// Maps Profile0 to Profile9 to their digit for the save and recall commands. Any other
        /// name, including null, gives 1, the same fallback slot as the read mapping.
        /// </summary>
        private string GetProfileNumberFromProfileName(string profileName)
        {
            string strProfileNumber = string.Empty;
            switch (profileName)
            {
                case "Profile0":
                    strProfileNumber = "0";
                    break;
                case "Profile1":
                    strProfileNumber = "1";
                    break;
                case "Profile2":
                    strProfileNumber = "2";
                    break;
                case "Profile3":
                    strProfileNumber = "3";
                    break;
                case "Profile4":
                    strProfileNumber = "4";
                    break;
                case "Profile5":
                    strProfileNumber = "5";
                    break;
                case "Profile6":
                    strProfileNumber = "6";
                    break;
                case "Profile7":
                    strProfileNumber = "7";
                    break;
                case "Profile8":
                    strProfileNumber = "8";
                    break;
                case "Profile9":
                    strProfileNumber = "9";
                    break;
                default:
                    strProfileNumber = "1";
                    break;
            }
            return strProfileNumber;
        }

        #endregion
    }
}
