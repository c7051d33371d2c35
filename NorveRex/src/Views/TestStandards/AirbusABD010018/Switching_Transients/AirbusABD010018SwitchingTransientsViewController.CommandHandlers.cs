using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;
using PowerSeries.Common.Logging;
using Telerik.Windows.Controls;

namespace NorveRex.Views.TestStandards.AirbusABD010018.Switching_Transients
{
    public partial class AirbusABD010018SwitchingTransientsViewController
    {
        /// <summary>
        /// Start command: runs the transient list when the source already has the selected test's voltage mode,
        /// frequency and DC offset; otherwise asks whether to apply them first (OnConfirmationUpdateDataWinowTransient
        /// applies them and runs).
        /// </summary>
        private void StartCommandHandler()
        {
            if (IsTransientRunningValid())
            {
                RunTransientTaskFunc();
                return;
            }

            var parameters = new DialogParameters
            {
                Content = "The source's voltage mode, frequency or DC offset differ from the selected test's. Apply the test's settings and run the test?",
                OkButtonContent = "Yes",
                CancelButtonContent = "No",
                Owner = Application.Current.MainWindow
            };
            parameters.Closed += OnConfirmationUpdateDataWinowTransient;
            RadWindow.Confirm(parameters);
        }

        /// <summary>
        /// Abort command: stops the running transient list.
        /// </summary>
        private void AbortCommandHandler()
        {
            AbortTransientCommandHandler(null);
        }

        /// <summary>
        /// Save command: writes the transient list to a *.trl file.
        /// </summary>
        private void SaveCommandHandler()
        {
            SaveTransientCommandHandler(null);
        }

        /// <summary>
        /// Open command: asks for a *.trl file and loads its transient list.
        /// </summary>
        private void OpenCommandHandler()
        {
            var openFileDialog = new OpenFileDialog { DefaultExt = ".trl", Filter = "Transient List (*.trl)|*.trl" };
            if (openFileDialog.ShowDialog() == true)
            {
                LoadTransientListFile(openFileDialog.FileName);
            }
        }

        /// <summary>
        /// Print report command: builds the test report and shows it on the report tab.
        /// </summary>
        private void PrintReportCommandHandler()
        {
            PrintReportCommand();
        }

        /// <summary>
        /// After the waveforms of the selected test number and interrupt case are on the device, loads that case's
        /// transient list from the test library (&lt;test number&gt;\&lt;test number&gt;&lt;waveform name&gt;.trl).
        /// </summary>
        private void Do()
        {
            string transientFilepath = defaultDirectory + "\\" + viewModel.Selected_N_Option.ToString() + "\\" + viewModel.Selected_N_Option.ToString() + viewModel.SelectedTestDeviceSetting.GetWaveformFile() + ".trl";
            if (!File.Exists(transientFilepath))
            {
                Application.Current.Dispatcher.Invoke(new Action(() => RadWindow.Alert("Transient file not found for this test.")), System.Windows.Threading.DispatcherPriority.Send);
                return;
            }
            Application.Current.Dispatcher.Invoke(new Action(() => LoadTransientListFile(transientFilepath)), System.Windows.Threading.DispatcherPriority.Send);
        }

        /// <summary>
        /// Replaces the transient list, repeat count, phases and start phase angle with those of a *.trl file; a
        /// file that cannot be read is reported in the status bar.
        /// </summary>
        private void LoadTransientListFile(string fileName)
        {
            try
            {
                int repeatCount;
                bool[] phases;
                bool[] startPhaseAngleModes;
                double startingPhaseAngle;
                var items = TransientListFile.Load(fileName, out repeatCount, out phases, out startPhaseAngleModes, out startingPhaseAngle);
                viewModel.RepeatCount = repeatCount;
                for (int i = 0; i < phases.Length && i < viewModel.Phases.Count; i++)
                {
                    viewModel.Phases[i].IsChecked = phases[i];
                }
                for (int i = 0; i < startPhaseAngleModes.Length && i < viewModel.StartPhaseAngleModes.Count; i++)
                {
                    viewModel.StartPhaseAngleModes[i].IsChecked = startPhaseAngleModes[i];
                }
                viewModel.StartingphaseAngle = startingPhaseAngle;
                viewModel.TransientListItems.Clear();
                items.ForEach(item => viewModel.TransientListItems.Add(item));
                viewModel.IsTransientNotRunning = viewModel.TransientListItems.Sum(x => x.DwellTime) > 0;
                viewModel.Filepath = fileName;
            }
            catch (Exception ex)
            {
                controller.NotifyToStatusBar("Open file failed");
                Logger.Log(ex, ex.Message);
            }
        }

        /// <summary>
        /// Run task: executes the transient list under the run's abort token. An abort ends the run through the
        /// abort command, which restores the outputs; any other failure is logged and aborts the run.
        /// </summary>
        private void OnRunTransientList()
        {
            try
            {
                StartTransientExecution();
            }
            catch (OperationCanceledException)
            {
                // The abort command handler stops the device and restores the outputs.
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
                controller.NotifyToStatusBar("Transient execution failed");
                OnAbortTransient();
            }
        }

