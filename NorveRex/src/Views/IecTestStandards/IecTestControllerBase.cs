using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Win32;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Common.Logging;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.PresentationEntities;
using PowerSeries.Services;
using Telerik.Reporting;
using Telerik.Windows.Controls;

namespace NorveRex.Views.IecTestStandards
{
    /// <summary>
    /// What the EN/IEC 61000-4-x test screens share: the source and the application controller, the
    /// progress log, cancel and pause of a running test, list runs on the source, the test file dialogs
    /// and the report.
    /// </summary>
    public abstract class IecTestControllerBase
    {
        protected readonly ApplicationController controller;
        protected readonly DeviceCommunicationService communicationService;
        protected CancellationTokenSource cancelTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Set while the test may go on; reset while it is paused.
        /// </summary>
        protected readonly ManualResetEvent pauseEvent = new ManualResetEvent(true);

        protected IecTestControllerBase()
        {
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
        }

        /// <summary>
        /// The progress log the screen shows.
        /// </summary>
        protected abstract ObservableCollection<TestProgressItem> ProgressLogs { get; }

        protected void AddTestprogressMessage(string message, TestProgressItemType type)
        {
            Application.Current.Dispatcher.Invoke(() => ProgressLogs.Add(new TestProgressItem { Message = message, ItemType = type }));
        }

        protected void ClearTestprogressMessages()
        {
            Application.Current.Dispatcher.Invoke(() => ProgressLogs.Clear());
        }

        /// <summary>
        /// Throws when the test was aborted and blocks while it is paused.
        /// </summary>
        protected void CheckAbortOrPause()
        {
            cancelTokenSource.Token.ThrowIfCancellationRequested();
            pauseEvent.WaitOne();
            cancelTokenSource.Token.ThrowIfCancellationRequested();
        }

        /// <summary>
        /// Waits whole seconds, reporting each one, and stops at once on abort.
        /// </summary>
        protected void WaitSeconds(double seconds, Action<int, int> reportProgress)
        {
            int total = (int)Math.Ceiling(seconds);
            for (int second = 1; second <= total; second++)
            {
                CheckAbortOrPause();
                reportProgress(second, total);
                cancelTokenSource.Token.WaitHandle.WaitOne(1000);
            }
        }

        /// <summary>
        /// Polls "*opc?" until the source has finished the operation it was given.
        /// </summary>
        protected void WaitForOperationComplete()
        {
            string reply = "0";
            do
            {
                CheckAbortOrPause();
                Thread.Sleep(500);
                ReadOperationResult result = communicationService.Read("*opc?");
                if (result.IsOperationSuccessful)
                {
                    reply = result.DeviceValue.Trim();
                }
            }
            while (reply != "1" && reply != "+1");
        }

        /// <summary>
        /// Polls "trig:stat?" until the transient system is idle again.
        /// </summary>
        protected void WaitTillTriggerStateGetsIdle()
        {
            string state = "idle";
            do
            {
                CheckAbortOrPause();
                Thread.Sleep(500);
                ReadOperationResult result = communicationService.Read("trig:stat?");
                if (result.IsOperationSuccessful)
                {
                    state = result.DeviceValue.Trim();
                }
            }
            while (!state.Equals("idle", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Runs one list on the selected outputs: every list holds one value per point, voltage values
        /// with their slews and the dwell of each point, and, when given, the frequency values with
        /// their slews. The list runs <paramref name="count"/> times, then the outputs return to fixed
        /// mode.
        /// </summary>
        protected void RunList(IList<double> voltages, IList<string> voltageSlews, IList<double> frequencies, IList<string> frequencySlews, IList<double> dwells, int count)
        {
            CheckAbortOrPause();
            communicationService.Write("trig:tran:source imm;:list:step auto;:list:rep 0;:list:coun " + Math.Max(1, count).ToString(CultureInfo.InvariantCulture));
            communicationService.Write("list:dwell " + Join(dwells));
            if (frequencies != null)
            {
                communicationService.Write("freq:mode list;:freq:slew:mode list");
                communicationService.Write("list:freq " + Join(frequencies));
                communicationService.Write("list:freq:slew " + string.Join(",", frequencySlews));
            }
            if (voltages != null)
            {
                communicationService.Write("volt:mode list;:volt:slew:mode list");
                communicationService.Write("list:volt " + Join(voltages));
                communicationService.Write("list:volt:slew " + string.Join(",", voltageSlews));
            }
            communicationService.Write(":init");
            try
            {
                WaitTillTriggerStateGetsIdle();
            }
            finally
            {
                communicationService.Write("abort");
                communicationService.Write("volt:mode fix;:volt:slew:mode fix;:freq:mode fix;:freq:slew:mode fix");
            }
        }

        protected static string Join(IEnumerable<double> values)
        {
            return string.Join(",", values.Select(v => Math.Round(v, 4).ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Slew (per second) that moves from one level to another in the given time, or MAX when the
        /// time is 0.
        /// </summary>
        protected static string Slew(double from, double to, double seconds)
        {
            return seconds <= 0 ? "MAX" : Math.Round(Math.Abs(to - from) / seconds, 4).ToString(CultureInfo.InvariantCulture);
        }

        protected void SetDeviceBusy(bool isBusy)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                DeviceContext.Instance.IsDeviceBusy = isBusy;
                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
            }, DispatcherPriority.Send);
        }

        /// <summary>
        /// Asks the operator at the end of a run whether the equipment under test still works and
        /// hands the verdict to <paramref name="setTestResult"/>: Yes gives PASS, anything else FAIL.
        /// </summary>
        protected void QueryTestResult(Action<string> setTestResult)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                DialogParameters parameters = new DialogParameters
                {
                    Content = "Is the equipment under test still functional?",
                    OkButtonContent = "Yes",
                    CancelButtonContent = "No",
                };
                parameters.Closed += (sender, e) => setTestResult(e.DialogResult.GetValueOrDefault() ? "PASS" : "FAIL");
                parameters.Owner = Application.Current.MainWindow;
                RadWindow.Confirm(parameters);
            });
        }

