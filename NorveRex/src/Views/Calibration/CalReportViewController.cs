/*
 * Drives a calibration-coefficient screen. It reads per-phase coefficients from a connected device
 * over SCPI and shows them as rows in the view model's report collection. It saves them to a
 * fixed-layout text file and loads them back, renders them in a Telerik report, and writes them
 * back to the device. All of these paths share a set of flat double arrays, indexed as phase times
 * six plus slot. Initialize must run each time the view opens, and long-running handlers start on
 * a worker task that hands UI, dialog and device work back to the dispatcher.
 */
using Unity;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Telerik.Windows.Controls;
using PowerSeries.Services;
using PowerSeries.Core.Mvvm;
using Messanger = PowerSeries.Core.Mvvm.Messanger;
using Telerik.Reporting;
using NorveRex.Views.Calibration.CalReport.Report;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.IO;
using NorveRex.PresentationEntities.Enums;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.Communication.Contracts;
using PowerSeries.Communication.Contracts.Exceptions;





namespace NorveRex.Views.Calibration
{
    /// <summary>
    /// Keeps one view and one view model in static fields, so every instance, including the static
    /// Instance, drives the same screen. The instance constructor resolves its collaborators by
    /// name from the Unity container. It also wires the view model's seven commands (Save, Load,
    /// Submit, Cancel, Write, Print, Refresh) to handlers in this class.
    /// </summary>
    public class CalReportViewController
    {
        #region Private Members
        /// <summary>
        /// Static and created once in the static constructor. The View property reads and writes
        /// this same field from any instance.
        /// </summary>
        private static CalReportControl view;
        /// <summary>
        /// Static like view. It must be assigned before the first instance is built, because the
        /// instance constructor registers it with the application controller and sets its command
        /// properties.
        /// </summary>
        private static CalReportViewModel viewModel;

        /// <summary>
        /// Resolved by name in the constructor. It carries every SCPI command sent through
        /// SendScpiCommandToDevice, and raises IsDeviceBusy on the steady-state view model.
        /// </summary>
        private ApplicationController controller;
        /// <summary>
        /// Second path to the device. GetCoeffTask uses it for Read calls that return a
        /// ReadOperationResult with a success flag, while the controller path returns only the
        /// reply string.
        /// </summary>
        private readonly DeviceCommunicationService communicationService;
        /// <summary>
        /// Number of phases to visit. GetCoeffTask and OnTransferCommand set it from the current
        /// phase mode, and their loops use it as the bound. The loop bound, not the array length,
        /// decides how many phases are touched.
        /// </summary>
        int iPhaseCount;
        /// <summary>
        /// One phase angle per phase: A, B and C at indices 0 to 2. Filled from the CAL:PHASE?
        /// reply or from the phase-angle line of a loaded file.
        /// </summary>
        private double[] arrPhases = new double[3];
        /// <summary>
        /// Low voltage range output coefficients, six per phase at index phase*6 + slot. Slots 0 to
        /// 2 are the AC-mode offset and the 60 Hz and 400 Hz full scale; slots 3 to 5 are the
        /// DC-mode offset and the positive and negative full scale. Example: phase C's 400 Hz value
        /// sits at 2*6 + 2 = 14.
        /// </summary>
        private double[] arrLowRangeCoefficients = new double[18];
        /// <summary>
        /// Same six-per-phase layout as the low range array, for the high voltage range. Filled by
        /// GetCoeffTask and the file loader, and sent to the device by the HRAN commands in
        /// OnTransferCommand.
        /// </summary>
        private double[] arrHighRangeCoefficients = new double[18];
        /// <summary>
        /// Four values per phase. LoadData reads them at phase*4 through phase*4 + 3 for the
        /// minimum and calibration resistance and inductance rows. No method in this class writes
        /// to it.
        /// </summary>
        private double[] arrImpedenceCoefficients = new double[12];
        /// <summary>
        /// Ambient-temperature measurement coefficients, six per phase at phase*6 + slot. Slot 0 is
        /// volt AC full scale, 1 volt DC full scale, 2 volt DC offset, 3 current AC full scale, 4
        /// current DC full scale, 5 current DC offset. Only the file loader fills it; GetCoeffTask
        /// does not read these from the device.
        /// </summary>
        private double[] arrAmbientTempCoefficients = new double[18];
        /// <summary>
        /// Elevated-temperature counterpart of arrAmbientTempCoefficients, with the same slot
        /// order. Only the file loader fills it, and OnTransferCommand sends it with the TEMP
        /// commands.
        /// </summary>
        private double[] arrHighTempCoefficients = new double[18];
        /// <summary>
        /// Temperature paired with each ambient coefficient, at the same index as that coefficient.
        /// Only the loader writes it. The saved file writes the literal 0.0 on every temperature
        /// line, so saving and then loading a file sets all of these to 0.
        /// </summary>
        private double[] arrAmbTemperature = new double[18];
        /// <summary>
        /// Temperatures paired with the elevated coefficients. The same rules apply as for
        /// arrAmbTemperature.
        /// </summary>
        private double[] arrHighTemperature = new double[18];
        /// <summary>
        /// Set to true by either confirm dialog's Closed handler when the user does not confirm.
        /// LoadCalReportParameters checks it after each confirm to stop the load, and Initialize
        /// clears it each time the view opens.
        /// </summary>
        private bool bLoadCalReportParams = false;

        /// <summary>
        /// Replaced with a new report document on every print, then wrapped in an
        /// InstanceReportSource for the viewer.
        /// </summary>
        CalibrationReportSrc CalibrationReportSrc;
       
        #endregion

        #region Properties
        /// <summary>
        /// Assigned at the end of the static constructor, after view and viewModel already exist.
        /// </summary>
        public static readonly CalReportViewController Instance;

        /// <summary>
        /// View managed by this Controller
        /// </summary>
        /// 
        public CalReportViewModel ViewModel
        {
            get { return viewModel; }
            private set { viewModel = value; }
        }

