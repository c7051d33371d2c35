/*
 * Runs a source output check: a stepped voltage sweep on one output phase that records programmed
 * against measured voltage, current and power, and prints the readings as a report. A static
 * constructor builds one shared view, view model and device communication service, then creates
 * Instance. The instance constructor wires the view model's Acquire, Abort and Print commands and
 * subscribes to phase and voltage mode messages. Acquire runs AcquireData on a worker thread and
 * pushes UI-bound state changes to the dispatcher. Abort only raises a flag that the sweep checks
 * between steps.
 */
using Unity;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using NorveRex.Views.Calibration.CalCheckOutput.Report;
using PowerSeries.Common.Enums;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Messanger;
using PowerSeries.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Telerik.Windows.Controls;

namespace NorveRex.Views.Calibration
{

    public class CalChkOutputViewController
    {
        #region Constructor and private methods
        /// <summary>
        /// The view and view model are static, so every instance of this class drives the same
        /// control and the same state.
        /// </summary>
        private static CalChkOutputControl view;
        private static CalChkOutputViewModel viewModel;
        private ApplicationController controller;
        private static DeviceCommunicationService communicationService;
        CalCheckOutputReport CheckOutputReport;
        /// <summary>
        /// Order matters here: the view model must exist before Instance is built, because the
        /// instance constructor registers it with the controller and assigns commands on it.
        /// </summary>
        static CalChkOutputViewController()
        {
            view = new CalChkOutputControl();
            viewModel = new CalChkOutputViewModel();
            // Resolved by name from the Unity container; every command string written and every
            // query read during the sweep goes through this service.
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            view.DataContext = viewModel;//Setting the DataContext of this UserControl
            Instance = new CalChkOutputViewController();
        }
        /// <summary>
        /// Each constructed instance reassigns the three commands on the shared view model and adds
        /// its own message subscriptions.
        /// </summary>
        public CalChkOutputViewController()
        {
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            controller.RegisterViewModel(ViewModel);
            viewModel.AcquireCommand = new RelayCommand<string>((commandParamter) =>
            {
                OnAcquireCommand(commandParamter);
            });
            viewModel.AbortCommand = new RelayCommand<string>((commandParamter) =>
            {
                OnAbortCommand(commandParamter);
            });
            viewModel.PrintCommand = new RelayCommand<string>((commandParamter) =>
            {
                OnPrintCommand(commandParamter);
            });
            // Phase mode messages carry the new mode, while voltage mode messages only trigger a
            // re-read of the phase mode held in DeviceContext.
            Messenger.Default.Register<PhaseModeMessage>(this, phaseModeChanged);
            Messenger.Default.Register<SteadyStateVoltageModeMessage>(this, voltageModes_Selected);
        }

        /// <summary>
        /// Enables phase tabs from the current phase mode: three-phase enables A, B and C,
        /// two-phase enables A and C, and any other mode enables only A.
        /// </summary>
        public void Initialize()
        {
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Three)
            {
                viewModel.IsPhaseAEnabled = true;
                viewModel.IsPhaseBEnabled = true;
                viewModel.IsPhaseCEnabled = true;
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Two)
            {
                viewModel.IsPhaseAEnabled = true;
                viewModel.IsPhaseBEnabled = false;
                viewModel.IsPhaseCEnabled = true;
            }
            else
            {
                viewModel.IsPhaseAEnabled = true;
                viewModel.IsPhaseBEnabled = false;
                viewModel.IsPhaseCEnabled = false;
            }
        }

