using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;
using PowerSeries.Common.Logging;
using PowerSeries.Core.Mvvm;
using PowerSeries.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

namespace NorveRex.Views.Calibration
{
    /// <summary>
    /// Calibration report of one product family, the way SQCalReportViewController reads the
    /// Sequoia's: after the calibration password, every coefficient row's query is sent for each
    /// active phase, first with the output in AC and then in DC, in the low range for the
    /// low-range tables and in the high range for the others; the table can be read again and
    /// saved to a text file.
    /// </summary>
    public abstract class CalibrationReportController
    {
        private static readonly string CAL_USER_INPUT = NorveRex.Properties.Settings.Default.CalibrationPassword;
        private readonly SQCalReportControl view;
        private readonly ASTCalReportViewModel viewModel;
        private readonly DataTemplate calibrationPwdTemplate;
        private readonly DataTemplate calibrationReportTemplate;
        protected readonly ApplicationController controller;
        protected readonly DeviceCommunicationService communicationService;

        /// <summary>
        /// Builds the view and view model and wires the commands.
        /// </summary>
        protected CalibrationReportController()
        {
            view = new SQCalReportControl();
            viewModel = new ASTCalReportViewModel();
            view.DataContext = viewModel;
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            calibrationPwdTemplate = view.FindResource("CalibrationPwdTemplate") as DataTemplate;
            calibrationReportTemplate = view.FindResource("CalibrationReportTemplate") as DataTemplate;
            viewModel.ValidatePasswordCommand = new RelayCommand<string>(commandParamter => OnValidatePasswordCommand());
            viewModel.RefreshCommand = new RelayCommand<string>(commandParamter => OnRefreshCommand());
            viewModel.SaveToFileCommand = new RelayCommand<string>(commandParamter => OnSaveToFileCommand());
        }

        /// <summary>
        /// The screen.
        /// </summary>
        public SQCalReportControl View
        {
            get { return view; }
        }

        /// <summary>
        /// Each time the screen opens, the password is asked again.
        /// </summary>
        public void Initialize()
        {
            viewModel.UIItemTemplate = calibrationPwdTemplate;
            viewModel.CalibrationInput = string.Empty;
            viewModel.ValidationMessage = string.Empty;
            if (HasRangeNamedCoefficients)
            {
                FillRangeNamedTables();
            }
        }

        /// <summary>
        /// True for sources whose output calibration writes the constants named by range
        /// (CAL:VOLT:AC|DC:LRAN|HRAN…) and whose measurement calibration writes those at ambient
        /// temperature (cal:meas:volt|curr:amb:…); their report reads these in place of the AST
        /// output and measurement rows.
        /// </summary>
        protected virtual bool HasRangeNamedCoefficients
        {
            get { return false; }
        }

        /// <summary>
        /// The output rows of each range, the ambient measurement rows and the output, external
        /// sync and auxiliary phase rows, with the commands the output and measurement
        /// calibrations write; no calibration of these sources writes the RPV and external signal
        /// rows, so they are left out.
        /// </summary>
        private void FillRangeNamedTables()
        {
            foreach (string range in new[] { "LRAN", "HRAN" })
            {
                Fill(range == "LRAN" ? viewModel.OutputCalibrationLowRange : viewModel.OutputCalibrationHighRange, range == "LRAN" ? "Output (Low Range)" : "Output (High Range)",
                    new[] { ("AC Zero Adjust", "CAL:VOLT:AC:" + range + ":ZERO?"), ("Output Cal Factor", "CAL:VOLT:AC:" + range + ":FSC?"), ("High Frequency Cal Factor", "CAL:VOLT:HFR?") },
                    new[] { ("DC Zero Adjust", "CAL:VOLT:DC:" + range + ":ZERO?"), ("Positive Full Scale", "CAL:VOLT:DC:" + range + "?"), ("Negative Full Scale", "CAL:VOLT:DC:" + range + ":NEG?") });
            }

            Fill(viewModel.VoltageMeasurementCalibrationHighRange, "Voltage Measurement", new[] { ("Linearity Adjust", "cal:meas:volt:amb:ac?") }, new[] { ("Linearity Adjust", "cal:meas:volt:amb:dc?") });
            viewModel.CurrentMeasurementCalibrationLowRange.Clear();
            Fill(viewModel.CurrentMeasurementCalibrationHighRange, "Current Measurement", new[] { ("Linearity Adjust", "cal:meas:curr:amb:ac?") },
                new[] { ("Linearity Adjust", "cal:meas:curr:amb:dc?"), ("DC Offset Adjust", "cal:meas:curr:amb:dc:zero?") });
            Fill(viewModel.PhaseCalibrationLowRange, "Phase Calibration", new[] { ("Output Phase", "cal:phase?"), ("External Sync", "cal:phase? sense"), ("Auxiliary", "cal:phase? ext") }, new (string, string)[0]);
            viewModel.RPVCalibrationHighRange.Clear();
            viewModel.ExternalSignalCalibrationHighRange.Clear();
        }

