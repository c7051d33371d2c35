/*
 * Snapshots the instrument's steady-state settings and later writes them back, and keeps the
 * transient editor's phase and waveform selections consistent. SaveSteadyStateSettings copies
 * phase mode, voltage mode, the per-phase voltage, current and waveform, and the frequency from
 * DeviceContext.Instance.SteadyState into fields. ReturnToSteadyStateSettings reads only those
 * fields and sends them to the device through communicationService, so it restores meaningful
 * values only after a save has run. phaseModeChanged resets the view model's phase toggles to
 * match a PhaseModeMessage, and SelectDefaultWaveform fills blank waveform names on a
 * TransientListItem.
 */
using Unity;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using NorveRex.PresentationEntities.TransientListItem;
using PowerSeries.Common.Enums;
using PowerSeries.Services;
using System.Linq;
using System.Windows.Threading;

namespace NorveRex.Views
{
    public partial class TransientListEditorViewController
    {
        /// <summary>
        /// Each of FunctionA, FunctionB and FunctionC is checked on its own, and only a null or
        /// empty name is replaced. For example, if FunctionB is empty and WaveformList has two
        /// entries, FunctionB gets the first entry while a set FunctionA stays unchanged. A null or
        /// empty WaveformList leaves the item untouched.
        /// </summary>
        private void SelectDefaultWaveform(TransientListItem item)
        {
            if (item.FunctionA == null || item.FunctionA == string.Empty)
            {
                if (DeviceContext.Instance.SteadyState.WaveformList != null && DeviceContext.Instance.SteadyState.WaveformList.Count > 0)
                {
                    item.FunctionA = DeviceContext.Instance.SteadyState.WaveformList[0];
                }
            }

            if (item.FunctionB == null || item.FunctionB == string.Empty)
            {
                if (DeviceContext.Instance.SteadyState.WaveformList != null && DeviceContext.Instance.SteadyState.WaveformList.Count > 0)
                {
                    item.FunctionB = DeviceContext.Instance.SteadyState.WaveformList[0];
                }
            }

            if (item.FunctionC == null || item.FunctionC == string.Empty)
            {
                if (DeviceContext.Instance.SteadyState.WaveformList != null && DeviceContext.Instance.SteadyState.WaveformList.Count > 0)
                {
                    item.FunctionC = DeviceContext.Instance.SteadyState.WaveformList[0];
                }
            }
        }

        private void phaseModeChanged(PhaseModeMessage message)
        {
            // Every phase is first disabled and unchecked, so a mode matching none of the branches
            // below leaves all phases off.
            viewModel.Phases.ToList().ForEach(y =>
            {
                y.IsEnabled = false; y.IsChecked = false;
            });

            // The branches index Phases 0 to 2 directly, so the collection needs at least three
            // entries.
            if (message.PhaseMode.Value == PhaseMode.OnePhase)
            {
                viewModel.Phases[0].IsEnabled = true;
                viewModel.Phases[0].IsChecked = true;
                viewModel.Phases[1].IsEnabled = false;
                viewModel.Phases[1].IsChecked = false;
                viewModel.Phases[2].IsEnabled = false;
                viewModel.Phases[2].IsChecked = false;
            }
            // ThreePhase120 turns on the first and third phases and leaves the second off. This
            // matches ReturnToSteadyStateSettings, which skips channel 2 in that mode.
            if (message.PhaseMode.Value == PhaseMode.ThreePhase120)
            {
                viewModel.Phases[0].IsEnabled = true;
                viewModel.Phases[0].IsChecked = true;
                viewModel.Phases[1].IsEnabled = false;
                viewModel.Phases[1].IsChecked = false;
                viewModel.Phases[2].IsEnabled = true;
                viewModel.Phases[2].IsChecked = true;
            }
            if (message.PhaseMode.Value == PhaseMode.ThreePhase)
            {
                viewModel.Phases[0].IsEnabled = true;
                viewModel.Phases[0].IsChecked = true;
                viewModel.Phases[1].IsEnabled = true;
                viewModel.Phases[1].IsChecked = true;
                viewModel.Phases[2].IsEnabled = true;
                viewModel.Phases[2].IsChecked = true;
            }
        }

