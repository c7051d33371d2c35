/*
 * Connects the application to a device, falls back to simulation mode, disconnects, scans serial
 * and GPIB resources for a device, and runs two background polling loops. Connect remembers the
 * previous model name, connects through communicationService, and then either drops to simulation
 * when the link yields no device or throws, or marks the status Live, reads the settings, locks
 * the front panel and, for SEQUOIA, starts the polling tasks. All of these methods share the
 * DeviceContext.Instance singleton. Each polling loop runs only while the connection status is
 * Live, so any code that switches to Simulation also ends them. When the model ID no longer
 * matches the remembered name, Connect and both scans run Initialize and rebuild the menu on the
 * UI dispatcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Diagnostics;
using NorveRex.Properties;
using NorveRex.Views;
using NorveRex.PresentationEntities;
using Telerik.Windows.Controls;
using PowerSeries.Common.Enums;
using PowerSeries.Common.Logging;
using PowerSeries.Communication.Contracts;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.NewGen.UiPlugin.Core;
using PowerSeries.Services;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Documents;
using PowerSeries.NewGen.UiPlugin.Core.Interfaces;
using System.Globalization;
using PowerSeries.Core.Mvvm.Extensions;
using NorveRex.PresentationEntities.Enums;
using NorveRex.Views.DeviceInterface;


namespace NorveRex.Controller
{
    public partial class ApplicationController : PropertyChangedBase
    {
        #region Public  Methods
        /// <summary>
        /// Connects and returns the outcome. IsOperationSuccessful is set to true only on the live
        /// path; on every fallback path the returned object is the one ChangeToSimulation produced,
        /// so it reports whether the switch to simulation succeeded.
        /// </summary>
        public SimpleOperationResult Connect(ConnectionSettings connectionSettings)
        {
            SimpleOperationResult operationResult = new SimpleOperationResult();
            // This stays empty when no model was known before, so any connected model's ID differs
            // from it and triggers re-initialization.
            string backedUpModelName = string.Empty;
            // This remains null if the connection fails before the model lookup; the finally block
            // relies on that to skip closing screens.
            DeviceModel currentModel = null;

            try
            {
                // Both busy flags set here are cleared in the finally block, whatever the outcome.
                mainViewModel.IsBusy = true;
                deviceInterfaceViewController = DeviceInterfaceViewController.Instance;
                deviceInterfaceViewModel=deviceInterfaceViewController.ViewModel as DeviceInterfaceViewModel;
                deviceInterfaceViewModel.IsDeviceInterfaceBusy = true;
                // FM is stopped only when a previous device model is known.
                if (DeviceContext.Instance.DeviceInfo != null && !string.IsNullOrWhiteSpace(DeviceContext.Instance.DeviceInfo.Model))
                {
                    backedUpModelName = DeviceContext.Instance.DeviceInfo.Model;
                    //Stop FM before the device connection fails or succeeds
                    StopFM();
                }

                // The previous DeviceInfo is handed to Connect, and the returned object replaces
                // it in the shared context.
                DeviceContext.Instance.DeviceInfo = communicationService.Connect(connectionSettings, DeviceContext.Instance.DeviceInfo);
                    // A DeviceInfo whose text form is blank once commas are removed counts as no
                    // device answering; for example ", , " becomes " " after Replace and "" after
                    // Trim, which leads to simulation.
                    if (DeviceContext.Instance.DeviceInfo.ToString().Replace(",", "").Trim() == string.Empty)
                    {
                        // The status leaves Live before the disconnect, which also ends any
                        // polling loops left from an earlier live session.
                        DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus = DeviceConnectionStatusMode.Simulation;
                        communicationService.Disconnect();
                        NotifyToStatusBar("Could not Connect to Device");
                        operationResult = ChangeToSimulation();
                        NotifyToStatusBar("Running in Simulation Mode");
                    }
                    else
                    {
                        // The model comes from the device description controller, not from the
                        // DeviceInfo returned above.
                        currentModel = DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel();
                        // Initialize and CreateMenu run on the UI dispatcher only when the model
                        // differs from the one backed up before connecting.
                        if (currentModel.ID != backedUpModelName)
                        {
                            Application.Current.Dispatcher.Invoke(delegate
                            {
                                this.Initialize();
                                mainViewModel.CreateMenu();
                            });
                        }

                        // Setting Live here is what lets the polling loops started below keep
                        // running.
                        Application.Current.Dispatcher.Invoke(delegate
                        {
                            DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus = DeviceConnectionStatusMode.Live;
                        });
                        ReadDeviceSettingsFromDeviceAndUpdateUI();
                        
                         // The flag is set to FromCode around the lock call and put back to FromUI
                         // afterwards, so the lock is marked as coming from code while it runs.
                         DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForFrontPanelLock = UserActionValue.FromCode;
                        var LockFrontPanel = true;
                        LockUnlockFrontPanel(LockFrontPanel);
                        LockFrontPanel = false;
                        DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForFrontPanelLock = UserActionValue.FromUI;
                       
                        NotifyToStatusBar("Connected");
                        // A fresh token source is created on every live connection and handed to
                        // both polling tasks.
                        runTestTaskCancellationTokenSource = new CancellationTokenSource();
                        // The SEQUOIA product range also restricts the AC+DC option, updates the
                        // allowed operating modes and starts two polling tasks that end on their
                        // own when the status leaves Live.
                        if (currentModel.ProductRangeID == "SEQUOIA")
                        {
                            DisableACDCOptionInEloadMode();
                            UpdateAllowedOperatingModesWRTModel();
                            // This task runs QueryDispLed.
                            Task createACVoltRangeValues = new Task(QueryDispLed, runTestTaskCancellationTokenSource.Token);
                            createACVoltRangeValues.Start();
                            Task querySyncStatus = new Task(QuerySyncStatus, runTestTaskCancellationTokenSource.Token);
                            querySyncStatus.Start();
                        }
                    operationResult.IsOperationSuccessful = true;
                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForFrequency = UserActionValue.FromCode;
                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForFrequency = UserActionValue.FromUI;
                    }

                // The finally block still runs after this return.
                return operationResult;
            }
            catch (DeviceModelNotSupportedException modelNotSupportedException)
            {
                // For an unsupported model, the exception's own message goes to the status bar
                // before the simulation fallback.
                DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus = DeviceConnectionStatusMode.Simulation;
                communicationService.Disconnect();
                NotifyToStatusBar(modelNotSupportedException.Message);
                operationResult.IsOperationSuccessful = false;
                operationResult = ChangeToSimulation();
                NotifyToStatusBar("Running in Simulation Mode");
                Logger.Log(modelNotSupportedException, modelNotSupportedException.Message);
            }
            catch (Exception ex)
            {
                // Any other failure follows the same fallback as the unsupported-model case but
                // shows a generic message.
                DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus = DeviceConnectionStatusMode.Simulation;
                communicationService.Disconnect();
                operationResult.IsOperationSuccessful = false;
                NotifyToStatusBar("Could not Connect to Device");
                operationResult = ChangeToSimulation();
                NotifyToStatusBar("Running in Simulation Mode");
                Logger.Log(ex, ex.Message);
            }
            finally
            {
                // This runs on every path and resets the edit mode, the password box and both busy
                // flags.
                configurationViewModel.IsUIinEditMode = false;
                configurationViewModel.IsPasswordBoxVisible = false;
                deviceInterfaceViewModel.IsDeviceInterfaceBusy = false;
               
                mainViewModel.IsBusy = false;

                // Screen changes are made on the UI dispatcher.
                Application.Current.Dispatcher.Invoke(delegate
                {
                    UpdatePowerModelInModelSelectionScreen();
                    // A null model means the connection failed before the lookup, so no screens
                    // are closed.
                    if (currentModel != null)
                    {
                        // A changed model closes the other screens. An unchanged SEQUOIA model
                        // first closes four named screens. An unchanged model of any other range
                        // closes nothing.
                        if (currentModel.ID != backedUpModelName)
                        {
                            mainViewModel.CloseOtherScreensOnConnect();
                        }
                        else if (currentModel.ProductRangeID == "SEQUOIA")
                        {
                            mainViewModel.CloseScreen("Sync Settings");
                            mainViewModel.CloseScreen("Regenerative Control Settings");
                            mainViewModel.CloseScreen("Transient List Editor");
                            mainViewModel.CloseScreen("Operating Mode");

                            mainViewModel.CloseOtherScreensOnConnect();
                        }
                    }
                });
            }
            // Reached only after one of the catch blocks, since the try block returns directly.
            return operationResult;
        }

        /// <summary>
        /// Finds the "AC+DC" voltage mode by its text and, if none exists, the first mode whose
        /// value is AC. That option is unchecked and disabled when ELoad mode is available and
        /// enabled otherwise. If neither option exists, nothing changes.
        /// </summary>
        public void DisableACDCOptionInEloadMode() 
        {
            Options<VoltageMode> VM_EXTDC = configurationViewModel.VoltageModes.FirstOrDefault(x => x.Text == "AC+DC");
            if (VM_EXTDC == null)
            {
                VM_EXTDC = configurationViewModel.VoltageModes.FirstOrDefault(x => x.Value == VoltageMode.AC);
            }
            if (DeviceContext.Instance.SteadyState.ELoadMode.IsAvailable)
            {
                if (VM_EXTDC != null)
                {
                    VM_EXTDC.IsChecked = false;
                    if (VM_EXTDC.IsEnabled)
                    {
                        VM_EXTDC.IsEnabled = false;
                    }
                }
            }
            
            else if (VM_EXTDC != null)
            {
                VM_EXTDC.IsEnabled = true;
            }
        }
        /// <summary>
        /// Polls once a second while the status is Live. In LOCAL operating mode it shows the sync
        /// button and maps SOUR:SYNC:STAT? replies: IDLE gives "Sync", enabled, Gray; SYNCING gives
        /// "Syncing..", disabled, Gray; SYNCED gives "Synced", disabled, Green. Any other reply
        /// leaves the state as it is. Each property is assigned only when its value differs, so
        /// setters run only on real changes.
        /// </summary>
        public void QuerySyncStatus()
        {
            while (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
            {
                if (DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.LOCAL)
                {

                    if (!DeviceContext.Instance.SteadyState.IsSyncButtonVisible)
                    {
                        DeviceContext.Instance.SteadyState.IsSyncButtonVisible = true;
                    }

                    try
                    {

                        // The poll goes through ReadWithoutUpdatingBusMonitor rather than Read.
                        var response = communicationService.ReadWithoutUpdatingBusMonitor("SOUR:SYNC:STAT?");
                        if (response.DeviceValue == "IDLE")
                        {
                            if (DeviceContext.Instance.SteadyState.SyncStatusStr != "Sync")
                            {
                                DeviceContext.Instance.SteadyState.SyncStatusStr = "Sync";
                            }
                            if (!DeviceContext.Instance.SteadyState.IsSyncButtonEnabled)
                            {
                                DeviceContext.Instance.SteadyState.IsSyncButtonEnabled = true;
                            }
                            if (DeviceContext.Instance.SteadyState.SyncButtonColor != "Gray")
                            {
                                DeviceContext.Instance.SteadyState.SyncButtonColor = "Gray";
                            }
                        }
                        else if (response.DeviceValue == "SYNCING")
                        {
                            if (DeviceContext.Instance.SteadyState.SyncStatusStr != "Syncing..")
                            {
                                DeviceContext.Instance.SteadyState.SyncStatusStr = "Syncing..";
                            }
                            if (DeviceContext.Instance.SteadyState.IsSyncButtonEnabled)
                            {
                                DeviceContext.Instance.SteadyState.IsSyncButtonEnabled = false;
                            }
                            if (DeviceContext.Instance.SteadyState.SyncButtonColor != "Gray")
                            {
                                DeviceContext.Instance.SteadyState.SyncButtonColor = "Gray";
                            }
                        }
                        else if (response.DeviceValue == "SYNCED")
                        {
                            if (DeviceContext.Instance.SteadyState.SyncStatusStr != "Synced")
                            {
                                DeviceContext.Instance.SteadyState.SyncStatusStr = "Synced";
                            }
                            if (DeviceContext.Instance.SteadyState.IsSyncButtonEnabled)
                            {
                                DeviceContext.Instance.SteadyState.IsSyncButtonEnabled = false;
                            }
                            if (DeviceContext.Instance.SteadyState.SyncButtonColor != "Green")
                            {
                                DeviceContext.Instance.SteadyState.SyncButtonColor = "Green";
                            }
                        }


                    }
                    catch (Exception)
                    {
                        // Any read failure disconnects the device and leaves Live, which ends
                        // this loop.
                        communicationService.Disconnect();
                        DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus = DeviceConnectionStatusMode.Simulation;
                    }
                }
            else
            {
            // Outside LOCAL mode the button is hidden and the device is not queried.
            if (DeviceContext.Instance.SteadyState.IsSyncButtonVisible)
            {
                        DeviceContext.Instance.SteadyState.IsSyncButtonVisible = false;
            }
            }

                // The status is checked only at the top of the loop, so the loop can run one more
                // pass up to a second after the status leaves Live.
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Sends disp:led? every five seconds for as long as the status stays Live, and stops after
        /// the first failed read.
        /// </summary>
        public void QueryDispLed()
        {
            while (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
            {
                try
                {

                    var response = communicationService.ReadWithoutUpdatingBusMonitor("disp:led?");
                    // The sleep sits inside the try block; a failed read leaves Live, which ends
                    // the loop.
                    Thread.Sleep(5000);
                }
                catch (Exception)
                {
                    // No sleep happens on this path, but the status change below ends the loop at
                    // once.
                    communicationService.Disconnect();
                    DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus = DeviceConnectionStatusMode.Simulation;
                }
            }
        }

        /// <summary>
        /// Checks the sync state with Read, and only an IDLE reply leads to the confirmation
        /// dialog. OnConfirmationSyncWindowClosed is attached to its Closed event, and SYNC:START
        /// is written only if SyncWindowContinue is true when checked right after RadWindow.Confirm
        /// returns.
        /// </summary>
        public void WriteSyncCmd()
        {
            var response = communicationService.Read("SOUR:SYNC:STAT?");
            if (response.DeviceValue == "IDLE")
            {
                DialogParameters parms = new DialogParameters();

                parms.Content = "Make sure if voltage range, frequency and phase sequence\n are configured correctly in SYNC SETTINGS menu.\n\n Are you sure to start sync?";
                parms.Owner = Application.Current.MainWindow;
                parms.CancelButtonContent = "No";
                parms.OkButtonContent = "Yes";
                parms.Closed += OnConfirmationSyncWindowClosed;
                RadWindow.Confirm(parms);
                if (SyncWindowContinue)
                {
                    communicationService.Write("SYNC:START");
                }
            }
        }

        /// <summary>
        /// Sends the protection-clear command and reads no reply.
        /// </summary>
        public void WriteClearFaultCmd()
        {
            communicationService.Write("OUTP:PROT:CLE");
        }

        /// <summary>
        /// Switches the context to the current model from the device description controller. When
        /// that model is not null, its name, firmware revision, serial number and product range are
        /// copied into the existing DeviceInfo object, marked "SIMULATION". The status, the
        /// settings read and the front-panel lock then run on the UI dispatcher.
        /// IsOperationSuccessful is true only if that dispatcher block finishes; an exception is
        /// logged and the result stays unsuccessful.
        /// </summary>
        public SimpleOperationResult ChangeToSimulation()
        {
            SimpleOperationResult operationResult = new SimpleOperationResult();
            DeviceContext.Instance.SelectedPowerModel = DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel();
            DeviceContext.Instance.DeviceConnectionStatus.ConnectionString = communicationService.GetDeviceHardwareInterfaceName();
            // This flag is set before ReadDeviceSettingsFromDeviceAndUpdateUI runs inside the
            // dispatcher block.
            UpdateSteadyStateReadSettings = true;
            if (DeviceContext.Instance.SelectedPowerModel != null)
            {
                DeviceContext.Instance.DeviceInfo.DeviceConnectionString = "SIMULATION";
                DeviceContext.Instance.DeviceInfo.Model = DeviceContext.Instance.SelectedPowerModel.Name;
                DeviceContext.Instance.DeviceInfo.FirmWareRevision = DeviceContext.Instance.SelectedPowerModel.FirmwareRevision;
                DeviceContext.Instance.DeviceInfo.SerialNo = DeviceContext.Instance.SelectedPowerModel.SerialNo;
                DeviceContext.Instance.DeviceInfo.ProductRangeID = DeviceContext.Instance.SelectedPowerModel.ProductRangeID;
                AppLevelDeviceConnectionSettings.ConnectionType = "SimulationConnectionSettings";
            }

            try
            {
                mainViewModel.IsBusy = true;
                Application.Current.Dispatcher.Invoke(delegate
                {
                    DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus = DeviceConnectionStatusMode.Simulation;
                    ReadDeviceSettingsFromDeviceAndUpdateUI();
                    // The same FromCode/FromUI bracketing used in Connect marks the lock as coming
                    // from code.
                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForFrontPanelLock = UserActionValue.FromCode;
                    LockUnlockFrontPanel(true);
                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForFrontPanelLock = UserActionValue.FromUI;
                    configurationViewModel.UpdateUserLimitsAfterDeviceRead();
                    operationResult.IsOperationSuccessful = true;
                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForFrequency = UserActionValue.FromCode;
                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForFrequency = UserActionValue.FromUI;
                });
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
            finally
            {
                // The edit mode, password box and busy flag are reset even if the dispatcher block
                // threw.
                configurationViewModel.IsUIinEditMode = false;
                configurationViewModel.IsPasswordBoxVisible = false;
                mainViewModel.IsBusy = false;

                UpdatePowerModelInModelSelectionScreen();
            }

            return operationResult;
        }

        /// <summary>
        /// Syncs WaveformList with the device's waveform names. Phases must hold at least three
        /// entries. For example, with phases A, B and C, the list [A, X, D] and the device list [A,
        /// D, E]: X and D are removed because no phase uses them, and A stays because a phase uses
        /// it and the device still has it. D and E are then appended, giving [A, D, E].
        /// </summary>
        public void LoadWaveformsFromDevice()
        {
            //Load custom waveforms from device
            List<string> waveformList = GetWaveformList();
            List<string> waveformListTrimmed = new List<string>();
            // Quotes and newlines are stripped; for example "\"WAVE1\"\n" becomes "WAVE1".
            waveformList.ForEach(delegate (String x) { waveformListTrimmed.Add(x.Replace("\"", string.Empty).Replace("\n", string.Empty)); });
            // Entries to drop are collected first and removed afterwards, so WaveformList is not
            // changed while it is being enumerated.
            List<string> WaveformListToRemove = new List<string>();
            DeviceContext.Instance.SteadyState.WaveformList.ForEach(delegate (String x)
            {
                // An entry not used by any phase is always dropped. A phase's entry is dropped
                // only when the device no longer reports it.
                if (x != DeviceContext.Instance.SteadyState.Phases[0].WaveformName && x != DeviceContext.Instance.SteadyState.Phases[1].WaveformName && x != DeviceContext.Instance.SteadyState.Phases[2].WaveformName)
                {
                    WaveformListToRemove.Add(x);
                }
                else if (!waveformListTrimmed.Contains(x))
                {
                    WaveformListToRemove.Add(x);
                }
            });
            WaveformListToRemove.ForEach(delegate (String x)
            {
                DeviceContext.Instance.SteadyState.WaveformList.Remove(x);
            });
            if (waveformListTrimmed != null && waveformListTrimmed.Count > 0)
            {
                waveformListTrimmed.ForEach(delegate (String x)
                {
                    // Every device name not used by a phase is appended; phase-used names already
                    // kept are not added twice.
                    if (x != DeviceContext.Instance.SteadyState.Phases[0].WaveformName && x != DeviceContext.Instance.SteadyState.Phases[1].WaveformName && x != DeviceContext.Instance.SteadyState.Phases[2].WaveformName)
                    {
                        DeviceContext.Instance.SteadyState.WaveformList.Add(x);
                    }
                });
            }
        }

        /// <summary>
        /// Stops FM, unlocks the front panel, closes the link and sets the status to Simulation,
        /// which also ends the polling loops. Only DeviceConnectionException is caught here; other
        /// exceptions propagate after the finally block. The finally block always calls
        /// ChangeToSimulation and discards its result.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                mainViewModel.IsBusy = true;
                //Stop FM before the device disconnects
                StopFM();
                    // The front panel is unlocked before the link is closed.
                    LockUnlockFrontPanel(false);
                    
                    communicationService.Disconnect();
                    DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus = DeviceConnectionStatusMode.Simulation;
                    DeviceContext.Instance.DeviceConnectionStatus.ConnectionString =
                        communicationService.GetDeviceHardwareInterfaceName();
                } 

            catch (DeviceConnectionException ex)
            {
                NotifyToStatusBar("Could not disconnect");
                Logger.Log(ex, ex.Message);
            }
            finally
            {
                
                configurationViewModel.IsUIinEditMode = false;
                configurationViewModel.IsPasswordBoxVisible = false;
                mainViewModel.IsBusy = false;
                ChangeToSimulation();
            }
        }

        /// <summary>
        /// Tries each serial resource in turn and stops at the first one whose ScanDevice result
        /// has a non-empty Model. An unsupported model ends the scan and suppresses the final
        /// "could not connect" message, while other per-port errors are logged and scanning moves
        /// on. The returned object is the last scan result, which may be null or have no model, or
        /// the initial empty instance if no scan returned.
        /// </summary>
        public SerialConnectionDeviceInfo ScanConnectedDevices(int baudRate)
        {
            SerialConnectionDeviceInfo deviceInfo = new SerialConnectionDeviceInfo();

                try
                {
                    bool foundDeviceStatus = false;
                    bool stopScanningStatus = true;
                    string backedUpModelName = string.Empty;
                    if (DeviceContext.Instance.DeviceInfo != null && !string.IsNullOrWhiteSpace(DeviceContext.Instance.DeviceInfo.Model))
                    {
                        backedUpModelName = DeviceContext.Instance.DeviceInfo.Model;
                    }
                    foreach (string availableResource in communicationService.GetSerialResources())
                    {
                        // For example "ASRL3::INSTR" becomes "COM PORT 3".
                        string comModel = "COM PORT " + availableResource.Replace("ASRL", string.Empty).Replace("::INSTR", string.Empty);
                        NotifyToStatusBar("Scanning " + comModel);

                    if (!foundDeviceStatus)
                        {
                            try
                            {
                                deviceInfo = communicationService.ScanDevice(availableResource, baudRate);
                                if (deviceInfo != null && !string.IsNullOrEmpty(deviceInfo.Model))
                                {
                                    // The comparison is with the model name saved before scanning,
                                    // so re-initialization happens only when the found model
                                    // differs from it.
                                    if (DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel().ID != backedUpModelName)
                                    {
                                        Application.Current.Dispatcher.Invoke(delegate
                                        {
                                            this.Initialize();
                                            mainViewModel.CreateMenu();
                                        });
                                    }
                                    foundDeviceStatus = true;
                                    NotifyToStatusBar("Connected to " + comModel.ToString(CultureInfo.InvariantCulture));
                                    break;
                                }
                            }
                            catch (DeviceModelNotSupportedException e)
                            {
                                NotifyToStatusBar(e.Message);
                                stopScanningStatus = false;
                                break;
                            }
                            catch (Exception e)
                            {
                                Logger.Log(e, e.Message);
                            }
                        }
                    }
                    if (!foundDeviceStatus)
                    {
                        // The failure message appears only when nothing was found and the scan was
                        // not stopped by an unsupported model.
                        if (stopScanningStatus)
                        {
                            NotifyToStatusBar("Could not connect to any COM port");
                        }
                    }
                }
                catch (Exception)
                {
                }
       
            return deviceInfo;
        }

        /// <summary>
        /// Works like the serial scan over GPIB resources, except that an unsupported-model
        /// exception is also logged.
        /// </summary>
        public GPIBConnectionDeviceInfo ScanConnectedGPIBDevices(int boardId)
        {
            GPIBConnectionDeviceInfo deviceInfo = new GPIBConnectionDeviceInfo();
            try
            {
                bool foundDeviceStatus = false;
                bool stopScanningStatus = true;
                string backedUpModelName = string.Empty;
                if (DeviceContext.Instance.DeviceInfo != null && !string.IsNullOrWhiteSpace(DeviceContext.Instance.DeviceInfo.Model))
                {
                    backedUpModelName = DeviceContext.Instance.DeviceInfo.Model;
                }
                foreach (string availableResource in communicationService.GetGPIBResources())
                {
                    // For example "GPIB0::5::INSTR" becomes "::5" after the replacements and "5"
                    // after Trim(':'), shown as "GPIB Address: 5".
                    string gpibModel = availableResource.ToUpperInvariant().Replace("GPIB0", string.Empty).Replace("::INSTR", string.Empty);
                    gpibModel = gpibModel.Trim(':');
                    string display = "GPIB Address: " + gpibModel;
                    NotifyToStatusBar("Scanning " + display.ToString(CultureInfo.InvariantCulture));
                    if (!foundDeviceStatus)
                    {
                        try
                        {
                            deviceInfo = communicationService.ScanGPIBDevice(availableResource, boardId);
                            if (deviceInfo != null && !string.IsNullOrEmpty(deviceInfo.Model))
                            {
                                if (DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel().ID != backedUpModelName)
                                {
                                    Application.Current.Dispatcher.Invoke(delegate
                                    {
                                        this.Initialize();
                                        mainViewModel.CreateMenu();
                                    });
                                }
                                foundDeviceStatus = true;
                                NotifyToStatusBar("Connected to GPIB address: " + gpibModel.ToString(CultureInfo.InvariantCulture));
                                break;
                            }
                        }
                        catch (DeviceModelNotSupportedException e)
                        {
                            Logger.Log(e, e.Message);
                            NotifyToStatusBar(e.Message);
                            stopScanningStatus = false;
                            break;
                        }
                        catch (Exception e)
                        {
                            Logger.Log(e, e.Message);
                        }
                    }
                }
                if (!foundDeviceStatus)
                {
                    if (stopScanningStatus)
                    {
                        NotifyToStatusBar("Could not connect to any COM port");
                    }
                }
            }
            catch (Exception)
            {
            }
            return deviceInfo;
        }

        /// <summary>
        /// Reloads the device functions and options into the context, refreshes the model info on
        /// both the main view model and the context, and updates the settings. For SEQUOIA or TAHOE
        /// it also applies the *opt? reply and the live-only phase rule. It then initializes the
        /// steady-state and configuration view models. Any exception is logged and skips the steps
        /// that follow it.
        /// </summary>
        public void Initialize()
        {
            try
            {
                List<DeviceFunction> deviceFunctions = DeviceConfigurationService.DeviceDescriptionController.GetDeviceFunctions();
                List<DeviceOption> deviceOptions = DeviceConfigurationService.DeviceDescriptionController.GetDeviceOptions();
                // Clearing before AddRange replaces the lists rather than appending to the
                // previous model's entries.
                DeviceContext.Instance.DeviceFunctions.Clear();
                DeviceContext.Instance.DeviceOptions.Clear();
                DeviceContext.Instance.DeviceFunctions.AddRange(deviceFunctions);
                DeviceContext.Instance.DeviceOptions.AddRange(deviceOptions);
                mainViewModel.DeviceInfo = DeviceContext.Instance.DeviceInfo = DeviceConfigurationService.DeviceDescriptionController.GetModelInfo();
                DeviceSettingProvider.Instance.UpdateSettings();
                configurationViewModel.IsEHF_OptionVisible = false;
                // EHF visibility is reset to false first, so models outside these two ranges
                // always leave it hidden.
                if (GetDeviceModel() == "SEQUOIA" || GetDeviceModel() == "TAHOE")
                {
                    var operationResult = communicationService.Read("*opt?");
                    //SQ000C0D0-EXT-PROT-VCC-SRC-SNK
                    if (GetDeviceModel() == "SEQUOIA")
                    {
                        // The option string is compared case-insensitively: snk with eload gives
                        // "C", snk alone gives "G", eload alone gives "L", and neither also gives
                        // "G".
                        if (operationResult.DeviceValue.ToLowerInvariant().Contains("snk") && operationResult.DeviceValue.ToLowerInvariant().Contains("eload"))
                        {
                            DeviceContext.Instance.SteadyState.SequoiaAllowedModes = "C";
                        }
                        else if (operationResult.DeviceValue.ToLowerInvariant().Contains("snk"))
                        {
                            DeviceContext.Instance.SteadyState.SequoiaAllowedModes = "G";
                        }
                        else if (operationResult.DeviceValue.ToLowerInvariant().Contains("eload"))
                        {
                            DeviceContext.Instance.SteadyState.SequoiaAllowedModes = "L";
                        }
                        else
                        {
                            DeviceContext.Instance.SteadyState.SequoiaAllowedModes = "G";
                        }
                    }

                    // This is a substring test, so any revision containing "-4", such as "1-4" or
                    // "1-40", makes the EHF option visible.
                    if (DeviceContext.Instance.DeviceInfo.FirmWareRevision.Contains("-4"))//Based <MajorRev>-<MinorRev> rule
                    {
                        configurationViewModel.IsEHF_OptionVisible = true;
                    }
                    else
                    {
                        configurationViewModel.IsEHF_OptionVisible = false;
                    }
                    if (operationResult.DeviceValue.ToLowerInvariant().Contains("xvc"))
                    {
                        //AcVoltageRange XVC                        
                        operationResult = communicationService.Read("lim:volt?");
                        // With the XVC option, the third comma-separated value of lim:volt?
                        // replaces the third AC voltage range entry, so the reply must hold at
                        // least three fields. An empty or missing reply leaves the entry as it is.
                        if (!string.IsNullOrEmpty(operationResult.DeviceValue))
                        {
                            string[] voltageLimits = operationResult.DeviceValue.Split(',');
                            // For example a reply "x,y,z" puts "z" into both the value and the
                            // description of the third allowed range.
                            DeviceSettingProvider.Instance.AcVoltageRange.DeviceSettingEnumaration.AllowedValues[2].DeviceValue = voltageLimits[2];
                            DeviceSettingProvider.Instance.AcVoltageRange.DeviceSettingEnumaration.AllowedValues[2].Description = voltageLimits[2];
                        }
                    }

                    // The "ONE" phase mode is removed only on a live connection. It is kept when
                    // the eighth character onward starts with "1" or when the model is exactly
                    // "SQ000C1D1", whose Substring(7) is "D1". A model shorter than seven
                    // characters makes Substring throw, which the outer catch logs.
                    if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                    {
                        if (!DeviceContext.Instance.DeviceInfo.Model.Substring(7).StartsWith("1") && DeviceContext.Instance.DeviceInfo.Model != "SQ000C1D1")
                        {
                            DeviceSettingProvider.Instance.PhaseMode.DeviceSettingEnumaration.AllowedValues.Remove(DeviceSettingProvider.Instance.PhaseMode.DeviceSettingEnumaration.AllowedValues.FirstOrDefault(x => x.ID == "ONE"));

                        }
                    }

                    // The operating selection is read only for the two product ranges handled in
                    // this block.
                    ReadOperatingSelection();
                }
                this.steadyStateViewModel.Initialize();
                configurationViewModel.Initialize();
                configurationViewModel.ChangeHardwareCurrentLimit();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }

        /// <summary>
        /// Writes "*sav " plus the index on a background task, for example "*sav 3" for index 3.
        /// The method returns before the write finishes and does not return the task.
        /// </summary>
        public void SaveSteadyStateToDevice(int index)
        {
            var saveTask = new Task(delegate
            {
                communicationService.Write("*sav " + index);
            });
            saveTask.Start();
        }

        /// <summary>
        /// The recall is handed entirely to OnRecallTask.
        /// </summary>
        public void RecallSteadyStateFromDevice(int index)
        {
            OnRecallTask(index);
        }
        #endregion
    }
}
