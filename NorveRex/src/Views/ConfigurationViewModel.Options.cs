using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.Core.Mvvm.Helpers;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.Services.DeviceConfigurationService;

namespace NorveRex.Views
{
    public partial class ConfigurationViewModel : BaseViewModel
    {
        /// <summary>
        /// Builds the configuration choices from the device description: the device options, the allowed output
        /// modes, one option list per configuration setting the model has, the reference modes and the low and high
        /// rows of every user limit. Device reads fill in the values afterwards.
        /// </summary>
        public void Initialize()
        {
            DeviceContext.Instance.isReadOperation = true;

            DeviceOptions.Clear();
            foreach (var deviceOption in DeviceContext.Instance.DeviceOptions)
            {
                DeviceOptions.Add(new Options { ID = deviceOption.ID, Text = deviceOption.ID, IsChecked = deviceOption.IsAvailable });
            }

            // The allowed output modes mirror the steady-state modes; a mode is allowed while it is enabled there.
            VoltageModes.Clear();
            foreach (var voltageMode in SteadyStateViewModel.VoltageModes)
            {
                VoltageModes.Add(new Options<VoltageMode> { ID = voltageMode.ID, Setting = voltageMode.Setting, Text = voltageMode.Text, Value = voltageMode.Value, IsChecked = voltageMode.IsEnabled });
            }

            FillOptions(RemoteInhibitLevels, DeviceSettingProvider.Instance.RemoteInhibitLevel);
            FillOptions(RemoteInhibitModes, DeviceSettingProvider.Instance.RemoteInhibitmode);
            FillOptions(XloadStates, DeviceSettingProvider.Instance.XloadStatus);
            FillOptions(EHFStates, DeviceSettingProvider.Instance.EHF_Option);
            FillOptions(THDCalculationModes, DeviceSettingProvider.Instance.ThdCalculationModes);
            FillOptions(SenseModes, DeviceSettingProvider.Instance.SenseMode);
            FillOptions(ClockModes, DeviceSettingProvider.Instance.ClockSyncMode);
            FillOptions(OutputTriggerModes, DeviceSettingProvider.Instance.OutputTriggerMode);
            FillOptions(TransientModes, DeviceSettingProvider.Instance.TransientMode);
            VoltAndCurrReferenceMode();

            FillUserLimitRows(FrequencyUserLimits);
            FillUserLimitRows(AcVoltageUserLimits);
            FillUserLimitRows(AcCurrentUserLimits);
            FillUserLimitRows(DcVoltageUserLimits);
            FillUserLimitRows(DcNegativeVoltageUserLimits);

            DeviceContext.Instance.isReadOperation = false;
        }

        /// <summary>
        /// Refreshes the voltage hardware limits from the selected steady-state ranges, then sets the bounds of the AC
        /// and DC voltage user-limit rows from the user-limit settings that match those ranges (standard, HV or EHV):
        /// the setting's MinValue bounds the low row and its MaxValue the high row.
        /// </summary>
        public void UpdateVoltageLimits()
        {
            GetNUpdateVoltageHardwareLimits();
            SetUserLimitBounds(AcVoltageUserLimits, GetAcVoltageUserLimit());
            SetUserLimitBounds(DcVoltageUserLimits, GetDcVoltageUserLimit());
        }

        /// <summary>
        /// Shows the reference-mode choices that apply to the operating mode: on SEQUOIA in SEQ (e-load) mode the
        /// current reference, otherwise the voltage reference. The choice matching the steady-state reference mode
        /// is checked.
        /// </summary>
        public void VoltAndCurrReferenceMode()
        {
            string productRange = DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID;
            bool isCurrentReference = productRange.ToUpperInvariant() == "SEQUOIA"
                && DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.SEQ
                && DeviceSettingProvider.Instance.CurrentReferenceMode != null;
            DeviceSetting setting = isCurrentReference ? DeviceSettingProvider.Instance.CurrentReferenceMode : DeviceSettingProvider.Instance.VoltageReferenceMode;
            ReferenceHeader = isCurrentReference ? "Current Reference Mode" : "Voltage Reference Mode";

            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForVoltageReferenceMode = UserActionValue.FromCode;
            FillOptions(VoltageReferenceModes, setting);
            var selected = VoltageReferenceModes.FirstOrDefault(x => x.Value == DeviceContext.Instance.SteadyState.VoltageReferenceMode.Value);
            if (selected != null)
            {
                selected.IsChecked = true;
            }
            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForVoltageReferenceMode = UserActionValue.FromUI;
        }

