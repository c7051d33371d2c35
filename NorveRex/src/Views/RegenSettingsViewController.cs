/*
 * Connects the regen settings screen to the device. The static constructor builds one shared view,
 * one view model and the single Instance, and the instance constructor subscribes to change events
 * on the regen values in the shared SteadyState. Each value handler acts only when CurrentValue
 * changes while its UserActionState flag reads FromUI. Where limits apply it range-checks the
 * value, then hands the change to ApplicationController, switching the flag to FromCode around the
 * call so that values written back by code are not processed again. Checking a regen output option
 * writes that choice to the device on a worker task. Initialize rebuilds the option and phase
 * lists from the device and then reads the regen limits.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Common;
using PowerSeries.Common.Enums;
using PowerSeries.Common.Logging;
using PowerSeries.Communication.Contracts;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm.Helpers;
using PowerSeries.DeviceDescription;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.Services;
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views;

public class RegenSettingsViewController : IViewController
{
    /// <summary>
    /// Static field initializers run before the static constructor body, so the view and the view
    /// model (whose constructor resolves and registers with the ApplicationController) exist before
    /// Instance is created.
    /// </summary>
    private static RegenSettingsControl view = new RegenSettingsControl();

    private static RegenSettingsViewModel viewModel = new RegenSettingsViewModel();

    /// <summary>
    /// Created in the static constructor; the public constructor subscribes handlers to shared
    /// objects, so every further instance adds another set of subscriptions.
    /// </summary>
    public static readonly RegenSettingsViewController Instance;

    /// <summary>
    /// Resolved by name from the Unity container only after Instance is built, so the instance
    /// constructor must not use this field or controller.
    /// </summary>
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
            viewModel = value as RegenSettingsViewModel;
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
            view = value as RegenSettingsControl;
        }
    }

    public string Name => typeof(RegenSettingsViewController).Name;

    public string ViewName => "RegenSettingsControl";

    /// <summary>
    /// Subscribes to the five regen values and to the output-option collection; this class never
    /// removes these handlers.
    /// </summary>
    public RegenSettingsViewController()
    {
        viewModel.SteadyState.RegenOvpVal.PropertyChanged += RegenOvpVal_PropertyChanged;
        viewModel.SteadyState.RegenUvpVal.PropertyChanged += RegenUvpVal_PropertyChanged;
        viewModel.SteadyState.RegenFreqVal.PropertyChanged += RegenFreqVal_PropertyChanged;
        viewModel.SteadyState.RegenFreqDelayVal.PropertyChanged += RegenFreqDelayVal_PropertyChanged;
        viewModel.SteadyState.RegenOutDelayVal.PropertyChanged += RegenOutDelayVal_PropertyChanged;
        viewModel.RegenOutputStates.ItemPropertyChanged += RegenOutputStates_ItemPropertyChanged;
    }

    /// <summary>
    /// Hands an OVP value change to controller.ProcessRegenOVP on a new task; this handler does no
    /// range check.
    /// </summary>
    private void RegenOvpVal_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        try
        {
            // Both conditions are needed: other property notifications are ignored, and a FromCode
            // flag marks a change made by code, such as a value written back during processing.
            if (e.PropertyName == "CurrentValue" && DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsOVPVal == UserActionValue.FromUI)
            {
                DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsOVPVal = UserActionValue.FromCode;
                // The task is started without being awaited, so ProcessRegenOVP runs on a
                // thread-pool thread while this handler returns.
                Task task = new Task(controller.ProcessRegenOVP);
                task.Start();
                // The flag returns to FromUI right after Start, so it covers only the starting of
                // the task, not the work ProcessRegenOVP does.
                DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsOVPVal = UserActionValue.FromUI;
            }
        }
        catch (Exception ex)
        {
            Logger.Log(ex, ex.Message);
        }
        finally
        {
            // Runs for every notification, including ones whose PropertyName is not CurrentValue,
            // and before the started task has finished.
            controller.UserControlEnableDisable(isItemEnable: true);
        }
    }

    /// <summary>
    /// Same flow as the OVP handler, using the UVP flag and controller.ProcessRegenUVP.
    /// </summary>
    private void RegenUvpVal_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        try
        {
            if (e.PropertyName == "CurrentValue" && DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsUVPVal == UserActionValue.FromUI)
            {
                DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsUVPVal = UserActionValue.FromCode;
                Task task = new Task(controller.ProcessRegenUVP);
                task.Start();
                DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsUVPVal = UserActionValue.FromUI;
            }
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
    /// Unlike the OVP and UVP handlers, this runs synchronously on the notifying thread and does
    /// not re-enable the user controls.
    /// </summary>
    private void RegenFreqVal_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        try
        {
            if (!(e.PropertyName == "CurrentValue"))
            {
                return;
            }
            // && binds tighter than ||, so a value is rejected if it is above Max, or below
            // RegenFreqValMin and not zero; zero is accepted although it is below the minimum.
            // With RegenFreqValMin 40 and Max 70, 80 and 30 are rejected, while 0 and 55 go on to
            // ProcessRegenFrequency.
            if (viewModel.SteadyState.RegenFreqVal.CurrentValue > viewModel.SteadyState.RegenFreqVal.Max || viewModel.SteadyState.RegenFreqVal.CurrentValue < viewModel.SteadyState.RegenFreqValMin && viewModel.SteadyState.RegenFreqVal.CurrentValue != 0.0)
            {
                // An out-of-range value set while the flag is FromCode is left as it is and
                // nothing is reported.
                if (DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsDFrequencyVal == UserActionValue.FromUI)
                {
                    controller.NotifyToStatusBar("Input data - Out of Range");
                    // UpdateRegenFreqValues runs with the flag at FromCode, so if it writes
                    // CurrentValue, the nested notification is neither reported nor sent.
                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsDFrequencyVal = UserActionValue.FromCode;
                    controller.UpdateRegenFreqValues();
                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsDFrequencyVal = UserActionValue.FromUI;
                }
            }
            else if (DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsDFrequencyVal == UserActionValue.FromUI)
            {
                DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsDFrequencyVal = UserActionValue.FromCode;
                controller.ProcessRegenFrequency();
                DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsDFrequencyVal = UserActionValue.FromUI;
            }
        }
        catch (Exception ex)
        {
            Logger.Log(ex, ex.Message);
        }
    }

    /// <summary>
    /// Same pattern as the frequency handler, but both bounds come from RegenFreqDelayVal, are
    /// inclusive and make no exception for zero: with Min 0.1 and Max 10, 0.1 and 10 are sent,
    /// while 0 and 10.5 are rejected.
    /// </summary>
    private void RegenFreqDelayVal_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        try
        {
            if (!(e.PropertyName == "CurrentValue"))
            {
                return;
            }
            if (viewModel.SteadyState.RegenFreqDelayVal.CurrentValue > viewModel.SteadyState.RegenFreqDelayVal.Max || viewModel.SteadyState.RegenFreqDelayVal.CurrentValue < viewModel.SteadyState.RegenFreqDelayVal.Min)
            {
                if (DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsFreqDelayVal == UserActionValue.FromUI)
                {
                    controller.NotifyToStatusBar("Input data - Out of Range");
                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsFreqDelayVal = UserActionValue.FromCode;
                    controller.UpdateRegenFreqDelayValues();
                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsFreqDelayVal = UserActionValue.FromUI;
                }
            }
            else if (DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsFreqDelayVal == UserActionValue.FromUI)
            {
                DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsFreqDelayVal = UserActionValue.FromCode;
                controller.ProcessRegenFreqDelayTime();
                DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsFreqDelayVal = UserActionValue.FromUI;
            }
        }
        catch (Exception ex)
        {
            Logger.Log(ex, ex.Message);
        }
    }

    /// <summary>
    /// Same inclusive Min..Max check and FromCode bracketing as the delay-time handler, for
    /// RegenOutDelayVal with UpdateRegenOutDelayValues and ProcessRegenOutDelayTime.
    /// </summary>
    private void RegenOutDelayVal_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        try
        {
            if (!(e.PropertyName == "CurrentValue"))
            {
                return;
            }
            if (viewModel.SteadyState.RegenOutDelayVal.CurrentValue > viewModel.SteadyState.RegenOutDelayVal.Max || viewModel.SteadyState.RegenOutDelayVal.CurrentValue < viewModel.SteadyState.RegenOutDelayVal.Min)
            {
                if (DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsOutDelayVal == UserActionValue.FromUI)
                {
                    controller.NotifyToStatusBar("Input data - Out of Range");
                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsOutDelayVal = UserActionValue.FromCode;
                    controller.UpdateRegenOutDelayValues();
                    DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsOutDelayVal = UserActionValue.FromUI;
                }
            }
            else if (DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsOutDelayVal == UserActionValue.FromUI)
            {
                DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsOutDelayVal = UserActionValue.FromCode;
                controller.ProcessRegenOutDelayTime();
                DeviceContext.Instance.SteadyState.UserActionState.IsUserActionRegenSettingsOutDelayVal = UserActionValue.FromUI;
            }
        }
        catch (Exception ex)
        {
            Logger.Log(ex, ex.Message);
        }
    }

    private void RegenOutputStates_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // The code treats the sender as the Options item whose property changed.
        var option = sender as Options<RegenOutputState>;
        // Only checking an option sends a command; unchecking is ignored.
        if (e.PropertyName == "IsChecked" && option.IsChecked)
        {
            // Device I/O runs on a thread-pool thread, so the UI thread is not held while the
            // command is written and read back.
            Task.Run(() => ProcessRegenOutputStateTask(option));
        }
    }

    private void ProcessRegenOutputStateTask(Options<RegenOutputState> option)
    {
        // Rechecked because the selection may have moved on between queuing and running.
        if (option.IsChecked)
        {
            string text = "reg:outp";
            // Sends "reg:outp" followed by a space and the option's value, then issues the
            // "reg:outp?" query, whose result is discarded.
            communicationService.Write(text + " " + option.Value);
            communicationService.Read(text + "?");
        }
    }

    public void Init(ref IView view, ref IViewModel viewModel)
    {
    }

    /// <summary>
    /// Clearing both collections first lets Initialize be called again without duplicating entries.
    /// If any step throws, the exception is logged, the lists stay as far as they were filled, and
    /// Run is skipped.
    /// </summary>
    public void Initialize()
    {
        try
        {
            viewModel.SteadyState.RegenPhaseSelection.Clear();
            viewModel.RegenOutputStates.Clear();
            // Read once before the loop; this single reply is compared with every allowed value.
            ReadOperationResult regenOutput = communicationService.Read("reg:outp?");
            foreach (DeviceEnumValue item in DeviceSettingProvider.Instance.RegenOutput.DeviceSettingEnumaration.AllowedValues)
            {
                Options<RegenOutputState> option = Utilities.GetRadioButtonOption<RegenOutputState>(item, DeviceSettingProvider.Instance.RegenOutput, false);
                // The selection is taken from the device only when the read succeeded, returned
                // text, and that text does not contain "No Error"; otherwise every option stays
                // unchecked.
                if (regenOutput.IsOperationSuccessful && !string.IsNullOrEmpty(regenOutput.DeviceValue) && !regenOutput.DeviceValue.Contains("No Error"))
                {
                    // The trimmed reply is parsed into a RegenOutputState, and only the option
                    // whose Value equals it is checked; a reply matching the second allowed value
                    // checks only the second option.
                    option.IsChecked = option.Value == Utilities.ParseEnum<RegenOutputState>(regenOutput.DeviceValue.Trim());
                }
                viewModel.RegenOutputStates.Add(option);
            }
            // Phases A, B and C are added, each with PhaseAngle 0.0, so after a successful
            // Initialize the list holds exactly these three.
            viewModel.SteadyState.RegenPhaseSelection.Add(new PhaseEntity
            {
                Phase = NorveRex.PresentationEntities.Phase.A,
                PhaseAngle = 0.0
            });
            viewModel.SteadyState.RegenPhaseSelection.Add(new PhaseEntity
            {
                Phase = NorveRex.PresentationEntities.Phase.B,
                PhaseAngle = 0.0
            });
            viewModel.SteadyState.RegenPhaseSelection.Add(new PhaseEntity
            {
                Phase = NorveRex.PresentationEntities.Phase.C,
                PhaseAngle = 0.0
            });
            // Reached only if the device read and the list building did not throw.
            Run();
        }
        catch (Exception err)
        {
            Logger.Log(err, err.Message);
        }
    }

    /// <summary>
    /// Reads the regen limits through the controller; Initialize calls it last.
    /// </summary>
    public void Run()
    {
        controller.ReadRegenControlLimits();
    }

    /// <summary>
    /// Runs once, after the static field initializers. It binds the view to the view model, creates
    /// Instance, then resolves the shared controller and communication service by their registered
    /// names.
    /// </summary>
    static RegenSettingsViewController()
    {
        view.DataContext = viewModel;
        Instance = new RegenSettingsViewController();
        controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
        communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
    }
}
