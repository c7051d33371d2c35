/*
 * Works out the allowed Min and Max of the steady-state voltage setpoint on the shared
 * DeviceContext singleton. It first refreshes the user voltage limits on the configuration view
 * model. It then picks the Low or High user-limit entry for the current range mode from the DC
 * negative, DC and AC limit lists. For three listed product range IDs, the chosen limits are
 * clamped to a rating parsed from VoltageRangeMode.Text. For other models the user limits are
 * copied as they are. If the range mode is neither Low nor High, only Max is set, to that parsed
 * rating.
 */
using System;
using System.Globalization;
using System.Linq;
using NorveRex.PresentationEntities;
using NorveRex.Views;
using PowerSeries.Core.Mvvm;
using PowerSeries.Services.DeviceConfigurationService;
using PowerSeries.Common.Enums;

namespace NorveRex.Controller
{
    public partial class ApplicationController : PropertyChangedBase
    {
        /// <summary>
        /// Writes its result into DeviceContext.Instance.SteadyState.Voltage and returns nothing.
        /// The clamped branches leave early with return; the other paths fall through to the end of
        /// the method.
        /// </summary>
        private void UpdateSteadyStateContext_Voltage()
        {
            // Called first, so the six lookups below read the limit lists after this update rather
            // than before it.
            configurationViewModel.UpdateVoltageLimits();

            #region PowerSource

            // FirstOrDefault yields null when the list has no entry with that RangeMode. The
            // blocks below test for null the entry they branch on before reading its CurrentValue.
            var dcNegativeVoltageLowPowerSourceSettingRange = configurationViewModel.DcNegativeVoltageUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.Low);
            var dcNegativeVoltageHighPowerSourceSettingRange = configurationViewModel.DcNegativeVoltageUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.High);