        /// <summary>
        /// Refills a choice list with one option per allowed value of the setting; the list stays empty when the model
        /// has no such setting.
        /// </summary>
        private static void FillOptions<T>(ObservableCollectionEx<Options<T>> options, DeviceSetting setting) where T : struct
        {
            options.Clear();
            if (setting == null)
            {
                return;
            }

            foreach (DeviceEnumValue item in setting.DeviceSettingEnumaration.AllowedValues)
            {
                options.Add(Utilities.GetRadioButtonOption<T>(item, setting));
            }
        }

        /// <summary>
        /// Gives a user-limit list its low and high rows.
        /// </summary>
        private static void FillUserLimitRows(ObservableCollectionEx<PowerSourceSettingRange> limits)
        {
            limits.Clear();
            limits.Add(new PowerSourceSettingRange { RangeMode = RangeMode.Low });
            limits.Add(new PowerSourceSettingRange { RangeMode = RangeMode.High });
        }

        /// <summary>
        /// Sets the upper bound of the low row from the setting's MinValue and of the high row from its MaxValue.
        /// </summary>
        private static void SetUserLimitBounds(ObservableCollectionEx<PowerSourceSettingRange> limits, DeviceSetting setting)
        {
            var low = limits.FirstOrDefault(x => x.RangeMode == RangeMode.Low);
            var high = limits.FirstOrDefault(x => x.RangeMode == RangeMode.High);
            if (low != null)
            {
                low.Max = double.Parse(setting.MinValue, CultureInfo.InvariantCulture);
            }
            if (high != null)
            {
                high.Max = double.Parse(setting.MaxValue, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Sends a checked choice to the device: the setting's write command with the value's device name. Returns
        /// whether the device took it.
        /// </summary>
        private bool WriteOptionToDevice<T>(Options<T> option) where T : struct, Enum
        {
            string command = option.Setting.DeviceCommunicationSettings[0].ScpiWriteCommand + " " + option.Value.ToDeviceString();
            return communicationService.Write(command).IsOperationSuccessful;
        }

        /// <summary>
        /// A remote inhibit level the user checks goes to the device and, once taken, into the steady state.
        /// </summary>
        private void RemoteInhibitLevels_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var option = sender as Options<RemoteInhibitStateLevel>;
            if (option != null && e.PropertyName == "IsChecked" && option.IsChecked
                && DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForRemoteInhibitLevel == UserActionValue.FromUI
                && WriteOptionToDevice(option))
            {
                DeviceContext.Instance.SteadyState.RemoteInhibitStateLevel.Value = option.Value;
                DeviceContext.Instance.SteadyState.RemoteInhibitStateLevel.Text = option.Text;
            }
        }

        /// <summary>
        /// A remote inhibit mode the user checks goes to the device and, once taken, into the steady state.
        /// </summary>
        private void RemoteInhibitModes_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var option = sender as Options<RemoteInhibitStateMode>;
            if (option != null && e.PropertyName == "IsChecked" && option.IsChecked
                && DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForRemoteInhibitMode == UserActionValue.FromUI
                && WriteOptionToDevice(option))
            {
                DeviceContext.Instance.SteadyState.RemoteInhibitStateMode.Value = option.Value;
                DeviceContext.Instance.SteadyState.RemoteInhibitStateMode.Text = option.Text;
            }
        }

        /// <summary>
        /// An X-load state the user checks goes to the device and, once taken, into the steady state. Checks made
        /// while the device is read are not sent.
        /// </summary>
        private void XloadStates_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var option = sender as Options<XloadState>;
            if (option != null && e.PropertyName == "IsChecked" && option.IsChecked
                && DeviceContext.Instance.isReadOperation == false
                && WriteOptionToDevice(option))
            {
                DeviceContext.Instance.SteadyState.XloadState.Value = option.Value;
                DeviceContext.Instance.SteadyState.XloadState.Text = option.Text;
            }
        }

