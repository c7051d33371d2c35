/*
 * Connects the sync settings screen to the device. The static constructor builds one shared view,
 * one view model and the single Instance, and the instance constructor subscribes to the sync
 * voltage, phase and frequency values in the shared SteadyState. Voltage and phase changes go to
 * the controller on a background task that holds IsSyncViewBusy true while it runs. Frequency
 * changes are range-checked and processed synchronously under a UserActionState guard. Initialize
 * sets the flags to FromCode while the controller reads the sync limits, then hands them back to
 * the UI.
 */
using System;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Common;
using PowerSeries.Common.Enums;
using PowerSeries.Common.Logging;
using PowerSeries.Communication.Contracts;
using PowerSeries.DeviceDescription;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.Services;
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views;

public class SyncSettingsViewController : IViewController
{
    private static SyncSettingsControl view = new SyncSettingsControl();

    private static SyncSettingsViewModel viewModel = new SyncSettingsViewModel();

    public static readonly SyncSettingsViewController Instance;

    private static DeviceCommunicationService communicationService;

    private static ApplicationController controller;

    public IViewModel ViewModel
    {
        get
        {
            return viewModel;
        }
        private set
        {
            viewModel = value as SyncSettingsViewModel;
        }
    }

    public IView View
    {
        get
        {
            return view;
        }
        private set
        {
            view = value as SyncSettingsControl;
        }
    }

    public string Name => typeof(SyncSettingsViewController).Name;

    public string ViewName => "SyncSettingsControl";

    /// <summary>
    /// Subscribes once per instance; this class never removes these handlers.
    /// </summary>
    public SyncSettingsViewController()
    {
        viewModel.SteadyState.SyncSettingsVoltageVal.PropertyChanged += SyncSettingsVoltageVal_PropertyChanged;
        viewModel.SteadyState.SyncSettingsPhaseVal.PropertyChanged += SyncSettingsPhaseVal_PropertyChanged;
        viewModel.SteadyState.SyncSettingsFrequencyVal.PropertyChanged += SyncSettingsFrequencyVal_PropertyChanged;
    }