        /// <summary>
        /// Replaces a table's rows with one section of these AC and DC rows (text and query).
        /// </summary>
        private static void Fill(ObservableCollection<ASTCalibrationReportItem> table, string title, (string Text, string Query)[] acRows, (string Text, string Query)[] dcRows)
        {
            ASTCalibrationReportItem section = new ASTCalibrationReportItem { CalibrationTitle = title };
            foreach ((string text, string query) in acRows)
            {
                section.AcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents> { Text = text, ScpiCommand = query });
            }

            foreach ((string text, string query) in dcRows)
            {
                section.DcCalibrationReportCoefficients.Add(new CalibrationReportItem<ASTCalibrationReportCoefficents> { Text = text, ScpiCommand = query });
            }

            table.Clear();
            table.Add(section);
        }

        private void OnValidatePasswordCommand()
        {
            if (viewModel.CalibrationInput == CAL_USER_INPUT)
            {
                viewModel.ValidationMessage = string.Empty;
                viewModel.UIItemTemplate = calibrationReportTemplate;
                OnRefreshCommand();
            }
            else
            {
                viewModel.ValidationMessage = "Invalid calibration password. Access denied";
            }
        }

        private async void OnRefreshCommand()
        {
            viewModel.IsRunning = true;
            viewModel.MessageText = "Reading calibration coefficients. Please wait..";
            try
            {
                await Task.Run(() => ReadCalCoefficients());
                viewModel.MessageText = string.Empty;
            }
            catch (Exception exception)
            {
                viewModel.MessageText = "Reading the calibration coefficients failed";
                Logger.Log(exception, exception.Message);
            }
            finally
            {
                viewModel.IsRunning = false;
            }
        }

        /// <summary>
        /// Reads every table in AC and then in DC output mode; the output is left in DC.
        /// </summary>
        private void ReadCalCoefficients()
        {
            OptionItem<VoltageRangeMode> lowRange = controller.SteadyStateViewModel.VoltageRanges.FirstOrDefault(x => x.Value == VoltageRangeMode.Low120 || x.Value == VoltageRangeMode.LowRange);
            OptionItem<VoltageRangeMode> highRange = controller.SteadyStateViewModel.VoltageRanges.FirstOrDefault(x => x.Value == VoltageRangeMode.High240 || x.Value == VoltageRangeMode.HighRange);
            foreach (bool isAC in new[] { true, false })
            {
                communicationService.Write("SOURCE:MODE " + (isAC ? "AC" : "DC"));
                if (lowRange != null)
                {
                    communicationService.Write("VOLT:RANG " + lowRange.Text);
                    ReadTables(isAC, viewModel.VoltageMeasurementCalibrationLowRange, viewModel.CurrentMeasurementCalibrationLowRange,
                        viewModel.OutputCalibrationLowRange, viewModel.PhaseCalibrationLowRange, viewModel.RPVCalibrationLowRange, viewModel.ExternalSignalCalibrationLowRange);
                }

                if (highRange != null)
                {
                    communicationService.Write("VOLT:RANG " + highRange.Text);
                }

                ReadTables(isAC, viewModel.VoltageMeasurementCalibrationHighRange, viewModel.CurrentMeasurementCalibrationHighRange,
                    viewModel.OutputCalibrationHighRange, viewModel.RPVCalibrationHighRange, viewModel.ExternalSignalCalibrationHighRange);
            }
        }

