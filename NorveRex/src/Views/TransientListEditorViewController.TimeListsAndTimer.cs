/*
 * Builds the comma-separated time list for a transient list, one entry in seconds per call. Cycle
 * counts are converted to seconds through the active frequency, and each converted entry is raised
 * to a per-product minimum. The file also drives the run timer and the abort and end sequences.
 * CreateTimeList and CreateDwellTimeList both append to a StringBuilder owned by the caller, and
 * both set the slewtime flags as a side effect. StartTransientTimer and StopTransientTimer switch
 * IsTransientRunning and the timer on the UI dispatcher. OnAbortTransient writes abort to the
 * device, then either restores steady-state settings or calls EndTransient to put every selected
 * phase back into "fix" modes.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace NorveRex.Views
{
  public partial class TransientListEditorViewController
  {
    /// <summary>
    /// Appends one entry of the time list, in seconds, for one list point of the step, followed by
    /// a comma. With Time Cycles checked, time is a count of cycles and is divided by the frequency.
    /// </summary>
    private void CreateTimeList(
      StringBuilder dwellTimeBuilder,
      NorveRex.PresentationEntities.TransientListItem.TransientListItem item,
      double time)
    {
      // frequency and cycleTime stay 0.0 unless the cycles branch assigns them; only cycleTime is
      // ever written to the builder.
      double frequency = 0.0;
      double cycleTime = 0.0;
      // ReadSyncFrequency is called only on a SEQUOIA model in Synchrophasor mode, and it runs
      // before any frequency value below is read.
      if (controller.CheckModel("SEQUOIA") &&
          NorveRex.PresentationEntities.DeviceContext.Instance.SteadyState.OperatingMode.Value ==
          PowerSeries.Common.Enums.OperatingMode.Synchrophasor)
        controller.ReadSyncFrequency();
      if (viewModel.IsTimeInCycles)
      {
        // With the first data mode checked, time is divided by a frequency taken as is. In e-load
        // current mode that is the sync settings frequency; otherwise it is deviceFrequency,
        // without the /100 scaling used in the other branch.
        if (viewModel.DataModes[0].IsChecked)
        {
          if (controller.CheckSequoiaEloadCurrentMode())
            cycleTime = time / Convert.ToDouble(
              NorveRex.PresentationEntities.DeviceContext.Instance.SteadyState.SyncSettingsFrequencyVal.CurrentValue
                .ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
          else
            cycleTime = time / Convert.ToDouble(deviceFrequency.ToString(CultureInfo.InvariantCulture),
              CultureInfo.InvariantCulture);
        }
        else
        {
          // deviceFrequency scales a base frequency by deviceFrequency/100. For example, a nominal
          // 60 and a deviceFrequency of 100 give 60, so 6 cycles become 0.1 s.
          if (viewModel.IsSteadyState)
            frequency = NorveRex.PresentationEntities.DeviceContext.Instance.SteadyState.Frequency.CurrentValue *
                   (deviceFrequency / 100.0);
          else
            frequency = viewModel.NominalFrequency * (deviceFrequency / 100.0);
          cycleTime = time / frequency;
        }
        // The product range is upper-cased before the comparisons, so the letter case of
        // ProductRangeID does not change which floor applies.
        string productRange = PowerSeries.Services.DeviceConfigurationService.DeviceDescriptionController
          .GetCurrentDeviceModel().ProductRangeID.ToUpperInvariant();
        // AST, SEQUOIA and TAHOE raise each entry to at least 0.00025 s, and every other range to
        // at least 0.001 s. For example, 0.01 cycles at 60 is about 0.000167 s, written as 0.00025
        // on TAHOE and as 0.001 elsewhere. Larger values pass unchanged.
        if (!(productRange == "AST"))
        {
          if (!(productRange == "SEQUOIA"))
          {
            if (!(productRange == "TAHOE"))
            {
              if (cycleTime < 0.001)
                cycleTime = 0.001;
            }
            else if (cycleTime < 0.00025)
              cycleTime = 0.00025;
          }
          else if (cycleTime < 0.00025)
            cycleTime = 0.00025;
        }
        else if (cycleTime < 0.00025)
          cycleTime = 0.00025;
        // Invariant culture keeps the decimal separator a period, so the comma that follows stays
        // the only comma per entry in any locale.
        dwellTimeBuilder.Append(cycleTime.ToString(CultureInfo.InvariantCulture) + ",");
        // Drop types clear slewtime in both branches; all other types leave it as it was.
        if (item.TransientType == NorveRex.PresentationEntities.Enums.TransientType.VoltageDrop ||
            item.TransientType == NorveRex.PresentationEntities.Enums.TransientType.CurrentDrop)
          slewtime = false;
      }
      else
      {
        // In seconds mode the time is written unchanged, with no minimum applied.
        dwellTimeBuilder.Append(time.ToString(CultureInfo.InvariantCulture) + ",");
        if (item.TransientType == NorveRex.PresentationEntities.Enums.TransientType.VoltageDrop ||
            item.TransientType == NorveRex.PresentationEntities.Enums.TransientType.CurrentDrop)
          slewtime = false;
      }
    }

    /// <summary>
    /// Appends a time entry by step type. Drop types contribute their dwell and step/sweep types
    /// their delay. Surge/sag and Delay steps append nothing in seconds mode.
    /// </summary>
    private void CreateDwellTimeList(
      StringBuilder dwellTimeBuilder,
      NorveRex.PresentationEntities.TransientListItem.TransientListItem item)
    {
      double frequency = 0.0;
      double cycleTime = 0.0;
      if (controller.CheckModel("SEQUOIA") &&
          NorveRex.PresentationEntities.DeviceContext.Instance.SteadyState.OperatingMode.Value ==
          PowerSeries.Common.Enums.OperatingMode.Synchrophasor)
        controller.ReadSyncFrequency();
      // Time defaults to dwell plus delay, which surge/sag and Delay steps keep. Drop types use
      // dwell only, and step and sweep types use delay only. For example, dwell 2 and delay 0.5
      // give 2.5, 2 or 0.5.
      double time = item.DwellTime + item.DelayTime;
      if (item.TransientType == NorveRex.PresentationEntities.Enums.TransientType.VoltageDrop ||
          item.TransientType == NorveRex.PresentationEntities.Enums.TransientType.CurrentDrop)
        time = item.DwellTime;
      if (item.TransientType == NorveRex.PresentationEntities.Enums.TransientType.VoltageStep ||
          item.TransientType == NorveRex.PresentationEntities.Enums.TransientType.FrequencyStep ||
          item.TransientType == NorveRex.PresentationEntities.Enums.TransientType.FrequencySweep ||
          item.TransientType == NorveRex.PresentationEntities.Enums.TransientType.VoltageSweep ||
          item.TransientType == NorveRex.PresentationEntities.Enums.TransientType.VoltageFrequencyStep ||
          item.TransientType == NorveRex.PresentationEntities.Enums.TransientType.VoltageFrequencySweep ||
          item.TransientType == NorveRex.PresentationEntities.Enums.TransientType.CurrentStep ||
          item.TransientType == NorveRex.PresentationEntities.Enums.TransientType.CurrentSweep)
        time = item.DelayTime;
      if (viewModel.IsTimeInCycles)
      {
        // Unlike CreateTimeList, e-load current mode is tested before the first data mode here, so
        // it uses the sync settings frequency whichever data mode is checked.
        if (controller.CheckSequoiaEloadCurrentMode())
          cycleTime = time / Convert.ToDouble(
            NorveRex.PresentationEntities.DeviceContext.Instance.SteadyState.SyncSettingsFrequencyVal.CurrentValue
              .ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        else if (viewModel.DataModes[0].IsChecked)
        {
          cycleTime = time / Convert.ToDouble(deviceFrequency.ToString(CultureInfo.InvariantCulture),
            CultureInfo.InvariantCulture);
        }
        else
        {
          if (viewModel.IsSteadyState)
            frequency = NorveRex.PresentationEntities.DeviceContext.Instance.SteadyState.Frequency.CurrentValue *
                   (deviceFrequency / 100.0);
          else
            frequency = viewModel.NominalFrequency * (deviceFrequency / 100.0);
          cycleTime = time / frequency;
        }

        string productRange = PowerSeries.Services.DeviceConfigurationService.DeviceDescriptionController
          .GetCurrentDeviceModel().ProductRangeID.ToUpperInvariant();
        // The floor matches CreateTimeList.
        if (!(productRange == "AST"))
        {
          if (!(productRange == "SEQUOIA"))
          {
            if (!(productRange == "TAHOE"))
            {
              if (cycleTime < 0.001)
                cycleTime = 0.001;
            }
            else if (cycleTime < 0.00025)
              cycleTime = 0.00025;
          }
          else if (cycleTime < 0.00025)
            cycleTime = 0.00025;
        }
        else if (cycleTime < 0.00025)
          cycleTime = 0.00025;

        // In cycles mode one entry is appended for every transient type, including surge/sag and
        // Delay.
        dwellTimeBuilder.Append(cycleTime.ToString(CultureInfo.InvariantCulture) + ",");
        if (item.TransientType == NorveRex.PresentationEntities.Enums.TransientType.VoltageDrop ||
            item.TransientType == NorveRex.PresentationEntities.Enums.TransientType.CurrentDrop)
        {
          // Drop types set both slewtime and slew_time.
          slewtime = true;
          slew_time = true;
        }
      }
      else
      {
        // In seconds mode only drop and step/sweep types append; a surge/sag or Delay step adds no
        // entry here.
        if (item.TransientType == NorveRex.PresentationEntities.Enums.TransientType.VoltageDrop ||
            item.TransientType == NorveRex.PresentationEntities.Enums.TransientType.CurrentDrop)
        {
          dwellTimeBuilder.Append(time.ToString(CultureInfo.InvariantCulture) + ",");
          slewtime = true;
          slew_time = true;
        }

        if (item.TransientType == NorveRex.PresentationEntities.Enums.TransientType.VoltageStep ||
            item.TransientType == NorveRex.PresentationEntities.Enums.TransientType.FrequencyStep ||
            item.TransientType == NorveRex.PresentationEntities.Enums.TransientType.FrequencySweep ||
            item.TransientType == NorveRex.PresentationEntities.Enums.TransientType.VoltageSweep ||
            item.TransientType == NorveRex.PresentationEntities.Enums.TransientType.VoltageFrequencyStep ||
            item.TransientType == NorveRex.PresentationEntities.Enums.TransientType.VoltageFrequencySweep ||
            item.TransientType == NorveRex.PresentationEntities.Enums.TransientType.CurrentStep ||
            item.TransientType == NorveRex.PresentationEntities.Enums.TransientType.CurrentSweep)
          dwellTimeBuilder.Append(time.ToString(CultureInfo.InvariantCulture) + ",");
      }
    }

    /// <summary>
    /// Dispatcher.Invoke runs synchronously at Send priority, so IsTransientRunning is cleared and
    /// the timer stopped before this method returns.
    /// </summary>
    private void StopTransientTimer()
    {
      Application.Current.Dispatcher.Invoke(() =>
      {
        viewModel.IsTransientRunning = false;
        transientTimer.Stop();
      }, System.Windows.Threading.DispatcherPriority.Send);
    }

    private void StartTransientTimer()
    {
      Application.Current.Dispatcher.Invoke(() =>
      {
        // The busy flag is set on the shared DeviceContext and then announced by name through
        // SteadyStateViewModel.
        NorveRex.PresentationEntities.DeviceContext.Instance.IsDeviceBusy = true;
        controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
        // The elapsed time is reset before the timer starts, so counting begins from zero.
        viewModel.TransientTimeElapsed = 0.0;
        // A new timer is created on each start, with a 600 ms interval. System.Timers.Timer raises
        // Elapsed on a thread-pool thread unless a SynchronizingObject is set, so
        // transientTimer_Elapsed does not run on the UI thread by default.
        transientTimer = new System.Timers.Timer();
        transientTimer.Interval = 600.0;
        transientTimer.Elapsed += new ElapsedEventHandler(transientTimer_Elapsed);
        viewModel.IsTransientRunning = true;
        transientTimer.Start();
      }, System.Windows.Threading.DispatcherPriority.Send);
    }

    private string CalculateEstimatedTotalTransientTime(double TimeInSeconds)
    {
      // Only the Hours, Minutes and Seconds components are formatted: whole days are dropped and
      // fractions truncated. For example, 90061.7 s (1 day, 1 h, 1 min, 1.7 s) gives "01:01:01".
      TimeSpan timeSpan = TimeSpan.FromSeconds(TimeInSeconds);
      return string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
    }

    private void OnAbortTransient()
    {
      // The status change and the abort command go out before the restore or end commands below.
      controller.SetFMStatusToRestart();
      communicationService.Write("abort");
      // Exactly one of ReturnToSteadyStateSettings or EndTransient runs.
      if (viewModel.IsReturnToSteadyState)
        ReturnToSteadyStateSettings();
      else
        EndTransient();
      viewModel.IsTransientNotRunning = true;
      viewModel.IsTransientAborted = true;
      // IsDeviceBusy is cleared outside the dispatcher call but announced inside it, after the
      // timer has stopped.
      NorveRex.PresentationEntities.DeviceContext.Instance.IsDeviceBusy = false;
      Application.Current.Dispatcher.Invoke(() =>
      {
        viewModel.IsTransientRunning = false;
        // The null check covers an abort before StartTransientTimer has ever created a timer.
        if (transientTimer != null)
          transientTimer.Stop();
        controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
      }, System.Windows.Threading.DispatcherPriority.Send);
    }

    private void EndTransient()
    {
      // Coupling is set to none before the per-phase "inst:nsel n" writes. Single phase selects 1,
      // split phase 1 and 3, and three phase 1, 2 and 3. Any other phaseMode sends no per-phase
      // commands, but the coupling and global commands still follow.
      communicationService.Write("inst:coup none");
      if (controller.CheckSequoiaEloadCurrentMode())
      {
        if (phaseMode == PowerSeries.Common.Enums.PhaseMode.SinglePhase)
          communicationService.Write("inst:nsel 1;:curr:mode fix");
        else if (phaseMode == PowerSeries.Common.Enums.PhaseMode.SplitPhase)
        {
          communicationService.Write("inst:nsel 1;:curr:mode fix");
          communicationService.Write("inst:nsel 3;:curr:mode fix");
        }
        else if (phaseMode == PowerSeries.Common.Enums.PhaseMode.ThreePhase)
        {
          communicationService.Write("inst:nsel 1;:curr:mode fix");
          communicationService.Write("inst:nsel 2;:curr:mode fix");
          communicationService.Write("inst:nsel 3;:curr:mode fix");
        }

        // After the per-phase writes, coupling is set back to all before the global current and
        // slew mode commands.
        communicationService.Write("inst:coup all");
        communicationService.Write("curr:mode fix");
        communicationService.Write("curr:slew:mode fix");
      }
      else
      {
        // Outside e-load current mode, voltage mode is set per phase. Frequency, voltage and their
        // slew modes are then set after coupling is restored.
        if (phaseMode == PowerSeries.Common.Enums.PhaseMode.SinglePhase)
          communicationService.Write("inst:nsel 1;:volt:mode fix");
        else if (phaseMode == PowerSeries.Common.Enums.PhaseMode.SplitPhase)
        {
          communicationService.Write("inst:nsel 1;:volt:mode fix");
          communicationService.Write("inst:nsel 3;:volt:mode fix");
        }
        else if (phaseMode == PowerSeries.Common.Enums.PhaseMode.ThreePhase)
        {
          communicationService.Write("inst:nsel 1;:volt:mode fix");
          communicationService.Write("inst:nsel 2;:volt:mode fix");
          communicationService.Write("inst:nsel 3;:volt:mode fix");
        }

        communicationService.Write("inst:coup all");
        communicationService.Write("freq:mode fix");
        communicationService.Write("freq:slew:mode fix");
        communicationService.Write("volt:mode fix");
        communicationService.Write("volt:slew:mode fix");
      }
    }
  }
}
