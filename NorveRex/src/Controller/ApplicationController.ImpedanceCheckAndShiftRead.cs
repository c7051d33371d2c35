/*
 * Decides whether impedance programming can be offered for the device and reads back one phase's
 * phase shift or power factor into the steady-state model. The availability check looks up the
 * impedance simulator option and either enables the measurement menu entry from that option or,
 * when live, works out availability from product range, firmware and model. The read method first
 * selects the phase on the device, then queries phase shift or power factor depending on the
 * current mode. It copies the rounded result into the phase entity and the shared DeviceContext
 * value, bracketed by the FromCode and FromUI flags.
 */
using PowerSeries.Core.Mvvm;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.Services;
using NorveRex.PresentationEntities.Enums;
using System.Linq;
using NorveRex.Views;
using NorveRex.PresentationEntities;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Common.Enums;
using System;
using System.Globalization;
using System.Windows;
using PowerSeries.UiPlugin.Core;
using System.Windows.Threading;
namespace NorveRex.Controller
{
    public partial class ApplicationController : PropertyChangedBase    
    {
        #region Public Methods

        /// <summary>
        /// Returns true only when the connection is Live, the product range is "MX" and the model
        /// is in the list for its firmware. In every other case it returns false, and in the
        /// non-live branches it sets the menu item's IsEnabled from the option's IsAvailable
        /// instead; the live branch leaves IsEnabled unchanged.
        /// </summary>
        public bool CheckIfImpedanceProgammingApplicable()
        {
            bool isImpedanceProgammingAvailable = false;
            DeviceOption deviceOption = DeviceContext.Instance.DeviceOptions.FirstOrDefault(x => x.ID == DeviceOptionConfigID.ImpedanceSimulator.ToString());
            if (deviceOption != null)
            {
                // Finds the entry in the Measurement menu group whose command parameter is the
                // name of ImpedanceProgramViewController.
                var menuItems = this.mainViewModel.MenuGroups.Where(x => x.Id == MenuGroupNameIds.Measurement.ToString()).FirstOrDefault().MenuItmes.Where(x => x.CommandParamter == typeof(ImpedanceProgramViewController).Name).FirstOrDefault();
                if (menuItems != null)
                {
                    if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Offline)
                    {
                        menuItems.IsEnabled = deviceOption.IsAvailable;
                    }
                    else if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                    {
                        if (DeviceContext.Instance.DeviceInfo.ProductRangeID == "MX")
                        {
                            // A firmware revision containing "-2" selects the first model list.
                            // For example, "MX30-1" gives true without "-2" and false with it.
                            bool isGTDevice = DeviceContext.Instance.DeviceInfo.FirmWareRevision.Contains("-2");
                            string productModel = DeviceContext.Instance.DeviceInfo.ModelID;
                            if (isGTDevice)
                            {
                                isImpedanceProgammingAvailable = (productModel == "MX45-1") || (productModel == "MX45-3") || (productModel == "MX45-3Pi") || (productModel == "MX90-3") || (productModel == "MX90-3Pi");
                            }
                            else
                            {
                                isImpedanceProgammingAvailable = (productModel == "MX15-1") || (productModel == "MX15-1Pi") || (productModel == "MX30-1") || (productModel == "MX30-3") || (productModel == "MX30-1Pi") || (productModel == "MX30-3Pi") || (productModel == "MX45-1") || (productModel == "MX45-3");
                            }
                        }
                    }
                    else
                    {
                        menuItems.IsEnabled = deviceOption.IsAvailable;
                    }
                }
            }

            return isImpedanceProgammingAvailable;
        }