        public CalReportControl View
        {
            get { return view; }
            private set { view = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// A static constructor is used rather than readonly property as it can lead to deadlock
        /// </summary>
        static CalReportViewController()
        {
            // The view is built first and bound through DataContext, so its bindings see the same
            // view model object that the instance constructor later wires with commands.
            view = new CalReportControl();
            viewModel = new CalReportViewModel();
            view.DataContext = viewModel;
            Instance = new CalReportViewController();
        }
        /// <summary>
        /// This class is constructed using singleton pattern
        /// </summary>
        public CalReportViewController()
        {
            // Resolved by name. The as cast yields null if the container returns a different type,
            // and the next line would then fail.
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            // Registers the shared static view model, so each constructed instance registers the
            // same object again.
            controller.RegisterViewModel(ViewModel);
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            // The messenger subscriptions name this instance as recipient, so each constructed
            // instance subscribes separately.
            Messanger.Messenger.Default.Register<SteadyStateVoltageModeMessage>(this, voltageModes_Selected);
            // Phase-mode messages decide which phase columns apply on the report rows; see
            // phaseModes_Selected.
            Messanger.Messenger.Default.Register<PhaseModeMessage>(this, phaseModes_Selected);
            /// Wire-up Commands
            viewModel.SaveCommand = new RelayCommand<object>(CommandArgument => SaveCommandHandler(), CommandArgument => CanExecuteSaveCommand());
            // Every can-execute method returns true, so all gating lives inside the handlers. Load
            // only opens the dialog on a live connection, and Write only sends commands when the
            // connection is live.
            viewModel.LoadCommand = new RelayCommand<object>(CommandArgument => LoadCommandHandler(), CommandArgument => CanExecuteLoadCommand());
            viewModel.SubmitCommand = new RelayCommand<object>(CommandArgument => OnSubmitCommand(), CommandArgument => CanExecuteSubmitCommand());
            viewModel.CancelCommand = new RelayCommand<object>(CommandArgument => OnCancelCommand(), CommandArgument => CanExecuteCancelCommand());
            // WriteCommand pushes the in-memory arrays to the device through OnTransferCommand,
            // using whatever values the last device read or file load left there.
            viewModel.WriteCommand = new RelayCommand<object>(CommandArgument => OnTransferCommand(), CommandArgument => CanTransferCancelCommand());
            viewModel.PrintCommand = new RelayCommand<object>(CommandArgument => OnPrintReportCommand(), CommandArgument => CanExecutePrintCommand());
            // Refresh re-reads the coefficients from the device. Print does not read the device,
            // so it renders whatever the arrays hold at that moment.
            viewModel.RefreshCommand = new RelayCommand<object>(CommandArgument => OnRefreshCommand(), CommandArgument => CanExecuteRefreshCommand());
           
        }


        #endregion Constructor

        #region public members

        /// <summary>
        /// Entry point to this controller. Need to call this method each time the view is invoked
        /// </summary>
        public void Initialize()
        {
            // Clears any cancel flag left by an earlier load attempt, so the next confirm dialog
            // starts from false.
            bLoadCalReportParams = false;
          
            // Impedance editing is enabled only in three-phase and independent modes. Single phase
            // and any other mode disable it.
            if ((DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.THREE_PHASE) || (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.INDEPENDENT_OPERATION))
            {
                viewModel.IsImpedenceEnabled = true;
            }
            else
            {
                viewModel.IsImpedenceEnabled = false;
            }

            // Neither call is awaited, because both are async void. GetDataFromDevice first
            // rebuilds the grid from the current array contents. GetCoefficients then starts a
            // background device read that rebuilds the grid again after each channel it reads.
            GetDataFromDevice();
            GetCoefficients();

            
        }

        /// <summary>
        /// Writes the in-memory coefficients to the device as SCPI commands, one channel at a time,
        /// with the whole sequence running on the UI thread through the dispatcher. Nothing is sent
        /// unless the connection status is Live. For each selected channel, it selects that channel
        /// and sends the DC-related values under source:mode dc. It then switches to source:mode ac
        /// and sends the AC full-scale values and the phase angle.
        /// </summary>
        private void OnTransferCommand()
        {

            string strCmd;
            string[] arrElsTime = new string[3];
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                {
                    // The elapsed-time reply must hold at least three comma-separated fields.
                    // Fields 1 and 2 are joined with no separator and sent as the lim:pass
                    // argument; for example, a reply of x,12,34 sends lim:pass 1234. A reply with
                    // fewer fields makes the index throw inside the dispatcher call, before any
                    // CAL command is sent.
                    strCmd = controller.SendScpiCommandToDevice("syst:etim?");
                    arrElsTime = strCmd.Split(',');
                    string a = arrElsTime[1] + arrElsTime[2];
                    controller.SendScpiCommandToDevice("lim:pass " + a);
                    // Sent once with a fixed argument, after lim:pass and before the per-channel
                    // loop.
                    controller.SendScpiCommandToDevice("cal:pass 5000");
                    // iCount is the loop step. Three-phase visits channels 1, 2 and 3, single
                    // phase visits channel 1 only, and independent operation steps by 2 over the
                    // phase count.
                    int iCount = 1;
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.THREE_PHASE)
                    {
                        iPhaseCount = 3;
                        iCount = 1;
                    }
                    else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.INDEPENDENT_OPERATION)
                    {
                        iCount = 2;
                    }
                    else
                    {
                        iPhaseCount = 1;
                        iCount = 1;
                    }

                    // The channel number is i + 1 and the array offset is i * 6. Example with step
                    // 2 over three phases: i takes 0 and then 2, so channels 1 and 3 are written
                    // from indices 0 to 5 and 12 to 17, and the phase B slots are not sent.
                    for (int i = 0; i < iPhaseCount; i = i + iCount)
                    {
                        // One command string decouples the channels and then selects a single
                        // channel with NSEL. The commands after it in this iteration use that
                        // channel.
                        strCmd = "inst:coup none;:inst:nsel " + (i + 1).ToString(CultureInfo.InvariantCulture);
                        controller.SendScpiCommandToDevice(strCmd);
                        // Output coefficients follow. The LRAN commands take low range slots 0 to
                        // 5 and the HRAN commands take the same slots from the high range array,
                        // in the order the file and grid use.
                        controller.SendScpiCommandToDevice("source:mode dc");
                        // The coefficient values are concatenated with the invariant culture's
                        // number format.
                        strCmd = "CAL:VOLT:LRAN:ZERO " + arrLowRangeCoefficients[i * 6].ToString(CultureInfo.InvariantCulture);
                        controller.SendScpiCommandToDevice(strCmd);
                        controller.SendScpiCommandToDevice("CAL:VOLT:LRAN " + arrLowRangeCoefficients[i * 6 + 1].ToString(CultureInfo.InvariantCulture));
                        controller.SendScpiCommandToDevice("CAL:VOLT:LRAN:HFR " + arrLowRangeCoefficients[i * 6 + 2].ToString(CultureInfo.InvariantCulture));
                        controller.SendScpiCommandToDevice("CAL:VOLT:DC:LRAN:ZERO " + arrLowRangeCoefficients[i * 6 + 3].ToString(CultureInfo.InvariantCulture));
                        controller.SendScpiCommandToDevice("CAL:VOLT:DC:LRAN:POS " + arrLowRangeCoefficients[i * 6 + 4].ToString(CultureInfo.InvariantCulture));
                        controller.SendScpiCommandToDevice("CAL:VOLT:DC:LRAN:NEG " + arrLowRangeCoefficients[i * 6 + 5].ToString(CultureInfo.InvariantCulture));

                        controller.SendScpiCommandToDevice("CAL:VOLT:HRAN:ZERO " + arrHighRangeCoefficients[i * 6].ToString(CultureInfo.InvariantCulture));
                        controller.SendScpiCommandToDevice("CAL:VOLT:HRAN " + arrHighRangeCoefficients[i * 6 + 1].ToString(CultureInfo.InvariantCulture));
                        controller.SendScpiCommandToDevice("CAL:VOLT:HRAN:HFR " + arrHighRangeCoefficients[i * 6 + 2].ToString(CultureInfo.InvariantCulture));
                        controller.SendScpiCommandToDevice("CAL:VOLT:DC:HRAN:ZERO " + arrHighRangeCoefficients[i * 6 + 3].ToString(CultureInfo.InvariantCulture));
                        controller.SendScpiCommandToDevice("CAL:VOLT:DC:HRAN:POS " + arrHighRangeCoefficients[i * 6 + 4].ToString(CultureInfo.InvariantCulture));
                        controller.SendScpiCommandToDevice("CAL:VOLT:DC:HRAN:NEG " + arrHighRangeCoefficients[i * 6 + 5].ToString(CultureInfo.InvariantCulture));

                        // The DC measurement values use slots 1, 2, 4 and 5 of the ambient and
                        // elevated arrays. The AC slots 0 and 3 are sent further down, after the
                        // switch to ac mode.
                        controller.SendScpiCommandToDevice("CAL:MEAS:VOLT:DC:FSC " + arrAmbientTempCoefficients[i * 6 + 1].ToString(CultureInfo.InvariantCulture));
                        controller.SendScpiCommandToDevice("CAL:MEAS:VOLT:DC:ZERO " + arrAmbientTempCoefficients[i * 6 + 2].ToString(CultureInfo.InvariantCulture));
                        controller.SendScpiCommandToDevice("CAL:MEAS:CURR:DC:FSC " + arrAmbientTempCoefficients[i * 6 + 4].ToString(CultureInfo.InvariantCulture));
                        controller.SendScpiCommandToDevice("CAL:MEAS:CURR:DC:ZERO " + arrAmbientTempCoefficients[i * 6 + 5].ToString(CultureInfo.InvariantCulture));

                        // Elevated-temperature values go out under the TEMP variants of the same
                        // commands, using the same slot numbers as the ambient lines above.
                        controller.SendScpiCommandToDevice("CAL:MEAS:VOLT:TEMP:DC:FSC " + arrHighTempCoefficients[i * 6 + 1].ToString(CultureInfo.InvariantCulture));
                        controller.SendScpiCommandToDevice("CAL:MEAS:VOLT:TEMP:DC:ZERO " + arrHighTempCoefficients[i * 6 + 2].ToString(CultureInfo.InvariantCulture));
                        controller.SendScpiCommandToDevice("CAL:MEAS:CURR:TEMP:DC:FSC " + arrHighTempCoefficients[i * 6 + 4].ToString(CultureInfo.InvariantCulture));
                        controller.SendScpiCommandToDevice("CAL:MEAS:CURR:TEMP:DC:ZERO " + arrHighTempCoefficients[i * 6 + 5].ToString(CultureInfo.InvariantCulture));

                        // The mode switches to ac before the AC full-scale values are sent. The
                        // channel stays in ac mode when the iteration ends.
                        controller.SendScpiCommandToDevice("source:mode ac");
                        controller.SendScpiCommandToDevice("CAL:MEAS:VOLT:FSC " + arrAmbientTempCoefficients[i * 6 + 0].ToString(CultureInfo.InvariantCulture));
                        controller.SendScpiCommandToDevice("CAL:MEAS:CURR:FSC " + arrAmbientTempCoefficients[i * 6 + 3].ToString(CultureInfo.InvariantCulture));

                        controller.SendScpiCommandToDevice("CAL:MEAS:VOLT:TEMP:FSC " + arrHighTempCoefficients[i * 6 + 0].ToString(CultureInfo.InvariantCulture));
                        controller.SendScpiCommandToDevice("CAL:MEAS:CURR:TEMP:FSC " + arrHighTempCoefficients[i * 6 + 3].ToString(CultureInfo.InvariantCulture));
                        // The phase angle comes from arrPhases[i], so with a step of 2 channel 3
                        // receives arrPhases[2].
                        controller.SendScpiCommandToDevice("CAL:PHASE " + arrPhases[i].ToString(CultureInfo.InvariantCulture));
                    }
                }
            });
        }

        /// <summary>
        /// Always allows the Write command. The Live check inside OnTransferCommand is the only
        /// gate on sending.
        /// </summary>
        private bool CanTransferCancelCommand()
        {
            return true;
        }

        /// <summary>
        /// Returns the class name of this controller as a string.
        /// </summary>
        public string Name
        {
            get { return typeof(CalReportViewController).Name; }
        }

        /// <summary>
        /// Fixed display title for this screen.
        /// </summary>
        public string ViewName
        {
            get { return "Calibration Report"; }
        }
        #endregion

        #region private members
        /// <summary>
        /// Sets which phase columns apply on every report row, based on a phase-mode message.
        /// ToList takes a snapshot of the collection so that List.ForEach can set the flags. Single
        /// phase enables only column A, also updates OutputCalACLowRangeParameters, and returns.
        /// Three-phase enables A, B and C. Independent operation enables A and C, matching the
        /// channel indices 0 and 2 that the device loops visit. Any other mode leaves the flags as
        /// they were.
        /// </summary>
        private void phaseModes_Selected(PhaseModeMessage message)
        {
            if (message.PhaseMode.Value == PhaseMode.SINGLE_PHASE)
            {
                viewModel.CalibrationReportCollection.ToList().ForEach(x => { x.IsPhaseAApplicable = true; x.IsPhaseBApplicable = false; x.IsPhaseCApplicable = false; });
                viewModel.OutputCalACLowRangeParameters.ToList().ForEach(x => { x.IsPhaseAApplicable = true; x.IsPhaseBApplicable = false; x.IsPhaseCApplicable = false; });
                return;
            }
            else if (message.PhaseMode.Value == PhaseMode.THREE_PHASE)
            {
                viewModel.CalibrationReportCollection.ToList().ForEach(x => { x.IsPhaseAApplicable = true; x.IsPhaseBApplicable = true; x.IsPhaseCApplicable = true; });
            }
            else if (message.PhaseMode.Value == PhaseMode.INDEPENDENT_OPERATION)
            {
                viewModel.CalibrationReportCollection.ToList().ForEach(x => { x.IsPhaseAApplicable = true; x.IsPhaseBApplicable = false; x.IsPhaseCApplicable = true; });
            }
        }

        private void voltageModes_Selected(SteadyStateVoltageModeMessage message)
        {

        }

        /// <summary>
        /// Runs LoadData on a thread-pool task and returns to the caller at the await. LoadData
        /// hops straight back to the dispatcher, so the task only keeps the caller from waiting for
        /// the rebuild.
        /// </summary>
        private async void GetDataFromDevice()
        {
            await Task.Run(() => { LoadData(); });
        }

        /// <summary>
        /// Rebuilds the report rows from the arrays on the UI thread. Rows are added in a fixed
        /// order: six low range, six high range, four impedance, twelve ambient (each coefficient
        /// followed by its temperature), twelve elevated, then one phases row, 41 in all. Each row
        /// takes phase A, B and C from index k, k + 6 and k + 12 of one array, or k, k + 4 and k +
        /// 8 for impedance.
        /// </summary>
        private void LoadData()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {

                // Clearing first keeps the row count at 41 on each rebuild, instead of appending a
                // second set below the first.
                if (viewModel.CalibrationReportCollection.Count > 0)
                {
                    viewModel.CalibrationReportCollection.Clear();
                }
               
                    // Low range AC slots 0 to 2. The DC Offset Adjust name repeats in the DC block
                    // and again for the high range, so rows are told apart by position, not by
                    // name.
                    viewModel.CalibrationReportCollection.Add(
                          new CalibrationReport()
                          {
                              CalibrationReportItem = new CalibrationReportType { Name = "DC Offset Adjust", IsChecked = true },
                              PhaseA = arrLowRangeCoefficients[0],
                              PhaseB = arrLowRangeCoefficients[6],
                              PhaseC = arrLowRangeCoefficients[12]
                          }
                          );

                    viewModel.CalibrationReportCollection.Add(
                          new CalibrationReport()
                          {
                              CalibrationReportItem = new CalibrationReportType { Name = "Full Scale 60 Hz", IsChecked = true },
                              PhaseA = arrLowRangeCoefficients[1],
                              PhaseB = arrLowRangeCoefficients[7],
                              PhaseC = arrLowRangeCoefficients[13]
                          }
                          );

                    viewModel.CalibrationReportCollection.Add(
                          new CalibrationReport()
                          {
                              CalibrationReportItem = new CalibrationReportType { Name = "Full Scale 400 Hz", IsChecked = true },
                              PhaseA = arrLowRangeCoefficients[2],
                              PhaseB = arrLowRangeCoefficients[8],
                              PhaseC = arrLowRangeCoefficients[14]
                          }
                          );
              

                // Low range DC block, slots 3 to 5, with the same per-phase stride of 6.
                viewModel.CalibrationReportCollection.Add(
                          new CalibrationReport()
                          {
                              CalibrationReportItem = new CalibrationReportType { Name = "DC Offset Adjust", IsChecked = true },
                              PhaseA = arrLowRangeCoefficients[3],
                              PhaseB = arrLowRangeCoefficients[9],
                              PhaseC = arrLowRangeCoefficients[15]
                          }
                          );

                viewModel.CalibrationReportCollection.Add(
                      new CalibrationReport()
                      {
                          CalibrationReportItem = new CalibrationReportType { Name = "Positive Full Scale", IsChecked = true },
                          PhaseA = arrLowRangeCoefficients[4],
                          PhaseB = arrLowRangeCoefficients[10],
                          PhaseC = arrLowRangeCoefficients[16]
                      }
                      );

                viewModel.CalibrationReportCollection.Add(
                      new CalibrationReport()
                      {
                          CalibrationReportItem = new CalibrationReportType { Name = "Negative Full Scale", IsChecked = true },
                          PhaseA = arrLowRangeCoefficients[5],
                          PhaseB = arrLowRangeCoefficients[11],
                          PhaseC = arrLowRangeCoefficients[17]
                      }
                      );
                // High range rows repeat the low range names and slot order, reading from
                // arrHighRangeCoefficients.
                viewModel.CalibrationReportCollection.Add(
                        new CalibrationReport()
                        {
                            CalibrationReportItem = new CalibrationReportType { Name = "DC Offset Adjust", IsChecked = true },
                            PhaseA = arrHighRangeCoefficients[0],
                            PhaseB = arrHighRangeCoefficients[6],
                            PhaseC = arrHighRangeCoefficients[12]
                        }
                        );

                viewModel.CalibrationReportCollection.Add(
                      new CalibrationReport()
                      {
                          CalibrationReportItem = new CalibrationReportType { Name = "Full Scale 60 Hz", IsChecked = true },
                          PhaseA = arrHighRangeCoefficients[1],
                          PhaseB = arrHighRangeCoefficients[7],
                          PhaseC = arrHighRangeCoefficients[13]
                      }
                      );

               

                viewModel.CalibrationReportCollection.Add(
                      new CalibrationReport()
                      {
                          CalibrationReportItem = new CalibrationReportType { Name = "Full Scale 400 Hz", IsChecked = true },
                          PhaseA = arrHighRangeCoefficients[2],
                          PhaseB = arrHighRangeCoefficients[8],
                          PhaseC = arrHighRangeCoefficients[14]
                      }
                      );
                       

                viewModel.CalibrationReportCollection.Add(
                      new CalibrationReport()
                      {
                          CalibrationReportItem = new CalibrationReportType { Name = "DC Offset Adjust", IsChecked = true },
                          PhaseA = arrHighRangeCoefficients[3],
                          PhaseB = arrHighRangeCoefficients[9],
                          PhaseC = arrHighRangeCoefficients[15]
                      }
                      );

                viewModel.CalibrationReportCollection.Add(
                      new CalibrationReport()
                      {
                          CalibrationReportItem = new CalibrationReportType { Name = "Positive Full Scale", IsChecked = true },
                          PhaseA = arrHighRangeCoefficients[4],
                          PhaseB = arrHighRangeCoefficients[10],
                          PhaseC = arrHighRangeCoefficients[16]
                      }
                      );

                viewModel.CalibrationReportCollection.Add(
                      new CalibrationReport()
                      {
                          CalibrationReportItem = new CalibrationReportType { Name = "Negative Full Scale", IsChecked = true },
                          PhaseA = arrHighRangeCoefficients[5],
                          PhaseB = arrHighRangeCoefficients[11],
                          PhaseC = arrHighRangeCoefficients[17]
                      }
                      );

                // Impedance rows use a stride of 4, so phase B's Min Resistance is index 4 and
                // phase C's is index 8.
                viewModel.CalibrationReportCollection.Add(
                     new CalibrationReport()
                     {
                         CalibrationReportItem = new CalibrationReportType { Name = "Min Resistance", IsChecked = true },
                         PhaseA = arrImpedenceCoefficients[0],
                         PhaseB = arrImpedenceCoefficients[4],
                         PhaseC = arrImpedenceCoefficients[8]
                     }
                     );

                viewModel.CalibrationReportCollection.Add(
                      new CalibrationReport()
                      {
                          CalibrationReportItem = new CalibrationReportType { Name = "Cal Resistance", IsChecked = true },
                          PhaseA = arrImpedenceCoefficients[1],
                          PhaseB = arrImpedenceCoefficients[5],
                          PhaseC = arrImpedenceCoefficients[9]
                      }
                      );

                viewModel.CalibrationReportCollection.Add(
                      new CalibrationReport()
                      {
                          CalibrationReportItem = new CalibrationReportType { Name = "Min Inductance", IsChecked = true },
                          PhaseA = arrImpedenceCoefficients[2],
                          PhaseB = arrImpedenceCoefficients[6],
                          PhaseC = arrImpedenceCoefficients[10]
                      }
                      );

                viewModel.CalibrationReportCollection.Add(
                      new CalibrationReport()
                      {
                          CalibrationReportItem = new CalibrationReportType { Name = "Cal Inductance", IsChecked = true },
                          PhaseA = arrImpedenceCoefficients[3],
                          PhaseB = arrImpedenceCoefficients[7],
                          PhaseC = arrImpedenceCoefficients[11]
                      }
                      );
                
                   

                // Ambient rows alternate a coefficient with its temperature at the same index. For
                // example, Volt AC Full Scale at slot 0 is followed by arrAmbTemperature slot 0.
                viewModel.CalibrationReportCollection.Add(
                          new CalibrationReport()
                          {
                              CalibrationReportItem = new CalibrationReportType { Name = "Volt AC Full Scale", IsChecked = true },
                              PhaseA = arrAmbientTempCoefficients[0],
                              PhaseB = arrAmbientTempCoefficients[6],
                              PhaseC = arrAmbientTempCoefficients[12]
                          }
                          );

                viewModel.CalibrationReportCollection.Add(
                          new CalibrationReport()
                          {
                              CalibrationReportItem = new CalibrationReportType { Name = "Temp °C", IsChecked = true },
                              PhaseA = arrAmbTemperature[0],
                              PhaseB = arrAmbTemperature[6],
                              PhaseC = arrAmbTemperature[12]
                          }
                          );
                
                    viewModel.CalibrationReportCollection.Add(
                          new CalibrationReport()
                          {
                              CalibrationReportItem = new CalibrationReportType { Name = "Volt DC Full Scale", IsChecked = true },
                              PhaseA = arrAmbientTempCoefficients[1],
                              PhaseB = arrAmbientTempCoefficients[7],
                              PhaseC = arrAmbientTempCoefficients[13]
                          }
                          );

                viewModel.CalibrationReportCollection.Add(
                          new CalibrationReport()
                          {
                              CalibrationReportItem = new CalibrationReportType { Name = "Temp °C", IsChecked = true },
                              PhaseA = arrAmbTemperature[1],
                              PhaseB = arrAmbTemperature[7],
                              PhaseC = arrAmbTemperature[13]
                          }
                          );
              

                viewModel.CalibrationReportCollection.Add(
                     new CalibrationReport()
                     {
                         CalibrationReportItem = new CalibrationReportType { Name = "Volt DC Offset", IsChecked = true },
                         PhaseA = arrAmbientTempCoefficients[2],
                         PhaseB = arrAmbientTempCoefficients[8],
                         PhaseC = arrAmbientTempCoefficients[14]
                     });

                viewModel.CalibrationReportCollection.Add(
                          new CalibrationReport()
                          {
                              CalibrationReportItem = new CalibrationReportType { Name = "Temp °C", IsChecked = true },
                              PhaseA = arrAmbTemperature[2],
                              PhaseB = arrAmbTemperature[8],
                              PhaseC = arrAmbTemperature[14]
                          }
                          );

                viewModel.CalibrationReportCollection.Add(
                      new CalibrationReport()
                      {
                          CalibrationReportItem = new CalibrationReportType { Name = "Curr AC Full Scale", IsChecked = true },
                          PhaseA = arrAmbientTempCoefficients[3],
                          PhaseB = arrAmbientTempCoefficients[9],
                          PhaseC = arrAmbientTempCoefficients[15]
                      }
                      );

                viewModel.CalibrationReportCollection.Add(
                          new CalibrationReport()
                          {
                              CalibrationReportItem = new CalibrationReportType { Name = "Temp °C", IsChecked = true },
                              PhaseA = arrAmbTemperature[3],
                              PhaseB = arrAmbTemperature[9],
                              PhaseC = arrAmbTemperature[15]
                          }
                          );

                viewModel.CalibrationReportCollection.Add(
                      new CalibrationReport()
                      {
                          CalibrationReportItem = new CalibrationReportType { Name = "Curr DC Full Scale", IsChecked = true },
                          PhaseA = arrAmbientTempCoefficients[4],
                          PhaseB = arrAmbientTempCoefficients[10],
                          PhaseC = arrAmbientTempCoefficients[16]
                      }
                      );

                viewModel.CalibrationReportCollection.Add(
                          new CalibrationReport()
                          {
                              CalibrationReportItem = new CalibrationReportType { Name = "Temp °C", IsChecked = true },
                              PhaseA = arrAmbTemperature[4],
                              PhaseB = arrAmbTemperature[10],
                              PhaseC = arrAmbTemperature[16]
                          }
                          );

                viewModel.CalibrationReportCollection.Add(
                      new CalibrationReport()
                      {
                          CalibrationReportItem = new CalibrationReportType { Name = "Curr DC Offset", IsChecked = true },
                          PhaseA = arrAmbientTempCoefficients[5],
                          PhaseB = arrAmbientTempCoefficients[11],
                          PhaseC = arrAmbientTempCoefficients[17]
                      }
                      );

                viewModel.CalibrationReportCollection.Add(
                          new CalibrationReport()
                          {
                              CalibrationReportItem = new CalibrationReportType { Name = "Temp °C", IsChecked = true },
                              PhaseA = arrAmbTemperature[5],
                              PhaseB = arrAmbTemperature[11],
                              PhaseC = arrAmbTemperature[17]
                          }
                          );


                // Elevated-temperature rows follow the same alternating pattern, using
                // arrHighTempCoefficients and arrHighTemperature.
                viewModel.CalibrationReportCollection.Add(
                          new CalibrationReport()
                          {
                              CalibrationReportItem = new CalibrationReportType { Name = "Volt AC Full Scale", IsChecked = true },
                              PhaseA = arrHighTempCoefficients[0],
                              PhaseB = arrHighTempCoefficients[6],
                              PhaseC = arrHighTempCoefficients[12]
                          }
                          );
                 viewModel.CalibrationReportCollection.Add(
                          new CalibrationReport()
                          {
                              CalibrationReportItem = new CalibrationReportType { Name = "Temp °C", IsChecked = true },
                              PhaseA = arrHighTemperature[0],
                              PhaseB = arrHighTemperature[6],
                              PhaseC = arrHighTemperature[12]
                          }
                          );
                
                    viewModel.CalibrationReportCollection.Add(
                          new CalibrationReport()
                          {
                              CalibrationReportItem = new CalibrationReportType { Name = "Volt DC Full Scale", IsChecked = true },
                              PhaseA = arrHighTempCoefficients[1],
                              PhaseB = arrHighTempCoefficients[7],
                              PhaseC = arrHighTempCoefficients[13]
                          }
                          );
                
                viewModel.CalibrationReportCollection.Add(
                      new CalibrationReport()
                      {
                          CalibrationReportItem = new CalibrationReportType { Name = "Temp °C", IsChecked = true },
                          PhaseA = arrHighTemperature[1],
                          PhaseB = arrHighTemperature[7],
                          PhaseC = arrHighTemperature[13]
                      }
                      );
                    
                    viewModel.CalibrationReportCollection.Add(
                          new CalibrationReport()
                          {
                              CalibrationReportItem = new CalibrationReportType { Name = "Volt DC Offset", IsChecked = true },
                              PhaseA = arrHighTempCoefficients[2],
                              PhaseB = arrHighTempCoefficients[8],
                              PhaseC = arrHighTempCoefficients[14]
                          }
                          );
               
                viewModel.CalibrationReportCollection.Add(
                          new CalibrationReport()
                          {
                              CalibrationReportItem = new CalibrationReportType { Name = "Temp °C", IsChecked = true },
                              PhaseA = arrHighTemperature[2],
                              PhaseB = arrHighTemperature[8],
                              PhaseC = arrHighTemperature[14]
                          }
                          );
                    
                    viewModel.CalibrationReportCollection.Add(
                          new CalibrationReport()
                          {
                              CalibrationReportItem = new CalibrationReportType { Name = "Curr AC Full Scale", IsChecked = true },
                              PhaseA = arrHighTempCoefficients[3],
                              PhaseB = arrHighTempCoefficients[9],
                              PhaseC = arrHighTempCoefficients[15]
                          }
                          );
                viewModel.CalibrationReportCollection.Add(
                         new CalibrationReport()
                         {
                             CalibrationReportItem = new CalibrationReportType { Name = "Temp °C", IsChecked = true },
                             PhaseA = arrHighTemperature[3],
                             PhaseB = arrHighTemperature[9],
                             PhaseC = arrHighTemperature[15]
                         }
                         );
                    
                    viewModel.CalibrationReportCollection.Add(
                          new CalibrationReport()
                          {
                              CalibrationReportItem = new CalibrationReportType { Name = "Curr DC Full Scale", IsChecked = true },
                              PhaseA = arrHighTempCoefficients[4],
                              PhaseB = arrHighTempCoefficients[10],
                              PhaseC = arrHighTempCoefficients[16]
                          }
                          );
                viewModel.CalibrationReportCollection.Add(
                         new CalibrationReport()
                         {
                             CalibrationReportItem = new CalibrationReportType { Name = "Temp °C", IsChecked = true },
                             PhaseA = arrHighTemperature[4],
                             PhaseB = arrHighTemperature[10],
                             PhaseC = arrHighTemperature[16]
                         }
                         );
                   
                    viewModel.CalibrationReportCollection.Add(
                          new CalibrationReport()
                          {
                              CalibrationReportItem = new CalibrationReportType { Name = "Curr DC Offset", IsChecked = true },
                              PhaseA = arrHighTempCoefficients[5],
                              PhaseB = arrHighTempCoefficients[11],
                              PhaseC = arrHighTempCoefficients[17]
                          }
                          );
              
                    viewModel.CalibrationReportCollection.Add(
                          new CalibrationReport()
                          {
                              CalibrationReportItem = new CalibrationReportType { Name = "Temp °C", IsChecked = true },
                              PhaseA = arrHighTemperature[5],
                              PhaseB = arrHighTemperature[11],
                              PhaseC = arrHighTemperature[17]
                          }
                          );

                 // Last row: one phase angle per column, from arrPhases[0], [1] and [2].
                 viewModel.CalibrationReportCollection.Add(
                          new CalibrationReport()
                          {
                              CalibrationReportItem = new CalibrationReportType { Name = "Phases", IsChecked = true },
                              PhaseA = arrPhases[0],
                              PhaseB = arrPhases[1],
                              PhaseC = arrPhases[2]
                          }
                          );
               


                // Reapplies the phase-column flags to the freshly created rows using the device's
                // current mode. The new CalibrationReport objects do not carry the flags set on
                // the rows they replaced.
                phaseModes_Selected(new PhaseModeMessage { PhaseMode = DeviceContext.Instance.SteadyState.PhaseMode });


            });
        }

        /// <summary>
        /// Same fire-and-forget pattern as GetDataFromDevice, running GetCoeffTask on a worker
        /// thread.
        /// </summary>
        private async void GetCoefficients()
        {
            await Task.Run(() => { GetCoeffTask(); });
        }

        /// <summary>
        /// Reads coefficients from the device for the selected channels into the low range, high
        /// range and phase arrays, and refreshes the grid after each channel. Device reads run on
        /// the calling thread; only the busy-flag changes are sent to the dispatcher. It is public
        /// and is also called from the task in OnRefreshCommand. The ambient, elevated, temperature
        /// and impedance arrays are not read here.
        /// </summary>
        public void GetCoeffTask()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {

                // Busy is raised with Send priority before any device traffic. Notifying
                // IsDeviceBusy on the steady-state view model lets bindings there pick up the
                // change.
                DeviceContext.Instance.IsDeviceBusy = true;
                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
            }), System.Windows.Threading.DispatcherPriority.Send);
            // Same mode rules as the transfer. Three-phase reads channels 1 to 3, independent
            // operation reads channels 1 and 3 by stepping 2 over three, and single phase reads
            // channel 1. Example for independent operation: i = 0 fills indices 0 to 5 and i = 2
            // fills 12 to 17, while the phase B slots keep their previous values.
            int iCount = 1;
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.THREE_PHASE)
            {
                iPhaseCount = 3;
                iCount = 1;
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.INDEPENDENT_OPERATION)
            {
                iPhaseCount = 3;
                iCount = 2;
            }
            else
            {
                iPhaseCount = 1;
                iCount = 1;
            }
            for (int i = 0; i < iPhaseCount; i = i + iCount)
            {
                // Selects the channel before its reads, so every query in this iteration applies
                // to channel i + 1.
                controller.SendScpiCommandToDevice("INST:COUP NONE;:INST:NSEL " + (i + 1).ToString(CultureInfo.InvariantCulture));
                // These three reads are parsed without a success check. A failed or unparsable reply
                // makes TryParse store 0 in the slot.
                double.TryParse(communicationService.Read("CAL:VOLT:LRAN:ZERO?").DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out arrLowRangeCoefficients[i * 6]);
                double.TryParse(communicationService.Read("CAL:VOLT:LRAN?").DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out arrLowRangeCoefficients[i * 6 + 1]);
                double.TryParse(communicationService.Read("CAL:VOLT:LRAN:HFR?").DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out arrLowRangeCoefficients[i * 6 + 2]);
                // From here on, each read checks IsOperationSuccessful first. A failed read leaves
                // the slot's previous value in place, while a successful but unparsable reply
                // stores 0. Only the text before the first comma is parsed, so a reply such as
                // 1.02,extra yields 1.02.
                ReadOperationResult vltLowRngZero = communicationService.Read("CAL:VOLT:DC:LRAN:ZERO?");
                if (vltLowRngZero.IsOperationSuccessful)
                {
                    double.TryParse(vltLowRngZero.DeviceValue.ToString(CultureInfo.InvariantCulture).Split(',')[0], NumberStyles.Float, CultureInfo.InvariantCulture, out arrLowRangeCoefficients[i * 6 + 3]);
                }
                ReadOperationResult vltLowRngPos = communicationService.Read("CAL:VOLT:DC:LRAN:POS?");
                if (vltLowRngPos.IsOperationSuccessful)
                {
                    double.TryParse(vltLowRngPos.DeviceValue.ToString(CultureInfo.InvariantCulture).Split(',')[0], NumberStyles.Float, CultureInfo.InvariantCulture, out arrLowRangeCoefficients[i * 6 + 4]);
                }
                ReadOperationResult vltLowRngMin = communicationService.Read("CAL:VOLT:DC:LRAN:NEG?");
                if (vltLowRngMin.IsOperationSuccessful)
                {
                    double.TryParse(vltLowRngMin.DeviceValue.ToString(CultureInfo.InvariantCulture).Split(',')[0], NumberStyles.Float, CultureInfo.InvariantCulture, out arrLowRangeCoefficients[i * 6 + 5]);
                }
                // High range reads follow the same checked pattern, filling slots 0 to 5 of
                // arrHighRangeCoefficients at offset i * 6.
                ReadOperationResult vltHighRngZero = communicationService.Read("CAL:VOLT:HRAN:ZERO?");
                if (vltHighRngZero.IsOperationSuccessful)
                {
                    double.TryParse(vltHighRngZero.DeviceValue.ToString(CultureInfo.InvariantCulture).Split(',')[0], NumberStyles.Float, CultureInfo.InvariantCulture, out arrHighRangeCoefficients[i * 6]);
                }
                ReadOperationResult vltHighRng = communicationService.Read("CAL:VOLT:HRAN?");
                if (vltHighRng.IsOperationSuccessful)
                {
                    double.TryParse(vltHighRng.DeviceValue.ToString(CultureInfo.InvariantCulture).Split(',')[0], NumberStyles.Float, CultureInfo.InvariantCulture, out arrHighRangeCoefficients[i * 6 + 1]);
                }
                ReadOperationResult vltHighRngFreq = communicationService.Read("CAL:VOLT:HRAN:HFR?");
                if (vltHighRngFreq.IsOperationSuccessful)
                {
                    double.TryParse(vltHighRngFreq.DeviceValue.ToString(CultureInfo.InvariantCulture).Split(',')[0], NumberStyles.Float, CultureInfo.InvariantCulture, out arrHighRangeCoefficients[i * 6 + 2]);
                }
                ReadOperationResult vltHighDCRngZero = communicationService.Read("CAL:VOLT:DC:HRAN:ZERO?");
                if (vltHighDCRngZero.IsOperationSuccessful)
                {
                    double.TryParse(vltHighDCRngZero.DeviceValue.ToString(CultureInfo.InvariantCulture).Split(',')[0], NumberStyles.Float, CultureInfo.InvariantCulture, out arrHighRangeCoefficients[i * 6 + 3]);
                }
                ReadOperationResult vltHighDCRngPos = communicationService.Read("CAL:VOLT:DC:HRAN:POS?");
                if (vltHighDCRngPos.IsOperationSuccessful)
                {
                    double.TryParse(vltHighDCRngPos.DeviceValue.ToString(CultureInfo.InvariantCulture).Split(',')[0], NumberStyles.Float, CultureInfo.InvariantCulture, out arrHighRangeCoefficients[i * 6 + 4]);
                }
                ReadOperationResult vltHighDCRngMin = communicationService.Read("CAL:VOLT:DC:HRAN:NEG?");
                if (vltHighDCRngMin.IsOperationSuccessful)
                {
                    double.TryParse(vltHighDCRngMin.DeviceValue.ToString(CultureInfo.InvariantCulture).Split(',')[0], NumberStyles.Float, CultureInfo.InvariantCulture, out arrHighRangeCoefficients[i * 6 + 5]);
                }
                // The phase angle is read through the controller, which returns the reply string.
                // *WAI, the IEEE 488.2 wait-to-continue command, is appended to the query. An
                // unparsable reply stores 0 in arrPhases[i].
                double.TryParse(controller.SendScpiCommandToDevice("CAL:PHASE?;*wai"), NumberStyles.Float, CultureInfo.InvariantCulture, out arrPhases[i]);
                // Rebuilds the grid after each channel, so the rows fill in channel by channel
                // while the loop continues.
                GetDataFromDevice();
            }

            // Busy is lowered with Send priority after the last selected channel has been read,
            // and IsDeviceBusy is notified again.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                DeviceContext.Instance.IsDeviceBusy = false;
                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");

            }), System.Windows.Threading.DispatcherPriority.Send);
        }

        /// <summary>
        /// Runs the save on a worker task, which immediately hands the dialog back to the UI
        /// thread.
        /// </summary>
        private async void SaveCommandHandler()
        {
            await Task.Run(() => { OnSaveCalibrationCoefficients(); });
        }
        private bool CanExecuteSaveCommand()
        {
            return true;
        }

        /// <summary>
        /// Shows a Windows Forms save dialog with a .cal filter and a default file name. The file
        /// is written only when the dialog returns OK; cancelling writes nothing.
        /// </summary>
        private void OnSaveCalibrationCoefficients()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                SaveFileDialog fileDlg = new SaveFileDialog();
                fileDlg.FileName = "Contoso Calibration Data";
                fileDlg.DefaultExt = ".cal";
                fileDlg.Filter = "Contoso Calibration Data|*.cal";
                if (fileDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    SaveCalReportCoefficients(fileDlg.FileName);
                }
            }));

        }

        /// <summary>
        /// Writes the arrays as a fixed-layout text report that LoadCalReportParameters reads back
        /// by line position. The loader expects the model at line index 5, the serial at 6, three
        /// 59-line phase blocks starting at index 18, and the phase angles at index 196. Adding,
        /// removing or reordering any line before those positions breaks loading. Coefficients use
        /// invariant culture so the loader's invariant parse reads them back.
        /// </summary>
        private void SaveCalReportCoefficients(string filename)
        {
            double dbKWRating = 0;
            int iPhaseCount = 3;
            DeviceIdentificationInfo deviceInfo = new DeviceIdentificationInfo();
            // The writer opens the chosen path and overwrites any existing file. Close at the end
            // flushes and releases it.
            System.IO.StreamWriter writer = new System.IO.StreamWriter(filename);
            writer.WriteLine("Contoso Power");
            writer.WriteLine("Cal Data File: " + System.IO.Path.GetFullPath(filename));
            writer.WriteLine("Calibration Coefficient Report");
            // The date uses invariant culture and the time uses the current culture's short
            // format. The loader never parses this line.
            writer.WriteLine("Date : " + System.DateTime.Now.ToString(CultureInfo.InvariantCulture) + "\t" + "Time : " + System.DateTime.Now.ToShortTimeString());
            writer.WriteLine("==================================================================================");
            // File index 5. The loader splits this line on its first colon and compares the
            // trimmed rest with the connected device's model.
            writer.WriteLine("AC Source Model : " + DeviceContext.Instance.DeviceInfo.Model);
            // File index 6, compared with the connected serial number on load.
            writer.WriteLine("Serial Number : " + DeviceContext.Instance.DeviceInfo.SerialNo);
            writer.WriteLine("Firmware Revision : " + DeviceContext.Instance.DeviceInfo.FirmWareRevision);
            writer.WriteLine("==================================================================================");
            // Written without option values. The printed report lists the available options on the
            // same line.
            writer.WriteLine("Installed Options : ");
            writer.WriteLine("==================================================================================");
            writer.WriteLine("Configuration Data");
            writer.WriteLine("==================================================================================");
            DeviceSetting freqcySttng = DeviceSettingProvider.Instance.FrequencyHardwareLimit;
            // The frequency limits are concatenated using the current culture's number format,
            // while the voltage limits on the next line use invariant culture.
            writer.WriteLine("Frequency Range : " + freqcySttng.MinValue + " to " + freqcySttng.MaxValue + " Hz");
            DeviceSetting vltgSttng = DeviceSettingProvider.Instance.AcVoltageRange;
            writer.WriteLine("Voltage Ranges : Low Range = " + vltgSttng.MinValue.ToString(CultureInfo.InvariantCulture) + " Volt , High Range = " + vltgSttng.MaxValue.ToString(CultureInfo.InvariantCulture) + " Volt");
            DeviceSetting currSttng = DeviceSettingProvider.Instance.CurrentLimit;
            // The current figure is the steady-state maximum current, not the CurrentLimit setting
            // read on the line above.
            writer.WriteLine("Current Limit : " + DeviceContext.Instance.SteadyState.Current.Max.ToString(CultureInfo.InvariantCulture) + " Amps in Low Voltage Range");
            // The VA figure is a fixed multiplier, chosen by the present voltage range mode, times
            // the maximum current. Example: a 10 A maximum in LOW mode gives 156 * 10 = 1560 VA.
            // Any other mode uses 312, giving 3120 VA.
            if (DeviceContext.Instance.SteadyState.VoltageRangeMode.Value == VoltageRangeMode.LOW)
            {
                dbKWRating = 156;
            }
            else
            {
                dbKWRating = 312;
            }
            writer.WriteLine("VA Rating : " + (dbKWRating * DeviceContext.Instance.SteadyState.Current.Max).ToString() + " VA");
            writer.WriteLine("==================================================================================");
            // A local phase count of 3 hides the field, so three phase blocks are written whatever
            // the phase mode. The loader relies on all three being present. Each block is 59 lines
            // long, from its first dashed line to its last Temp line.
            for (int i = 0; i < iPhaseCount; i++)
            {
                writer.WriteLine("------------------------------------------------------------------");
                // The phase title sits one line after the block start, at index i * 59 + 19, where
                // the loader matches it exactly.
                if (i == 0)
                {
                    writer.WriteLine("Calibration Coefficients for Phase A");
                }
                else if (i == 1)
                {
                    writer.WriteLine("Calibration Coefficients for Phase B");
                }
                else if (i == 2)
                {
                    writer.WriteLine("Calibration Coefficients for Phase C");
                }
                writer.WriteLine("------------------------------------------------------------------");
                writer.WriteLine("Output Calibration Coefficients Low Voltage Range:");
                writer.WriteLine("------------------------------------------------------------------");
                writer.WriteLine("AC Mode");
                writer.WriteLine("----------");
                // Each value line is the label, a colon and the number. The loader splits on ':'
                // and compares the trimmed label, so labels must not gain a colon and must keep
                // their exact text.
                writer.WriteLine("DC Offset Adjust : " + arrLowRangeCoefficients[i * 6].ToString(CultureInfo.InvariantCulture));
                writer.WriteLine("Full Scale 60 Hz : " + arrLowRangeCoefficients[i * 6 + 1].ToString(CultureInfo.InvariantCulture));
                writer.WriteLine("Full Scale 400 Hz : " + arrLowRangeCoefficients[i * 6 + 2].ToString(CultureInfo.InvariantCulture));
                writer.WriteLine("DC Mode");
                writer.WriteLine("----------");
                writer.WriteLine("DC Offset Adjust : " + arrLowRangeCoefficients[i * 6 + 3].ToString(CultureInfo.InvariantCulture));
                writer.WriteLine("Positive Full Scale : " + arrLowRangeCoefficients[i * 6 + 4].ToString(CultureInfo.InvariantCulture));
                writer.WriteLine("Negative Full Scale : " + arrLowRangeCoefficients[i * 6 + 5].ToString(CultureInfo.InvariantCulture));
                writer.WriteLine("------------------------------------------------------------------");
                writer.WriteLine("Output Calibration Coefficients High Voltage Range:");
                writer.WriteLine("------------------------------------------------------------------");
                writer.WriteLine("AC Mode");
                writer.WriteLine("----------");
                writer.WriteLine("DC Offset Adjust : " + arrHighRangeCoefficients[i * 6].ToString(CultureInfo.InvariantCulture));
                writer.WriteLine("Full Scale 60 Hz : " + arrHighRangeCoefficients[i * 6 + 1].ToString(CultureInfo.InvariantCulture));
                writer.WriteLine("Full Scale 400 Hz : " + arrHighRangeCoefficients[i * 6 + 2].ToString(CultureInfo.InvariantCulture));
                writer.WriteLine("DC Mode");
                writer.WriteLine("----------");
                writer.WriteLine("DC Offset Adjust : " + arrHighRangeCoefficients[i * 6 + 3].ToString(CultureInfo.InvariantCulture));
                writer.WriteLine("Positive Full Scale : " + arrHighRangeCoefficients[i * 6 + 4].ToString(CultureInfo.InvariantCulture));
                writer.WriteLine("Negative Full Scale : " + arrHighRangeCoefficients[i * 6 + 5].ToString(CultureInfo.InvariantCulture));
                writer.WriteLine("------------------------------------------------------------------");
                // The measurement section starts at offset 47 within the block. The loader checks
                // this heading and the ambient heading before reading any measurement value.
                writer.WriteLine("Measurement Data Coefficients:");
                writer.WriteLine("------------------------------------------------------------------");
                writer.WriteLine("Ambient Temperature");
                writer.WriteLine("--------------------");
                writer.WriteLine("Volt AC Full Scale : " + arrAmbientTempCoefficients[i * 6 + 0].ToString(CultureInfo.InvariantCulture));
                // Every temperature line carries the literal 0.0 rather than the arrAmbTemperature
                // or arrHighTemperature value.
                writer.WriteLine("Temp °C : 0.0");
                writer.WriteLine("Volt DC Full Scale : " + arrAmbientTempCoefficients[i * 6 + 1].ToString(CultureInfo.InvariantCulture));
                writer.WriteLine("Temp °C : 0.0");
                writer.WriteLine("Volt DC Offset : " + arrAmbientTempCoefficients[i * 6 + 2].ToString(CultureInfo.InvariantCulture));
                writer.WriteLine("Temp °C : 0.0");
                writer.WriteLine("Curr AC Full Scale : " + arrAmbientTempCoefficients[i * 6 + 3].ToString(CultureInfo.InvariantCulture));
                writer.WriteLine("Temp °C : 0.0");
                writer.WriteLine("Curr DC Full Scale : " + arrAmbientTempCoefficients[i * 6 + 4].ToString(CultureInfo.InvariantCulture));
                writer.WriteLine("Temp °C : 0.0");
                writer.WriteLine("Curr DC Offset : " + arrAmbientTempCoefficients[i * 6 + 5].ToString(CultureInfo.InvariantCulture));
                writer.WriteLine("Temp °C : 0.0");
                // The elevated heading lands at offset 63, and its twelve lines run to offset 76,
                // the last line of the block.
                writer.WriteLine("Elevated Temperature");
                writer.WriteLine("--------------------");
                writer.WriteLine("Volt AC Full Scale : " + arrHighTempCoefficients[i * 6 + 0].ToString(CultureInfo.InvariantCulture));
                writer.WriteLine("Temp °C : 0.0");
                writer.WriteLine("Volt DC Full Scale : " + arrHighTempCoefficients[i * 6 + 1].ToString(CultureInfo.InvariantCulture));
                writer.WriteLine("Temp °C : 0.0");
                writer.WriteLine("Volt DC Offset : " + arrHighTempCoefficients[i * 6 + 2].ToString(CultureInfo.InvariantCulture));
                writer.WriteLine("Temp °C : 0.0");
                writer.WriteLine("Curr AC Full Scale : " + arrHighTempCoefficients[i * 6 + 3].ToString(CultureInfo.InvariantCulture));
                writer.WriteLine("Temp °C : 0.0");
                writer.WriteLine("Curr DC Full Scale : " + arrHighTempCoefficients[i * 6 + 4].ToString(CultureInfo.InvariantCulture));
                writer.WriteLine("Temp °C : 0.0");
                writer.WriteLine("Curr DC Offset : " + arrHighTempCoefficients[i * 6 + 5].ToString(CultureInfo.InvariantCulture));
                writer.WriteLine("Temp °C : 0.0");
            }

            writer.WriteLine("==================================================================================");
            // Index 196 holds three values separated by commas, each after an equals sign. The
            // loader splits this line on ':', then ',', then '=', and parses the text after each
            // equals sign.
            writer.WriteLine("Phase Angle Calibrations :\tA = " + arrPhases[0].ToString(CultureInfo.InvariantCulture) + ",\tB = " + arrPhases[1].ToString(CultureInfo.InvariantCulture) + ",\tC = " + arrPhases[2].ToString(CultureInfo.InvariantCulture));
            writer.Close();
        }

        /// <summary>
        /// Print Command
        /// </summary>
        ///
        private async void OnPrintReportCommand()
        {
            // Builds and shows the printable report. The worker task hands all the work straight
            // to the dispatcher.
            await Task.Run(() => { PrintCalReportCoEfficients(); });
        }

        /// <summary>
        /// before printing  command call Report Refresh
        /// </summary>
        /// 
        private async void OnRefreshCommand()
        {
            // Re-reads the coefficients from the device on a worker thread. GetCoeffTask then
            // refreshes the grid after each channel through GetDataFromDevice.
            await Task.Run(() =>
            {

                GetCoeffTask();
              

            });
        }

        /// <summary>
        /// Builds the same coefficient text as the saved file and stores it on the view model's
        /// CalReportSource. That single object is bound to a new Telerik report through an
        /// ObjectDataSource. The report tab is selected, the document is set to landscape A3, and
        /// it is wrapped in an InstanceReportSource before the viewer refreshes. It shows whatever
        /// the arrays hold now, so Refresh must run first to show values read from the device.
        /// </summary>
        private void  PrintCalReportCoEfficients()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
              {


                  view.tabReport.IsSelected = true;
                  CalibrationReportSrc = new CalibrationReportSrc();
                  ObjectDataSource source = new ObjectDataSource();
                 
                  // Page settings are applied to each new document, since a fresh
                  // CalibrationReportSrc is created on every print.
                  CalibrationReportSrc.PageSettings.Landscape = true;
                  CalibrationReportSrc.PageSettings.PaperKind = PaperKind.A3;
                  double dbKWRating = 0;
                  int iPhaseCount = 3;




                  // This text is displayed, not parsed, so its layout may differ from the saved
                  // file. Numbers here use the current culture's format, unlike the file.
                  StringBuilder report = new StringBuilder();
                
                  
                  report.AppendLine("Contoso Power");
                  report.AppendLine("CSW Series AC Source Calibration Coefficient Report");
                  report.AppendLine("Date : " + System.DateTime.Now.ToString(CultureInfo.InvariantCulture) + "\t" + "Time : " + System.DateTime.Now.ToShortTimeString());
                  report.AppendLine("========================================================================");
                 
                  report.AppendLine("AC Source Model : " + DeviceContext.Instance.DeviceInfo.Model);
                  report.AppendLine("Serial Number : " + DeviceContext.Instance.DeviceInfo.SerialNo);
                  report.AppendLine("Firmware Revision : " + DeviceContext.Instance.DeviceInfo.FirmWareRevision + "");
                  report.AppendLine("========================================================================");
                
                  // Lists the DeviceValue of every option marked available, joined by commas. If
                  // none are available, nothing follows the label.
                  report.AppendLine("Installed Options : " + string.Join(",", DeviceContext.Instance.DeviceOptions.Where(x => x.IsAvailable).Select(x => x.DeviceValue)));
                  report.AppendLine("------------------------------------------------------------------");
                  report.AppendLine("========================================================================");
                 
                  report.AppendLine("Configuration Data");

                  report.AppendLine("========================================================================");
                
                  DeviceSetting frmngSttng = DeviceSettingProvider.Instance.FrequencyHardwareLimit;
                  report.AppendLine("Frequency Range : " + frmngSttng.MinValue + " to " + frmngSttng.MaxValue + " Hz");
                  // The voltage range numbers come from the hardware voltage limits, whereas the
                  // saved file takes them from the AC voltage range setting.
                  report.AppendLine("Voltage Ranges : Low Range = " + DeviceContext.Instance.HardwareLimit.Voltage.Min.ToString() + " Volt , High Range = " + DeviceContext.Instance.HardwareLimit.Voltage.Max.ToString() + " Volt");
                   DeviceSetting currSttng = DeviceSettingProvider.Instance.CurrentLimit;
                  report.AppendLine("Current Limit : " + DeviceContext.Instance.SteadyState.Current.Max.ToString(CultureInfo.InvariantCulture) + " Amps in Low Voltage Range");
                  if (DeviceContext.Instance.SteadyState.VoltageRangeMode.Value == VoltageRangeMode.LOW)
                  {
                      dbKWRating = 156;
                  }
                  else
                  {
                      dbKWRating = 312;
                  }
                  // Same VA rule as the saved file: 156 in LOW mode, 312 otherwise, times the
                  // maximum current.
                  report.AppendLine("VA Rating : " + (dbKWRating * DeviceContext.Instance.SteadyState.Current.Max).ToString() + " VA");
                  report.AppendLine("========================================================================");
                 

                  // All three phases are printed regardless of the phase mode, as in the file.
                  for (int i = 0; i < iPhaseCount; i++)
                  {
                      report.AppendLine("------------------------------------------------------------------");
                      if (i == 0)
                      {
                          report.AppendLine("Calibration Coefficients for Phase A");
                      }
                      else if (i == 1)
                      {
                          report.AppendLine("Calibration Coefficients for Phase B");

                      }
                      else if (i == 2)
                      {
                          report.AppendLine("Calibration Coefficients for Phase C");
                      }
                      report.AppendLine("------------------------------------------------------------------");
                      report.AppendLine("Output Calibration Coefficients Low Voltage Range:");
                      report.AppendLine("------------------------------------------------------------------");
                      report.AppendLine("AC Mode");
                      report.AppendLine("----------");
                      report.AppendLine("DC Offset Adjust : " + arrLowRangeCoefficients[i * 6].ToString());
                      report.AppendLine("Full Scale 60 Hz : " + arrLowRangeCoefficients[i * 6 + 1].ToString());
                      report.AppendLine("Full Scale 400 Hz : " + arrLowRangeCoefficients[i * 6 + 2].ToString());
                      report.AppendLine("DC Mode");
                      report.AppendLine("----------");
                      report.AppendLine("DC Offset Adjust : " + arrLowRangeCoefficients[i * 6 + 3].ToString());
                      report.AppendLine("Positive Full Scale : " + arrLowRangeCoefficients[i * 6 + 4].ToString());
                      report.AppendLine("Negative Full Scale : " + arrLowRangeCoefficients[i * 6 + 5].ToString());
                      report.AppendLine("------------------------------------------------------------------");
                      report.AppendLine("Output Calibration Coefficients High Voltage Range:");
                      report.AppendLine("------------------------------------------------------------------");
                      report.AppendLine("AC Mode");
                      report.AppendLine("----------");
                      report.AppendLine("DC Offset Adjust : " + arrHighRangeCoefficients[i * 6].ToString());
                      report.AppendLine("Full Scale 60 Hz : " + arrHighRangeCoefficients[i * 6 + 1].ToString());
                      report.AppendLine("Full Scale 400 Hz : " + arrHighRangeCoefficients[i * 6 + 2].ToString());
                      report.AppendLine("DC Mode");
                      report.AppendLine("----------");
                      report.AppendLine("DC Offset Adjust : " + arrHighRangeCoefficients[i * 6 + 3].ToString());
                      report.AppendLine("Positive Full Scale : " + arrHighRangeCoefficients[i * 6 + 4].ToString());
                      report.AppendLine("Negative Full Scale : " + arrHighRangeCoefficients[i * 6 + 5].ToString());
                      report.AppendLine("------------------------------------------------------------------");
                      report.AppendLine("Measurement Data Coefficients:");
                      report.AppendLine("------------------------------------------------------------------");
                      report.AppendLine("Ambient Temperature");
                      report.AppendLine("--------------------");
                      report.AppendLine("Volt AC Full Scale : " + arrAmbientTempCoefficients[i * 6 + 0].ToString());
                      report.AppendLine("Temp °C : 0.0");
                      report.AppendLine("Volt DC Full Scale : " + arrAmbientTempCoefficients[i * 6 + 1].ToString());
                      report.AppendLine("Temp °C : 0.0");
                      report.AppendLine("Volt DC Offset : " + arrAmbientTempCoefficients[i * 6 + 2].ToString());
                      report.AppendLine("Temp °C : 0.0");
                      report.AppendLine("Curr AC Full Scale : " + arrAmbientTempCoefficients[i * 6 + 3].ToString());
                      report.AppendLine("Temp °C : 0.0");
                      report.AppendLine("Curr DC Full Scale : " + arrAmbientTempCoefficients[i * 6 + 4].ToString());
                      report.AppendLine("Temp °C : 0.0");
                      report.AppendLine("Curr DC Offset : " + arrAmbientTempCoefficients[i * 6 + 5].ToString());
                      report.AppendLine("Temp °C : 0.0");
                      report.AppendLine("Elevated Temperature");
                      report.AppendLine("--------------------");
                      report.AppendLine("Volt AC Full Scale : " + arrHighTempCoefficients[i * 6 + 0].ToString());
                      report.AppendLine("Temp °C : 0.0");
                      report.AppendLine("Volt DC Full Scale : " + arrHighTempCoefficients[i * 6 + 1].ToString());
                      report.AppendLine("Temp °C : 0.0");
                      report.AppendLine("Volt DC Offset : " + arrHighTempCoefficients[i * 6 + 2].ToString());
                      report.AppendLine("Temp °C : 0.0");
                      report.AppendLine("Curr AC Full Scale : " + arrHighTempCoefficients[i * 6 + 3].ToString());
                      report.AppendLine("Temp °C : 0.0");
                      report.AppendLine("Curr DC Full Scale : " + arrHighTempCoefficients[i * 6 + 4].ToString());
                      report.AppendLine("Temp °C : 0.0");
                      report.AppendLine("Curr DC Offset : " + arrHighTempCoefficients[i * 6 + 5].ToString());
                      report.AppendLine("Temp °C : 0.0");
                  }
                  report.AppendLine("========================================================================");
                  report.AppendLine("Phase Angle Calibrations :\tA = " + arrPhases[0].ToString() + ",\tB = " + arrPhases[1].ToString() + ",\tC = " + arrPhases[2].ToString());
                  // The text reaches the report through the view model's CalReportSource, placed
                  // in a one-item list that the data source binds to.
                  viewModel.CalReportSource.CalReportData = report.ToString();
                  source.DataSource = new List<CalReportSource> { ViewModel.CalReportSource };
                  CalibrationReportSrc.DataSource = source;

                  InstanceReportSource reportsource = new InstanceReportSource();

                  // The new document replaces any earlier one in the viewer, and RefreshReport
                  // then renders it.
                  reportsource.ReportDocument = CalibrationReportSrc;



                  view.ReportViewer1.ReportSource = reportsource;
                  view.ReportViewer1.RefreshReport();


              }));
          }
          private bool CanExecutePrintCommand()
        {
            return true;
        }

        private bool CanExecuteRefreshCommand()
        {
            return true;
        }

        /// <summary>
        /// Load Command
        /// </summary>
        ///
        private async void LoadCommandHandler()
        {
            // The worker task only raises IsDialogShown for a live connection. The file load waits
            // for the Submit command.
            await Task.Run(() => { OnLoadAuthenticationDlg(); });
        }

        /// <summary>
        /// Shows the entry dialog only when the device connection is Live; otherwise the Load
        /// command does nothing.
        /// </summary>
        private void OnLoadAuthenticationDlg()
        {
            if(DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
             viewModel.IsDialogShown = true;
        }
        /// <summary>
        /// Submit Command
        /// </summary>
        private void OnSubmitCommand()
        {
            // Runs on the UI thread. The input is lowercased with invariant rules and compared
            // with a fixed literal. On a match, the dialog hides and the file load starts. On a
            // mismatch or empty input nothing changes, and the dialog stays open.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (!string.IsNullOrEmpty(viewModel.Input_string) && viewModel.Input_string.ToLowerInvariant() == "<calibration-password>")
                {
                    viewModel.IsDialogShown = false;
                    LoadCalReportParameters();
                }
            }));
        }
      
        private bool CanExecuteSubmitCommand()
        {
            return true;
        }

        private void OnCancelCommand()
        {
            // Hides the dialog without loading. The typed input stays in the view model.
            viewModel.IsDialogShown = false;
        }

        private bool CanExecuteCancelCommand()
        {
            return true;
        }
        /// <summary>
        /// Loads coefficients from a .cal file written by SaveCalReportCoefficients into the
        /// arrays, then rebuilds the grid. It does not send them to the device; the Write command
        /// does that. The file is read by absolute line position in the writer's layout: header
        /// checks, three 59-line phase blocks, then the phase-angle line. Each heading and label is
        /// checked before parsing, so a section whose heading does not match leaves that part of
        /// the arrays unchanged.
        /// </summary>
        private void LoadCalReportParameters()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                OpenFileDialog fileDlg = new OpenFileDialog();
                fileDlg.RestoreDirectory = true;
                fileDlg.Filter = "Contoso Calibration Data|*.cal";
                // The dialog result is ignored. A cancelled dialog leaves FileName empty, and the
                // next check returns.
                fileDlg.ShowDialog();
                if (string.IsNullOrEmpty(fileDlg.FileName))
                {
                    return;
                }
                if (!File.Exists(fileDlg.FileName))
                {
                    return;
                }
                if (fileDlg.FileName != "")
                {

                    // File.ReadLines is lazy, so each Skip(n).First() below reads the file again
                    // from its start. A file shorter than a requested index makes First throw.
                    var oldFileLines = File.ReadLines(fileDlg.FileName);
                    // Index 5 is the model line. The text after its first colon, trimmed, is
                    // compared with the connected model; a line without a colon makes the [1]
                    // index throw.
                    string sourceModel = oldFileLines.Skip(5).First();
                    string[] strArr = new string[2];

                    if ((sourceModel != null) && (sourceModel != ""))
                    {
                        if (sourceModel.Split(':')[1].Trim() != DeviceContext.Instance.DeviceInfo.Model)
                        {
                            string message = "Source model number does not match file. Do you want to" + System.Environment.NewLine + "continue loading anyway?";
                            DialogParameters dialogParameters = new DialogParameters()
                            {
                                Content = message,
                                OkButtonContent = "OK",
                                CancelButtonContent = "Cancel"
                            };
                            // The Closed handler sets bLoadCalReportParams when the user does not
                            // press OK. The check just below returns when that flag is set, and
                            // resets the flag for the next attempt.
                            dialogParameters.Closed += OnDialogClosed;
                            dialogParameters.Owner = System.Windows.Application.Current.MainWindow;
                            // Telerik confirm dialog owned by the main window. The choice is
                            // reported through the Closed handler, not through a return value.
                            RadWindow.Confirm(dialogParameters);
                            if (bLoadCalReportParams)
                            {
                                bLoadCalReportParams = false;
                                return;
                            }
                        }
                    }
                    // Index 6 holds the serial. Both sides are trimmed before comparing, and a
                    // mismatch asks the same question with its own Closed handler.
                    string sourceSrNo = oldFileLines.Skip(6).First();
                    string[] strArr1 = new string[2];

                    if ((sourceSrNo != null) || (sourceSrNo != ""))
                    {
                        if (sourceSrNo.Split(':')[1].Trim() != DeviceContext.Instance.DeviceInfo.SerialNo.Trim())
                        {
                            string message = "Source serial number does not match file. Do you want to" + System.Environment.NewLine + "continue loading anyway?";
                            DialogParameters dialogParameters = new DialogParameters()
                            {
                                Content = message,
                                OkButtonContent = "OK",
                                CancelButtonContent = "Cancel"
                            };
                            dialogParameters.Closed += OnDialogWindowClosed;
                            dialogParameters.Owner = System.Windows.Application.Current.MainWindow;
                            RadWindow.Confirm(dialogParameters);
                            if (bLoadCalReportParams)
                            {
                                bLoadCalReportParams = false;
                                return;
                            }
                        }
                    }
                    // Three blocks are read regardless of the current phase mode, filling all 18
                    // slots of each array when the headings match.
                    int iPhaseCount = 3;
                   
                    for (int i = 0; i < iPhaseCount; i++)
                    {
                        string strPhaseLowRange = "";
                        if (i == 0)
                        {
                            strPhaseLowRange = "Calibration Coefficients for Phase A";
                        }
                        else if (i == 1)
                        {
                            strPhaseLowRange = "Calibration Coefficients for Phase B";
                        }
                        else if (i == 2)
                        {
                            strPhaseLowRange = "Calibration Coefficients for Phase C";
                        }
                        // Block i starts at i * 59 + 18 with a dashed line, so its title is at i *
                        // 59 + 19. Example: phase B's title is at 78, and its low range 60 Hz
                        // value at 59 + 26 = 85.
                        string strPhaseLow = oldFileLines.Skip(i * 59 + 19).First();
                        if ((strPhaseLow != null) && (strPhaseLow.Trim() == strPhaseLowRange))
                        {
                            // The low range heading sits two lines below the title. Its six values
                            // are at offsets 25 to 27 for AC and 30 to 32 for DC, skipping the
                            // mode titles and dashed lines.
                            string strOutputCoeffLowRange = oldFileLines.Skip(i * 59 + 21).First();
                            if ((strOutputCoeffLowRange != null) && (strOutputCoeffLowRange.Trim() == "Output Calibration Coefficients Low Voltage Range:"))
                            {
                                string strDCOffsetAdjust = oldFileLines.Skip(i * 59 + 25).First();
                                string[] strOutCoffLowRange = new string[2];

                                if ((strDCOffsetAdjust != null) || (strDCOffsetAdjust != ""))
                                {
                                    strOutCoffLowRange = strDCOffsetAdjust.Split(':');
                                    if (strOutCoffLowRange[0].Trim() == "DC Offset Adjust")
                                    {
                                        // TryParse with NumberStyles.Float accepts the leading
                                        // space left by the split, so ' -0.25' gives -0.25. An
                                        // unparsable value stores 0 in the slot.
                                        double.TryParse(strOutCoffLowRange[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrLowRangeCoefficients[i * 6]);
                                    }
                                }

                                string strFullScale60HZ = oldFileLines.Skip(i * 59 + 26).First();
                                string[] strOutScale60HZ = new string[2];

                                if ((strFullScale60HZ != null) || (strFullScale60HZ != ""))
                                {
                                    strOutScale60HZ = strFullScale60HZ.Split(':');
                                    if (strOutScale60HZ[0].Trim() == "Full Scale 60 Hz")
                                    {
                                        double.TryParse(strOutScale60HZ[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrLowRangeCoefficients[i * 6 + 1]);
                                    }
                                }

                                string strFullScale400HZ = oldFileLines.Skip(i * 59 + 27).First();
                                string[] strOutScale400HZ = new string[2];

                                if ((strFullScale400HZ != null) || (strFullScale400HZ != ""))
                                {
                                    strOutScale400HZ = strFullScale400HZ.Split(':');
                                    if (strOutScale400HZ[0].Trim() == "Full Scale 400 Hz")
                                    {
                                        double.TryParse(strOutScale400HZ[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrLowRangeCoefficients[i * 6 + 2]);
                                    }
                                }

                                string strDCOff_Adj = oldFileLines.Skip(i * 59 + 30).First();
                                string[] strOutDCOff_Adj = new string[2];

                                if ((strDCOff_Adj != null) || (strDCOff_Adj != ""))
                                {
                                    strOutDCOff_Adj = strDCOff_Adj.Split(':');
                                    if (strOutDCOff_Adj[0].Trim() == "DC Offset Adjust")
                                    {
                                        double.TryParse(strOutDCOff_Adj[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrLowRangeCoefficients[i * 6 + 3]);
                                    }
                                }


                                string strPosnFullScale = oldFileLines.Skip(i * 59 + 31).First();
                                string[] strOutPosnFulScale = new string[2];

                                if ((strPosnFullScale != null) || (strPosnFullScale != ""))
                                {
                                    strOutPosnFulScale = strPosnFullScale.Split(':');
                                    if (strOutPosnFulScale[0].Trim() == "Positive Full Scale")
                                    {
                                        double.TryParse(strOutPosnFulScale[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrLowRangeCoefficients[i * 6 + 4]);
                                    }
                                }

                                string strNegFullScale = oldFileLines.Skip(i * 59 + 32).First();
                                string[] strOutNegFulScale = new string[2];

                                if ((strNegFullScale != null) || (strNegFullScale != ""))
                                {
                                    strOutNegFulScale = strNegFullScale.Split(':');
                                    if (strOutNegFulScale[0].Trim() == "Negative Full Scale")
                                    {
                                        double.TryParse(strOutNegFulScale[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrLowRangeCoefficients[i * 6 + 5]);
                                    }
                                }
                            }

                            // The high range heading is at offset 34, and its values are at 38 to
                            // 40 and 43 to 45, in the same slot order as the low range.
                            string strOutCoeffHighRange = oldFileLines.Skip(i * 59 + 34).First();
                            if ((strOutCoeffHighRange != null) && (strOutCoeffHighRange.Trim() == "Output Calibration Coefficients High Voltage Range:"))
                            {
                                string strHghRngACMode = oldFileLines.Skip(i * 59 + 38).First();
                                string[] strOutHighRngOffsetAdj = new string[2];

                                if ((strHghRngACMode != null) || (strHghRngACMode != ""))
                                {
                                    strOutHighRngOffsetAdj = strHghRngACMode.Split(':');
                                    if (strOutHighRngOffsetAdj[0].Trim() == "DC Offset Adjust")
                                    {
                                        double.TryParse(strOutHighRngOffsetAdj[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrHighRangeCoefficients[i * 6]);
                                    }
                                }

                                string strHghRngFullScale60HZ = oldFileLines.Skip(i * 59 + 39).First();
                                string[] strOutHghRngFullScale60HZ = new string[2];

                                if ((strHghRngFullScale60HZ != null) || (strHghRngFullScale60HZ != ""))
                                {
                                    strOutHghRngFullScale60HZ = strHghRngFullScale60HZ.Split(':');
                                    if (strOutHghRngFullScale60HZ[0].Trim() == "Full Scale 60 Hz")
                                    {
                                        double.TryParse(strOutHghRngFullScale60HZ[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrHighRangeCoefficients[i * 6 + 1]);
                                    }
                                }

                                string strHght400HZ = oldFileLines.Skip(i * 59 + 40).First();
                                string[] strOutHghRngFulScl400 = new string[2];

                                if ((strHght400HZ != null) || (strHght400HZ != ""))
                                {
                                    strOutHghRngFulScl400 = strHght400HZ.Split(':');
                                    if (strOutHghRngFulScl400[0].Trim() == "Full Scale 400 Hz")
                                    {
                                        double.TryParse(strOutHghRngFulScl400[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrHighRangeCoefficients[i * 6 + 2]);
                                    }
                                }



                                string strDCOffsetAdj = oldFileLines.Skip(i * 59 + 43).First();
                                string[] strOutHghRngDCOffsetAdj = new string[2];

                                if ((strDCOffsetAdj != null) || (strDCOffsetAdj != ""))
                                {
                                    strOutHghRngDCOffsetAdj = strDCOffsetAdj.Split(':');
                                    if (strOutHghRngDCOffsetAdj[0].Trim() == "DC Offset Adjust")
                                    {
                                        double.TryParse(strOutHghRngDCOffsetAdj[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrHighRangeCoefficients[i * 6 + 3]);
                                    }
                                }

                                string strPosnFullScale = oldFileLines.Skip(i * 59 + 44).First();
                                string[] strOutPosnFullScale = new string[2];

                                if ((strPosnFullScale != null) || (strPosnFullScale != ""))
                                {
                                    strOutPosnFullScale = strPosnFullScale.Split(':');
                                    if (strOutPosnFullScale[0].Trim() == "Positive Full Scale")
                                    {
                                        double.TryParse(strOutPosnFullScale[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrHighRangeCoefficients[i * 6 + 4]);
                                    }
                                }

                                string strNegFullScale = oldFileLines.Skip(i * 59 + 45).First();
                                string[] strOutNegFullScale = new string[2];

                                if ((strNegFullScale != null) || (strNegFullScale != ""))
                                {
                                    strOutNegFullScale = strNegFullScale.Split(':');
                                    if (strOutNegFullScale[0].Trim() == "Negative Full Scale")
                                    {
                                        double.TryParse(strOutNegFullScale[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrHighRangeCoefficients[i * 6 + 5]);
                                    }
                                }
                            }

                            // The measurement heading is at offset 47. The ambient heading follows
                            // at 49, and its six coefficient and temperature pairs run from 51 to
                            // 62.
                            string strMea = oldFileLines.Skip(i * 59 + 47).First();
                            if ((strMea != null) && (strMea.Trim() == "Measurement Data Coefficients:"))
                            {
                                string strAmbTemp = oldFileLines.Skip(i * 59 + 49).First();
                                if ((strAmbTemp != null) && (strAmbTemp.Trim() == "Ambient Temperature"))
                                {
                                    string strAmtTemVA_AC_FullScale = oldFileLines.Skip(i * 59 + 51).First();
                                    string[] strAmb_VoltAC = new string[2];

                                    if ((strAmtTemVA_AC_FullScale != null) || (strAmtTemVA_AC_FullScale != ""))
                                    {
                                        strAmb_VoltAC = strAmtTemVA_AC_FullScale.Split(':');
                                        if (strAmb_VoltAC[0].Trim() == "Volt AC Full Scale")
                                        {
                                            // Coefficient lines go into
                                            // arrAmbientTempCoefficients, and the Temp line after
                                            // each one goes into arrAmbTemperature at the same
                                            // index.
                                            double.TryParse(strAmb_VoltAC[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrAmbientTempCoefficients[i * 6 + 0]);
                                        }
                                    }

                                    string strAmb_TempVAFullScale = oldFileLines.Skip(i * 59 + 52).First();
                                    string[] strTempDegCAmb_VoltAC = new string[2];

                                    if ((strAmb_TempVAFullScale != null) || (strAmb_TempVAFullScale != ""))
                                    {
                                        strTempDegCAmb_VoltAC = strAmb_TempVAFullScale.Split(':');
                                        if (strTempDegCAmb_VoltAC[0].Trim() == "Temp °C")
                                        {
                                            double.TryParse(strTempDegCAmb_VoltAC[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrAmbTemperature[i * 6 + 0]);
                                        }
                                    }

                                    string strAmb_VoltDCFullScale = oldFileLines.Skip(i * 59 + 53).First();
                                    string[] strAmb_VoltDCFullScale1 = new string[2];

                                    if ((strAmb_VoltDCFullScale != null) || (strAmb_VoltDCFullScale != ""))
                                    {
                                        strAmb_VoltDCFullScale1 = strAmb_VoltDCFullScale.Split(':');
                                        if (strAmb_VoltDCFullScale1[0].Trim() == "Volt DC Full Scale")
                                        {
                                            double.TryParse(strAmb_VoltDCFullScale1[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrAmbientTempCoefficients[i * 6 + 1]);
                                        }
                                    }


                                    string strTempDegCVoltDCFullScale = oldFileLines.Skip(i * 59 + 54).First();
                                    string[] strTempDegCVoltDCFullScal = new string[2];

                                    if ((strTempDegCVoltDCFullScale != null) || (strTempDegCVoltDCFullScale != ""))
                                    {
                                        strTempDegCVoltDCFullScal = strTempDegCVoltDCFullScale.Split(':');
                                        if (strTempDegCVoltDCFullScal[0].Trim() == "Temp °C")
                                        {
                                            double.TryParse(strTempDegCVoltDCFullScal[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrAmbTemperature[i * 6 + 1]);
                                        }
                                    }

                                    string strAmb_VoltDCOffset = oldFileLines.Skip(i * 59 + 55).First();
                                    string[] strAmbTemp_VoltDCOffset = new string[2];

                                    if ((strAmb_VoltDCOffset != null) || (strAmb_VoltDCOffset != ""))
                                    {
                                        strAmbTemp_VoltDCOffset = strAmb_VoltDCOffset.Split(':');
                                        if (strAmbTemp_VoltDCOffset[0].Trim() == "Volt DC Offset")
                                        {
                                            double.TryParse(strAmbTemp_VoltDCOffset[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrAmbientTempCoefficients[i * 6 + 2]);
                                        }
                                    }

                                    string strTempDegC = oldFileLines.Skip(i * 59 + 56).First();
                                    string[] strAmbVoltDCOffset = new string[2];

                                    if ((strTempDegC != null) || (strTempDegC != ""))
                                    {
                                        strAmbVoltDCOffset = strTempDegC.Split(':');
                                        if (strAmbVoltDCOffset[0].Trim() == "Temp °C")
                                        {
                                            double.TryParse(strAmbVoltDCOffset[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrAmbTemperature[i * 6 + 2]);
                                        }
                                    }

                                    string strAmbTemp_CurrAC_FullScale = oldFileLines.Skip(i * 59 + 57).First();
                                    string[] strAmbTempCurrAC_FullScale = new string[2];

                                    if ((strAmbTemp_CurrAC_FullScale != null) || (strAmbTemp_CurrAC_FullScale != ""))
                                    {
                                        strAmbTempCurrAC_FullScale = strAmbTemp_CurrAC_FullScale.Split(':');
                                        if (strAmbTempCurrAC_FullScale[0].Trim() == "Curr AC Full Scale")
                                        {
                                            double.TryParse(strAmbTempCurrAC_FullScale[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrAmbientTempCoefficients[i * 6 + 3]);
                                        }
                                    }

                                    string strTempDegCAmb_CurrAC_FullScale = oldFileLines.Skip(i * 59 + 58).First();
                                    string[] strTempDegCAmbTemp_CurrAC_FullScal = new string[2];

                                    if ((strTempDegCAmb_CurrAC_FullScale != null) || (strTempDegCAmb_CurrAC_FullScale != ""))
                                    {
                                        strTempDegCAmbTemp_CurrAC_FullScal = strTempDegCAmb_CurrAC_FullScale.Split(':');
                                        if (strTempDegCAmbTemp_CurrAC_FullScal[0].Trim() == "Temp °C")
                                        {
                                            double.TryParse(strTempDegCAmbTemp_CurrAC_FullScal[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrAmbTemperature[i * 6 + 3]);
                                        }
                                    }

                                    string strAmb_CurrDCFullScale = oldFileLines.Skip(i * 59 + 59).First();
                                    string[] strAmbTemp_CurrDCFullScale = new string[2];

                                    if ((strAmb_CurrDCFullScale != null) || (strAmb_CurrDCFullScale != ""))
                                    {
                                        strAmbTemp_CurrDCFullScale = strAmb_CurrDCFullScale.Split(':');
                                        if (strAmbTemp_CurrDCFullScale[0].Trim() == "Curr DC Full Scale")
                                        {
                                            double.TryParse(strAmbTemp_CurrDCFullScale[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrAmbientTempCoefficients[i * 6 + 4]);
                                        }
                                    }

                                    string strTempDegCCurrFullScale = oldFileLines.Skip(i * 59 + 60).First();
                                    string[] strTempDegCCurrFullScale1 = new string[2];

                                    if ((strTempDegCCurrFullScale != null) || (strTempDegCCurrFullScale != ""))
                                    {
                                        strTempDegCCurrFullScale1 = strTempDegCCurrFullScale.Split(':');
                                        if (strTempDegCCurrFullScale1[0].Trim() == "Temp °C")
                                        {
                                            double.TryParse(strTempDegCCurrFullScale1[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrAmbTemperature[i * 6 + 4]);
                                        }
                                    }

                                    string strAmb_CurrDCOffset = oldFileLines.Skip(i * 59 + 61).First();
                                    string[] strAmbTemp_CurrDCOffset = new string[2];

                                    if ((strAmb_CurrDCOffset != null) || (strAmb_CurrDCOffset != ""))
                                    {
                                        strAmbTemp_CurrDCOffset = strAmb_CurrDCOffset.Split(':');
                                        if (strAmbTemp_CurrDCOffset[0].Trim() == "Curr DC Offset")
                                        {
                                            double.TryParse(strAmbTemp_CurrDCOffset[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrAmbientTempCoefficients[i * 6 + 5]);
                                        }
                                    }


                                    string strTempDegC_CurrDCOffset = oldFileLines.Skip(i * 59 + 62).First();
                                    string[] strTempDegCCurrDCOffset = new string[2];

                                    if ((strTempDegC_CurrDCOffset != null) || (strTempDegC_CurrDCOffset != ""))
                                    {
                                        strTempDegCCurrDCOffset = strTempDegC_CurrDCOffset.Split(':');
                                        if (strTempDegCCurrDCOffset[0].Trim() == "Temp °C")
                                        {
                                            double.TryParse(strTempDegCCurrDCOffset[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrAmbTemperature[i * 6 + 5]);
                                        }
                                    }
                                }
                                // The elevated heading at offset 63 is checked even if the ambient
                                // heading did not match. Its pairs run from 65 to 76, the last
                                // line of the block.
                                string strEleTemp = oldFileLines.Skip(i * 59 + 63).First();
                                if ((strEleTemp != null) && (strEleTemp.Trim() == "Elevated Temperature"))
                                {
                                    string strHighTemp_AC_FullScale = oldFileLines.Skip(i * 59 + 65).First();
                                    string[] strHighTemp_VoltACFullScale = new string[2];

                                    if ((strHighTemp_AC_FullScale != null) || (strHighTemp_AC_FullScale != ""))
                                    {
                                        strHighTemp_VoltACFullScale = strHighTemp_AC_FullScale.Split(':');
                                        if (strHighTemp_VoltACFullScale[0].Trim() == "Volt AC Full Scale")
                                        {
                                            double.TryParse(strHighTemp_VoltACFullScale[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrHighTempCoefficients[i * 6 + 0]);
                                        }
                                    }

                                    string strTempDegC_VoltACFullScale = oldFileLines.Skip(i * 59 + 66).First();
                                    string[] strTemp_DegC_VoltACFullScale = new string[2];

                                    if ((strTempDegC_VoltACFullScale != null) || (strTempDegC_VoltACFullScale != ""))
                                    {
                                        strTemp_DegC_VoltACFullScale = strTempDegC_VoltACFullScale.Split(':');
                                        if (strTemp_DegC_VoltACFullScale[0].Trim() == "Temp °C")
                                        {
                                            double.TryParse(strTemp_DegC_VoltACFullScale[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrHighTemperature[i * 6 + 0]);
                                        }
                                    }

                                    string strHighTemp_VoltDCFullScale = oldFileLines.Skip(i * 59 + 67).First();
                                    string[] HighTemp_VoltDCFullScale = new string[2];

                                    if ((strHighTemp_VoltDCFullScale != null) || (strHighTemp_VoltDCFullScale != ""))
                                    {
                                        HighTemp_VoltDCFullScale = strHighTemp_VoltDCFullScale.Split(':');
                                        if (HighTemp_VoltDCFullScale[0].Trim() == "Volt DC Full Scale")
                                        {
                                            double.TryParse(HighTemp_VoltDCFullScale[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrHighTempCoefficients[i * 6 + 1]);
                                        }
                                    }

                                    string strTempDegC_VoltDCFullScale = oldFileLines.Skip(i * 59 + 68).First();
                                    string[] Temp_DegC_VoltDCFullScale = new string[2];

                                    if ((strTempDegC_VoltDCFullScale != null) || (strTempDegC_VoltDCFullScale != ""))
                                    {
                                        Temp_DegC_VoltDCFullScale = strTempDegC_VoltDCFullScale.Split(':');
                                        if (Temp_DegC_VoltDCFullScale[0].Trim() == "Temp °C")
                                        {
                                            double.TryParse(Temp_DegC_VoltDCFullScale[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrHighTemperature[i * 6 + 1]);
                                        }
                                    }

                                    string strHighTemp_VoltDCOffset = oldFileLines.Skip(i * 59 + 69).First();
                                    string[] strHigh_TempVoltDCOffset = new string[2];

                                    if ((strHighTemp_VoltDCOffset != null) || (strHighTemp_VoltDCOffset != ""))
                                    {
                                        strHigh_TempVoltDCOffset = strHighTemp_VoltDCOffset.Split(':');
                                        if (strHigh_TempVoltDCOffset[0].Trim() == "Volt DC Offset")
                                        {
                                            double.TryParse(strHigh_TempVoltDCOffset[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrHighTempCoefficients[i * 6 + 2]);
                                        }
                                    }

                                    string strTempDegC_VoltDCOffset = oldFileLines.Skip(i * 59 + 70).First();
                                    string[] strTemp_DegCS_VoltDCOffset = new string[2];

                                    if ((strTempDegC_VoltDCOffset != null) || (strTempDegC_VoltDCOffset != ""))
                                    {
                                        strTemp_DegCS_VoltDCOffset = strTempDegC_VoltDCOffset.Split(':');
                                        if (strTemp_DegCS_VoltDCOffset[0].Trim() == "Temp °C")
                                        {
                                            double.TryParse(strTemp_DegCS_VoltDCOffset[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrHighTemperature[i * 6 + 2]);
                                        }
                                    }

                                    string strHighTemp_CurrAC_FullScale = oldFileLines.Skip(i * 59 + 71).First();
                                    string[] strHighTemCurrAC_FullScale = new string[2];

                                    if ((strHighTemp_CurrAC_FullScale != null) || (strHighTemp_CurrAC_FullScale != ""))
                                    {
                                        strHighTemCurrAC_FullScale = strHighTemp_CurrAC_FullScale.Split(':');
                                        if (strHighTemCurrAC_FullScale[0].Trim() == "Curr AC Full Scale")
                                        {
                                            double.TryParse(strHighTemCurrAC_FullScale[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrHighTempCoefficients[i * 6 + 3]);
                                        }
                                    }

                                    string strTempDegC_CurrAC_FullScale = oldFileLines.Skip(i * 59 + 72).First();
                                    string[] strTemp_DegCCurrAC_FullScale = new string[2];

                                    if ((strTempDegC_CurrAC_FullScale != null) || (strTempDegC_CurrAC_FullScale != ""))
                                    {
                                        strTemp_DegCCurrAC_FullScale = strTempDegC_CurrAC_FullScale.Split(':');
                                        if (strTemp_DegCCurrAC_FullScale[0].Trim() == "Temp °C")
                                        {
                                            double.TryParse(strTemp_DegCCurrAC_FullScale[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrHighTemperature[i * 6 + 3]);
                                        }
                                    }


                                    string strHighTemp_CurrDCFullScale = oldFileLines.Skip(i * 59 + 73).First();
                                    string[] strHigh_TempCurrDCFullScale = new string[2];

                                    if ((strHighTemp_CurrDCFullScale != null) || (strHighTemp_CurrDCFullScale != ""))
                                    {
                                        strHigh_TempCurrDCFullScale = strHighTemp_CurrDCFullScale.Split(':');
                                        if (strHigh_TempCurrDCFullScale[0].Trim() == "Curr DC Full Scale")
                                        {
                                            double.TryParse(strHigh_TempCurrDCFullScale[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrHighTempCoefficients[i * 6 + 4]);
                                        }
                                    }

                                    string strTempDegCCurrDCOffset = oldFileLines.Skip(i * 59 + 74).First();
                                    string[] strTempDegCCurrDCOff = new string[2];

                                    if ((strTempDegCCurrDCOffset != null) || (strTempDegCCurrDCOffset != ""))
                                    {
                                        strTempDegCCurrDCOff = strTempDegCCurrDCOffset.Split(':');
                                        if (strTempDegCCurrDCOff[0].Trim() == "Temp °C")
                                        {
                                            double.TryParse(strTempDegCCurrDCOff[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrHighTemperature[i * 6 + 4]);
                                        }
                                    }

                                    string strHigh_TempCurrDCOffset = oldFileLines.Skip(i * 59 + 75).First();
                                    string[] strHighTemp_CurrDCOffset = new string[2];

                                    if ((strHigh_TempCurrDCOffset != null) || (strHigh_TempCurrDCOffset != ""))
                                    {
                                        strHighTemp_CurrDCOffset = strHigh_TempCurrDCOffset.Split(':');
                                        if (strHighTemp_CurrDCOffset[0].Trim() == "Curr DC Offset")
                                        {
                                            double.TryParse(strHighTemp_CurrDCOffset[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrHighTempCoefficients[i * 6 + 5]);
                                        }
                                    }


                                    string strTemp_CurrDCOffset = oldFileLines.Skip(i * 59 + 76).First();
                                    string[] strTempDegCH_CurrDCOffset = new string[2];

                                    if ((strTemp_CurrDCOffset != null) || (strTemp_CurrDCOffset != ""))
                                    {
                                        strTempDegCH_CurrDCOffset = strTemp_CurrDCOffset.Split(':');
                                        if (strTempDegCH_CurrDCOffset[0].Trim() == "Temp °C")
                                        {
                                            double.TryParse(strTempDegCH_CurrDCOffset[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrHighTemperature[i * 6 + 5]);
                                        }
                                    }

                                }
                            }
                        }
                    }

                    // Index 196 is 18 header lines, plus three 59-line blocks, plus one separator
                    // line. The text after the colon is split on commas into the A, B and C parts,
                    // and the number after each '=' is parsed. Fewer than three parts, or a part
                    // without '=', makes the indexing throw.
                    string strPhaseAngleCoeff = oldFileLines.Skip(196).First();
                    string[] strPhaseAngleCoff = new string[2];

                    if ((strPhaseAngleCoeff != null) || (strPhaseAngleCoeff != ""))
                    {
                        strPhaseAngleCoff = strPhaseAngleCoeff.Split(':');
                        if (strPhaseAngleCoff[0].Trim() == "Phase Angle Calibrations")
                        {


                            string[] PhaseValue = new string[3];
                            PhaseValue = strPhaseAngleCoff[1].Split(',');

                            string[] aPhase = new string[2];

                            double.TryParse(PhaseValue[0].Split('=')[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrPhases[0]);

                            string[] bPhase = new string[2];

                            double.TryParse(PhaseValue[1].Split('=')[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrPhases[1]);

                            string[] cPhase = new string[2];
                            double.TryParse(PhaseValue[2].Split('=')[1], NumberStyles.Float, CultureInfo.InvariantCulture, out arrPhases[2]);
                        }
                    }
                    // Rebuilds the grid from the loaded arrays and reapplies the phase-mode flags,
                    // inside the same dispatcher call.
                    LoadData();

                   
                }
            }));
        }
        /// <summary>
        /// Closed handler for the serial-number confirm. A false or missing dialog result marks the
        /// load as cancelled.
        /// </summary>
        private void OnDialogWindowClosed(object sender, WindowClosedEventArgs e)
        {
            if (!e.DialogResult.GetValueOrDefault())
            {
                bLoadCalReportParams = true;
            }
        }

        /// <summary>
        /// Closed handler for the model confirm. It follows the same rule as OnDialogWindowClosed,
        /// so either dialog stops the load when not confirmed.
        /// </summary>
        private void OnDialogClosed(object sender, WindowClosedEventArgs e)
        {
            if (!e.DialogResult.GetValueOrDefault())
            {
                bLoadCalReportParams = true;
            }
        }

        private bool CanExecuteLoadCommand()
        {
            return true;
        }

        #endregion
    }
}
