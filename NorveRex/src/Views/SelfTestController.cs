/*
 * Runs the device's built-in self-test and reports the outcome through a static view model bound
 * to the Self-Test view. The static constructor resolves the application controller and
 * communication service, binds the view, and creates the single instance, whose constructor wires
 * the run command. A run raises the busy flag, executes the test on a background task and clears
 * the flag afterwards. The test prepares the device, checks that it answers an identity query,
 * runs the self-test query and sets Pass or Fail. Status colours and log entries are marshalled
 * onto the UI dispatcher because the test runs off the UI thread.
 */
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.PresentationEntities;
using PowerSeries.Services;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace NorveRex.Views
{
    public class SelfTestController
    {
        private static SelfTestControl view = new SelfTestControl();
        private static SelfTestViewModel viewModel = new SelfTestViewModel();
        private static DeviceCommunicationService communicationService = null;
        private CancellationTokenSource runTaskCancellationTokenSource;
        private CancellationTokenSource abortTaskCancellationTokenSource;
        private static ApplicationController controller = null;
        private List<OptionItem<ModulationType>> Modulations;

        public static readonly SelfTestController Instance;
        /// <summary>
        /// Instance is created last, after the services are resolved and the view is bound to the
        /// view model.
        /// </summary>
        static SelfTestController()
        {
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            view.DataContext = viewModel;
            Instance = new SelfTestController();
        }

        /// <summary>
        /// The constructor is private, so Instance is the only object whose run command the view
        /// model holds.
        /// </summary>
        private SelfTestController()
        {
            viewModel.RunCommand = new PowerSeries.Core.Mvvm.RelayCommand<string>((commandParamter) => this.OnRunCommand(commandParamter));
        }

        public SelfTestViewModel ViewModel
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

        public SelfTestControl View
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

        public string Name
        {
            get
            {
                return typeof(SelfTestController).Name;
            }
        }

        public string ViewName
        {
            get
            {
                return "Self-Test";
            }
        }

        public void Initialize()
        {
            SetTestStatus(SelfTestStatus.Idle);
        }

        /// <summary>
        /// A fresh token source is created for each run. ExecuteTest catches every exception, so
        /// the awaited task completes normally and the busy flag below is always cleared.
        /// </summary>
        private async void OnRunCommand(string commandParamter)
        {
            runTaskCancellationTokenSource = new CancellationTokenSource();
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                DeviceContext.Instance.IsDeviceBusy = true;
                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
            }),
            System.Windows.Threading.DispatcherPriority.Send);
            await Task.Factory.StartNew(() => ExecuteTest(), runTaskCancellationTokenSource.Token);
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                DeviceContext.Instance.IsDeviceBusy = false;
                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
            }),
            System.Windows.Threading.DispatcherPriority.Send);
        }

        /// <summary>
        /// The check passes only in AC voltage mode. On failure the text, including its two header
        /// lines, goes to the status bar. ErrorMessage receives the built text even when the check
        /// passes.
        /// </summary>
        public SimpleOperationResult CheckforTestPrerequisites(bool takeActionAfterPrerequisitesCheck = true)
        {
            SimpleOperationResult result = new SimpleOperationResult();
            StringBuilder builder = new StringBuilder();
            result.IsOperationSuccessful = true;

            var AC = DeviceContext.Instance.SteadyState.VoltageMode.Value;

            builder.AppendLine("Below criteria needs to be met to run this test");
            builder.AppendLine("=============================================");

            if (DeviceContext.Instance.SteadyState.VoltageMode.Value != PowerSeries.Common.Enums.VoltageMode.AC)
            {
                result.IsOperationSuccessful = false;
                builder.AppendLine("Switch to AC mode");
            }

            if (!result.IsOperationSuccessful)
            {
                controller.NotifyToStatusBar(builder.ToString());
            }

            result.ErrorMessage = builder.ToString();
            return result;
        }

        private void ExecuteTest()
        {
            try
            {
                // The log is cleared through the dispatcher because the view binds to the
                // collection, while IsRunning is set directly from this background thread.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    viewModel.TestProgressMessageLogs.Clear();
                }));
                viewModel.IsRunning = true;
                // Prepares the device before the test: clears status, turns the output off and
                // mirrors that in the UI relay state, and sends the remaining setup commands in a
                // fixed order. The sine-function command is sent only when the advanced feature is
                // enabled.
                communicationService.Write("*cls");
                communicationService.Write("outp 0");
                controller.UpdateUIOutputRelay(PowerSeries.Common.Enums.OutputRelayState.Off);
                communicationService.Write("inst:coup all");
                if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled == true)
                {
                    communicationService.Write("func sin");
                }

                communicationService.Write("volt:alc on");

                // An empty identity reply ends the run as Fail with a fixed message. A non-empty
                // reply is logged, followed by a separator line.
                var readResult = communicationService.Read("*IDN?");

                if (!string.IsNullOrEmpty(readResult.DeviceValue))
                {
                    var deviceValue = readResult.DeviceValue;
                    AddTestprogressMessage(deviceValue, TestProgressItemType.Message);
                    AddTestprogressMessage("--------------------------------------------", TestProgressItemType.Message);

                    // The connection timeout is raised to 10000 only for the self-test query and
                    // restored once that read returns.
                    var timeout = communicationService.GetConnectionTimeout();
                    communicationService.SetConnectionTimeout(10000);
                    Thread.Sleep(1000);
                    readResult = communicationService.Read("*tst?");

                    communicationService.SetConnectionTimeout(timeout);
                    if (readResult.IsOperationSuccessful == true)
                    {
                        Thread.Sleep(1000);
                        if (!string.IsNullOrEmpty(readResult.DeviceValue))
                        {
                            double selfTestValue;
                            // The reply is parsed as a float with invariant culture. "0" or "+0.0"
                            // passes, while "1" fails. Text such as "abc" also fails because
                            // TryParse returns false even though the value is 0. A successful but
                            // empty reply sets no status, so the previous status stays.
                            var istSelfTestSuccess = double.TryParse(readResult.DeviceValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out selfTestValue);
                            if (selfTestValue == 0 && istSelfTestSuccess == true)
                            {
                                SetTestStatus(SelfTestStatus.Pass);
                            }
                            else
                            {
                                SetTestStatus(SelfTestStatus.Fail);
                                readResult = communicationService.Read("syst:error?");
                                // If the error query itself fails, the status is still Fail but no
                                // error message is added.
                                if (readResult.IsOperationSuccessful == true)
                                {
                                    AddTestprogressMessage("ERROR:" + readResult.DeviceValue, TestProgressItemType.Error);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A failed self-test read sets Fail and logs the error only when its
                        // message is non-empty.
                        SetTestStatus(SelfTestStatus.Fail);
                        if (!string.IsNullOrEmpty(readResult.ErrorMessage))
                        {
                            AddTestprogressMessage("ERROR:" + readResult.ErrorMessage, TestProgressItemType.Error);
                        }
                    }
                }
                else
                {
                    SetTestStatus(SelfTestStatus.Fail);
                    AddTestprogressMessage("ERROR: No response to IDN query.", TestProgressItemType.Error);
                }
                viewModel.IsRunning = false;
            }
            catch (Exception ex)
            {
                // Any exception from a device call ends the run as Fail, and the exception message
                // is logged.
                viewModel.IsRunning = false;
                SetTestStatus(SelfTestStatus.Fail);
                AddTestprogressMessage("ERROR:" + ex.Message, TestProgressItemType.Error);
            }
            finally
            {
                viewModel.IsRunning = false;
            }
        }

        /// <summary>
        /// TestResult is the upper-cased status name, for example Pass gives "PASS". The brush is
        /// red for Fail, green for Pass and gray for Idle or any other value. The method is static,
        /// so Initialize can reset the status without touching instance state.
        /// </summary>
        private static void SetTestStatus(SelfTestStatus status)
        {
            viewModel.TestResult = status.ToString().ToUpperInvariant();
            viewModel.TestStatus = status;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (status == SelfTestStatus.Fail)
                {
                    viewModel.TestStausBackground = new SolidColorBrush(Colors.Red);
                }
                else if (status == SelfTestStatus.Pass)
                {
                    viewModel.TestStausBackground = new SolidColorBrush(Colors.Green);
                }
                else
                {
                    viewModel.TestStausBackground = new SolidColorBrush(Colors.Gray);
                }
            }));
        }

        /// <summary>
        /// Invoke blocks until each entry is added, so entries appear in the order the test reports
        /// them.
        /// </summary>
        private void AddTestprogressMessage(string message, TestProgressItemType type)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                ViewModel.TestProgressMessageLogs.Add(new TestProgressItem() { Message = message, ItemType = type });
            }));
        }
    }
}