        /// <summary>
        /// Nothing is read in Constant voltage mode. Programmable current mode reads phase shift,
        /// Simulated reads power factor, and any other mode only sends the phase selection.
        /// </summary>
        private void ReadSimuShiftAndPFValues(PhaseEntity phaseEntity, Options<CurrentMode> option)
        {
            // The phase enum's integer value is sent with "inst:nsel" so that the following query
            // answers for this phase.
            int PhaseValue = (int)phaseEntity.Phase;
            string readQuerycommand = "inst:nsel " + PhaseValue.ToString(CultureInfo.InvariantCulture);
            this.communicationService.Write(readQuerycommand);
            // The last checked phase counts as the selected one. If none is checked, the first
            // phase is checked here, which also changes the view model.
            PhaseEntity selectedPhaseEntity = this.steadyStateViewModel.SteadyState.Phases.LastOrDefault(x => x.IsChecked);
            if (selectedPhaseEntity == null)
            {
                this.steadyStateViewModel.SteadyState.Phases.FirstOrDefault().IsChecked = true;
                selectedPhaseEntity = this.steadyStateViewModel.SteadyState.Phases.LastOrDefault(x => x.IsChecked);
            }
            // The phase shift query comes from the first communication setting of the PhaseShift
            // entry.
            string readPhasShifValuecommand = DeviceSettingProvider.Instance.PhaseShift.DeviceCommunicationSettings[0].ScpiQueryCommand;
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.Constant)
            {
                if (option.Value == CurrentMode.Programmable)
                {
                    readOperationResult = communicationService.Read(readPhasShifValuecommand);
                    if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                    {
                        // An empty reply or one containing "No Error" leaves the entity and the
                        // shared values untouched.
                        if (!readOperationResult.DeviceValue.Contains("No Error"))
                        {
                            double tempPhaseshiftValue = 0;
                            // If parsing fails the value stays 0, so a non-numeric reply is stored
                            // as 0.
                            double.TryParse(readOperationResult.DeviceValue, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out tempPhaseshiftValue);
                            // Rounded to two decimals; for example 12.3456 becomes 12.35.
                            phaseEntity.PhaseShift = Math.Round(tempPhaseshiftValue, 2);
                            // The flag marks the following CurrentValue change as coming from code
                            // and is set back to FromUI once the update is done.
                            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionPhaseShiftVal = UserActionValue.FromCode;
                            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Simultaneous)
                            {
                                // In Simultaneous mode with more than one phase, the shared value
                                // is taken from Phases[0], whichever phase was just read.
                                if (this.steadyStateViewModel.SteadyState.Phases.Count > 1)
                                {
                                    DeviceContext.Instance.SteadyState.PhaseShiftVal.CurrentValue = Math.Round(this.steadyStateViewModel.SteadyState.Phases[0].PhaseShift, 2);
                                }
                            }
                            else if (phaseEntity.Phase == selectedPhaseEntity.Phase)
                            {
                                DeviceContext.Instance.SteadyState.PhaseShiftVal.CurrentValue = phaseEntity.PhaseShift;
                            }
                            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionPhaseShiftVal = UserActionValue.FromUI;
                        }
                    }
                }
                else if (option.Value == CurrentMode.Simulated)
                {
                    string readPFValuecommand = "curr:pf?";
                    readOperationResult = communicationService.Read(readPFValuecommand);
                    if (!string.IsNullOrEmpty(readOperationResult.DeviceValue))
                    {
                        if (!readOperationResult.DeviceValue.Contains("No Error"))
                        {
                            double tempPFValue = 0;
                            double.TryParse(readOperationResult.DeviceValue, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out tempPFValue);
                            // Power factor keeps six decimals; for example 0.8660254 becomes
                            // 0.866025.
                            phaseEntity.PowerFactor = Math.Round(tempPFValue, 6);
                            // Same FromCode/FromUI bracket as the phase shift path, here on the
                            // power factor flag.
                            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionPoweFactorVal = UserActionValue.FromCode;
                            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Simultaneous)
                            {
                                if (this.steadyStateViewModel.SteadyState.Phases.Count > 1)
                                {
                                    DeviceContext.Instance.SteadyState.PowerFactor.CurrentValue = Math.Round(this.steadyStateViewModel.SteadyState.Phases[0].PowerFactor, 6);
                                }
                            }
                            else if (phaseEntity.Phase == selectedPhaseEntity.Phase)
                            {
                                DeviceContext.Instance.SteadyState.PowerFactor.CurrentValue = phaseEntity.PowerFactor;
                            }
                            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionPoweFactorVal = UserActionValue.FromUI;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
