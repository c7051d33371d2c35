/*
 * Keeps one shared inter-harmonics generator screen and the device in step. A static view and view
 * model are created once and linked, and the single Instance subscribes to their changes. Option
 * toggles and Frequency, Amplitude or RefVoltage edits go to the device as SCPI commands, while
 * ExecuteIHarmGenSettings reads the device state back into the view model. IsUIUpdateInProgress is
 * the shared guard that stops values copied from the device from being echoed back as commands.
 * Steady-state voltage mode messages, and the mode checked on each read, enable or disable the
 * screen.
 */
using Unity;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using NorveRex.PresentationEntities.Enums;
using PowerSeries.Common.Enums;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm.Messanger;
using PowerSeries.Services;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Threading;
using Telerik.Windows.Controls;

namespace NorveRex.Views
{
    public class InterHarmGenController
    {
        /// <summary>
        /// The view and view model are static, so every controller instance shares one screen;
        /// field initializers run before the static constructor, so both exist when it links them.
        /// </summary>
        static InterHarmGenControl view = new InterHarmGenControl();
        private static InterHarmGenViewModel viewModel = new InterHarmGenViewModel();
        private ApplicationController controller;
        private bool bFirstTime = true;
        private readonly DeviceCommunicationService communicationService;
        private const int IH_SCALE = 10;

        #region Singleton

        /// <summary>
        /// Single shared controller, created in the static constructor after the view's DataContext
        /// is set.
        /// </summary>
        public static readonly InterHarmGenController Instance;

        static InterHarmGenController()
        {
            view.DataContext = viewModel;
            Instance = new InterHarmGenController();
        }

        /// <summary>
        /// Each instance built here attaches its own handlers to the shared static view and view
        /// model.
        /// </summary>
        public InterHarmGenController()
        {
            // Both services come from the Unity container by registered name; RegisterViewModel
            // receives the shared view model through the ViewModel property.
            this.controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;

            this.controller.RegisterViewModel(this.ViewModel);
            this.communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;

            // WPF can raise Loaded again whenever the control re-enters the visual tree, and each
            // time the full device read runs.
            view.Loaded += this.view_Loaded;
            Messenger.Default.Register<SteadyStateVoltageModeMessage>(this, this.voltageModes_Selected);
            viewModel.PropertyChanged += this.viewModel_PropertyChanged;
            viewModel.States.ItemPropertyChanged += this.States_ItemPropertyChanged;
            viewModel.PercentageOfVoltage.ItemPropertyChanged += this.PercentageOfVoltage_ItemPropertyChanged;
        }

        public void Initialize()
        {
           
        }

        private void PercentageOfVoltage_ItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Runs on the UI thread. ItemPropertyChanged fires for any property of any option, so
            // only the item whose IsChecked is now true acts, and nothing is sent while device
            // values are being copied in.
            Application.Current.Dispatcher.Invoke(() =>
            {
                OptionItem selectedItem = sender as OptionItem;

                if (!viewModel.IsUIUpdateInProgress)
                {
                    if (selectedItem.Text == "% of Reference Voltage" && selectedItem.IsChecked)
                    {
                        // Reference-voltage coupling turns coupling off, then reads the device's
                        // reference value; a reading outside RefVoltageMin..RefVoltageMax, such as
                        // 300 against the default 0..250, is ignored. RefVoltage is set here
                        // outside the guard, so viewModel_PropertyChanged sends the same value
                        // back as ihar:ref.
                        controller.SendScpiCommandToDevice("ihar:coup off");
                        ReadOperationResult result = communicationService.Read("ihar:ref?");
                        if (result.IsOperationSuccessful)
                        {
                            double val = Convert.ToDouble(result.DeviceValue, CultureInfo.InvariantCulture);
                            if (val >= viewModel.RefVoltageMin && val <= viewModel.RefVoltageMax)
                            {
                                viewModel.RefVoltage = val;
                            }
                        }
                    }
                    else if (selectedItem.Text == "% of SteadyState Voltage" && selectedItem.IsChecked)
                    {
                        // Steady-state coupling only switches coupling on; no value is read back.
                        controller.SendScpiCommandToDevice("ihar:coup on");
                    }
                }
            });
        }