        /// <summary>
        /// Uses the same mapping as Initialize, but takes the mode from the message. It runs
        /// through the dispatcher so bound properties change on the UI thread, and a null message
        /// changes nothing.
        /// </summary>
        private void phaseModeChanged(PhaseModeMessage message)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (message != null)
                {
                    if (message.PhaseMode.Value == PhaseMode.Three)
                    {
                        viewModel.IsPhaseAEnabled = true;
                        viewModel.IsPhaseBEnabled = true;
                        viewModel.IsPhaseCEnabled = true;
                    }
                    else if (message.PhaseMode.Value == PhaseMode.Two)
                    {
                        viewModel.IsPhaseAEnabled = true;
                        viewModel.IsPhaseBEnabled = false;
                        viewModel.IsPhaseCEnabled = true;
                    }
                    else
                    {
                        viewModel.IsPhaseAEnabled = true;
                        viewModel.IsPhaseBEnabled = false;
                        viewModel.IsPhaseCEnabled = false;
                    }
                }



            });


        }

        /// <summary>
        /// The message content is not used beyond the null check. The flags are recomputed from the
        /// phase mode in DeviceContext, with the same mapping as Initialize.
        /// </summary>
        private void voltageModes_Selected(SteadyStateVoltageModeMessage message)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (message != null)
                {
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Three)
                    {
                        viewModel.IsPhaseAEnabled = true;
                        viewModel.IsPhaseBEnabled = true;
                        viewModel.IsPhaseCEnabled = true;
                    }
                    else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Two)
                    {
                        viewModel.IsPhaseAEnabled = true;
                        viewModel.IsPhaseBEnabled = false;
                        viewModel.IsPhaseCEnabled = true;
                    }
                    else
                    {
                        viewModel.IsPhaseAEnabled = true;
                        viewModel.IsPhaseBEnabled = false;
                        viewModel.IsPhaseCEnabled = false;
                    }
                }
            });

        }

        #endregion
        /// <summary>
        /// The worker thread only posts PrintReport's work back to the dispatcher, so the report is
        /// built on the UI thread, where the view's tab and report viewer controls are touched.
        /// Unlike OnAcquireCommand, there is no catch around it.
        /// </summary>
        private async void OnPrintCommand(string commandParamter)
        {
            await Task.Run(() =>
            {
                PrintReport();
            });
        }

        /// <summary>
        /// Builds a new report on every print and feeds it one CalChkOutputReportSource record,
        /// filled from DeviceContext and the view model.
        /// </summary>
        private void PrintReport()
        {

            Application.Current.Dispatcher.Invoke(() =>
            {
                CheckOutputReport = new CalCheckOutput.Report.CalCheckOutputReport();
                Telerik.Reporting.ObjectDataSource objectDataSource1 = new Telerik.Reporting.ObjectDataSource();
                viewModel.CalChkOutputReportSource.OutputFreq = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
                viewModel.CalChkOutputReportSource.Model = DeviceContext.Instance.DeviceInfo.Model;
                // The range text is parsed with invariant culture, so "150" gives 150.0. Text that
                // is not a number throws here.
                viewModel.CalChkOutputReportSource.VoltageRange = Convert.ToDouble(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture);
                viewModel.CalChkOutputReportSource.SerialNo = DeviceContext.Instance.DeviceInfo.SerialNo;
                viewModel.CalChkOutputReportSource.VoltMode = DeviceContext.Instance.SteadyState.VoltageMode.Value.ToDeviceString();

                // The phase label and the reading collection are both taken before the report tab
                // is selected further down.
                var item = (RadTabItem)view.radTab.SelectedItem;
                viewModel.CalChkOutputReportSource.Phase = item.Header.ToString();

                // Index 0, 1 and 2 map to phases A, B and C. Any other index leaves the collection
                // from the previous print in place.
                switch (viewModel.SelectedTabIndex)
                {
                    case 0:
                        viewModel.CalChkOutputReportSource.CalibrationReadingReportCollection = viewModel.CalibrationReadingCollectionPhaseA;
                        break;
                    case 1:
                        viewModel.CalChkOutputReportSource.CalibrationReadingReportCollection = viewModel.CalibrationReadingCollectionPhaseB;
                        break;
                    case 2:
                        viewModel.CalChkOutputReportSource.CalibrationReadingReportCollection = viewModel.CalibrationReadingCollectionPhaseC;
                        break;

                }

                view.tabReport.IsSelected = true;
                // The object data source gets a list holding the single report source, so the
                // report has one record whose collection property carries the readings.
                var reportDataList = new List<CalChkOutputReportSource> { ViewModel.CalChkOutputReportSource };
                objectDataSource1.DataSource = reportDataList;
                CheckOutputReport.DataSource = objectDataSource1;


                // The instance report source hands the report object just built straight to the
                // viewer, and RefreshReport renders it.
                Telerik.Reporting.InstanceReportSource instanceReportSource = new Telerik.Reporting.InstanceReportSource();
                instanceReportSource.ReportDocument = this.CheckOutputReport;
                view.ReportViewer1.ReportSource = instanceReportSource;
                view.ReportViewer1.RefreshReport();
            });
        }


        #region Public Properties
        public CalChkOutputViewModel ViewModel
        {
            get
            {
                return viewModel;
            }
            private set
            {
                viewModel = value;
            }
        }
        public CalChkOutputControl View
        {
            get
            {
                return view;
            }
            private set
            {
                view = value;
            }
        }
        public static readonly CalChkOutputViewController Instance;
        public string Name
        {
            get
            {
                return typeof(CalChkOutputViewController).Name;
            }
        }

        public string ViewName
        {
            get
            {
                return "Source Output Check";
            }
        }
        #endregion
        #region Commands
        /// <summary>
        /// Any exception from AcquireData, such as a failed device read or a reply that does not
        /// parse, is rethrown by the await on the calling context. It is then handled here, and the
        /// message is shown to the user.
        /// </summary>
        private async void OnAcquireCommand(string commandParamter)
        {
            try
            {
                await Task.Run(() =>
                {
                    AcquireData();
                });
            }
            catch (Exception ex)
            {
                viewModel.IsAcquireDataRunning = false;
                viewModel.IsAcquireDataNotRunning = true;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    DeviceContext.Instance.IsDeviceBusy = false;
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                }, System.Windows.Threading.DispatcherPriority.Send);
                MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// Only sets the flag. The sweep reads it at the start of each step, so a step already in
        /// progress still finishes its 2 s wait and three reads before the loop stops.
        /// </summary>
        private void OnAbortCommand(string commandParamter)
        {
            ViewModel.IsAborted = true;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Runs on a worker thread. It marks the device busy, replaces all three phase collections,
        /// addresses the phase of the selected tab and sets the output to 0 V. It then calls the
        /// controller's MakeOutputRelayOnOff and steps the voltage up by 10 V to the rated range,
        /// reading voltage, current and power at each step.
        /// </summary>
        private void AcquireData()
        {
            // Invoke blocks until the busy flag is set on the UI thread, so the device is marked
            // busy before any command is written.
            Application.Current.Dispatcher.Invoke(() =>
            {
                DeviceContext.Instance.IsDeviceBusy = true;
                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
            }, System.Windows.Threading.DispatcherPriority.Send);
            viewModel.IsAborted = false;
            viewModel.IsAcquireDataRunning = true;
            viewModel.IsAcquireDataNotRunning = false;
            // New empty collections replace all three phases, so readings from earlier sweeps of
            // every phase are discarded, not only those of the selected phase.
            viewModel.CalibrationReadingCollectionPhaseA = new PowerSeries.Core.Mvvm.Extensions.ObservableCollectionEx<CalibrationReading>();
            viewModel.CalibrationReadingCollectionPhaseB = new PowerSeries.Core.Mvvm.Extensions.ObservableCollectionEx<CalibrationReading>();
            viewModel.CalibrationReadingCollectionPhaseC = new PowerSeries.Core.Mvvm.Extensions.ObservableCollectionEx<CalibrationReading>();

            communicationService.Write("inst:coup none");
            var selectedPhaseIndex = viewModel.SelectedTabIndex;
            // NSEL is one-based: tab index 0 selects 1 and tab index 2 selects 3. The index is
            // captured once, so a tab change during the sweep does not move where readings go.
            communicationService.Write("INST:NSEL " + (selectedPhaseIndex + 1).ToString(CultureInfo.InvariantCulture));



            // The output starts from 0 V. AC and ACDC also set the frequency to 60.00 first, and
            // any other voltage mode writes nothing here.
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC)
            {
                communicationService.Write("FREQ 60.00;:VOLT:AC 0");
            }
            else if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.ACDC)
            {
                communicationService.Write("FREQ 60.00;:VOLT:AC 0");
            }
            else if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
            {
                communicationService.Write("VOLT:DC 0");
            }


            // The fixed waits of 2 s before and 1 s after the relay call run on the worker thread,
            // so they block only the sweep and not the UI.
            Thread.Sleep(2000);
            controller.MakeOutputRelayOnOff(true, true);
            Thread.Sleep(1000);


            // The step count is floor(rated / 10): a 150 V range gives 15 steps at 10, 20 … 150 V.
            // A range below 10 V gives no steps and leaves the collections empty. Multiples of 10
            // are exact in double, so repeated addition does not drift.
            var ratedVoltage = Convert.ToDouble(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, CultureInfo.InvariantCulture);
            for (double voltageProgrammed = 10; voltageProgrammed <= ratedVoltage; voltageProgrammed = voltageProgrammed + 10)
            {
                if (viewModel.IsAborted)
                {
                    break;
                }
                // ACDC mode programs and measures through the AC commands, as does any mode that
                // is not DC.
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
                {
                    communicationService.Write("VOLT:DC " + voltageProgrammed.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    communicationService.Write("VOLT:AC " + voltageProgrammed.ToString(CultureInfo.InvariantCulture));
                }

                // Each step waits 2 s after programming the voltage before it queries any reading.
                Thread.Sleep(2000);

                ReadOperationResult result;
                if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
                {
                    result = communicationService.Read("MEAS:VOLT:DC?");
                }
                else
                {
                    result = communicationService.Read("MEAS:VOLT:AC?");
                }
                // Device replies are parsed with invariant culture. A reply that is not a number
                // throws here and ends the sweep, and the caller then clears the busy flag.
                var voltageMeasured = Math.Round(Convert.ToDouble(result.DeviceValue, CultureInfo.InvariantCulture), 3);

                if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
                {
                    result = communicationService.Read("FETC:CURR:DC?");
                }
                else
                {
                    result = communicationService.Read("FETC:CURR:AC?");
                }
                var current = Math.Round(Convert.ToDouble(result.DeviceValue, CultureInfo.InvariantCulture), 3);

                if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
                {
                    result = communicationService.Read("FETC:POW:DC?");
                }
                else
                {
                    result = communicationService.Read("FETC:POW:AC?");
                }
                var power = Math.Round(Convert.ToDouble(result.DeviceValue, CultureInfo.InvariantCulture), 3);

                // Example: 100 V programmed and 99.85 V measured on a 150 V range gives delta 0.15
                // and percentFS 0.1. Inside the loop ratedVoltage is at least 10, so the division
                // never divides by zero.
                var delta = Math.Round(Math.Abs((voltageProgrammed - voltageMeasured)), 3);
                var percentFS = Math.Round((delta / ratedVoltage) * 100, 3);
                // Readings go to the collection of the tab that was selected when the sweep
                // started, which is the phase addressed by NSEL above.
                switch (selectedPhaseIndex)
                {
                    case 0:
                        viewModel.CalibrationReadingCollectionPhaseA.Add(new CalibrationReading()
                        {
                            CurrentRMS = current,
                            Delta = delta,
                            PercentFS = percentFS,
                            Power = power,
                            VoltMeasured = voltageMeasured,
                            VoltProgrammed = voltageProgrammed
                        });
                        break;

                    case 1:
                        viewModel.CalibrationReadingCollectionPhaseB.Add(new CalibrationReading()
                        {
                            CurrentRMS = current,
                            Delta = delta,
                            PercentFS = percentFS,
                            Power = power,
                            VoltMeasured = voltageMeasured,
                            VoltProgrammed = voltageProgrammed
                        });
                        break;
                    case 2:
                        viewModel.CalibrationReadingCollectionPhaseC.Add(new CalibrationReading()
                        {
                            CurrentRMS = current,
                            Delta = delta,
                            PercentFS = percentFS,
                            Power = power,
                            VoltMeasured = voltageMeasured,
                            VoltProgrammed = voltageProgrammed
                        });
                        break;
                }

            }
            // Only reached when the loop ends normally or is aborted. After an exception from the
            // device, the caller resets these flags and the busy state.
            viewModel.IsAcquireDataRunning = false;
            viewModel.IsAcquireDataNotRunning = true;
            Application.Current.Dispatcher.Invoke(() =>
            {
                DeviceContext.Instance.IsDeviceBusy = false;
                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
            }, System.Windows.Threading.DispatcherPriority.Send);
        }
        #endregion




    }
}
