/*
 * Reads calibration coefficients from the device behind a password screen and writes them out as a
 * text report or as a CSV row. A static constructor builds one shared view, one view model and the
 * singleton Instance, and wires the view model's commands to the password, refresh and save
 * handlers. Once the password matches, a background task steps the device through AC and DC mode
 * and each voltage range. For every active phase it queries the coefficients of the matching
 * report collections and stores each raw reply in that item's Phase A, B or C slot. The save
 * handlers format those stored slots per phase, and phase-mode messages decide which phase columns
 * are shown. Initialize must run before any read or save, since it fills the voltage range lists
 * that both of them use.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;
using PowerSeries.Communication.Contracts;
using PowerSeries.Core.Mvvm.Messanger;
using PowerSeries.Core.Mvvm;
using PowerSeries.Services;
using System.Threading.Tasks;
using PowerSeries.Core.Mvvm.Helpers;

namespace NorveRex.Views.Calibration
{
    /// <summary>
    /// Singleton whose only instance is Instance, created by the static constructor. The view, the
    /// view model and both services live in static fields, so every use of this type shares one
    /// screen and one set of coefficients.
    /// </summary>
    public class SQCalReportViewController
    {
        #region Private Fields

        /// <summary>
        /// The single view for the process. The private constructor looks up the report template in
        /// this view's resources, so the view has to exist before Instance is built.
        /// </summary>
        private static SQCalReportControl view;
        /// <summary>
        /// Bound as the view's DataContext. Reads write coefficient replies into its report
        /// collections, and the save handlers read them back out.
        /// </summary>
        private static SQCalReportViewModel viewModel;
        /// <summary>
        /// Resolved by name from the Unity container; the as-cast gives null if the registration is
        /// of another type. Used for SCPI queries whose reply is read, and for status bar messages.
        /// </summary>
        private static ApplicationController controller;
        /// <summary>
        /// Used for commands whose reply is not read, such as mode, range, channel, sense and
        /// frequency selection. The coefficient queries go through controller instead.
        /// </summary>
        private static DeviceCommunicationService communicationService;

        /// <summary>
        /// Swapped into viewModel.UIItemTemplate to switch screens. The password template is shown
        /// until the input matches; after that the report template is shown, and Initialize
        /// switches back to the password template.
        /// </summary>
        private DataTemplate CalibrationPwdTemplate;
        private DataTemplate CalibrationReportTemplate;
        /// <summary>
        /// Read once from the application settings when the type initializes, so later changes to
        /// the setting are not seen. It is compared to CalibrationInput with ordinary string
        /// equality, which is exact and case-sensitive.
        /// </summary>
        private static readonly string CAL_USER_INPUT = NorveRex.Properties.Settings.Default.CalibrationPassword;

        /// <summary>
        /// Filled by Initialize from the device's allowed range values. ReadCalCoefficients walks
        /// these lists to select each range, and the report header looks up their LowRange and
        /// HighRange entries.
        /// </summary>
        private List<OptionItem<VoltageRangeMode>> AcVoltageRanges;
        private List<OptionItem<VoltageRangeMode>> DcVoltageRanges;
        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// The order matters here. The view and view model must exist, and the services must be
        /// resolved, before Instance is created, because the private constructor reads view
        /// resources and sets viewModel commands. The static initializer of CAL_USER_INPUT runs
        /// before this body.
        /// </summary>
        static SQCalReportViewController()
        {
            view = new SQCalReportControl();
            viewModel = new SQCalReportViewModel();

            // Set once here. Replacing the view or view model later through the private setters
            // does not rebind this DataContext.
            view.DataContext = viewModel;

            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;

            Instance = new SQCalReportViewController();
        }

        /// <summary>
        /// Runs once, from the static constructor. It loads both templates, opens on the password
        /// screen, connects the three commands, and subscribes to phase mode changes.
        /// </summary>
        private SQCalReportViewController()
        {
            // Looking up application resources with the indexer yields null when the key is
            // absent. FindResource on the view throws when its key cannot be found.
            CalibrationPwdTemplate = System.Windows.Application.Current.Resources["CalibrationPwdTemplate"] as System.Windows.DataTemplate;
            CalibrationReportTemplate = view.FindResource("CalibrationReportTemplate") as System.Windows.DataTemplate;

            // The view starts on the password screen. The report screen appears only after
            // OnValidatePasswordCommand accepts the input.
            viewModel.UIItemTemplate = CalibrationPwdTemplate;
            // Each command ignores its string parameter; the handlers take all their state from
            // the view model and the device context.
            viewModel.ValidatePasswordCommand = new RelayCommand<string>((commandParamter) => OnValidatePasswordCommand(commandParamter));
            viewModel.RefreshCommand = new RelayCommand<string>((commandParamter) => OnRefreshCommand(commandParamter));
            viewModel.SaveToFileCommand = new RelayCommand<string>((commandParamter) => OnSaveToFileCommand(commandParamter));

            AcVoltageRanges = new List<OptionItem<VoltageRangeMode>>();
            DcVoltageRanges = new List<OptionItem<VoltageRangeMode>>();

            // The messenger keeps this instance as the recipient. This class makes no unregister
            // call, so the singleton stays subscribed for as long as it lives.
            Messenger.Default.Register<PhaseModeMessage>(this, this.phaseModes_Selected);
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Assigned in the static constructor after the view and view model exist. It is the only
        /// instance this private constructor ever produces.
        /// </summary>
        public static readonly SQCalReportViewController Instance;

        /// <summary>
        /// Exposes the shared static view model. The private setter would replace it for every user
        /// of the class, but the view's DataContext keeps the instance set in the static
        /// constructor.
        /// </summary>
        public SQCalReportViewModel ViewModel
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

        /// <summary>
        /// Exposes the shared static view. Only this class can replace it.
        /// </summary>
        public SQCalReportControl View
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

        /// <summary>
        /// Returns the runtime type name, which for Instance is SQCalReportViewController.
        /// </summary>
        public string Name
        {
            get { return GetType().Name; }
        }

        /// <summary>
        /// Fixed caption for this view; it does not depend on device state.
        /// </summary>
        public string ViewName
        {
            get
            {
                return "Output Calibration";
            }
        }

        #endregion Public Properties

        #region Private Methods

        /// <summary>
        /// Queries all coefficients for the current phase mode. It runs first in AC mode for each
        /// AC range except AutoRange, then in DC mode for each DC range. The fixed one-second
        /// sleeps add up: with two AC and two DC ranges, the two mode switches and four range
        /// switches sleep six seconds in total before any query time. Every caller therefore runs
        /// this on a worker thread.
        /// </summary>
        private void ReadCalCoefficients()
        {
            // The mode is set before any range is selected, so each range command and query below
            // applies to AC until the DC switch further down.
            communicationService.Write("SOURCE:MODE AC");
            System.Threading.Thread.Sleep(1000);
            // The phase mode is read once, so a phase change during the read does not alter which
            // channels this pass queries.
            var phaseMode = DeviceContext.Instance.SteadyState.PhaseMode.Value;
            AcVoltageRanges.ForEach(range =>
            {
                // AutoRange is skipped in AC only. DC ranges are all passed on, and for a range
                // that is neither LowRange nor HighRange, ReadCofficientsperRange sends just the
                // range and channel commands and queries nothing.
                if(range.Value != VoltageRangeMode.AutoRange)
                {
                    ReadCofficientsperRange(phaseMode, range, VoltageMode.Ac);
                }
            });

            // The device is left in DC mode, on the last DC range, when this method returns.
            communicationService.Write("SOURCE:MODE DC");
            System.Threading.Thread.Sleep(1000);
            DcVoltageRanges.ForEach(range =>
            {
                ReadCofficientsperRange(phaseMode, range, VoltageMode.Dc);
            });
        }

        /// <summary>
        /// Reads the coefficients with IsCalReportViewBusy set. A failed read is shown on the
        /// status bar, and the busy flag is cleared either way.
        /// </summary>
        private void ReadCalCoefficientsWhileBusy()
        {
            // Every caller in this class starts this on a thread pool task, so the busy flag and
            // the coefficient slots change off the UI thread.
            viewModel.SteadyState.IsCalReportViewBusy = true;
            try
            {
                ReadCalCoefficients();
            }
            catch (Exception ex)
            {
                // Because every exception is caught here, none escapes the task or the async void
                // refresh handler. The read stops at the first failure: coefficients queried
                // before it hold their new replies, and the rest keep their earlier values.
                controller.NotifyToStatusBar("Calibration report read failed: " + ex.Message);
            }
            finally
            {
                viewModel.SteadyState.IsCalReportViewBusy = false;
            }
        }

        /// <summary>
        /// Selects one voltage range, then, for each active phase, selects that output channel and
        /// fills the collections that belong to the range and operating mode. Low range fills the
        /// current measurement, phase and output collections, or in ELoad mode the ELoad output and
        /// phase ones. High range fills five collections, or only the ELoad RPV one in ELoad mode.
        /// </summary>
        private void ReadCofficientsperRange(PhaseMode phaseMode, OptionItem<VoltageRangeMode> range, VoltageMode outputMode)
        {
            // range.Text is the description taken from the device settings in Initialize, and it
            // is appended unchanged as the range argument.
            string command = "VOLT:RANG " + range.Text;
            communicationService.Write(command);
            // A one-second pause after the range change, before any channel is selected or
            // queried.
            System.Threading.Thread.Sleep(1000);

            //this will read the cal constants from device based on the phase
            if (phaseMode == PhaseMode.ThreePhase)
            {
                // Three-phase mode visits channels 1, 2 and 3 in turn. The loop counter is both
                // the channel number sent with inst:nsel and the phase number that picks the A, B
                // or C slot.
                for (int i = 1; i <= 3; i++)
                {
                    // Channel selection has to come before the queries for that phase; the
                    // coefficient queries themselves carry no channel.
                    communicationService.Write("inst:nsel " + i.ToString(CultureInfo.InvariantCulture));
                    if (range.Value == VoltageRangeMode.LowRange)
                    {
                        // The operating mode is read again for every phase and range. In ELoad
                        // mode only the ELoad collections are filled, and the others keep their
                        // earlier values.
                        if (DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.ELoad)
                        {
                            SetCalCoefficients(i, viewModel.EloadOutputCalibrationLowRange, outputMode);
                            SetCalCoefficients(i, viewModel.EloadPhaseCalibrationLowRange, outputMode);
                        }
                        else
                        {
                            SetCalCoefficients(i, viewModel.CurrentMeasurementCalibrationLowRange, outputMode);
                            SetCalCoefficients(i, viewModel.PhaseCalibrationLowRange, outputMode);
                            SetCalCoefficients(i, viewModel.OutputCalibrationLowRange, outputMode);
                        }
                    }
                    else if (range.Value == VoltageRangeMode.HighRange)
                    {
                        if (DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.ELoad)
                        {
                            SetCalCoefficients(i, viewModel.EloadRPVCalibrationHighRange, outputMode);
                        }
                        else
                        {
                            SetCalCoefficients(i, viewModel.CurrentMeasurementCalibrationHighRange, outputMode);
                            SetCalCoefficients(i, viewModel.VoltageMeasurementCalibrationHighRange, outputMode);
                            SetCalCoefficients(i, viewModel.OutputCalibrationHighRange, outputMode);
                            SetCalCoefficients(i, viewModel.RPVCalibrationHighRange, outputMode);
                            SetCalCoefficients(i, viewModel.ExternalSignalCalibrationHighRange, outputMode);
                        }
                    }
                }
            }
            else if (phaseMode == PhaseMode.TwoPhase)
            {
                // In two-phase mode i runs 1, then 3 (1 + 2 = 3, and 3 + 2 = 5 ends the loop).
                // Channel 2 is never selected and only the A and C slots are written, which
                // matches SetPhaseVisibility hiding phase B and showing phase C in this mode.
                for (int i = 1; i <= 3; i = i + 2)
                {
                    communicationService.Write("inst:nsel " + i.ToString(CultureInfo.InvariantCulture));
                    if (range.Value == VoltageRangeMode.LowRange)
                    {
                        if (DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.ELoad)
                        {
                            SetCalCoefficients(i, viewModel.EloadOutputCalibrationLowRange, outputMode);
                            SetCalCoefficients(i, viewModel.EloadPhaseCalibrationLowRange, outputMode);
                        }
                        else
                        {
                            SetCalCoefficients(i, viewModel.CurrentMeasurementCalibrationLowRange, outputMode);
                            SetCalCoefficients(i, viewModel.PhaseCalibrationLowRange, outputMode);
                            SetCalCoefficients(i, viewModel.OutputCalibrationLowRange, outputMode);
                        }
                    }
                    else if (range.Value == VoltageRangeMode.HighRange)
                    {
                        if (DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.ELoad)
                        {
                            SetCalCoefficients(i, viewModel.EloadRPVCalibrationHighRange, outputMode);
                        }
                        else
                        {
                            SetCalCoefficients(i, viewModel.CurrentMeasurementCalibrationHighRange, outputMode);
                            SetCalCoefficients(i, viewModel.VoltageMeasurementCalibrationHighRange, outputMode);
                            SetCalCoefficients(i, viewModel.OutputCalibrationHighRange, outputMode);
                            SetCalCoefficients(i, viewModel.RPVCalibrationHighRange, outputMode);
                            SetCalCoefficients(i, viewModel.ExternalSignalCalibrationHighRange, outputMode);
                        }
                    }
                }
            }
            else
            {
                // Any phase mode other than three- or two-phase is handled as one channel: only
                // channel 1 is selected, and replies go to the Phase A slot.
                communicationService.Write("inst:nsel 1");
                var phaseNo = 1;
                if (range.Value == VoltageRangeMode.LowRange)
                {
                    if (DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.ELoad)
                    {
                        SetCalCoefficients(phaseNo, viewModel.EloadOutputCalibrationLowRange, outputMode);
                        SetCalCoefficients(phaseNo, viewModel.EloadPhaseCalibrationLowRange, outputMode);
                    }
                    else
                    {
                        SetCalCoefficients(phaseNo, viewModel.CurrentMeasurementCalibrationLowRange, outputMode);
                        SetCalCoefficients(phaseNo, viewModel.PhaseCalibrationLowRange, outputMode);
                        SetCalCoefficients(phaseNo, viewModel.OutputCalibrationLowRange, outputMode);
                    }
                }
                else if (range.Value == VoltageRangeMode.HighRange)
                {
                    if (DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.ELoad)
                    {
                        SetCalCoefficients(phaseNo, viewModel.EloadRPVCalibrationHighRange, outputMode);
                    }
                    else
                    {
                        SetCalCoefficients(phaseNo, viewModel.CurrentMeasurementCalibrationHighRange, outputMode);
                        SetCalCoefficients(phaseNo, viewModel.VoltageMeasurementCalibrationHighRange, outputMode);
                        SetCalCoefficients(phaseNo, viewModel.OutputCalibrationHighRange, outputMode);
                        SetCalCoefficients(phaseNo, viewModel.RPVCalibrationHighRange, outputMode);
                        SetCalCoefficients(phaseNo, viewModel.ExternalSignalCalibrationHighRange, outputMode);
                    }
                }
            }
        }
        /// <summary>
        /// For each report item, picks its AC or DC coefficient list by outputMode and sends each
        /// coefficient's ScpiCommand through the controller. It stores the raw reply in the slot
        /// for phaseNo: 1 goes to Phase A, 2 to Phase B, 3 to Phase C, and any other number stores
        /// nothing. Each store is guarded by the item's IsPhaseAAvailable flag.
        /// </summary>
        private void SetCalCoefficients(int phaseNo, ObservableCollection<SQCalibrationReportItem> Calibration, VoltageMode outputMode)
        {
            // ToList takes a copy, so the iteration runs over a snapshot of the collection rather
            // than the observable collection itself.
            Calibration.ToList().ForEach(x =>
            {
                ObservableCollection<SQCalibrationReportItem<SQCalibrationReportCoefficents>> calCollection = new ObservableCollection<SQCalibrationReportItem<SQCalibrationReportCoefficents>>();
                if (outputMode == VoltageMode.Ac)
                {
                    calCollection = x.AcCalibrationReportCoefficients;
                }
                else
                {
                    calCollection = x.DcCalibrationReportCoefficients;
                }
                calCollection.ToList().ForEach(item =>
                {
                    // Phase-type reports need the voltage sense and frequency source changed
                    // before their auxiliary and external coefficients are queried. These commands
                    // go out just before that coefficient's own query and are not reverted
                    // afterwards.
                    if (x.Type == SQCalibrationReportTypeEnum.Phase)
                    {
                        if (item.Value == SQCalibrationReportCoefficents.PhaseAux || item.Value == SQCalibrationReportCoefficents.PhaseExternal)
                        {
                            // Both the PhaseAux and the PhaseExternal coefficient switch voltage
                            // sensing to external first.
                            string command1 = "volt:sense ext";
                            communicationService.Write(command1);
                            if (item.Value == SQCalibrationReportCoefficents.PhaseAux)
                            {
                                // PhaseAux pairs freq:mode ext with GridLock in the shared steady
                                // state, and PhaseExternal pairs freq:mode sense with External.
                                // Reading the report therefore changes the application's clock
                                // sync setting as a side effect.
                                communicationService.Write("freq:mode ext");
                                DeviceContext.Instance.SteadyState.ClockSyncMode.Value = FrequencyMode.GridLock;
                            }
                            else if (item.Value == SQCalibrationReportCoefficents.PhaseExternal)
                            {
                                communicationService.Write("freq:mode sense");
                                DeviceContext.Instance.SteadyState.ClockSyncMode.Value = FrequencyMode.External;                                   
                            }
                        }

                    }

                    // The query waits for the device's reply. The slot receives that reply text as
                    // is, so the report shows exactly what the device returned.
                    var Value = controller.SendScpiCommandToDevice(item.ScpiCommand);
                    double result = 0;
                    Double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
                    if (phaseNo == 1)
                    {
                        if (item.IsPhaseAAvailable)
                        {
                            item.PhaseACoEfficient = Value;
                        }
                    }
                    else if (phaseNo == 2)
                    {
                        if (item.IsPhaseAAvailable)
                        {
                            item.PhaseBCoEfficient = Value;
                        }
                    }
                    else if (phaseNo == 3)
                    {
                        if (item.IsPhaseAAvailable)
                        {
                            item.PhaseCCoEfficient = Value;
                        }
                    }

                });
            });
        }

        /// <summary>
        /// Gate to the report. If the typed input equals the password setting, it clears the
        /// message, shows the report template, and starts the coefficient read on a new task.
        /// Otherwise it only sets the validation message, and the password screen stays.
        /// </summary>
        private void OnValidatePasswordCommand(string commandParamter)
        {
            if (viewModel.CalibrationInput == CAL_USER_INPUT)
            {
                viewModel.ValidationMessage = string.Empty;
                viewModel.UIItemTemplate = CalibrationReportTemplate;
                try
                {
                    // The finally block sets IsRunning back to false as soon as Start returns, not
                    // when the read ends; the read's own progress is shown through
                    // IsCalReportViewBusy. The catch covers only failures to create or start the
                    // task, because read errors are handled inside ReadCalCoefficientsWhileBusy.
                    viewModel.IsRunning = true;
                    var t1 = new Task(ReadCalCoefficientsWhileBusy);
                    t1.Start();
                }
                catch (Exception)
                {
                    viewModel.IsRunning = false;
                }
                finally
                {
                    viewModel.IsRunning = false;
                }

            }
            else
            {
                // The template is not touched here, so a wrong input keeps the password screen
                // showing with this message.
                viewModel.ValidationMessage = "Invalid calibration password. Access denied";
            }
        }

        /// <summary>
        /// Shows a save dialog and writes the formatted report to the chosen path, then posts a
        /// status message. Cancelling, or ending with an empty name, writes nothing and posts
        /// nothing.
        /// </summary>
        private void OnSaveToFileCommand(string commandParamter)
        {
            // Dispatcher.Invoke runs the dialog synchronously on the UI thread, so this handler
            // also works when called from another thread. The file write happens inside that same
            // dispatched call.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {  
                System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();
                // Suggested file name and a filter limited to txt files.
                dialog.FileName = "Calibration Data";
                dialog.DefaultExt = ".txt";
                dialog.Filter = "CI Calibration Data|*.txt";
                var dialogResult = dialog.ShowDialog();

                // Both conditions are required: OK alone is not enough if the name came back
                // empty.
                if(dialogResult == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.FileName))
                {
                    string fileName = dialog.FileName;
                    SaveCalReportCoefficientsToFile(fileName);
                    // Posted only after the write has returned without throwing.
                    controller.NotifyToStatusBar("Calibration report is saved to file");
                }

            }));            
        }

        /// <summary>
        /// Runs the same guarded read on the thread pool and awaits it.
        /// ReadCalCoefficientsWhileBusy catches every exception, so nothing is rethrown into this
        /// async void handler.
        /// </summary>
        private async void OnRefreshCommand(string commandParamter)
        {
            await Task.Run(() => ReadCalCoefficientsWhileBusy());
        }

        /// <summary>
        /// Appends two lines to FileName: a header row and a value row, each a comma-separated list
        /// of double-quoted fields. The first field is a timestamp, followed by the AC coefficients
        /// of the voltage measurement, RPV and external signal low range collections, in that
        /// order. File.AppendAllText creates the file if it is absent, so each call adds another
        /// header and value pair. For example, two distinct coefficients give three header fields
        /// and three value fields.
        /// </summary>
        public void WriteDataToCSVFile(string FileName)
        {
            List<string> lstCoefficients = new List<string>();
            List<string> lstHeader = new List<string>();
            StringBuilder sb = new StringBuilder();
            lstHeader.Add(string.Format("\"{0}\"", "TimeStamp"));
            // The invariant culture formats the timestamp the same way on every machine, whatever
            // its regional settings.
            lstCoefficients.Add(string.Format("\"{0}\"", (DateTime.Now.ToString(CultureInfo.InvariantCulture))));

            viewModel.VoltageMeasurementCalibrationLowRange.ToList().ForEach(x =>
            {
                x.AcCalibrationReportCoefficients.ToList().ForEach(item =>
                {

                    // This header joins the item's CalibrationTitle and the coefficient's Text
                    // with an underscore. The RPV and external signal sections below use fixed
                    // prefixes instead of the title.
                    string header = x.CalibrationTitle + "_" + item.Text;
                    if (!lstHeader.Contains(header))
                    {
                        lstHeader.Add(string.Format("\"{0}\"", header));
                    }
                    // Values come from CoEfficientValue, not from the per-phase slots that
                    // SetCalCoefficients fills.
                    lstCoefficients.Add(string.Format("\"{0}\"", item.CoEfficientValue));
                });
            });
            viewModel.RPVCalibrationLowRange.ToList().ForEach(x =>
            {
                x.AcCalibrationReportCoefficients.ToList().ForEach(item =>
                {
                    string header = "RPVCal_" + item.Text;
                    if (!lstHeader.Contains(header))
                    {
                        lstHeader.Add(string.Format("\"{0}\"", header));
                    }
                    lstCoefficients.Add(string.Format("\"{0}\"", item.CoEfficientValue));
                });
            });
            viewModel.ExternalSignalCalibrationLowRange.ToList().ForEach(x =>
            {
                x.AcCalibrationReportCoefficients.ToList().ForEach(item =>
                {
                    string header = "ExternalSignalCal_" + item.Text;
                    if (!lstHeader.Contains(header))
                    {
                        lstHeader.Add(string.Format("\"{0}\"", header));
                    }
                    lstCoefficients.Add(string.Format("\"{0}\"", item.CoEfficientValue));
                });
            });
            sb.Clear();
            // Joins fields with commas and none after the last one; the value loop below uses the
            // same pattern.
            for (int i = 0; i < lstHeader.Count; i++)
            {
                sb.Append(lstHeader[i]);

                if (i < lstHeader.Count - 1)
                    sb.Append(",");
            }
            sb.AppendLine();
            for (int i = 0; i < lstCoefficients.Count; i++)
            {
                sb.Append(lstCoefficients[i]);

                if (i < lstCoefficients.Count - 1)
                    sb.Append(",");
            }

            // The value row gets its line break here, so every call ends with a newline and the
            // next call starts on a fresh line.
            File.AppendAllText(FileName, sb.ToString() + System.Environment.NewLine);
        }

        /// <summary>
        /// Same dialog flow as OnSaveToFileCommand, but it suggests a cal name and extension. It
        /// writes through the same report formatter and posts no status message.
        /// </summary>
        private void OnSaveCalibrationCoefficients()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();
                dialog.FileName = "CI Calibration Data";
                dialog.DefaultExt = ".cal";
                dialog.Filter = "CI Calibration Data|*.cal";
                // Only OK writes a file; any other dialog result leaves everything unchanged.
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    SaveCalReportCoefficientsToFile(dialog.FileName);
                }
            }));
        }

        /// <summary>
        /// Writes the readable report and replaces any file already at filename. A header block
        /// holds device identity, frequency limits and range descriptions. It is followed by one
        /// section per active phase, listing each coefficient as Text : value from either the ELoad
        /// or the non-ELoad set of collections.
        /// </summary>
        private void SaveCalReportCoefficientsToFile(string filename)
        {
            var phaseMode = DeviceContext.Instance.SteadyState.PhaseMode.Value;
            int numberOfPhases = 3;
            int increment = 1;

            // The phase index i runs from 0, stepping by increment, while it is below
            // numberOfPhases. Three-phase gives 0, 1, 2; two-phase gives 0 and 2 (0 + 2 = 2, and 2
            // + 2 = 4 stops); anything else gives only 0. Index i is the device channel minus one
            // in ReadCofficientsperRange, so two-phase prints the A and C slots.
            if (phaseMode == PhaseMode.ThreePhase)
            {
                numberOfPhases = 3;
                increment = 1;
            }
            else if (phaseMode == PhaseMode.TwoPhase)
            {
                numberOfPhases = 3;
                increment = 2;
            }
            else
            {
                numberOfPhases = 1;
                increment = 1;
            }

            DeviceIdentificationInfo inf = new DeviceIdentificationInfo();
            // new StreamWriter(path) truncates an existing file. The buffered text reaches the
            // disk when Close is called at the end.
            StreamWriter sw = new StreamWriter(filename);
            sw.WriteLine(DeviceContext.Instance.DeviceInfo.Manufacturer);
            sw.WriteLine("Cal Data File: " + Path.GetFullPath(filename));
            sw.WriteLine("Calibration Coefficient Report");
            // The date field uses the invariant culture and the time field uses the current
            // culture's short time pattern; each reads DateTime.Now separately.
            sw.WriteLine("Date : " + DateTime.Now.ToString(CultureInfo.InvariantCulture) + "\t" + "Time : " + DateTime.Now.ToShortTimeString());
            sw.WriteLine("==================================================================================");
            sw.WriteLine("AC Source Model : " + DeviceContext.Instance.DeviceInfo.Model);
            sw.WriteLine("Serial Number : " + DeviceContext.Instance.DeviceInfo.SerialNo);
            sw.WriteLine("Firmware Revision : " + DeviceContext.Instance.DeviceInfo.FirmWareRevision);
            sw.WriteLine("==================================================================================");
            sw.WriteLine("Configuration Data");
            sw.WriteLine("==================================================================================");
            // The frequency limits are printed exactly as the device setting provider holds them.
            var freqLimit = DeviceSettingProvider.Instance.FrequencyHardwareLimit;
            sw.WriteLine("Frequency Range : " + freqLimit.MinValue + " to " + freqLimit.MaxValue + " Hz");
            // These lookups depend on Initialize having filled the range lists. If a list has no
            // LowRange or HighRange entry, FirstOrDefault returns null, and reading Text below
            // throws before any coefficient is written.
            var acLowRange = AcVoltageRanges.FirstOrDefault(x => x.Value == VoltageRangeMode.LowRange);
            var acHighRange = AcVoltageRanges.FirstOrDefault(x => x.Value == VoltageRangeMode.HighRange);
            var dcLowRange = DcVoltageRanges.FirstOrDefault(x => x.Value == VoltageRangeMode.LowRange);
            var dcliHighRange = DcVoltageRanges.FirstOrDefault(x => x.Value == VoltageRangeMode.HighRange);
            sw.WriteLine("Voltage Ranges In AC mode : Low Range = " + acLowRange.Text + " Volt , High Range = " + acHighRange.Text + " Volt");
            sw.WriteLine("Voltage Ranges In DC mode : Low Range = " + dcLowRange.Text + " Volt , High Range = " + dcliHighRange.Text + " Volt");
            sw.WriteLine("==================================================================================");

            for (int i = 0; i < numberOfPhases; i = i + increment)
            {
                sw.WriteLine("------------------------------------------------------------------");
                // The heading follows the index: 0 is Phase A, 1 is Phase B, 2 is Phase C.
                if (i == 0)
                {
                    sw.WriteLine("Calibration Coefficients for Phase A");
                }
                else if (i == 1)
                {
                    sw.WriteLine("Calibration Coefficients for Phase B");

                }
                else if (i == 2)
                {
                    sw.WriteLine("Calibration Coefficients for Phase C");

                }
                // The operating mode picks one of two layouts. ELoad prints output low range AC
                // and DC, RPV high range AC and DC, and phase low range AC. Other modes print
                // output, voltage measurement, RPV, external signal, current measurement and phase
                // sections.
                if (DeviceContext.Instance.SteadyState.OperatingMode.Value == OperatingMode.ELoad)
                {
                    sw.WriteLine("------------------------------------------------------------------");
                    sw.WriteLine("Output Calibration:");
                    sw.WriteLine("------------------------------------------------------------------");
                    sw.WriteLine("AC Mode");
                    sw.WriteLine("----------");
                   
                    foreach (var cal in viewModel.EloadOutputCalibrationLowRange)
                    {
                        foreach (var item in cal.AcCalibrationReportCoefficients)
                        {
                            // The switch maps the phase index to the slot that SetCalCoefficients
                            // filled. Since i is only ever 0, 1 or 2, exactly one case matches;
                            // the same switch repeats in every section below.
                            switch (i)
                            {
                                case 0:
                                    sw.WriteLine(item.Text + " : " + item.PhaseACoEfficient);
                                    break;
                                case 1:
                                    sw.WriteLine(item.Text + " : " + item.PhaseBCoEfficient);
                                    break;
                                case 2:
                                    sw.WriteLine(item.Text + " : " + item.PhaseCCoEfficient);
                                    break;
                            }
                        }
                    }

                    sw.WriteLine("----------");
                    sw.WriteLine("DC Mode");
                    sw.WriteLine("----------");


                    foreach (var cal in viewModel.EloadOutputCalibrationLowRange)
                    {
                        foreach (var item in cal.DcCalibrationReportCoefficients)
                        {
                            switch (i)
                            {
                                case 0:
                                    sw.WriteLine(item.Text + " : " + item.PhaseACoEfficient);
                                    break;
                                case 1:
                                    sw.WriteLine(item.Text + " : " + item.PhaseBCoEfficient);
                                    break;
                                case 2:
                                    sw.WriteLine(item.Text + " : " + item.PhaseCCoEfficient);
                                    break;
                            }
                        }
                    }
                    sw.WriteLine("------------------------------------------------------------------");
                    sw.WriteLine("RVP (External Gain Control) :");
                    sw.WriteLine("------------------------------------------------------------------");
                    sw.WriteLine("AC Mode");
                    sw.WriteLine("----------");
                    
                    foreach (var cal in viewModel.EloadRPVCalibrationHighRange)
                    {
                        foreach (var item in cal.AcCalibrationReportCoefficients)
                        {
                            switch (i)
                            {
                                case 0:
                                    sw.WriteLine(item.Text + " : " + item.PhaseACoEfficient);
                                    break;
                                case 1:
                                    sw.WriteLine(item.Text + " : " + item.PhaseBCoEfficient);
                                    break;
                                case 2:
                                    sw.WriteLine(item.Text + " : " + item.PhaseCCoEfficient);
                                    break;
                            }
                        }
                    }
                    sw.WriteLine("----------");
                    sw.WriteLine("DC Mode");
                    sw.WriteLine("----------");
                    
                    foreach (var cal in viewModel.EloadRPVCalibrationHighRange)
                    {
                        foreach (var item in cal.DcCalibrationReportCoefficients)
                        {
                            switch (i)
                            {
                                case 0:
                                    sw.WriteLine(item.Text + " : " + item.PhaseACoEfficient);
                                    break;
                                case 1:
                                    sw.WriteLine(item.Text + " : " + item.PhaseBCoEfficient);
                                    break;
                                case 2:
                                    sw.WriteLine(item.Text + " : " + item.PhaseCCoEfficient);
                                    break;
                            }
                        }
                    }
                    sw.WriteLine("------------------------------------------------------------------");
                    sw.WriteLine("Phase Calibration:");
                    sw.WriteLine("------------------------------------------------------------------");
                    sw.WriteLine("AC Mode");
                    sw.WriteLine("----------");
                    
                    foreach (var cal in viewModel.EloadPhaseCalibrationLowRange)
                    {
                        foreach (var item in cal.AcCalibrationReportCoefficients)
                        {
                            switch (i)
                            {
                                case 0:
                                    sw.WriteLine(item.Text + " : " + item.PhaseACoEfficient);
                                    break;
                                case 1:
                                    sw.WriteLine(item.Text + " : " + item.PhaseBCoEfficient);
                                    break;
                                case 2:
                                    sw.WriteLine(item.Text + " : " + item.PhaseCCoEfficient);
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    // In this layout the output sections list high range items before low range
                    // ones under a single AC or DC heading, while the current measurement sections
                    // list low range items first.
                    sw.WriteLine("------------------------------------------------------------------");
                    sw.WriteLine("Calibration Coefficients High Voltage Range:");
                    sw.WriteLine("------------------------------------------------------------------");
                    sw.WriteLine("Output Calibration:");
                    sw.WriteLine("------------------------------------------------------------------");
                    sw.WriteLine("AC Mode");
                    sw.WriteLine("----------");
                    
                    foreach (var cal in viewModel.OutputCalibrationHighRange)
                    {
                        foreach (var item in cal.AcCalibrationReportCoefficients)
                        {
                            switch (i)
                            {
                                case 0:
                                    sw.WriteLine(item.Text + " : " + item.PhaseACoEfficient);
                                    break;
                                case 1:
                                    sw.WriteLine(item.Text + " : " + item.PhaseBCoEfficient);
                                    break;
                                case 2:
                                    sw.WriteLine(item.Text + " : " + item.PhaseCCoEfficient);
                                    break;
                            }
                        }
                    }
                    foreach (var cal in viewModel.OutputCalibrationLowRange)
                    {
                        foreach (var item in cal.AcCalibrationReportCoefficients)
                        {
                            switch (i)
                            {
                                case 0:
                                    sw.WriteLine(item.Text + " : " + item.PhaseACoEfficient);
                                    break;
                                case 1:
                                    sw.WriteLine(item.Text + " : " + item.PhaseBCoEfficient);
                                    break;
                                case 2:
                                    sw.WriteLine(item.Text + " : " + item.PhaseCCoEfficient);
                                    break;
                            }
                        }
                    }
                    sw.WriteLine("----------");
                    sw.WriteLine("DC Mode");
                    sw.WriteLine("----------");
                    foreach (var cal in viewModel.OutputCalibrationHighRange)
                    {
                        foreach (var item in cal.DcCalibrationReportCoefficients)
                        {
                            switch (i)
                            {
                                case 0:
                                    sw.WriteLine(item.Text + " : " + item.PhaseACoEfficient);
                                    break;
                                case 1:
                                    sw.WriteLine(item.Text + " : " + item.PhaseBCoEfficient);
                                    break;
                                case 2:
                                    sw.WriteLine(item.Text + " : " + item.PhaseCCoEfficient);
                                    break;
                            }
                        }
                    }
                    foreach (var cal in viewModel.OutputCalibrationLowRange)
                    {
                        foreach (var item in cal.DcCalibrationReportCoefficients)
                        {
                            switch (i)
                            {
                                case 0:
                                    sw.WriteLine(item.Text + " : " + item.PhaseACoEfficient);
                                    break;
                                case 1:
                                    sw.WriteLine(item.Text + " : " + item.PhaseBCoEfficient);
                                    break;
                                case 2:
                                    sw.WriteLine(item.Text + " : " + item.PhaseCCoEfficient);
                                    break;
                            }
                        }
                    }
                    sw.WriteLine("------------------------------------------------------------------");
                    sw.WriteLine("Voltage Measurement Calibration:");
                    sw.WriteLine("------------------------------------------------------------------");
                    sw.WriteLine("AC Mode");
                    sw.WriteLine("----------");
                   
                    foreach (var cal in viewModel.VoltageMeasurementCalibrationHighRange)
                    {
                        foreach (var item in cal.AcCalibrationReportCoefficients)
                        {
                            switch (i)
                            {
                                case 0:
                                    sw.WriteLine(item.Text + " : " + item.PhaseACoEfficient);
                                    break;
                                case 1:
                                    sw.WriteLine(item.Text + " : " + item.PhaseBCoEfficient);
                                    break;
                                case 2:
                                    sw.WriteLine(item.Text + " : " + item.PhaseCCoEfficient);
                                    break;
                            }
                        }
                    }
                    sw.WriteLine("----------");
                    sw.WriteLine("DC Mode");
                    sw.WriteLine("----------");
                   
                    foreach (var cal in viewModel.VoltageMeasurementCalibrationHighRange)
                    {
                        foreach (var item in cal.DcCalibrationReportCoefficients)
                        {
                            switch (i)
                            {
                                case 0:
                                    sw.WriteLine(item.Text + " : " + item.PhaseACoEfficient);
                                    break;
                                case 1:
                                    sw.WriteLine(item.Text + " : " + item.PhaseBCoEfficient);
                                    break;
                                case 2:
                                    sw.WriteLine(item.Text + " : " + item.PhaseCCoEfficient);
                                    break;
                            }
                        }
                    }
                    sw.WriteLine("------------------------------------------------------------------");
                    sw.WriteLine("RVP (External Gain Control) :");
                    sw.WriteLine("------------------------------------------------------------------");
                    sw.WriteLine("AC Mode");
                    sw.WriteLine("----------");
                    
                    foreach (var cal in viewModel.RPVCalibrationHighRange)
                    {
                        foreach (var item in cal.AcCalibrationReportCoefficients)
                        {
                            switch (i)
                            {
                                case 0:
                                    sw.WriteLine(item.Text + " : " + item.PhaseACoEfficient);
                                    break;
                                case 1:
                                    sw.WriteLine(item.Text + " : " + item.PhaseBCoEfficient);
                                    break;
                                case 2:
                                    sw.WriteLine(item.Text + " : " + item.PhaseCCoEfficient);
                                    break;
                            }
                        }
                    }
                    sw.WriteLine("----------");
                    sw.WriteLine("DC Mode");
                    sw.WriteLine("----------");
                   
                    foreach (var cal in viewModel.RPVCalibrationHighRange)
                    {
                        foreach (var item in cal.DcCalibrationReportCoefficients)
                        {
                            switch (i)
                            {
                                case 0:
                                    sw.WriteLine(item.Text + " : " + item.PhaseACoEfficient);
                                    break;
                                case 1:
                                    sw.WriteLine(item.Text + " : " + item.PhaseBCoEfficient);
                                    break;
                                case 2:
                                    sw.WriteLine(item.Text + " : " + item.PhaseCCoEfficient);
                                    break;
                            }
                        }
                    }
                    // External signal prints only the AC coefficients of its high range
                    // collection; its DC lists are not written.
                    sw.WriteLine("------------------------------------------------------------------");
                    sw.WriteLine("External Signal Input:");
                    sw.WriteLine("------------------------------------------------------------------");
                    sw.WriteLine("AC Mode");
                    sw.WriteLine("----------");
                    
                    foreach (var cal in viewModel.ExternalSignalCalibrationHighRange)
                    {
                        foreach (var item in cal.AcCalibrationReportCoefficients)
                        {
                            switch (i)
                            {
                                case 0:
                                    sw.WriteLine(item.Text + " : " + item.PhaseACoEfficient);
                                    break;
                                case 1:
                                    sw.WriteLine(item.Text + " : " + item.PhaseBCoEfficient);
                                    break;
                                case 2:
                                    sw.WriteLine(item.Text + " : " + item.PhaseCCoEfficient);
                                    break;
                            }
                        }
                    }
                    sw.WriteLine("------------------------------------------------------------------");
                    sw.WriteLine("Current Measurement Calibration:");
                    sw.WriteLine("------------------------------------------------------------------");
                    sw.WriteLine("AC Mode");
                    sw.WriteLine("----------");
                   
                    foreach (var cal in viewModel.CurrentMeasurementCalibrationLowRange)
                    {
                        foreach (var item in cal.AcCalibrationReportCoefficients)
                        {
                            switch (i)
                            {
                                case 0:
                                    sw.WriteLine(item.Text + " : " + item.PhaseACoEfficient);
                                    break;
                                case 1:
                                    sw.WriteLine(item.Text + " : " + item.PhaseBCoEfficient);
                                    break;
                                case 2:
                                    sw.WriteLine(item.Text + " : " + item.PhaseCCoEfficient);
                                    break;
                            }
                        }
                    }
                    foreach (var cal in viewModel.CurrentMeasurementCalibrationHighRange)
                    {
                        foreach (var item in cal.AcCalibrationReportCoefficients)
                        {
                            switch (i)
                            {
                                case 0:
                                    sw.WriteLine(item.Text + " : " + item.PhaseACoEfficient);
                                    break;
                                case 1:
                                    sw.WriteLine(item.Text + " : " + item.PhaseBCoEfficient);
                                    break;
                                case 2:
                                    sw.WriteLine(item.Text + " : " + item.PhaseCCoEfficient);
                                    break;
                            }
                        }
                    }
                    sw.WriteLine("----------");
                    sw.WriteLine("DC Mode");
                    sw.WriteLine("----------");
                    
                    foreach (var cal in viewModel.CurrentMeasurementCalibrationLowRange)
                    {
                        foreach (var item in cal.DcCalibrationReportCoefficients)
                        {
                            switch (i)
                            {
                                case 0:
                                    sw.WriteLine(item.Text + " : " + item.PhaseACoEfficient);
                                    break;
                                case 1:
                                    sw.WriteLine(item.Text + " : " + item.PhaseBCoEfficient);
                                    break;
                                case 2:
                                    sw.WriteLine(item.Text + " : " + item.PhaseCCoEfficient);
                                    break;
                            }
                        }
                    }
                    foreach (var cal in viewModel.CurrentMeasurementCalibrationHighRange)
                    {
                        foreach (var item in cal.DcCalibrationReportCoefficients)
                        {
                            switch (i)
                            {
                                case 0:
                                    sw.WriteLine(item.Text + " : " + item.PhaseACoEfficient);
                                    break;
                                case 1:
                                    sw.WriteLine(item.Text + " : " + item.PhaseBCoEfficient);
                                    break;
                                case 2:
                                    sw.WriteLine(item.Text + " : " + item.PhaseCCoEfficient);
                                    break;
                            }
                        }
                    }

                    // Phase calibration prints only the AC coefficients of the low range
                    // collection.
                    sw.WriteLine("------------------------------------------------------------------");
                    sw.WriteLine("Phase Calibration:");
                    sw.WriteLine("------------------------------------------------------------------");
                    sw.WriteLine("AC Mode");
                    sw.WriteLine("----------");
                   
                    foreach (var cal in viewModel.PhaseCalibrationLowRange)
                    {
                        foreach (var item in cal.AcCalibrationReportCoefficients)
                        {
                            switch (i)
                            {
                                case 0:
                                    sw.WriteLine(item.Text + " : " + item.PhaseACoEfficient);
                                    break;
                                case 1:
                                    sw.WriteLine(item.Text + " : " + item.PhaseBCoEfficient);
                                    break;
                                case 2:
                                    sw.WriteLine(item.Text + " : " + item.PhaseCCoEfficient);
                                    break;
                            }
                        }
                    }
                }
            }

            // Closing flushes the writer and releases the file.
            sw.Close();
        }

        /// <summary>
        /// Callback for PhaseModeMessage. A null message is ignored; otherwise its phase option is
        /// applied to the visibility flags.
        /// </summary>
        private void phaseModes_Selected(PhaseModeMessage message)
        {
            if (message != null)
            {
                OnPhaseSelection(message.PhaseMode);
            }
        }

        /// <summary>
        /// Applies the selected phase mode to the phase visibility of the coefficients.
        /// </summary>
        /// <param name="phaseMode">The selected phase mode.</param>
        private void OnPhaseSelection(OptionItem<PhaseMode> phaseMode)
        {
            // Only the option's enum value is used, so the option itself must not be null.
            SetPhaseVisibility(phaseMode.Value);
        }

        /// <summary>
        /// Sets the phase visibility.
        /// </summary>
        /// <param name="phaseMode">The phase mode.</param>
        private void SetPhaseVisibility(PhaseMode phaseMode)
        {
            // Applies one rule to every coefficient in every collection, AC and DC alike. Phase B
            // is shown only in three-phase mode, phase C in three-phase and two-phase mode, and
            // phase A is left unchanged. In any other mode both flags become false, matching the
            // single channel that ReadCofficientsperRange reads.
            viewModel.VoltageMeasurementCalibrationLowRange.ToList().ForEach(x =>
            {
                x.AcCalibrationReportCoefficients.ToList().ForEach(y =>
                {
                    y.IsPhaseBAvailable = (phaseMode == PhaseMode.ThreePhase) ? true : false;
                    y.IsPhaseCAvailable = (phaseMode == PhaseMode.ThreePhase || phaseMode == PhaseMode.TwoPhase) ? true : false;
                });
                x.DcCalibrationReportCoefficients.ToList().ForEach(y =>
                {
                    y.IsPhaseBAvailable = (phaseMode == PhaseMode.ThreePhase) ? true : false;
                    y.IsPhaseCAvailable = (phaseMode == PhaseMode.ThreePhase || phaseMode == PhaseMode.TwoPhase) ? true : false;
                });
            });

            viewModel.VoltageMeasurementCalibrationHighRange.ToList().ForEach(x =>
            {
                x.AcCalibrationReportCoefficients.ToList().ForEach(y =>
                {
                    y.IsPhaseBAvailable = (phaseMode == PhaseMode.ThreePhase) ? true : false;
                    y.IsPhaseCAvailable = (phaseMode == PhaseMode.ThreePhase || phaseMode == PhaseMode.TwoPhase) ? true : false;
                });
                x.DcCalibrationReportCoefficients.ToList().ForEach(y =>
                {
                    y.IsPhaseBAvailable = (phaseMode == PhaseMode.ThreePhase) ? true : false;
                    y.IsPhaseCAvailable = (phaseMode == PhaseMode.ThreePhase || phaseMode == PhaseMode.TwoPhase) ? true : false;
                });
            });

            viewModel.CurrentMeasurementCalibrationLowRange.ToList().ForEach(x =>
            {
                x.AcCalibrationReportCoefficients.ToList().ForEach(y =>
                {
                    y.IsPhaseBAvailable = (phaseMode == PhaseMode.ThreePhase) ? true : false;
                    y.IsPhaseCAvailable = (phaseMode == PhaseMode.ThreePhase || phaseMode == PhaseMode.TwoPhase) ? true : false;
                });
                x.DcCalibrationReportCoefficients.ToList().ForEach(y =>
                {
                    y.IsPhaseBAvailable = (phaseMode == PhaseMode.ThreePhase) ? true : false;
                    y.IsPhaseCAvailable = (phaseMode == PhaseMode.ThreePhase || phaseMode == PhaseMode.TwoPhase) ? true : false;
                });
            });

            viewModel.CurrentMeasurementCalibrationHighRange.ToList().ForEach(x =>
            {
                x.AcCalibrationReportCoefficients.ToList().ForEach(y =>
                {
                    y.IsPhaseBAvailable = (phaseMode == PhaseMode.ThreePhase) ? true : false;
                    y.IsPhaseCAvailable = (phaseMode == PhaseMode.ThreePhase || phaseMode == PhaseMode.TwoPhase) ? true : false;
                });
                x.DcCalibrationReportCoefficients.ToList().ForEach(y =>
                {
                    y.IsPhaseBAvailable = (phaseMode == PhaseMode.ThreePhase) ? true : false;
                    y.IsPhaseCAvailable = (phaseMode == PhaseMode.ThreePhase || phaseMode == PhaseMode.TwoPhase) ? true : false;
                });
            });

            viewModel.OutputCalibrationLowRange.ToList().ForEach(x =>
            {
                x.AcCalibrationReportCoefficients.ToList().ForEach(y =>
                {
                    y.IsPhaseBAvailable = (phaseMode == PhaseMode.ThreePhase) ? true : false;
                    y.IsPhaseCAvailable = (phaseMode == PhaseMode.ThreePhase || phaseMode == PhaseMode.TwoPhase) ? true : false;
                });
                x.DcCalibrationReportCoefficients.ToList().ForEach(y =>
                {
                    y.IsPhaseBAvailable = (phaseMode == PhaseMode.ThreePhase) ? true : false;
                    y.IsPhaseCAvailable = (phaseMode == PhaseMode.ThreePhase || phaseMode == PhaseMode.TwoPhase) ? true : false;
                });
            });

            viewModel.OutputCalibrationHighRange.ToList().ForEach(x =>
            {
                x.AcCalibrationReportCoefficients.ToList().ForEach(y =>
                {
                    y.IsPhaseBAvailable = (phaseMode == PhaseMode.ThreePhase) ? true : false;
                    y.IsPhaseCAvailable = (phaseMode == PhaseMode.ThreePhase || phaseMode == PhaseMode.TwoPhase) ? true : false;
                });
                x.DcCalibrationReportCoefficients.ToList().ForEach(y =>
                {
                    y.IsPhaseBAvailable = (phaseMode == PhaseMode.ThreePhase) ? true : false;
                    y.IsPhaseCAvailable = (phaseMode == PhaseMode.ThreePhase || phaseMode == PhaseMode.TwoPhase) ? true : false;
                });
            });

            // The ELoad collections get the same flags whatever the current operating mode is.
            viewModel.EloadOutputCalibrationLowRange.ToList().ForEach(x =>
            {
                x.AcCalibrationReportCoefficients.ToList().ForEach(y =>
                {
                    y.IsPhaseBAvailable = (phaseMode == PhaseMode.ThreePhase) ? true : false;
                    y.IsPhaseCAvailable = (phaseMode == PhaseMode.ThreePhase || phaseMode == PhaseMode.TwoPhase) ? true : false;
                });
                x.DcCalibrationReportCoefficients.ToList().ForEach(y =>
                {
                    y.IsPhaseBAvailable = (phaseMode == PhaseMode.ThreePhase) ? true : false;
                    y.IsPhaseCAvailable = (phaseMode == PhaseMode.ThreePhase || phaseMode == PhaseMode.TwoPhase) ? true : false;
                });
            });

            viewModel.EloadPhaseCalibrationLowRange.ToList().ForEach(x =>
            {
                x.AcCalibrationReportCoefficients.ToList().ForEach(y =>
                {
                    y.IsPhaseBAvailable = (phaseMode == PhaseMode.ThreePhase) ? true : false;
                    y.IsPhaseCAvailable = (phaseMode == PhaseMode.ThreePhase || phaseMode == PhaseMode.TwoPhase) ? true : false;
                });
                x.DcCalibrationReportCoefficients.ToList().ForEach(y =>
                {
                    y.IsPhaseBAvailable = (phaseMode == PhaseMode.ThreePhase) ? true : false;
                    y.IsPhaseCAvailable = (phaseMode == PhaseMode.ThreePhase || phaseMode == PhaseMode.TwoPhase) ? true : false;
                });
            });

            viewModel.EloadRPVCalibrationHighRange.ToList().ForEach(x =>
            {
                x.AcCalibrationReportCoefficients.ToList().ForEach(y =>
                {
                    y.IsPhaseBAvailable = (phaseMode == PhaseMode.ThreePhase) ? true : false;
                    y.IsPhaseCAvailable = (phaseMode == PhaseMode.ThreePhase || phaseMode == PhaseMode.TwoPhase) ? true : false;
                });
                x.DcCalibrationReportCoefficients.ToList().ForEach(y =>
                {
                    y.IsPhaseBAvailable = (phaseMode == PhaseMode.ThreePhase) ? true : false;
                    y.IsPhaseCAvailable = (phaseMode == PhaseMode.ThreePhase || phaseMode == PhaseMode.TwoPhase) ? true : false;
                });
            });

            // The RPV and external signal low range collections are updated too;
            // ReadCofficientsperRange does not fill them, but WriteDataToCSVFile reads them.
            viewModel.RPVCalibrationLowRange.ToList().ForEach(x =>
            {
                x.AcCalibrationReportCoefficients.ToList().ForEach(y =>
                {
                    y.IsPhaseBAvailable = (phaseMode == PhaseMode.ThreePhase) ? true : false;
                    y.IsPhaseCAvailable = (phaseMode == PhaseMode.ThreePhase || phaseMode == PhaseMode.TwoPhase) ? true : false;
                });
                x.DcCalibrationReportCoefficients.ToList().ForEach(y =>
                {
                    y.IsPhaseBAvailable = (phaseMode == PhaseMode.ThreePhase) ? true : false;
                    y.IsPhaseCAvailable = (phaseMode == PhaseMode.ThreePhase || phaseMode == PhaseMode.TwoPhase) ? true : false;
                });
            });

            viewModel.RPVCalibrationHighRange.ToList().ForEach(x =>
            {
                x.AcCalibrationReportCoefficients.ToList().ForEach(y =>
                {
                    y.IsPhaseBAvailable = (phaseMode == PhaseMode.ThreePhase) ? true : false;
                    y.IsPhaseCAvailable = (phaseMode == PhaseMode.ThreePhase || phaseMode == PhaseMode.TwoPhase) ? true : false;
                });
                x.DcCalibrationReportCoefficients.ToList().ForEach(y =>
                {
                    y.IsPhaseBAvailable = (phaseMode == PhaseMode.ThreePhase) ? true : false;
                    y.IsPhaseCAvailable = (phaseMode == PhaseMode.ThreePhase || phaseMode == PhaseMode.TwoPhase) ? true : false;
                });
            });


            viewModel.ExternalSignalCalibrationLowRange.ToList().ForEach(x =>
            {
                x.AcCalibrationReportCoefficients.ToList().ForEach(y =>
                {
                    y.IsPhaseBAvailable = (phaseMode == PhaseMode.ThreePhase) ? true : false;
                    y.IsPhaseCAvailable = (phaseMode == PhaseMode.ThreePhase || phaseMode == PhaseMode.TwoPhase) ? true : false;
                });
                x.DcCalibrationReportCoefficients.ToList().ForEach(y =>
                {
                    y.IsPhaseBAvailable = (phaseMode == PhaseMode.ThreePhase) ? true : false;
                    y.IsPhaseCAvailable = (phaseMode == PhaseMode.ThreePhase || phaseMode == PhaseMode.TwoPhase) ? true : false;
                });
            });
            viewModel.ExternalSignalCalibrationHighRange.ToList().ForEach(x =>
            {
                x.AcCalibrationReportCoefficients.ToList().ForEach(y =>
                {
                    y.IsPhaseBAvailable = (phaseMode == PhaseMode.ThreePhase) ? true : false;
                    y.IsPhaseCAvailable = (phaseMode == PhaseMode.ThreePhase || phaseMode == PhaseMode.TwoPhase) ? true : false;
                });
                x.DcCalibrationReportCoefficients.ToList().ForEach(y =>
                {
                    y.IsPhaseBAvailable = (phaseMode == PhaseMode.ThreePhase) ? true : false;
                    y.IsPhaseCAvailable = (phaseMode == PhaseMode.ThreePhase || phaseMode == PhaseMode.TwoPhase) ? true : false;
                });
            });

            viewModel.PhaseCalibrationLowRange.ToList().ForEach(x =>
            {
                x.AcCalibrationReportCoefficients.ToList().ForEach(y =>
                {
                    y.IsPhaseBAvailable = (phaseMode == PhaseMode.ThreePhase) ? true : false;
                    y.IsPhaseCAvailable = (phaseMode == PhaseMode.ThreePhase || phaseMode == PhaseMode.TwoPhase) ? true : false;
                });
                x.DcCalibrationReportCoefficients.ToList().ForEach(y =>
                {
                    y.IsPhaseBAvailable = (phaseMode == PhaseMode.ThreePhase) ? true : false;
                    y.IsPhaseCAvailable = (phaseMode == PhaseMode.ThreePhase || phaseMode == PhaseMode.TwoPhase) ? true : false;
                });
            });
        }
        #endregion Private Methods

        #region Public Methods
        /// <summary>
        /// Resets the view to the password screen with an empty input and rebuilds both range lists
        /// from the device's current allowed values. It also reapplies phase visibility for the
        /// current phase mode. Call it before any read or save, since both depend on the range
        /// lists built here.
        /// </summary>
        public void Initialize()
        {
            viewModel.CalibrationInput = string.Empty;
            viewModel.UIItemTemplate = CalibrationPwdTemplate;

            // Clearing first keeps repeated calls from piling up duplicate ranges.
            AcVoltageRanges.Clear();
            DcVoltageRanges.Clear();
            // Each allowed value becomes an option. Its Description becomes the Text that
            // ReadCofficientsperRange sends with VOLT:RANG and that the report header prints, and
            // its ID is parsed into a VoltageRangeMode.
            DeviceSettingProvider.Instance.AcVoltageRange.DeviceSettingEnumaration.AllowedValues.ForEach(x =>
            {
                var option = new OptionItem<VoltageRangeMode>();
                option.Text = x.Description;
                option.Value = PowerSeries.Core.Mvvm.Helpers.Utilities.ParseEnum<VoltageRangeMode>(x.ID);
                AcVoltageRanges.Add(option);
            });

            DeviceSettingProvider.Instance.DcVoltageRange.DeviceSettingEnumaration.AllowedValues.ForEach(x =>
            {
                var option = new OptionItem<VoltageRangeMode>();
                option.Text = x.Description;
                option.Value = PowerSeries.Core.Mvvm.Helpers.Utilities.ParseEnum<VoltageRangeMode>(x.ID);
                DcVoltageRanges.Add(option);
            });

            // Passes the shared steady state's phase option, so the visibility flags match the
            // device before any PhaseModeMessage arrives.
            OnPhaseSelection(DeviceContext.Instance.SteadyState.PhaseMode);

            // Uses the same start sequence as OnValidatePasswordCommand without changing the
            // template. As there, the finally block resets IsRunning as soon as the task has
            // started.
            if (viewModel.CalibrationInput == CAL_USER_INPUT)
            {
                try
                {
                    viewModel.IsRunning = true;
                    var t1 = new Task(ReadCalCoefficientsWhileBusy);
                    t1.Start();
                }
                catch (Exception)
                {
                    viewModel.IsRunning = false;
                }
                finally
                {
                    viewModel.IsRunning = false;
                }
            }
        }
        #endregion Public Methods
    }
}
