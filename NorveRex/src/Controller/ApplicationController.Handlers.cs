/*
 * Keeps the controller in step with the device and the views: it reads the per-phase resistive,
 * inductive and capacitive load reply into both the steady-state view model and the shared
 * DeviceContext singleton, and it echoes bus requests and responses into the bus monitor on the UI
 * dispatcher. It reacts to lost communication by disconnecting and switching to simulation, and
 * stores confirmation-dialog answers in flags that other controller code reads. The handlers use
 * view-model fields that RegisterViewModel fills in, so the matching view models must be
 * registered before device traffic or phase reads start. The allowed operating-mode list is
 * rebuilt from a one-letter model code.
 */
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using NorveRex.Views;
using NorveRex.Views.TestStandards;
using PowerSeries.Communication.Contracts;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Common;
using PowerSeries.Core.Mvvm;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.PresentationEntities;
using PowerSeries.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Xml.Linq;
using System.Xml.Serialization;
using NorveRex.PresentationEntities.Enums;
using Telerik.Windows.Controls;
using PowerSeries.Core.Mvvm.Extensions;
namespace NorveRex.Controller
{
    public partial class ApplicationController : PropertyChangedBase
    {

        /// <summary>
        /// Queries the device for one phase's load settings and applies them. phaseNo is 1-based
        /// and selects the view-model row, while phaseEntity.Phase selects which A/B/C set of
        /// DeviceContext properties is written, so callers must pass a matching pair. The reply is
        /// stored in the shared readOperationResult field, so it replaces any earlier read result
        /// held there.
        /// </summary>
        private void ReadRLCPhaseSettings(PhaseEntity phaseEntity,int phaseNo)
        {
           
            string cmd= "imp?";
            readOperationResult = communicationService.Read(cmd);

            // An empty reply, or one containing "No Error", changes nothing at all. Neither the
            // view model nor the DeviceContext is touched in that case.
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
            {
                string[] rclvalue;
                // The reply is a comma-separated list in the order resistive, inductive,
                // capacitive. For example, "12.5,-1,0.002" gives R=12.5, L=-1 and C=0.002.
                rclvalue = readOperationResult.DeviceValue.Split(',');
                int addindex = 0;
                // This converts the 1-based phase number to a list index, so phase 2 reads and
                // writes Phases[1]. Phases must hold at least phaseNo entries.
                addindex = phaseNo - 1;
                // Replies with two or three fields update all three loads. A single field updates
                // only the resistive load in the branch below. Four or more fields fall through
                // both branches and leave everything unchanged.
                if (rclvalue.Count() > 1 && rclvalue.Count() <= 3)
                {
                    // The values are parsed with invariant culture, so a dot is always the decimal
                    // separator whatever the PC locale. A field that fails to parse yields 0, and
                    // 0 counts as "> -1", so that element ends up enabled with value 0.
                    double ResitiveLoad; double.TryParse(rclvalue[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out ResitiveLoad);
                    double InductiveLoad; double.TryParse(rclvalue[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out InductiveLoad);
                    // When the reply has only two fields, ElementAtOrDefault returns null and
                    // TryParse fails. The capacitive load then becomes 0 and is marked enabled.
                    // For example, "10,-1" gives R=10, L=-1 and C=0.
                    double CapacitiveLoad; double.TryParse(rclvalue.ElementAtOrDefault(2), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out CapacitiveLoad);
                    // The view-model rows receive the raw parsed numbers, including the -1 marker,
                    // before the DeviceContext is adjusted below.
                    steadyStateViewModel.SteadyState.Phases[addindex].ResistiveLoad = ResitiveLoad;
                    steadyStateViewModel.SteadyState.Phases[addindex].InductiveLoad = InductiveLoad;
                    steadyStateViewModel.SteadyState.Phases[addindex].CapacitiveLoad = CapacitiveLoad;
                    // Only phases A, B and C are mirrored into DeviceContext. Any other Phase
                    // value leaves it untouched, although the view-model row above has already
                    // been updated.
                    if (phaseEntity.Phase == Phase.A)
                    {

                         // Any value above -1 enables the element and copies the value across. A
                         // value below -1, such as -2, matches neither branch, so both the flag
                         // and the stored value keep their previous state.
                         if (ResitiveLoad > -1)
                        {
                            DeviceContext.Instance.SteadyState.IscheckRphaseA = true;
                            DeviceContext.Instance.SteadyState.ResistiveLoadPhaseA.CurrentValue = ResitiveLoad;
                        }
                        else if (ResitiveLoad == -1)
                        {
                             
                     
                            // A -1 reply switches the element off. The stored value is kept so it
                            // can be restored later, unless it is 0 or outside [Min, Max], in
                            // which case it is reset to Max. For example, with Min=1, Max=1000 and
                            // a stored 0, the stored value becomes 1000.
                            DeviceContext.Instance.SteadyState.IscheckRphaseA = false;
                            if (DeviceContext.Instance.SteadyState.ResistiveLoadPhaseA.CurrentValue == 0 || DeviceContext.Instance.SteadyState.ResistiveLoadPhaseA.CurrentValue > DeviceContext.Instance.SteadyState.ResistiveLoad.Max || DeviceContext.Instance.SteadyState.ResistiveLoadPhaseA.CurrentValue < DeviceContext.Instance.SteadyState.ResistiveLoad.Min)
                            {
                                DeviceContext.Instance.SteadyState.ResistiveLoadPhaseA.CurrentValue = DeviceContext.Instance.SteadyState.ResistiveLoad.Max;
                            }
                        }

                        if (InductiveLoad > -1)
                        {
                            DeviceContext.Instance.SteadyState.IscheckLphaseA = true;
                            DeviceContext.Instance.SteadyState.InductiveLoadPhaseA.CurrentValue = InductiveLoad;
                        }
                        else if (InductiveLoad == -1)
                        {
                            DeviceContext.Instance.SteadyState.IscheckLphaseA = false;
                            if (DeviceContext.Instance.SteadyState.InductiveLoadPhaseA.CurrentValue == 0 || DeviceContext.Instance.SteadyState.InductiveLoadPhaseA.CurrentValue > DeviceContext.Instance.SteadyState.InductiveLoad.Max 
                                || DeviceContext.Instance.SteadyState.InductiveLoadPhaseA.CurrentValue < DeviceContext.Instance.SteadyState.InductiveLoad.Min)
                            {
                                DeviceContext.Instance.SteadyState.InductiveLoadPhaseA.CurrentValue = DeviceContext.Instance.SteadyState.InductiveLoad.Max;
                            }
                        }

                        if (CapacitiveLoad > -1)
                        {
                            DeviceContext.Instance.SteadyState.IscheckCphaseA = true;
                            DeviceContext.Instance.SteadyState.CapacitiveLoadPhaseA.CurrentValue = CapacitiveLoad;
                        }
                        else if (CapacitiveLoad == -1)
                        {
                           
                            DeviceContext.Instance.SteadyState.IscheckCphaseA = false;

                            if (DeviceContext.Instance.SteadyState.CapacitiveLoadPhaseA.CurrentValue == 0 || DeviceContext.Instance.SteadyState.CapacitiveLoadPhaseA.CurrentValue > DeviceContext.Instance.SteadyState.CapacitiveLoad.Max 
                                || DeviceContext.Instance.SteadyState.CapacitiveLoadPhaseA.CurrentValue < DeviceContext.Instance.SteadyState.CapacitiveLoad.Min )
                            {
                                // Unlike resistive and inductive loads, an invalid stored
                                // capacitive value is reset to Min, not Max. With Min=0.001 and a
                                // stored 0, it becomes 0.001.
                                DeviceContext.Instance.SteadyState.CapacitiveLoadPhaseA.CurrentValue = DeviceContext.Instance.SteadyState.CapacitiveLoad.Min;
                            }
                        }
                    }
                    else if (phaseEntity.Phase == Phase.B)
                    {

                        // Phase B applies the same rules as phase A to its own flags and values. R
                        // and L fall back to Max and C falls back to Min.
                        if (ResitiveLoad > -1)
                        {
                            DeviceContext.Instance.SteadyState.IscheckRphaseB = true;
                            DeviceContext.Instance.SteadyState.ResistiveLoadPhaseB.CurrentValue = ResitiveLoad;
                        }
                        else if (ResitiveLoad == -1)
                        {
                            DeviceContext.Instance.SteadyState.IscheckRphaseB = false;
                            if (DeviceContext.Instance.SteadyState.ResistiveLoadPhaseB.CurrentValue == 0 || DeviceContext.Instance.SteadyState.ResistiveLoadPhaseB.CurrentValue > DeviceContext.Instance.SteadyState.ResistiveLoad.Max || DeviceContext.Instance.SteadyState.ResistiveLoadPhaseB.CurrentValue < DeviceContext.Instance.SteadyState.ResistiveLoad.Min)
                            {
                                DeviceContext.Instance.SteadyState.ResistiveLoadPhaseB.CurrentValue = DeviceContext.Instance.SteadyState.ResistiveLoad.Max;
                            }
                        }

                        if (InductiveLoad > -1)
                        {
                            DeviceContext.Instance.SteadyState.IscheckLphaseB = true;
                            DeviceContext.Instance.SteadyState.InductiveLoadPhaseB.CurrentValue = InductiveLoad;
                        }
                        else if (InductiveLoad == -1)
                        {
                            DeviceContext.Instance.SteadyState.IscheckLphaseB = false;
                            if (DeviceContext.Instance.SteadyState.InductiveLoadPhaseB.CurrentValue == 0 || DeviceContext.Instance.SteadyState.InductiveLoadPhaseB.CurrentValue > DeviceContext.Instance.SteadyState.InductiveLoad.Max || DeviceContext.Instance.SteadyState.InductiveLoadPhaseB.CurrentValue < DeviceContext.Instance.SteadyState.InductiveLoad.Min)
                            {
                                DeviceContext.Instance.SteadyState.InductiveLoadPhaseB.CurrentValue = DeviceContext.Instance.SteadyState.InductiveLoad.Max;
                            }
                        }

                        if (CapacitiveLoad > -1)
                        {
                            DeviceContext.Instance.SteadyState.IscheckCphaseB = true;
                            DeviceContext.Instance.SteadyState.CapacitiveLoadPhaseB.CurrentValue = CapacitiveLoad;
                        }
                        else if (CapacitiveLoad == -1)
                        {
                            DeviceContext.Instance.SteadyState.IscheckCphaseB = false;

                            if (DeviceContext.Instance.SteadyState.CapacitiveLoadPhaseB.CurrentValue == 0 || DeviceContext.Instance.SteadyState.CapacitiveLoadPhaseB.CurrentValue > DeviceContext.Instance.SteadyState.CapacitiveLoad.Max || DeviceContext.Instance.SteadyState.CapacitiveLoadPhaseB.CurrentValue < DeviceContext.Instance.SteadyState.CapacitiveLoad.Min)
                            {
                                DeviceContext.Instance.SteadyState.CapacitiveLoadPhaseB.CurrentValue = DeviceContext.Instance.SteadyState.CapacitiveLoad.Min;
                            }
                        }
                    }
                    else if (phaseEntity.Phase == Phase.C)
                    {

                        // Phase C applies the same rules again with its own properties.
                        if (ResitiveLoad > -1)
                        {
                            DeviceContext.Instance.SteadyState.IscheckRphaseC = true;
                            DeviceContext.Instance.SteadyState.ResistiveLoadPhaseC.CurrentValue = ResitiveLoad;
                        }
                        else if (ResitiveLoad == -1)
                        {
                            DeviceContext.Instance.SteadyState.IscheckRphaseC = false;
                            if (DeviceContext.Instance.SteadyState.ResistiveLoadPhaseC.CurrentValue == 0 || DeviceContext.Instance.SteadyState.ResistiveLoadPhaseC.CurrentValue > DeviceContext.Instance.SteadyState.ResistiveLoad.Max || DeviceContext.Instance.SteadyState.ResistiveLoadPhaseC.CurrentValue < DeviceContext.Instance.SteadyState.ResistiveLoad.Min)
                            {
                                DeviceContext.Instance.SteadyState.ResistiveLoadPhaseC.CurrentValue = DeviceContext.Instance.SteadyState.ResistiveLoad.Max;
                            }
                        }

                        if (InductiveLoad > -1)
                        {
                            DeviceContext.Instance.SteadyState.IscheckLphaseC = true;
                            DeviceContext.Instance.SteadyState.InductiveLoadPhaseC.CurrentValue = InductiveLoad;
                        }
                        else if (InductiveLoad == -1)
                        {
                            DeviceContext.Instance.SteadyState.IscheckLphaseC = false;
                            if (DeviceContext.Instance.SteadyState.InductiveLoadPhaseC.CurrentValue == 0 || DeviceContext.Instance.SteadyState.InductiveLoadPhaseC.CurrentValue > DeviceContext.Instance.SteadyState.InductiveLoad.Max || DeviceContext.Instance.SteadyState.InductiveLoadPhaseC.CurrentValue < DeviceContext.Instance.SteadyState.InductiveLoad.Min)
                            {
                                DeviceContext.Instance.SteadyState.InductiveLoadPhaseC.CurrentValue = DeviceContext.Instance.SteadyState.InductiveLoad.Max;
                            }
                        }

                        if (CapacitiveLoad > -1)
                        {
                            DeviceContext.Instance.SteadyState.IscheckCphaseC = true;
                            DeviceContext.Instance.SteadyState.CapacitiveLoadPhaseC.CurrentValue = CapacitiveLoad;
                        }
                        else if (CapacitiveLoad == -1)
                        {
                            DeviceContext.Instance.SteadyState.IscheckCphaseC = false;
                            if (DeviceContext.Instance.SteadyState.CapacitiveLoadPhaseC.CurrentValue == 0 || DeviceContext.Instance.SteadyState.CapacitiveLoadPhaseC.CurrentValue > DeviceContext.Instance.SteadyState.CapacitiveLoad.Max || DeviceContext.Instance.SteadyState.CapacitiveLoadPhaseC.CurrentValue < DeviceContext.Instance.SteadyState.CapacitiveLoad.Min)
                            {
                                DeviceContext.Instance.SteadyState.CapacitiveLoadPhaseC.CurrentValue = DeviceContext.Instance.SteadyState.CapacitiveLoad.Min;
                            }
                        }
                    }
                }
                 else if(rclvalue.Count()==1)
                {
                    // A single-field reply carries only the resistive load. The inductive and
                    // capacitive values and flags keep their previous state in both the view model
                    // and the DeviceContext.
                    double ResitiveLoad; double.TryParse(rclvalue[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out ResitiveLoad);
                    steadyStateViewModel.SteadyState.Phases[addindex].ResistiveLoad = ResitiveLoad;

                    if (phaseEntity.Phase == Phase.A)
                    {

                        // The rules match the three-value branch: above -1 enables and copies, -1
                        // disables and repairs an invalid stored value to Max.
                        if (ResitiveLoad > -1)
                        {
                            DeviceContext.Instance.SteadyState.IscheckRphaseA = true;
                            DeviceContext.Instance.SteadyState.ResistiveLoadPhaseA.CurrentValue = ResitiveLoad;
                        }
                        else if (ResitiveLoad == -1)
                        {
                            DeviceContext.Instance.SteadyState.IscheckRphaseA = false;
                            if (DeviceContext.Instance.SteadyState.ResistiveLoadPhaseA.CurrentValue == 0 || DeviceContext.Instance.SteadyState.ResistiveLoadPhaseA.CurrentValue > DeviceContext.Instance.SteadyState.ResistiveLoad.Max || DeviceContext.Instance.SteadyState.ResistiveLoadPhaseA.CurrentValue < DeviceContext.Instance.SteadyState.ResistiveLoad.Min)
                            {
                                DeviceContext.Instance.SteadyState.ResistiveLoadPhaseA.CurrentValue = DeviceContext.Instance.SteadyState.ResistiveLoad.Max;
                            }
                        }
                    }
                    else if (phaseEntity.Phase == Phase.B)
                    {

                        if (ResitiveLoad > -1)
                        {
                            DeviceContext.Instance.SteadyState.IscheckRphaseB = true;
                            DeviceContext.Instance.SteadyState.ResistiveLoadPhaseB.CurrentValue = ResitiveLoad;
                        }
                        else if (ResitiveLoad == -1)
                        {
                            DeviceContext.Instance.SteadyState.IscheckRphaseB = false;
                            if (DeviceContext.Instance.SteadyState.ResistiveLoadPhaseB.CurrentValue == 0 || DeviceContext.Instance.SteadyState.ResistiveLoadPhaseB.CurrentValue > DeviceContext.Instance.SteadyState.ResistiveLoad.Max || DeviceContext.Instance.SteadyState.ResistiveLoadPhaseB.CurrentValue < DeviceContext.Instance.SteadyState.ResistiveLoad.Min)
                            {
                                DeviceContext.Instance.SteadyState.ResistiveLoadPhaseB.CurrentValue = DeviceContext.Instance.SteadyState.ResistiveLoad.Max;
                            }
                        }
                    }
                    else if (phaseEntity.Phase == Phase.C)
                    {

                        if (ResitiveLoad > -1)
                        {
                            DeviceContext.Instance.SteadyState.IscheckRphaseC = true;
                            DeviceContext.Instance.SteadyState.ResistiveLoadPhaseC.CurrentValue = ResitiveLoad;
                        }
                        else if (ResitiveLoad == -1)
                        {
                            DeviceContext.Instance.SteadyState.IscheckRphaseC = false;
                            if (DeviceContext.Instance.SteadyState.ResistiveLoadPhaseC.CurrentValue == 0 || DeviceContext.Instance.SteadyState.ResistiveLoadPhaseC.CurrentValue > DeviceContext.Instance.SteadyState.ResistiveLoad.Max || DeviceContext.Instance.SteadyState.ResistiveLoadPhaseC.CurrentValue < DeviceContext.Instance.SteadyState.ResistiveLoad.Min)
                            {
                                DeviceContext.Instance.SteadyState.ResistiveLoadPhaseC.CurrentValue = DeviceContext.Instance.SteadyState.ResistiveLoad.Max;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Parses with invariant culture and returns 0 when the text is null, empty or not a
        /// number, because TryParse writes 0 to output on failure. For example, "2.5" gives 2.5 and
        /// "abc" gives 0.
        /// </summary>
        private double DoubleParse(string strVal)
        {
            double output = 0;
            double.TryParse ( strVal,System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out output);
            return  output;
        }

        /// <summary>
        /// Method executes on recall task on device.
        /// </summary>
        private void OnRecallTask(int index)
        {
            // Sends the recall command with the slot number appended, so index 3 becomes "*rcl 3".
            // The write result is not inspected.
            communicationService.Write("*rcl " + index);
        }
       
        /// <summary>
        /// Method executes on device model changed on device.
        /// </summary>
        private void OnDeviceModelChangedHandler(DeviceModel deviceModel)
        {
            // Both lists are fetched from the device description controller before the shared
            // lists are cleared. The lists are cleared before AddRange so that switching models
            // replaces the previous model's functions and options instead of appending to them.
            List<DeviceFunction> deviceFunctions = DeviceConfigurationService.DeviceDescriptionController.GetDeviceFunctions();
            List<DeviceOption> deviceOptions =    DeviceConfigurationService.DeviceDescriptionController.GetDeviceOptions();

            DeviceContext.Instance.DeviceFunctions.Clear();
            DeviceContext.Instance.DeviceOptions.Clear();

            DeviceContext.Instance.DeviceFunctions.AddRange(deviceFunctions);
            DeviceContext.Instance.DeviceOptions.AddRange(deviceOptions);


        }

        /// <summary>
        /// Method executes on request sended to device.
        /// </summary>
        private void OnRequestToDeviceHandler(String deviceRequest)
        {
            // The bus-monitor entry is added through Dispatcher.Invoke, which runs synchronously
            // on the UI thread. The raising thread blocks until the item has been added.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Newlines are stripped so each request shows as a single line in the monitor.
                // Responses below are added without this stripping.
                deviceRequest = deviceRequest.Replace("\n", string.Empty);
                var newIem = new BusMonitorItem { BusMonitorItemData = deviceRequest, ItemType = BusMonitorItemType.Request };
                busMonitorViewModel.BusMonitorItems.Add(newIem);
            });
        }

        /// <summary>
        /// Method executes when device communication related exception occurred.
        /// </summary>
        private void OnExceptionOccurredHandler(String errorMessage)
        {
            // Null or empty messages are dropped. Non-empty ones go straight to the status bar
            // without passing through the dispatcher, unlike the other handlers here.
            if (!string.IsNullOrEmpty(errorMessage))
            {
                NotifyToStatusBar(errorMessage);
            }
        }

        /// <summary>
        /// Method executes on communication lost with device.
        /// </summary>
        private void OnCommunicationLostHandler(String errorMessage)
        {
            // The incoming message text is not shown; the status bar always reads "Communication
            // Lost". The steps run in order on the UI thread: notify, disconnect the service, then
            // fall back to simulation.
            Application.Current.Dispatcher.Invoke(() =>
            {
                NotifyToStatusBar("Communication Lost");
                this.communicationService.Disconnect();
                ChangeToSimulation();               
            });
        }

        /// <summary>
        /// Method executes on response received from device.
        /// </summary>
        private void OnResponseFromDeviceHandler(string deviceResponse)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var newIem = new BusMonitorItem { BusMonitorItemData = deviceResponse, ItemType = BusMonitorItemType.Response };
                // A response is marked as an error when its text contains "ErrorMessage". The
                // match is case-sensitive.
                if (deviceResponse.Contains("ErrorMessage"))
                {
                    newIem.HasError = true;
                }
                busMonitorViewModel.BusMonitorItems.Add(newIem);
                // The command-macros view may not have been registered, so the response is
                // forwarded only if it exists. Only the latest response is kept.
                if (commandMacrosViewModel != null)
                {
                    commandMacrosViewModel.ResponseString = deviceResponse;
                }
            });

        }
        #region Confirmation Window
        /// <summary>
        /// Handles the confirmation dialog. A closed dialog without a result (null DialogResult)
        /// counts as a refusal.
        /// </summary>
        private void OnConfirmationWindowClosed(object sender, WindowClosedEventArgs e)
        {
            if (e.DialogResult.GetValueOrDefault())
            {
                        // On confirmation, "abort" is sent first and its result is ignored, then
                        // the "iec413:stat off" command is written.
                        communicationService.Write("abort");
                        OperationResult operationResult = communicationService.Write("iec413:stat off");
                        if (operationResult.IsOperationSuccessful)
                        {
                            // The 600 ms pause happens only when the stat-off write reports
                            // success. It blocks the thread that raised the close event.
                            Thread.Sleep(600);
                        }
            }
            else
            {
                // On refusal, this flag is set for other controller code to check. This handler
                // never sets it back to false.
                bDontSwitchOnRelay = true;
            }
        }
        private void OnConfirmationSyncWindowClosed(object sender, WindowClosedEventArgs e)
        {
            // SyncWindowContinue becomes true only on an explicit true result. A false or null
            // result both give false.
            if (e.DialogResult.GetValueOrDefault())
            {
                SyncWindowContinue = true;
            }
            else
            {
                SyncWindowContinue = false;
            }
        }

        #endregion Confirmation Window
        #region ViewModel
        /// <summary>
        /// The first matching type in this chain wins. A view model deriving from more than one
        /// listed type is stored only in the earliest field. Registering a second instance of the
        /// same type replaces the stored reference.
        /// </summary>
        public void RegisterViewModel(ViewModelBase viewModel)
        {
            if (viewModel is SteadyStateControlViewModel)
                this.steadyStateViewModel = viewModel as SteadyStateControlViewModel;
            else if (viewModel is ConfigurationViewModel)
                this.configurationViewModel = viewModel as ConfigurationViewModel;
            else if (viewModel is OperatingModeSelectionViewModel)
                this.operatingModeSelectionViewModel = viewModel as OperatingModeSelectionViewModel;
            else if (viewModel is SyncSettingsViewModel)
                this.syncSettingsViewModel = viewModel as SyncSettingsViewModel;
            else if (viewModel is MainWindowViewModel)
                this.MainViewModel = viewModel as MainWindowViewModel;
            else if (viewModel is BusMonitorViewModel)
                this.busMonitorViewModel = viewModel as BusMonitorViewModel;
            else if (viewModel is CommandMacrosViewModel)
                this.commandMacrosViewModel = viewModel as CommandMacrosViewModel;
            else if (viewModel is MeasurementsViewModel)
                this.measurementsViewModel = viewModel as MeasurementsViewModel;
            else if (viewModel is ModelSelectionViewModel)
                this.modelSelectionViewModel = viewModel as ModelSelectionViewModel;
            else if (viewModel is RegenSettingsViewModel)
                this.regenSettingsViewModel = viewModel as RegenSettingsViewModel;
            else if (viewModel is PowerSettingsViewModel)
                this.powerSettingsViewModel = viewModel as PowerSettingsViewModel;
            // Every view model, whether or not it matched a type above, is also added to the
            // general ViewModels collection.
            this.ViewModels.Add(viewModel);
        }

        public void UnRegisterViewModel(ViewModelBase viewModel)
        {
            // Only the general collection is updated. The typed field set in RegisterViewModel
            // keeps pointing at the removed view model.
            this.ViewModels.Remove(viewModel);
        }
        #endregion ViewModel

        #region Switching Transients 
        //To invoke Switching Transient Screen 
        public void ShowSwitchingTransientScreen()
        {
            // Each call builds a new controller and opens its view as a new tab. The cast throws
            // InvalidCastException if the controller's View is not a UserControl.
            var airbus = new NorveRex.Views.TestStandards.AirbusABD010018.Switching_Transients.AirbusABD010018SwitchingTransientsViewController();
            this.mainViewModel.ShowTab(airbus.ViewName, (System.Windows.Controls.UserControl)airbus.View, null);

        }
        #endregion

        /// <summary>
        /// Rebuilds the operating-mode choices from the model code. "G" gives Source and Grid, "L"
        /// gives Source and Eload, and "C" gives all three. Any other value, including null or
        /// lowercase letters, leaves the current list unchanged, since the string comparison is
        /// exact.
        /// </summary>
        public void UpdateAllowedOperatingModesWRTModel()
        {
            if (DeviceContext.Instance.SteadyState.SequoiaAllowedModes == "G")
            {
                // Each branch clears the list before adding entries, so the result always matches
                // the code exactly rather than merging with the previous model's modes.
                DeviceSettingProvider.Instance.OperatingMode.DeviceSettingEnumaration.AllowedValues.Clear();
                DeviceSettingProvider.Instance.OperatingMode.DeviceSettingEnumaration.AllowedValues.Add(new DeviceEnumValue { ID = "Source", Description = "Source Mode", DeviceValue = "Source" });
                DeviceSettingProvider.Instance.OperatingMode.DeviceSettingEnumaration.AllowedValues.Add(new DeviceEnumValue { ID = "Grid", Description = "Sink Grid Simulation Mode", DeviceValue = "Grid" });
            }
            else if (DeviceContext.Instance.SteadyState.SequoiaAllowedModes == "L")
            {
                DeviceSettingProvider.Instance.OperatingMode.DeviceSettingEnumaration.AllowedValues.Clear();
                DeviceSettingProvider.Instance.OperatingMode.DeviceSettingEnumaration.AllowedValues.Add(new DeviceEnumValue { ID = "Source", Description = "Source Mode", DeviceValue = "Source" });
                DeviceSettingProvider.Instance.OperatingMode.DeviceSettingEnumaration.AllowedValues.Add(new DeviceEnumValue { ID = "Eload", Description = "Eload Mode", DeviceValue = "Eload" });
            }
            else if (DeviceContext.Instance.SteadyState.SequoiaAllowedModes == "C")
            {
                // The "C" code combines the grid and electronic-load entries of the other two
                // codes, always after Source and in the same order.
                DeviceSettingProvider.Instance.OperatingMode.DeviceSettingEnumaration.AllowedValues.Clear();
                DeviceSettingProvider.Instance.OperatingMode.DeviceSettingEnumaration.AllowedValues.Add(new DeviceEnumValue { ID = "Source", Description = "Source Mode", DeviceValue = "Source" });
                DeviceSettingProvider.Instance.OperatingMode.DeviceSettingEnumaration.AllowedValues.Add(new DeviceEnumValue { ID = "Grid", Description = "Sink Grid Simulation Mode", DeviceValue = "Grid" });
                DeviceSettingProvider.Instance.OperatingMode.DeviceSettingEnumaration.AllowedValues.Add(new DeviceEnumValue { ID = "Eload", Description = "Eload Mode", DeviceValue = "Eload" });
            }
        }
    }
}