        private void ReturnToSteadyStateSettings()
        {
            // When this check is true, the stored currents are sent with curr:mode fix; otherwise
            // the stored voltages are sent with volt:mode fix. Both branches use the same channel
            // and coupling sequence.
            if (controller.CheckSequoiaEloadCurrentMode())
            {
                // Coupling is turned off so that each inst:nsel n command that follows sets a
                // single channel. The later inst:coup all restores coupling only after every
                // per-phase value is written.
                this.communicationService.Write("inst:coup none");

                // DC mode sends only the value, while AC mode also appends ;:func with the saved
                // waveform name. Numbers use InvariantCulture, so 120.5 is sent as "120.5" on any
                // system locale rather than "120,5".
                if (this.steadyStateVoltMode == VoltageMode.DC)
                    this.communicationService.Write("inst:nsel 1;:curr:mode fix;:volt:dc " + this.steadyStateCurrA.ToString(System.Globalization.CultureInfo.InvariantCulture));
                else
                    this.communicationService.Write("inst:nsel 1;:curr:mode fix;:volt:ac " + this.steadyStateCurrA.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";:func " + this.steadyStateWaveformA);

                // OnePhase writes channel 1 only. ThreePhase writes channels 1, 2 and 3, while
                // ThreePhase120 writes channels 1 and 3.
                if (this.phaseMode == PhaseMode.ThreePhase || this.phaseMode == PhaseMode.ThreePhase120)
                {
                    if (this.phaseMode != PhaseMode.ThreePhase120)
                    {
                        if (this.steadyStateVoltMode == VoltageMode.DC)
                            this.communicationService.Write("inst:nsel 2;:curr:mode fix;:volt:dc " + this.steadyStateCurrB.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        else
                            this.communicationService.Write("inst:nsel 2;:curr:mode fix;:volt:ac " + this.steadyStateCurrB.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";:func " + this.steadyStateWaveformB);
                    }

                    if (this.steadyStateVoltMode == VoltageMode.DC)
                        this.communicationService.Write("inst:nsel 3;:curr:mode fix;:volt:dc " + this.steadyStateCurrC.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    else
                        this.communicationService.Write("inst:nsel 3;:curr:mode fix;:volt:ac " + this.steadyStateCurrC.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";:func " + this.steadyStateWaveformC);
                }

                // With coupling back on, the mode commands that follow are sent once rather than
                // per channel.
                this.communicationService.Write("inst:coup all");
                this.communicationService.Write("curr:mode fix");
                this.communicationService.Write("curr:slew:mode fix");
            }
            else
            {
                this.communicationService.Write("inst:coup none");

                if (this.steadyStateVoltMode == VoltageMode.DC)
                    this.communicationService.Write("inst:nsel 1;:volt:mode fix;:volt:dc " + this.steadyStateVoltA.ToString(System.Globalization.CultureInfo.InvariantCulture));
                else
                    this.communicationService.Write("inst:nsel 1;:volt:mode fix;:volt:ac " + this.steadyStateVoltA.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";:func " + this.steadyStateWaveformA);

                // This uses the same channel selection as the current branch: channel 2 is written
                // only in ThreePhase.
                if (this.phaseMode == PhaseMode.ThreePhase || this.phaseMode == PhaseMode.ThreePhase120)
                {
                    if (this.phaseMode != PhaseMode.ThreePhase120)
                    {
                        if (this.steadyStateVoltMode == VoltageMode.DC)
                            this.communicationService.Write("inst:nsel 2;:volt:mode fix;:volt:dc " + this.steadyStateVoltB.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        else
                            this.communicationService.Write("inst:nsel 2;:volt:mode fix;:volt:ac " + this.steadyStateVoltB.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";:func " + this.steadyStateWaveformB);
                    }

                    if (this.steadyStateVoltMode == VoltageMode.DC)
                        this.communicationService.Write("inst:nsel 3;:volt:mode fix;:volt:dc " + this.steadyStateVoltC.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    else
                        this.communicationService.Write("inst:nsel 3;:volt:mode fix;:volt:ac " + this.steadyStateVoltC.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";:func " + this.steadyStateWaveformC);
                }

                this.communicationService.Write("inst:coup all");
                // Frequency and its slew mode are sent only for non-DC output, using the frequency
                // captured by SaveSteadyStateSettings.
                if (this.steadyStateVoltMode != VoltageMode.DC)
                {
                    this.communicationService.Write("freq:mode fix;:freq " + this.steadyStateFreq.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    this.communicationService.Write("freq:slew:mode fix");
                }

                this.communicationService.Write("volt:mode fix");
                this.communicationService.Write("volt:slew:mode fix");
            }
        }

        /// <summary>
        /// All three phases are read whatever the phase mode, so the fields for unused phases are
        /// still filled and ReturnToSteadyStateSettings can pick from them. This requires
        /// SteadyState.Phases to hold at least three entries.
        /// </summary>
        private void SaveSteadyStateSettings()
        {
            this.phaseMode = DeviceContext.Instance.SteadyState.PhaseMode.Value;
            this.steadyStateVoltMode = DeviceContext.Instance.SteadyState.VoltageMode.Value;
            this.steadyStateVoltA = DeviceContext.Instance.SteadyState.Phases[0].Voltage;
            this.steadyStateVoltB = DeviceContext.Instance.SteadyState.Phases[1].Voltage;
            this.steadyStateVoltC = DeviceContext.Instance.SteadyState.Phases[2].Voltage;
            this.steadyStateCurrA = DeviceContext.Instance.SteadyState.Phases[0].Current;
            this.steadyStateCurrB = DeviceContext.Instance.SteadyState.Phases[1].Current;
            this.steadyStateCurrC = DeviceContext.Instance.SteadyState.Phases[2].Current;
            this.steadyStateWaveformA = DeviceContext.Instance.SteadyState.Phases[0].WaveformName;
            this.steadyStateWaveformB = DeviceContext.Instance.SteadyState.Phases[1].WaveformName;
            this.steadyStateWaveformC = DeviceContext.Instance.SteadyState.Phases[2].WaveformName;
            // The frequency is stored from CurrentValue even in DC mode; it is only sent back when
            // the voltage mode is not DC.
            this.steadyStateFreq = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
        }
    }
}