        /// <summary>
        /// Before the lists are written: keeps the steady-state settings that EndTransient and
        /// ReturnToSteadyStateSettings restore, and puts the outputs into list mode (the end of the run sets fixed
        /// mode back).
        /// </summary>
        private void PrepareBeforeTransientListInit()
        {
            phaseMode = DeviceContext.Instance.SteadyState.PhaseMode.Value;
            steadyStateVoltMode = DeviceContext.Instance.SteadyState.VoltageMode.Value;
            steadyStateVoltA = DeviceContext.Instance.SteadyState.Phases[0].Voltage;
            steadyStateVoltB = DeviceContext.Instance.SteadyState.Phases[1].Voltage;
            steadyStateVoltC = DeviceContext.Instance.SteadyState.Phases[2].Voltage;
            steadyStateWaveformA = DeviceContext.Instance.SteadyState.Phases[0].WaveformName;
            steadyStateWaveformB = DeviceContext.Instance.SteadyState.Phases[1].WaveformName;
            steadyStateWaveformC = DeviceContext.Instance.SteadyState.Phases[2].WaveformName;
            steadyStateFreq = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;

            communicationService.Write("inst:coup all");
            if (viewModel.IsFrequecySelected)
            {
                communicationService.Write("freq:mode list;:freq:slew:mode list");
            }
            communicationService.Write("volt:mode list;:volt:slew:mode list");
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC && DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
            {
                communicationService.Write("func:mode list");
            }
        }

        /// <summary>
        /// Polls "trig:stat?" every 500 ms until the device reports idle, so the next list is not started on top of a
        /// running one. An abort of the run throws out of the wait; a failed read keeps the last state.
        /// </summary>
        private void PollForTriggerStatus(CancellationToken token)
        {
            string operationState = "idle";
            do
            {
                Thread.Sleep(500);
                token.ThrowIfCancellationRequested();
                var result = communicationService.Read("trig:stat?");
                if (result.IsOperationSuccessful)
                {
                    operationState = result.DeviceValue;
                }
            } while (operationState.ToLowerInvariant() != "idle" && !token.IsCancellationRequested);
        }

        /// <summary>
        /// Marks the device busy and starts a new elapsed-time timer; each 600 ms tick adds one to
        /// TransientTimeElapsed on the UI thread.
        /// </summary>
        private void StartTransientTimer()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                DeviceContext.Instance.IsDeviceBusy = true;
                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                viewModel.TransientTimeElapsed = 0.0;
                transientTimer = new System.Timers.Timer { Interval = 600.0 };
                transientTimer.Elapsed += (sender, e) =>
                {
                    if (Application.Current == null)
                    {
                        transientTimer.Stop();
                        return;
                    }
                    Application.Current.Dispatcher.Invoke(() => viewModel.TransientTimeElapsed = viewModel.TransientTimeElapsed + 1);
                };
                viewModel.IsTransientRunning = true;
                transientTimer.Start();
            }, System.Windows.Threading.DispatcherPriority.Send);
        }

        /// <summary>
        /// Draws one graph per permutation row of the grid.
        /// </summary>
        private void InitGraph()
        {
            viewModel.TransientGraphDataCollection.Clear();
            foreach (TransientGridStruct transientStruct in viewModel.TransientGridData)
            {
                viewModel.TransientGraphDataCollection.Add(new PermutationsGraph() { Name = "Graph", ReportGraphDataPoints = setTransientStep(transientStruct) });
            }
        }

        /// <summary>
        /// The permutation rows of one transient type: the table's TimeN values are "rise,duration,fall" in
        /// microseconds; row N is active, its transient time is the sum and its test type the selected one. Empty
        /// values give no row.
        /// </summary>
        private Collection<TransientGridStruct> MakeCollectionWithIniValues(string[] times)
        {
            var rows = new Collection<TransientGridStruct>();
            for (int i = 0; i < times.Length; i++)
            {
                if (string.IsNullOrWhiteSpace(times[i]))
                {
                    continue;
                }
                int[] parts = times[i].Split(',').Select(x => int.Parse(x.Trim(), CultureInfo.InvariantCulture)).ToArray();
                rows.Add(new TransientGridStruct
                {
                    RowNumber = i + 1,
                    Rise = parts[0],
                    Duration = parts[1],
                    Fall = parts[2],
                    Transient = (parts[0] + parts[1] + parts[2]).ToString(CultureInfo.InvariantCulture),
                    Test1 = viewModel.SelectedTestType,
                    IsActive1 = true
                });
            }
            return rows;
        }

        /// <summary>
        /// The points of one permutation's voltage step in percent of nominal over time in microseconds: nominal,
        /// the fall to zero, the interruption, the rise back, nominal again.
        /// </summary>
        private List<TransientGraph> setTransientStep(TransientGridStruct transientStruct)
        {
            double margin = Math.Max(1, (transientStruct.Fall + transientStruct.Duration + transientStruct.Rise) / 10.0);
            double fallStart = margin;
            double fallEnd = fallStart + transientStruct.Fall;
            double riseStart = fallEnd + transientStruct.Duration;
            double riseEnd = riseStart + transientStruct.Rise;
            return new List<TransientGraph>
            {
                new TransientGraph { Time = 0, Value = 100 },
                new TransientGraph { Time = fallStart, Value = 100 },
                new TransientGraph { Time = fallEnd, Value = 0 },
                new TransientGraph { Time = riseStart, Value = 0 },
                new TransientGraph { Time = riseEnd, Value = 100 },
                new TransientGraph { Time = riseEnd + margin, Value = 100 }
            };
        }

        /// <summary>
        /// Renders a chart of the view into an image of the given size for the report.
        /// </summary>
        private System.Drawing.Image GetWaveFormImage(FrameworkElement element, int width, int height)
        {
            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(element);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            var stream = new MemoryStream();
            encoder.Save(stream);
            stream.Position = 0;
            return System.Drawing.Image.FromStream(stream);
        }
    }
}