        private void States_ItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                 OptionItem selectedItem = sender as OptionItem;

                 if (!viewModel.IsUIUpdateInProgress)
                 {
                     // On sends ihar:stat 1 and Off sends ihar:stat 0; on a live connection the
                     // full settings read follows, so the screen shows what the device reports
                     // after the change.
                     if (selectedItem.Text == "On" && selectedItem.IsChecked)
                     {
                         controller.SendScpiCommandToDevice("ihar:stat 1");
                     }
                     else if (selectedItem.Text == "Off" && selectedItem.IsChecked)
                     {
                         controller.SendScpiCommandToDevice("ihar:stat 0");
                     }

                     if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                     {
                         // ExecuteIHarmGenSettings makes its own Dispatcher.Invoke calls, which
                         // run inline from the UI thread, so the read finishes before this handler
                         // returns.
                         this.ExecuteIHarmGenSettings();
                     }
                 }
            });
        }

        private void viewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Unlike the option handlers, this one does not use the dispatcher. Values go out in
            // invariant culture, so a frequency of 400.5 is sent as "ihar:freq 400.5" whatever the
            // UI culture. Other property names, including the Min and Max limits, send nothing.
            if (!viewModel.IsUIUpdateInProgress)
            {
                if (e.PropertyName == "Frequency")
                {
                    controller.SendScpiCommandToDevice("ihar:freq " + viewModel.Frequency.ToString(CultureInfo.InvariantCulture));
                }
                else if (e.PropertyName == "Amplitude")
                {
                    controller.SendScpiCommandToDevice("ihar:volt " + viewModel.Amplitude.ToString(CultureInfo.InvariantCulture));
                }
                else if (e.PropertyName == "RefVoltage")
                {
                    controller.SendScpiCommandToDevice("ihar:ref " + viewModel.RefVoltage.ToString(CultureInfo.InvariantCulture));
                }
            }
        }

        private void view_Loaded(object sender, RoutedEventArgs e)
        {
            this.ExecuteIHarmGenSettings();
        }
        #endregion Singleton

        /// <summary>
        /// Closed event for Dialog
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void OnDialogClosed(object sender, WindowClosedEventArgs e)
        {
        }

        #region Public Properties
        /// <summary>
        /// Gets View Model for Harmonics Setup
        /// </summary>
        public InterHarmGenViewModel ViewModel
        {
            // The private setters replace the shared static fields; handlers attached in the
            // constructor stay on the old objects.
            get { return viewModel; }
            private set { viewModel = value; }
        }

        /// <summary>
        /// Gets view
        /// </summary>
        public InterHarmGenControl View
        {
            get { return view; }
            private set { view = value; }
        }

        /// <summary>
        /// Gets View Name
        /// </summary>
        public string Name
        {
            get { return typeof(InterHarmGenController).Name; }
        }

        /// <summary>
        /// Gets View Name
        /// </summary>
        public string ViewName
        {
            get { return "InterHarmonics Generator"; }
        }
        #endregion Public Properties


        public void ExecuteIHarmGenSettings()
        {
            // Three synchronous Invoke calls in order: mark the device busy and notify the
            // steady-state view model, read the settings, then clear the flag and notify again.
            // Send priority places the busy-flag updates ahead of other queued dispatcher work.
            Application.Current.Dispatcher.Invoke(() =>
            {
                DeviceContext.Instance.IsDeviceBusy = true;
                this.controller.SteadyStateViewModel.NotifyProperty(() => this.controller.SteadyStateViewModel.IsDeviceBusy);
            }, DispatcherPriority.Send);

            Application.Current.Dispatcher.Invoke(() =>
            { 
                // In AC_FIXED or AC_4Q voltage mode the generator is disabled, the hint is shown,
                // and nothing is read from the device.
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC_FIXED || DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC_4Q)
                {
                    viewModel.IsIHarmGenEnabled = false;
                    viewModel.ShowMsg = true;
                    viewModel.HintMsg = "Power Supply Should be in AC mode for InterHarmonics Generator." + Environment.NewLine + "Select AC mode before Continue.";
                }
                else
                {
                    // Set before any value is copied in and cleared after the last read, so the
                    // handlers treat the coming changes as device data and send no commands.
                    viewModel.IsUIUpdateInProgress = true;

                    viewModel.IsIHarmGenEnabled = true;
                    viewModel.ShowMsg = false;

                    // Reads happen only on a live connection; otherwise the screen is enabled with
                    // its current values.
                    if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                    {
                        ReadOperationResult result;
                        string strValue;

                        result = communicationService.Read("ihar:stat?");
                        if (result.IsOperationSuccessful)
                        {
                            strValue = result.DeviceValue.ToString(CultureInfo.InvariantCulture);

                            // Index 0 is the On option in States and the steady-state option in
                            // PercentageOfVoltage, by the order the view model adds them. A reply
                            // of "1" checks that option and any other reply unchecks it.
                            if (strValue == "1")
                            {
                                viewModel.States[0].IsChecked = true;
                            }
                            else
                            {
                                viewModel.States[0].IsChecked = false;
                            }
                        }

                        result = communicationService.Read("ihar:coup?");
                        if (result.IsOperationSuccessful)
                        {
                            strValue = result.DeviceValue.ToString(CultureInfo.InvariantCulture);

                            if (strValue == "1")
                            {
                                viewModel.PercentageOfVoltage[0].IsChecked = true;
                            }
                            else
                            {
                                viewModel.PercentageOfVoltage[0].IsChecked = false;
                            }
                        }

                        result = communicationService.Read("ihar:freq?");
                        if (result.IsOperationSuccessful)
                        {
                            // A failed TryParse leaves val at 0, which lies inside each default
                            // range because every minimum is 0, so an unreadable reply sets the
                            // value to 0. A parsed value outside the range, such as frequency 3000
                            // against 0..2400, leaves the current value unchanged.
                            double val = 0;
                            double.TryParse(result.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out val);
                            if (val >= viewModel.FrequencyMin && val <= viewModel.FrequencyMax)
                            {
                                viewModel.Frequency = val;
                            }
                        }

                        result = communicationService.Read("ihar:ref?");
                        if (result.IsOperationSuccessful)
                        {
                            double val = 0;
                            double.TryParse(result.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out val);
                            if (val >= viewModel.RefVoltageMin && val <= viewModel.RefVoltageMax)
                            {
                                viewModel.RefVoltage = val;
                            }
                        }

                        // With the default limits of 0..20, an amplitude reply of 25 is dropped.
                        result = communicationService.Read("ihar:volt?");
                        if (result.IsOperationSuccessful)
                        {
                            double val = 0;
                            double.TryParse(result.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out val);
                            if (val >= viewModel.AmplitudeMin && val <= viewModel.AmplitudeMax)
                            {
                                viewModel.Amplitude = val;
                            }
                        }
                    }

                    // Cleared only on this branch, matching where it was set; later user edits are
                    // sent to the device again.
                    viewModel.IsUIUpdateInProgress = false;
                }
            });

            Application.Current.Dispatcher.Invoke(() =>
            {
                DeviceContext.Instance.IsDeviceBusy = false;
                this.controller.SteadyStateViewModel.NotifyProperty(() => this.controller.SteadyStateViewModel.IsDeviceBusy);
            }, DispatcherPriority.Send);
            
        }

        /// <summary>
        /// This method handles the selected mode selection at steady state mode
        /// </summary>
        private void voltageModes_Selected(SteadyStateVoltageModeMessage message)
        {
            // Only a null check is made on the message; the mode is read from DeviceContext
            // instead. Unlike ExecuteIHarmGenSettings, enabling here reads nothing from the
            // device.
            if (message != null)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC_FIXED || DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC_4Q)
                    {
                        viewModel.ShowMsg = true;
                        viewModel.HintMsg = "Power Supply Should be in AC mode for InterHarmonics Generator." + Environment.NewLine + "Select AC mode before Continue.";
                        viewModel.IsIHarmGenEnabled = false;
                    }
                    else
                    {
                        viewModel.IsIHarmGenEnabled = true;
                        viewModel.ShowMsg = false;
                    }
                });
            }
        }
    }
}
