/*
 * Runs a background fault monitor over 32 cabinet modules and shows its state through a shared
 * view model. Each change of IsFaultMonitorEnabled bumps a generation counter and starts a worker
 * task. On, the task starts device init, waits 25 s, reads which modules are present, then
 * launches a loop that reads a fault summary every 1.5 s. Off, the task resets every item. Each
 * summary byte is decoded into per-cabinet flags, and each faulted cabinet gets a second read
 * whose byte is decoded into code names.
 */
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Services;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace NorveRex.Views
{
    public class FaultMonitorViewController
    {
        private static FaultMonitorControl view;
        private static FaultMonitorViewModel viewModel;
        private ApplicationController controller;
        private const string FMStopMessage = "Fault Monitor is Stopped";
        private const string FMRunningMessage = "Fault Monitor is Running";
        private const string FMInitMessage = "Fault Monitor is initializing";
        private const string FMScanMessage = "Fault Monitor is scanning slave modules";
        private const string FMSuspendMessage = "Fault Monitor has been suspended";
        public static readonly FaultMonitorViewController Instance;
        private DeviceCommunicationService communicationService;
        /// <summary>
        /// Bumped on every IsFaultMonitorEnabled change. An init task stores it at start and quits
        /// if it later differs, so toggling during the 25 s wait cancels that init.
        /// </summary>
        private int initGeneration;

        /// <summary>
        /// Order matters: the view model must exist before Instance is built, because the instance
        /// constructor registers it and subscribes to its PropertyChanged.
        /// </summary>
        static FaultMonitorViewController()
        {
            view = new FaultMonitorControl();
            viewModel = new FaultMonitorViewModel();
            Instance = new FaultMonitorViewController();
            view.DataContext = viewModel;
        }

        private FaultMonitorViewController()
        {
            // Both services are resolved by registration name from the shared Unity container.
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            // A lost connection reaches OnCommunicationLostHandler, which can switch the monitor
            // off.
            communicationService.OnCommunicationLost += OnCommunicationLostHandler;
            controller.RegisterViewModel(this.ViewModel);
            // This subscription drives the whole start and stop lifecycle through
            // ViewModel_PropertyChanged.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            ViewModel.ClearFaultsCommand = new PowerSeries.Core.Mvvm.RelayCommand<object>(param => ClearFault(param));
            ViewModel.ViewFaultCommand = new PowerSeries.Core.Mvvm.RelayCommand<FaultItem>(param => ViewFault(param));
        }

        public FaultMonitorControl View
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
                return typeof(FaultMonitorViewController).Name;
            }
        }

        public string ViewName
        {
            get
            {
                return "Fault Monitor";
            }
        }

        public FaultMonitorViewModel ViewModel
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

        private void InitiazeAndStartFM()
        {
            ViewModel.StatusMessage = FaultMonitorViewController.FMInitMessage;
        }

        /// <summary>
        /// Sends the device fault-clear command and blanks every cabinet's description and the
        /// fault message. HasFault and the item colours are left as they are here.
        /// </summary>
        private void ClearFault(object param)
        {
            communicationService.Write("SYST:FAUL:CLE");
            ViewModel.FaultItems.ToList().ForEach(x => { x.FaultDescription = string.Empty; });
            ViewModel.FaultMessage = string.Empty;
        }

        /// <summary>
        /// Reads one cabinet's fault status byte. Its set bits become a comma-separated list of
        /// code names stored on the item, along with the raw value. Nothing changes on the item
        /// when the read fails.
        /// </summary>
        private void ViewFault(FaultItem cabinet)
        {
            // The device index is zero-based while CalinetNumber starts at 1. M (1) is queried as
            // 0 and S1 (2) as 1, and a number of 0 also stays 0.
            int cabinetNumber = cabinet.CalinetNumber == 0 ? 0 : cabinet.CalinetNumber - 1;
            var response = communicationService.Read("SYST:FAUL:STAT?" + cabinetNumber);
            if (response.IsOperationSuccessful)
            {
                int ToBase = 2;  // To Binary Number

                // Rendered in base 2 and padded to 8 digits, so character 0 is bit 7 and character
                // 7 is bit 0. For example, 5 becomes 00000101.
                var faultValue = Convert.ToString(Convert.ToInt32(response.DeviceValue), ToBase);

                var deviceValue = Convert.ToInt32(response.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);

                faultValue = faultValue.PadLeft(8, '0');
                var numbers = faultValue.ToCharArray();
                var stringValue = new StringBuilder();

                // Each position names one code, from /SPARE at bit 7 down to /K2OFF at bit 0.
                // Tracing 5: positions 5 and 7 are set, which appends /AMP2A, and /K2OFF, before
                // the trailing comma is trimmed.
                for (int i = 0; i < numbers.Count(); i++)
                {
                    var item = numbers[i];
                    switch (i)
                    {
                        case 0:
                            if (item == '1')
                            {
                                stringValue.Append("/SPARE,");
                            }
                            continue;
                        case 1:
                            if (item == '1')
                            {
                                stringValue.Append("/AMP2C,");
                            }
                            continue;
                        case 2:
                            if (item == '1')
                            {
                                stringValue.Append("/AMP1C,");
                            }
                            continue;
                        case 3:
                            if (item == '1')
                            {
                                stringValue.Append("/AMP2B,");
                            }
                            continue;
                        case 4:
                            if (item == '1')
                            {
                                stringValue.Append("/AMP1B,");
                            }
                            continue;
                        case 5:
                            if (item == '1')
                            {
                                stringValue.Append("/AMP2A,");
                            }
                            continue;
                        case 6:
                            if (item == '1')
                            {
                                stringValue.Append("/AMP1A,");
                            }
                            continue;
                        case 7:
                            if (item == '1')
                            {
                                stringValue.Append("/K2OFF,");
                            }
                            continue;
                    }
                }
                // With no bits set, only the prefix text remains.
                cabinet.FaultDescription = "Fault code are " + stringValue.ToString().TrimEnd(new char[] { ',' });
                // The raw value is kept for UpdateCabinets, which looks for 0 and 255.
                cabinet.FaultDeviceResponse = deviceValue;
            }
        }

        /// <summary>
        /// Runs on a worker task and captures the generation at entry. It starts device-side init
        /// and waits 25 s, then clears stored faults and reads which modules answered. On the UI
        /// thread it marks those modules found and launches the polling loop. If
        /// IsFaultMonitorEnabled is toggled while this runs, the run quits at the next generation
        /// check.
        /// </summary>
        private void InitScanFM()
        {
            int generation = Thread.VolatileRead(ref initGeneration);
            ViewModel.FaultMessage = string.Empty;
            var response = communicationService.Write("SYST:FMON:INIT");
            if (response.IsOperationSuccessful)
            {
                ViewModel.StatusMessage = FMInitMessage;
                // Blocks this worker during device init. The flag may be toggled meanwhile, hence
                // the check right after.
                Thread.Sleep(25000);
                if (generation != Thread.VolatileRead(ref initGeneration))
                {
                    return;
                }

                communicationService.Write("SYST:FAUL:CLE");
                ViewModel.StatusMessage = FMScanMessage;
                // The presence summary uses the same comma-separated byte format that
                // UpdateCabinets decodes for faults.
                var result = communicationService.Read("SYST:FMON:SUMM?");
                if (result.IsOperationSuccessful)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Checked again on the UI thread because the flag can change between the
                        // read and this dispatch. Without it, a stale init could start a second
                        // polling loop.
                        if (generation != Thread.VolatileRead(ref initGeneration) || !ViewModel.IsFaultMonitorEnabled)
                        {
                            return;
                        }
                        // Called without the monitor flag, so it only sets HasFound: present
                        // cabinets turn green and the others gray.
                        UpdateCabinets(result.DeviceValue);
                        ViewModel.StatusMessage = FMRunningMessage;
                        Task task = new Task(CheckFaults);
                        // Status is set to Running before the task starts, so the loop's first
                        // pass reads faults.
                        DeviceContext.Instance.FaultMonitorStatus = FaultMonitorStatus.Running;
                        task.Start();
                    });
                }
            }
        }

        /// <summary>
        /// Loops until IsFaultMonitorEnabled is cleared. While the shared status is Running it
        /// reads the fault summary. While it is Suspended it posts the suspended message. On exit
        /// it shows the stopped text.
        /// </summary>
        private void CheckFaults()
        {
            while (ViewModel.IsFaultMonitorEnabled)
            {
                if (DeviceContext.Instance.FaultMonitorStatus == FaultMonitorStatus.Running)
                {
                    ViewModel.StatusMessage = FMRunningMessage;
                    var result = communicationService.Read("SYST:FAUL:SUMM?");
                    if (result.IsOperationSuccessful)
                    {
                        UpdateCabinets(result.DeviceValue, true);
                        Thread.Sleep(1500);
                    }
                }
                else if (DeviceContext.Instance.FaultMonitorStatus == FaultMonitorStatus.Suspended)
                {
                    controller.NotifyToStatusBar(FMSuspendMessage);
                    ViewModel.StatusMessage = FMSuspendMessage;
                }
            }
            ViewModel.StatusMessage = FMStopMessage;
        }

        /// <summary>
        /// Decodes a comma-separated list of byte values into per-cabinet flags. Fields cover
        /// descending blocks of eight cabinets starting at 32, and within a field the leftmost
        /// binary digit is the highest cabinet. Without isFaultToMonitor it only sets HasFound.
        /// With it, it sets HasFault and fetches details for each faulted cabinet.
        /// </summary>
        private void UpdateCabinets(string deviceResponse, bool isFaultToMonitor = false)
        {
            var responseSplit = deviceResponse.Split(new char[] { ',' });
            int consoleIndex = 4;

            var toolTipText = new StringBuilder();
            for (int i = 0; i < responseSplit.Count(); i++)
            {
                int ToBase = 2;  // To Binary Number
                string binaryValue = string.Empty;
                try
                {
                    binaryValue = Convert.ToString(Convert.ToInt32(responseSplit[i]), ToBase);
                    binaryValue = binaryValue.PadLeft(8, '0');
                    var numbers = binaryValue.ToCharArray();
                    for (int j = 0; j < numbers.Count(); j++)
                    {
                        const char AssertedLevel = '1';

                        var item = numbers[j];

                        // Worked example: the first field has consoleIndex 4, so digits 0 to 7 map
                        // to cabinets 32 down to 25, and a value of 5 (00000101) flags cabinets 27
                        // and 25. The fourth field covers 8 down to 1, where 1 is M.
                        var cabinetIndex = (consoleIndex * 8) - j;

                        // Get the cabinet
                        var cabinet = viewModel.FaultItems.FirstOrDefault(x => x.CalinetNumber == cabinetIndex);

                        bool flag = item == AssertedLevel;

                        if (isFaultToMonitor)
                        {
                            // Setting HasFault recolours the item from its HasFound state, so a
                            // fault shows red only on a cabinet found during the scan.
                            cabinet.HasFault = flag;
                            if (flag)
                            {
                                // Adds one device read per faulted cabinet on every poll.
                                this.ViewFault(cabinet);
                            }

                            if (cabinet.FaultDeviceResponse.HasValue)
                            {
                                if (cabinet.FaultDeviceResponse.Value == 0)
                                {
                                    toolTipText.AppendLine(string.Empty);
                                }
                                else if (cabinet.FaultDeviceResponse.Value == 255)
                                {
                                    string response = string.Format("Fault at module {0} and  {1}" + Environment.NewLine + "Module might have timed out or disconnected. Please re-initialize Fault monitor", cabinet.Name, cabinet.FaultDescription, System.Globalization.CultureInfo.InvariantCulture);
                                    toolTipText.AppendLine(response);
                                }
                            }
                        }
                        else
                        {
                            cabinet.HasFound = flag;
                        }
                    }

                    consoleIndex--;
                }
                catch (Exception)
                {
                    continue;
                }
            }

            if (DeviceContext.Instance.OnFaultMonitorRaisedFault != null)
            {
                // The subscriber gets a new list each call, but its elements are the live
                // FaultItem objects.
                DeviceContext.Instance.OnFaultMonitorRaisedFault(ViewModel.FaultItems.ToList());
            }

        }

        /// <summary>
        /// Started on a worker task, so the item reset runs on the UI thread through the
        /// dispatcher. Clearing HasFound and HasFault turns every item gray. It then marks the
        /// shared status Stopped and raises OnFaultMonitorStopped before notifying the status bar.
        /// </summary>
        private void StopFM()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                ViewModel.FaultMessage = string.Empty;
                viewModel.FaultItems.ToList().ForEach(x => { x.FaultDescription = string.Empty; x.HasFound = false; x.HasFault = false; });

                ViewModel.StatusMessage = FMStopMessage;
                DeviceContext.Instance.FaultMonitorStatus = FaultMonitorStatus.Stopped;
                if (DeviceContext.Instance.OnFaultMonitorStopped != null)
                {
                    DeviceContext.Instance.OnFaultMonitorStopped();
                }
            });
            ViewModel.FaultMessage = string.Empty;
            controller.NotifyToStatusBar("Fault Monitor has been stopped");
        }

        public void Initialize()
        {
        }

        /// <summary>
        /// Goes through the same property change as the UI toggle. The stop task runs, and the
        /// polling loop exits on its next check.
        /// </summary>
        public void StopFaultMonitorExternally()
        {
            ViewModel.IsFaultMonitorEnabled = false;
        }

        /// <summary>
        /// Only devices whose product range ID is RS, compared case-insensitively, turn the monitor
        /// off on a lost connection. The flag is changed on the UI thread, and the status bar
        /// message is skipped when the monitor is already off.
        /// </summary>
        private void OnCommunicationLostHandler(string errorMessage)
        {
            var model = PowerSeries.Services.DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel();

            if (model.ProductRangeID.ToUpperInvariant() == "RS")
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (ViewModel.IsFaultMonitorEnabled)
                    {
                        controller.NotifyToStatusBar("Device Communication is lost. Hence Fault Monitor is Stopped");
                        ViewModel.IsFaultMonitorEnabled = false;
                    }
                });
            }
        }

        /// <summary>
        /// Runs for every IsFaultMonitorEnabled assignment, including one that repeats the current
        /// value. The increment comes first, so a pending init sees a new generation before the new
        /// task starts.
        /// </summary>
        void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsFaultMonitorEnabled")
            {
                Interlocked.Increment(ref initGeneration);
                if (!ViewModel.IsFaultMonitorEnabled)
                {
                    Task task = new Task(StopFM);
                    // Set synchronously so the polling loop stops reading before StopFM gets to
                    // run.
                    DeviceContext.Instance.FaultMonitorStatus = FaultMonitorStatus.Stopped;
                    task.Start();
                }
                else
                {
                    Task task = new Task(InitScanFM);
                    task.Start();
                }
            }
        }
    }

    /// <summary>
    /// Holds the status texts, the on/off flag and the fixed set of cabinet items shared by the
    /// fault monitor view.
    /// </summary>
    public class FaultMonitorViewModel : BaseViewModel
    {
        private bool isFaultMonitorEnabled;

        public FaultMonitorViewModel()
        {
            FaultItems = new PowerSeries.Core.Mvvm.Extensions.ObservableCollectionEx<FaultItem>();

            // Builds 32 items: M as cabinet 1 and S1 to S31 as cabinets 2 to 32, matching the four
            // 8-bit fields that UpdateCabinets decodes.
            FaultItem faultItem = new FaultItem { Name = "M", CalinetNumber = 1 };
            FaultItems.Add(faultItem);
            for (int i = 1; i <= 31; i++)
            {
                faultItem = new FaultItem { Name = "S" + i.ToString(System.Globalization.CultureInfo.InvariantCulture), CalinetNumber = i + 1 };
                FaultItems.Add(faultItem);
            }
        }

        private string _statusMessage;

        public string StatusMessage
        {
            get { return _statusMessage; }
            set { _statusMessage = value; RaisePropertyChanged("StatusMessage"); }
        }

        private string faultMessage;

        public string FaultMessage
        {
            get { return faultMessage; }
            set { faultMessage = value; RaisePropertyChanged("FaultMessage"); }
        }

        public bool IsFaultMonitorEnabled
        {
            get { return isFaultMonitorEnabled; }
            // Raises the change even when the value is unchanged, and the controller treats each
            // raise as a start or stop request.
            set { isFaultMonitorEnabled = value; RaisePropertyChanged("IsFaultMonitorEnabled"); }
        }

        public PowerSeries.Core.Mvvm.RelayCommand<object> ClearFaultsCommand { get; set; }

        public PowerSeries.Core.Mvvm.Extensions.ObservableCollectionEx<FaultItem> FaultItems { get; set; }

        public PowerSeries.Core.Mvvm.RelayCommand<FaultItem> ViewFaultCommand { get; set; }
    }

    /// <summary>
    /// One cabinet's display state, with Background derived from HasFound and HasFault.
    /// </summary>
    public class FaultItem : PowerSeries.Core.Mvvm.PropertyChangedBase
    {
        private System.Windows.Media.SolidColorBrush _background;
        private string faultDescription;
        private bool _hasFault;
        private bool hasFound;

        public string Name { get; set; }

        public int CalinetNumber { get; set; }

        /// <summary>
        /// Field initializers run before the constructor body, so these brushes exist when the
        /// constructor sets Background.
        /// </summary>
        private System.Windows.Media.SolidColorBrush GrayColor = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Gray);
        private System.Windows.Media.SolidColorBrush GreenColor = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Green);
        private System.Windows.Media.SolidColorBrush RedColor = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);

        public FaultItem()
        {
            Background = GrayColor;
            this.HasFault = false;
            this.HasFound = false;
        }

        public System.Windows.Media.SolidColorBrush Background
        {
            get
            {
                return _background;
            }
            set
            {
                _background = value;
                RaisePropertyChanged("Background");
            }
        }

        public string FaultDescription
        {
            get
            {
                return faultDescription;
            }
            set
            {
                faultDescription = value;
                RaisePropertyChanged("FaultDescription");
            }
        }

        public bool HasFault
        {
            get
            {
                return _hasFault;
            }
            set
            {
                _hasFault = value;
                RaisePropertyChanged("HasFault");
                // Colour rule: found and faulted is red, found and healthy is green, not found is
                // gray. The last two cases also clear the stored description.
                if (this.HasFound && this.HasFault)
                {
                    Background = RedColor;
                }
                else if (this.HasFound && !this.HasFault)
                {
                    Background = GreenColor;
                    this.faultDescription = string.Empty;
                }
                else if (!this.HasFound)
                {
                    Background = GrayColor;
                    this.faultDescription = string.Empty;
                }
            }
        }

        public bool HasFound
        {
            get
            {
                return hasFound;
            }
            set
            {
                hasFound = value;
                RaisePropertyChanged("HasFound");
                // Chooses green or gray from presence alone and ignores HasFault, so HasFault must
                // be set after HasFound to show red.
                if (value)
                {
                    Background = GreenColor;
                }
                else
                {
                    Background = GrayColor;
                }
            }
        }

        /// <summary>
        /// Null until ViewFault reads this cabinet successfully.
        /// </summary>
        public int? FaultDeviceResponse { get; set; }
    }
}