            var dcVoltageLowPowerSourceSettingRange = configurationViewModel.DcVoltageUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.Low);
            var dcVoltageHighPowerSourceSettingRange = configurationViewModel.DcVoltageUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.High);

            // The AC entries also serve DCPositive mode, since that mode is grouped with AC below.
            var acVoltageLowPowerSourceSettingRange = configurationViewModel.AcVoltageUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.Low);
            var acVoltageHighPowerSourceSettingRange = configurationViewModel.AcVoltageUserLimits.FirstOrDefault(x => x.RangeMode == RangeMode.High);

            #endregion

            // The range mode decides which of each Low/High pair is used. The same
            // VoltageRangeMode.Text supplies the numeric rating for the clamps.
            if (DeviceContext.Instance.SteadyState.VoltageRangeMode.Value == VoltageRangeMode.Low)
            {
                // DCPositive and AC share the AC limit and a floor of 0. Every other voltage mode
                // takes the DC branch, with a negative lower bound.
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DCPositive || DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC)
                {
                    // Min is set before the null check. With no Low AC entry, Min becomes 0 while
                    // Max keeps whatever value it already had.
                    DeviceContext.Instance.SteadyState.Voltage.Min = 0;
                    if (acVoltageLowPowerSourceSettingRange != null)
                    {
                        // The ID is upper-cased with the invariant culture, so the comparison
                        // ignores case; for example, a lower-case form of a listed ID still
                        // matches.
                        string modelName = DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID;
                        if (modelName.ToUpperInvariant() == "AST" || modelName.ToUpperInvariant() == "SEQUOIA" || modelName.ToUpperInvariant() == "TAHOE")
                        {
                            DeviceContext.Instance.SteadyState.Voltage.Min = 0;
                            // This branch is in the Low range, so Max starts from the Low AC
                            // limit and is then clamped to the Low rating. For example, with a
                            // rating of 150 and a Low limit of 300, Max ends at 150.
                            DeviceContext.Instance.SteadyState.Voltage.Max = acVoltageLowPowerSourceSettingRange.CurrentValue;

                            // The rating is parsed with the invariant culture, so a Text such as
                            // "150.5" reads the same in any locale. A non-numeric Text makes
                            // double.Parse throw a FormatException.
                            if (acVoltageLowPowerSourceSettingRange.CurrentValue < 0 || acVoltageLowPowerSourceSettingRange.CurrentValue > double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture))
                            {
                                DeviceContext.Instance.SteadyState.Voltage.Min = 0;
                            }

                            // A limit below zero is also replaced. For example, a CurrentValue of
                            // -10 with a rating of 150 makes Max 150.
                            if (acVoltageLowPowerSourceSettingRange.CurrentValue < 0 || acVoltageLowPowerSourceSettingRange.CurrentValue > double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture))
                            {
                                DeviceContext.Instance.SteadyState.Voltage.Max = double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture);
                            }

                            // Leaving here keeps the unclamped assignment below from overwriting
                            // the clamped Max.
                            return;
                        }
                        // Other models take the Low AC limit as Max with no clamp, and Min stays
                        // 0.
                        DeviceContext.Instance.SteadyState.Voltage.Max = acVoltageLowPowerSourceSettingRange.CurrentValue;
                    }
                }
                else
                {
                    // Here the negative limit supplies Min and the positive DC limit supplies Max,
                    // in two blocks one after the other.
                    if (dcNegativeVoltageLowPowerSourceSettingRange != null)
                    {
                        string modelName = DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID;
                        if (modelName.ToUpperInvariant() == "AST" || modelName.ToUpperInvariant() == "SEQUOIA" || modelName.ToUpperInvariant() == "TAHOE")
                        {
                            // Both bounds start from the user limits, then each is forced into the
                            // window from minus the rating to plus the rating.
                            DeviceContext.Instance.SteadyState.Voltage.Min = dcNegativeVoltageLowPowerSourceSettingRange.CurrentValue;
                            DeviceContext.Instance.SteadyState.Voltage.Max = dcVoltageLowPowerSourceSettingRange.CurrentValue;

                            // A negative limit outside the window on either side becomes minus the
                            // rating. With a rating of 60, a Min of -80 becomes -60, a Min of 70
                            // also becomes -60, and a Min of 10 stays 10.
                            if (dcNegativeVoltageLowPowerSourceSettingRange.CurrentValue < double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture) * -1 || dcNegativeVoltageLowPowerSourceSettingRange.CurrentValue > double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture))
                            {
                                DeviceContext.Instance.SteadyState.Voltage.Min = double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture) * -1;
                            }

                            // A positive limit outside the same window becomes the rating. With a
                            // rating of 60, both 75 and -70 turn into 60.
                            if (dcVoltageLowPowerSourceSettingRange.CurrentValue < double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture) * -1 || dcVoltageLowPowerSourceSettingRange.CurrentValue > double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture))
                            {
                                DeviceContext.Instance.SteadyState.Voltage.Max = double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture);
                            }
                        }
                        else
                        {
                            // For other models only Min is taken here, unclamped; Max is set by
                            // the next block.
                            DeviceContext.Instance.SteadyState.Voltage.Min = dcNegativeVoltageLowPowerSourceSettingRange.CurrentValue;
                        }
                    }

                    // This block runs whether or not the negative entry was found. For the listed
                    // IDs its assignments are the ones left in place when the method returns.
                    if (dcVoltageLowPowerSourceSettingRange != null)
                    {
                        string modelName = DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID;
                        if (modelName.ToUpperInvariant() == "AST" || modelName.ToUpperInvariant() == "SEQUOIA" || modelName.ToUpperInvariant() == "TAHOE")
                        {
                            // This is the same symmetric clamp as in the block above. When both
                            // entries exist, it gives the same Min and Max.
                            DeviceContext.Instance.SteadyState.Voltage.Min = dcNegativeVoltageLowPowerSourceSettingRange.CurrentValue;
                            DeviceContext.Instance.SteadyState.Voltage.Max = dcVoltageLowPowerSourceSettingRange.CurrentValue;

                            if (dcNegativeVoltageLowPowerSourceSettingRange.CurrentValue < double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture) * -1 || dcNegativeVoltageLowPowerSourceSettingRange.CurrentValue > double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture))
                            {
                                DeviceContext.Instance.SteadyState.Voltage.Min = double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture) * -1;
                            }

                            if (dcVoltageLowPowerSourceSettingRange.CurrentValue < double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture) * -1 || dcVoltageLowPowerSourceSettingRange.CurrentValue > double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture))
                            {
                                DeviceContext.Instance.SteadyState.Voltage.Max = double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture);
                            }

                            // Ends the method once the clamped pair is stored.
                            return;
                        }
                        // For other models Max is the user limit with no clamp. Min comes from the
                        // block above, or keeps its old value if there is no negative entry.
                        DeviceContext.Instance.SteadyState.Voltage.Max = dcVoltageLowPowerSourceSettingRange.CurrentValue;
                    }
                }
            }
            else if (DeviceContext.Instance.SteadyState.VoltageRangeMode.Value == VoltageRangeMode.High)
            {
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DCPositive || DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC)
                {
                    // As in the Low branch, a missing High AC entry leaves Min at 0 and Max
                    // unchanged.
                    DeviceContext.Instance.SteadyState.Voltage.Min = 0;
                    if (acVoltageHighPowerSourceSettingRange != null)
                    {
                        string modelName = DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID;
                        if (modelName.ToUpperInvariant() == "AST" || modelName.ToUpperInvariant() == "SEQUOIA" || modelName.ToUpperInvariant() == "TAHOE")
                        {
                            DeviceContext.Instance.SteadyState.Voltage.Min = 0;
                            // Max starts from the High AC limit before the clamp below.
                            DeviceContext.Instance.SteadyState.Voltage.Max = acVoltageHighPowerSourceSettingRange.CurrentValue;

                            if (acVoltageLowPowerSourceSettingRange.CurrentValue < 0 || acVoltageLowPowerSourceSettingRange.CurrentValue > double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture))
                            {
                                DeviceContext.Instance.SteadyState.Voltage.Min = 0;
                            }

                            // A High limit above the rating is cut to it. For example, a limit of
                            // 600 with a rating of 300 makes Max 300; a negative limit also makes
                            // Max 300.
                            if (acVoltageHighPowerSourceSettingRange.CurrentValue < 0 || acVoltageHighPowerSourceSettingRange.CurrentValue > double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture))
                            {
                                DeviceContext.Instance.SteadyState.Voltage.Max = double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture);
                            }

                            // Ends the method so the unclamped assignment below does not replace
                            // the clamped Max.
                            return;
                        }
                        // Other models take the High AC limit as Max directly.
                        DeviceContext.Instance.SteadyState.Voltage.Max = acVoltageHighPowerSourceSettingRange.CurrentValue;
                    }
                }
                else
                {
                    if (dcNegativeVoltageHighPowerSourceSettingRange != null)
                    {
                        string modelName = DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID;
                        if (modelName.ToUpperInvariant() == "AST" || modelName.ToUpperInvariant() == "SEQUOIA" || modelName.ToUpperInvariant() == "TAHOE")
                        {
                            // Same symmetric window as in the Low branch. With a rating of 300, a
                            // negative limit of -350 becomes -300 and a positive limit of 320
                            // becomes 300.
                            DeviceContext.Instance.SteadyState.Voltage.Min = dcNegativeVoltageHighPowerSourceSettingRange.CurrentValue;
                            DeviceContext.Instance.SteadyState.Voltage.Max = dcVoltageHighPowerSourceSettingRange.CurrentValue;

                            if (dcNegativeVoltageHighPowerSourceSettingRange.CurrentValue < double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture) * -1 || dcNegativeVoltageHighPowerSourceSettingRange.CurrentValue > double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture))
                            {
                                DeviceContext.Instance.SteadyState.Voltage.Min = double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture) * -1;
                            }

                            if (dcVoltageHighPowerSourceSettingRange.CurrentValue < double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture) * -1 || dcVoltageHighPowerSourceSettingRange.CurrentValue > double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture))
                            {
                                DeviceContext.Instance.SteadyState.Voltage.Max = double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture);
                            }
                        }
                        else
                        {
                            // Only Min is set here for other models; the block below supplies Max.
                            DeviceContext.Instance.SteadyState.Voltage.Min = dcNegativeVoltageHighPowerSourceSettingRange.CurrentValue;
                        }
                    }

                    // Runs even if the negative High entry was missing. For the listed IDs its
                    // clamp and return decide the final bounds.
                    if (dcVoltageHighPowerSourceSettingRange != null)
                    {
                        string modelName = DeviceDescriptionController.GetCurrentDeviceModel().ProductRangeID;
                        if (modelName.ToUpperInvariant() == "AST" || modelName.ToUpperInvariant() == "SEQUOIA" || modelName.ToUpperInvariant() == "TAHOE")
                        {
                            // Computes the same clamp as the block above, so when both entries
                            // exist the result does not change.
                            DeviceContext.Instance.SteadyState.Voltage.Min = dcNegativeVoltageHighPowerSourceSettingRange.CurrentValue;
                            DeviceContext.Instance.SteadyState.Voltage.Max = dcVoltageHighPowerSourceSettingRange.CurrentValue;

                            if (dcNegativeVoltageHighPowerSourceSettingRange.CurrentValue < double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture) * -1 || dcNegativeVoltageHighPowerSourceSettingRange.CurrentValue > double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture))
                            {
                                DeviceContext.Instance.SteadyState.Voltage.Min = double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture) * -1;
                            }

                            if (dcVoltageHighPowerSourceSettingRange.CurrentValue < double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture) * -1 || dcVoltageHighPowerSourceSettingRange.CurrentValue > double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture))
                            {
                                DeviceContext.Instance.SteadyState.Voltage.Max = double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture);
                            }

                            return;
                        }
                        // For other models Max is the High DC limit, unclamped.
                        DeviceContext.Instance.SteadyState.Voltage.Max = dcVoltageHighPowerSourceSettingRange.CurrentValue;
                    }
                }
            }
            else
            {
                // For any range mode other than Low or High, Max becomes the parsed rating and Min
                // is left untouched. A non-numeric Text throws here as well.
                DeviceContext.Instance.SteadyState.Voltage.Max = double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture);
            }
        }
    }
}