        /// <summary>
        /// Asks for a test file to open in the test library folder; null when cancelled.
        /// </summary>
        protected string ShowOpenFileDialog(string folder, string filter)
        {
            string fileName = null;
            Application.Current.Dispatcher.Invoke(() =>
            {
                var dialog = new OpenFileDialog { Filter = filter, InitialDirectory = TestLibraryFolder(folder) };
                if (dialog.ShowDialog().GetValueOrDefault() && File.Exists(dialog.FileName))
                {
                    fileName = dialog.FileName;
                }
            });
            return fileName;
        }

        /// <summary>
        /// Asks for the test file to save into the test library folder; null when cancelled.
        /// </summary>
        protected string ShowSaveFileDialog(string folder, string filter)
        {
            string fileName = null;
            Application.Current.Dispatcher.Invoke(() =>
            {
                var dialog = new SaveFileDialog { Filter = filter, InitialDirectory = TestLibraryFolder(folder) };
                if (dialog.ShowDialog().GetValueOrDefault())
                {
                    fileName = dialog.FileName;
                }
            });
            return fileName;
        }

        private static string TestLibraryFolder(string folder)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestLibrary", folder);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Saves the test settings as XML; a failure is logged and reported.
        /// </summary>
        protected void SaveTestFile<T>(T settings, string fileName) where T : class
        {
            try
            {
                ObjectXMLSerializer<T>.Save(settings, fileName);
                controller.NotifyToStatusBar("Test settings saved to " + fileName);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
                controller.NotifyToStatusBar("Unable to save the test settings: " + ex.Message);
            }
        }

        /// <summary>
        /// Reads test settings saved as XML; null (reported) when the file cannot be read.
        /// </summary>
        protected T OpenTestFile<T>(string fileName) where T : class
        {
            try
            {
                return ObjectXMLSerializer<T>.Load(fileName, SerializedFormat.Document);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
                controller.NotifyToStatusBar("Unable to open the test settings: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Shows the report with its one data record in the screen's report viewer.
        /// </summary>
        protected static void ShowReport(Telerik.Reporting.Report report, object reportData, Telerik.ReportViewer.Wpf.ReportViewer reportViewer)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                report.PageSettings.Landscape = false;
                report.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A4;
                report.DataSource = new ObjectDataSource { DataSource = new List<object> { reportData } };
                reportViewer.ReportSource = new InstanceReportSource { ReportDocument = report };
                reportViewer.RefreshReport();
            });
        }

        /// <summary>
        /// Fills the fields every IEC report model holds (print date, version, result, test conditions
        /// and observations); a field the model lacks is skipped.
        /// </summary>
        protected static void FillCommonReportFields(object reportModel, UserData userData, string observations, string testResult)
        {
            var values = new Dictionary<string, string>
            {
                { "ReportPrintedDate", DateTime.Now.ToShortDateString() },
                { "Version", DeviceContext.Instance.DeviceInfo != null ? DeviceContext.Instance.DeviceInfo.Model : string.Empty },
                { "TestResult", testResult },
                { "TestOperator", userData.TestedBy },
                { "TestSite", userData.TestSite },
                { "EUT", userData.EUT },
                { "Temprature", userData.Temperature },
                { "Humidity", userData.Humidity },
                { "Pressure", userData.Pressure },
                { "Comments", userData.Comment },
                { "Observations", observations }
            };
            foreach (var value in values)
            {
                var property = reportModel.GetType().GetProperty(value.Key);
                if (property != null && property.CanWrite)
                {
                    property.SetValue(reportModel, value.Value, null);
                }
            }
        }

        /// <summary>
        /// Sends a query and returns the first number of the answer, rounded to 3 decimals; 0 when the
        /// source gives no answer or no number.
        /// </summary>
        protected double ReadDouble(string query)
        {
            ReadOperationResult result = communicationService.Read(query);
            double value;
            if (result == null || !result.IsOperationSuccessful || result.DeviceValue == null
                || !double.TryParse(result.DeviceValue.Split(',')[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return 0;
            }
            return Math.Round(value, 3);
        }

        /// <summary>
        /// Sends a query whose answer is a comma-separated list of numbers (an acquisition or a
        /// harmonics array) and returns them; unreadable entries are left out.
        /// </summary>
        protected List<double> ReadArray(string query)
        {
            var values = new List<double>();
            ReadOperationResult result = communicationService.Read(query);
            if (result == null || !result.IsOperationSuccessful || string.IsNullOrEmpty(result.DeviceValue))
            {
                return values;
            }
            foreach (string item in result.DeviceValue.Split(','))
            {
                double value;
                if (double.TryParse(item.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    values.Add(value);
                }
            }
            return values;
        }

        /// <summary>
        /// True when the source answers that its voltage is within 2 % of the nominal value.
        /// </summary>
        protected bool IsOutputRegulated(double nominalVoltage, out double measuredVoltage)
        {
            measuredVoltage = 0;
            ReadOperationResult result = communicationService.Read(DeviceContext.Instance.SteadyState.VoltageMode.Value == PowerSeries.Common.Enums.VoltageMode.DC ? "meas:volt:dc?" : "meas:volt:ac?");
            if (!result.IsOperationSuccessful || !double.TryParse(result.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out measuredVoltage))
            {
                return false;
            }
            return Math.Abs(measuredVoltage - nominalVoltage) <= nominalVoltage * 0.02;
        }
    }
}