        /// <summary>
        /// An EHF option the user checks is applied through the controller. Checks made while the device is read are
        /// not sent.
        /// </summary>
        private void EHFStates_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var option = sender as Options<EHF_OptionEnum>;
            if (option != null && e.PropertyName == "IsChecked" && option.IsChecked && DeviceContext.Instance.isReadOperation == false)
            {
                controller.ProcessEHF_Option(option);
            }
        }

        /// <summary>
        /// A THD calculation mode the user checks is applied through the controller.
        /// </summary>
        private void THDCalculationModes_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var option = sender as Options<THDCalculationMode>;
            if (option != null && e.PropertyName == "IsChecked" && option.IsChecked
                && DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForTHDCalculationMode == UserActionValue.FromUI)
            {
                controller.ProcessTHDCalculationMode(option);
            }
        }

        /// <summary>
        /// A clock sync mode the user checks is applied through the controller.
        /// </summary>
        private void ClockModes_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var option = sender as Options<FrequencyMode>;
            if (option != null && e.PropertyName == "IsChecked" && option.IsChecked
                && DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForClockSyncMode == UserActionValue.FromUI)
            {
                controller.ProcessClockSyncModes(option);
            }
        }

        /// <summary>
        /// A sense mode the user checks is applied through the controller, which opens the output relay first.
        /// </summary>
        private void SenseModes_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var option = sender as Options<SenseMode>;
            if (option != null && e.PropertyName == "IsChecked" && option.IsChecked
                && DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForSenseMode == UserActionValue.FromUI)
            {
                controller.ProcessSenseMode(option);
            }
        }

        /// <summary>
        /// A reference mode the user checks goes to the device with the setting the list was built from (voltage or
        /// current reference) and, once taken, into the steady state.
        /// </summary>
        private void VoltageReferenceModes_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var option = sender as Options<VoltageReferenceMode>;
            if (option != null && e.PropertyName == "IsChecked" && option.IsChecked
                && DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForVoltageReferenceMode == UserActionValue.FromUI
                && WriteOptionToDevice(option))
            {
                DeviceContext.Instance.SteadyState.VoltageReferenceMode.Value = option.Value;
                DeviceContext.Instance.SteadyState.VoltageReferenceMode.Text = option.Text;
            }
        }

        /// <summary>
        /// An output trigger mode the user checks goes to the device and, once taken, into the steady state.
        /// </summary>
        private void OutputTriggerModes_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var option = sender as Options<OutputTriggerMode>;
            if (option != null && e.PropertyName == "IsChecked" && option.IsChecked
                && DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForOutputTriggerMode == UserActionValue.FromUI
                && WriteOptionToDevice(option))
            {
                DeviceContext.Instance.SteadyState.OutputTriggerMode.Value = option.Value;
                DeviceContext.Instance.SteadyState.OutputTriggerMode.Text = option.Text;
            }
        }

        /// <summary>
        /// A transient mode the user checks goes to the device and, once taken, into the steady state.
        /// </summary>
        private void TransientModes_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var option = sender as Options<TransientMode>;
            if (option != null && e.PropertyName == "IsChecked" && option.IsChecked
                && DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForTransientMode == UserActionValue.FromUI
                && WriteOptionToDevice(option))
            {
                DeviceContext.Instance.SteadyState.TransientMode.Value = option.Value;
                DeviceContext.Instance.SteadyState.TransientMode.Text = option.Text;
            }
        }
    }
}