    /// <summary>
    /// In DC mode, rejects a value that lies outside both the positive and the negative DC ranges;
    /// otherwise sends it on a background task. This handler does not consult UserActionState.
    /// </summary>
    private void SyncSettingsVoltageVal_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        try
        {
            if (e.PropertyName != "CurrentValue") return;

            var current = DeviceContext.Instance.SteadyState.SyncSettingsVoltageVal.CurrentValue;
            var dcPosSyncSettingsVoltageValMin = DeviceContext.Instance.SteadyState.DCPosSyncSettingsVoltageVal.Min;
            var dcPosSyncSettingsVoltageValMax = DeviceContext.Instance.SteadyState.DCPosSyncSettingsVoltageVal.Max;
            var dcNegSyncSettingsVoltageValMin = DeviceContext.Instance.SteadyState.DCNegSyncSettingsVoltageVal.Min;
            var dcNegSyncSettingsVoltageValMax = DeviceContext.Instance.SteadyState.DCNegSyncSettingsVoltageVal.Max;

            // Checked only in DC mode; a value passes if it lies in either range, bounds
            // inclusive. With a negative range of -10 to -1 and a positive range of 1 to 10, 5 and
            // -5 pass, while 0 and 12 fail. In other voltage modes every value passes here.
            bool isOutOfDcRange = DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC && !(dcPosSyncSettingsVoltageValMin <= current && current <= dcPosSyncSettingsVoltageValMax) && !(dcNegSyncSettingsVoltageValMin <= current && current <= dcNegSyncSettingsVoltageValMax);
            if (isOutOfDcRange)
            {
                // The negative range is printed Max first, so with the ranges above the text reads
                // "-1 to -10 and 1 to 10". The rejected value is not reset, and the return still
                // runs the finally block.
                controller.NotifyToStatusBar("Input data - Out of Range (Value must be within " + dcNegSyncSettingsVoltageValMax + " to " + dcNegSyncSettingsVoltageValMin + " and " + dcPosSyncSettingsVoltageValMin + " to " + dcPosSyncSettingsVoltageValMax + ")");
                return;
            }

            var task = new System.Threading.Tasks.Task(() =>
            {
                // Marks the sync view busy while the device call runs. The flag is cleared
                // even if ProcessSyncVoltage throws.
                DeviceContext.Instance.SteadyState.IsSyncViewBusy = true;
                try
                {
                    controller.ProcessSyncVoltage();
                }
                catch (Exception err)
                {
                    Logger.Log(err, err.Message);
                }
                finally
                {
                    DeviceContext.Instance.SteadyState.IsSyncViewBusy = false;
                }
            });
            task.Start();
        }
        catch (Exception ex)
        {
            Logger.Log(ex, ex.Message);
        }
        finally
        {
            // Re-enables the user controls on every notification, including rejected values, and
            // before the background task finishes.
            controller.UserControlEnableDisable(isItemEnable: true);
        }
    }

    /// <summary>
    /// Sends every CurrentValue change to ProcessSyncPhase on a background task, with the same
    /// busy-flag handling as the voltage handler; there is no range or UserActionState check.
    /// </summary>
    private void SyncSettingsPhaseVal_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        try
        {
            if (!(e.PropertyName == "CurrentValue"))
            {
                return;
            }
            new System.Threading.Tasks.Task(delegate
            {
                DeviceContext.Instance.SteadyState.IsSyncViewBusy = true;
                try
                {
                    controller.ProcessSyncPhase();
                }
                catch (Exception err)
                {
                    Logger.Log(err, err.Message);
                }
                finally
                {
                    DeviceContext.Instance.SteadyState.IsSyncViewBusy = false;
                }
            }).Start();

        }
        catch (Exception ex)
        {
            Logger.Log(ex, ex.Message);
        }
        finally
        {
            controller.UserControlEnableDisable(isItemEnable: true);
        }
    }

    /// <summary>
    /// Runs synchronously and guards with IsUserActionForSyncSettingsVoltageVal, with inclusive
    /// bounds. An out-of-range value from the UI is reported, and ReadSyncFrequency then runs with
    /// the flag at FromCode, so any value it writes back is not sent again.
    /// </summary>
    private void SyncSettingsFrequencyVal_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        try
        {
            if (!(e.PropertyName == "CurrentValue"))
            {
                return;
            }
            if (viewModel.SteadyState.SyncSettingsFrequencyVal.CurrentValue > viewModel.SteadyState.SyncSettingsFrequencyVal.Max || viewModel.SteadyState.SyncSettingsFrequencyVal.CurrentValue < viewModel.SteadyState.SyncSettingsFrequencyVal.Min)
            {
                if (viewModel.SteadyState.UserActionState.IsUserActionForSyncSettingsVoltageVal == UserActionValue.FromUI)
                {
                    controller.NotifyToStatusBar("Input data - Out of Range");
                    viewModel.SteadyState.UserActionState.IsUserActionForSyncSettingsVoltageVal = UserActionValue.FromCode;
                    controller.ReadSyncFrequency();
                    viewModel.SteadyState.UserActionState.IsUserActionForSyncSettingsVoltageVal = UserActionValue.FromUI;
                }
            }
            else if (viewModel.SteadyState.UserActionState.IsUserActionForSyncSettingsVoltageVal == UserActionValue.FromUI)
            {
                viewModel.SteadyState.UserActionState.IsUserActionForSyncSettingsVoltageVal = UserActionValue.FromCode;
                controller.ProcessSyncFrequency();
                viewModel.SteadyState.UserActionState.IsUserActionForSyncSettingsVoltageVal = UserActionValue.FromUI;
            }
        }
        catch (Exception ex)
        {
            Logger.Log(ex, ex.Message);
        }
    }

    public void Init(ref IView view, ref IViewModel viewModel)
    {
    }

    /// <summary>
    /// Setting FromCode first makes value changes during the limit reads count as code changes. If
    /// Run throws, the second call is skipped, and the flags and isReadOperation stay in their
    /// FromCode state.
    /// </summary>
    public void Initialize()
    {
        try
        {
            SetUserActionState(UserActionValue.FromCode);
            Run();
            SetUserActionState(UserActionValue.FromUI);
        }
        catch (Exception err)
        {
            Logger.Log(err, err.Message);
        }
    }

    public void Run()
    {
        controller.SynsettingReadLimits();
    }

    /// <summary>
    /// Sets all three sync flags to one value and keeps DeviceContext.isReadOperation true exactly
    /// while they are FromCode.
    /// </summary>
    public void SetUserActionState(UserActionValue value)
    {
        DeviceContext.Instance.isReadOperation = (value == UserActionValue.FromCode);
        viewModel.SteadyState.UserActionState.IsUserActionForSyncSettingsVoltageVal = value;
        viewModel.SteadyState.UserActionState.IsUserActionForSyncSettingsFrequencyVal = value;
        viewModel.SteadyState.UserActionState.IsUserActionForSyncSettingsPhaseVal = value;
    }

    /// <summary>
    /// Runs after the static field initializers, so view and viewModel already exist; controller
    /// and communicationService are assigned only after Instance is constructed.
    /// </summary>
    static SyncSettingsViewController()
    {
        view.DataContext = viewModel;
        Instance = new SyncSettingsViewController();
        controller = (DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController);
        communicationService = (DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService);
    }
}