        /// <summary>
        /// Selects each phase the phase mode has (A alone, A and C in split phase, or A, B and C)
        /// and stores each row's reply in that phase's column.
        /// </summary>
        private void ReadTables(bool isAC, params ObservableCollection<ASTCalibrationReportItem>[] tables)
        {
            PhaseMode phaseMode = DeviceContext.Instance.SteadyState.PhaseMode.Value;
            int[] phases = phaseMode == PhaseMode.Single ? new[] { 1 } : phaseMode == PhaseMode.Split ? new[] { 1, 3 } : new[] { 1, 2, 3 };
            foreach (int phase in phases)
            {
                communicationService.Write("inst:nsel " + phase.ToString(CultureInfo.InvariantCulture));
                foreach (ASTCalibrationReportItem table in tables.SelectMany(x => x))
                {
                    foreach (CalibrationReportItem<ASTCalibrationReportCoefficents> item in isAC ? table.AcCalibrationReportCoefficients : table.DcCalibrationReportCoefficients)
                    {
                        string value = controller.SendScpiCommandToDevice(item.ScpiCommand);
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            if (phase == 1 && item.IsPhaseAAvailable)
                            {
                                item.PhaseACoEfficient = value;
                                item.CoEfficientValue = value;
                            }
                            else if (phase == 2 && item.IsPhaseBAvailable)
                            {
                                item.PhaseBCoEfficient = value;
                            }
                            else if (phase == 3 && item.IsPhaseCAvailable)
                            {
                                item.PhaseCCoEfficient = value;
                            }
                        });
                    }
                }
            }
        }

        private void OnSaveToFileCommand()
        {
            System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog
            {
                FileName = "Calibration Data",
                DefaultExt = ".txt",
                Filter = "CI Calibration Data|*.txt",
            };
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.FileName))
            {
                File.WriteAllText(dialog.FileName, ReportText());
                controller.NotifyToStatusBar("Calibration report is saved to file");
            }
        }

        /// <summary>
        /// The report as text: each table's title, then each AC and DC row with its phase A, B and
        /// C coefficients, tab-separated.
        /// </summary>
        public string ReportText()
        {
            StringBuilder report = new StringBuilder();
            report.AppendLine("Calibration Report " + DateTime.Now.ToString(CultureInfo.InvariantCulture));
            var tables = new List<ObservableCollection<ASTCalibrationReportItem>>
            {
                viewModel.OutputCalibrationLowRange, viewModel.OutputCalibrationHighRange,
                viewModel.VoltageMeasurementCalibrationLowRange, viewModel.VoltageMeasurementCalibrationHighRange,
                viewModel.CurrentMeasurementCalibrationLowRange, viewModel.CurrentMeasurementCalibrationHighRange,
                viewModel.PhaseCalibrationLowRange, viewModel.RPVCalibrationLowRange, viewModel.RPVCalibrationHighRange,
                viewModel.ExternalSignalCalibrationLowRange, viewModel.ExternalSignalCalibrationHighRange,
            };
            foreach (ASTCalibrationReportItem table in tables.SelectMany(x => x))
            {
                report.AppendLine(table.CalibrationTitle);
                foreach (var row in table.AcCalibrationReportCoefficients.Select(x => new { Mode = "AC", Item = x }).Concat(table.DcCalibrationReportCoefficients.Select(x => new { Mode = "DC", Item = x })))
                {
                    report.AppendLine(string.Join("\t", row.Mode, row.Item.Text, row.Item.PhaseACoEfficient, row.Item.PhaseBCoEfficient, row.Item.PhaseCCoEfficient));
                }
            }

            return report.ToString();
        }
    }
}
