/*
 * Drives a waveform library screen: it reads .abw files from a folder beside the executing
 * assembly, or from the folder picked in a file explorer tree, turns each into chart points and
 * splits the first 57 into five groups. Download commands send waveforms to the AC source as SCPI
 * trace commands on a background task, marshalling view model updates to the UI dispatcher; a
 * delete command erases all device waveforms after a Yes/No prompt. View, view model, application
 * controller and communication service are static and shared; each download replaces the
 * cancellation source that abort and DownloadWaveformToDevice read.
 */
using FileExplorer.ViewModel;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Common.Logging;
using PowerSeries.Core.Mvvm;
using PowerSeries.Services;
using PowerSeries.UiPlugin.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using Telerik.Windows.Controls;
using System.IO;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Threading;
using System.Text;
using System.Globalization;
using System.Windows.Threading;

namespace NorveRex.Views
{
    public class DiskLibraryViewController : IViewController
    {
        private static DiskLibraryControl view;
        private static DiskLibraryViewModel viewModel;
        private static ApplicationController controller;

        ExplorerWindowViewModel explorerWindowViewModel;
        static DeviceCommunicationService communicationService;
        CancellationTokenSource runTaskCancellationTokenSource;
        CancellationTokenSource abortTaskCancellationTokenSource;
        /// <summary>
        /// Runs once before first use: creates the shared view and view model, resolves the
        /// controller and communication service by type and registration name, and makes the view
        /// model the view's data context.
        /// </summary>
        static DiskLibraryViewController()
        {
            view = new DiskLibraryControl();
            viewModel = new DiskLibraryViewModel();
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            view.DataContext = viewModel;
        }

        private BackgroundWorker bkWorker = new System.ComponentModel.BackgroundWorker();
        /// <summary>
        /// Each instance wires the shared view model's four commands to its own handlers, replacing
        /// those of any earlier instance, and waits for the file tree to load before hooking its
        /// directory changes.
        /// </summary>
        public DiskLibraryViewController()
        {
            viewModel.DownloadWaveformCommand = new RelayCommand<string>((commandParamter) => OnDownloadWaveformCommand(commandParamter));
            viewModel.DeleteAllWaveformsCommand = new RelayCommand<string>((commandParamter) => OnDeleteAllWaveformsCommand(commandParamter));
            viewModel.DownloadGroupWaveformCommand = new RelayCommand<string>((commandParamter) => OnDownloadGroupWaveformCommand(commandParamter));
            viewModel.AbortCommand = new RelayCommand<string>((commandParamter) => OnAbortCommand(commandParamter));
            view.FileSystemTree.Loaded += view_Loaded;
        }

        /// <summary>
        /// Cancels nothing if no download has run yet, because the run token source is only created by the
        /// download commands.
        /// </summary>
        private async void OnAbortCommand(string commandParamter)
        {
            if (runTaskCancellationTokenSource != null)
                runTaskCancellationTokenSource.Cancel();
            abortTaskCancellationTokenSource = new CancellationTokenSource();
            // Awaiting this returns the handler to the UI thread before the status message and
            // IsRunning reset; it does not wait for the download task itself to end.
            await Task.Run(() => { return runTaskCancellationTokenSource; });
            controller.NotifyToStatusBar("Downloading Waveform to device Stopped");
            viewModel.IsRunning = false;
        }

        private void OnDeleteAllWaveformsCommand(string commandParamter)
        {
            string strText = "This action will erase all user defined waveforms"+Environment.NewLine+"from the AC source waveform memory!"+Environment.NewLine+"Are you sure you want to proceed?";
            DialogParameters dp = new DialogParameters()
            {
                Content = strText,
                OkButtonContent = "Yes",
                CancelButtonContent = "No"
            };
            // The delete itself happens in OnConfirmationWindowClosed; Confirm only shows the
            // prompt, owned by the main window, on the UI thread.
            dp.Closed += OnConfirmationWindowClosed;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                dp.Owner = Application.Current.MainWindow;
                RadWindow.Confirm(dp);
            }));
        }
        public Task LoadWaveformAysnc()
        {
            // Drops the last backslash-separated segment of the assembly path, the file name, and
            // rejoins the rest: a\b\c.dll becomes a\b, which then gains \Waveform Library.
            string directoryPath = Assembly.GetExecutingAssembly().Location.Split('\\').Reverse().Skip(1).Reverse().Aggregate((a, b) => a + "\\" + b);
            directoryPath += "\\Waveform Library";
            // When the folder is missing nothing is loaded and the returned task still completes.
            if (Directory.Exists(directoryPath))
            {
                // All loading runs synchronously on the dispatcher before the one-millisecond
                // delay task is returned, so awaiting the result adds only that delay.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                 {
                     explorerWindowViewModel = new ExplorerWindowViewModel();
                     viewModel.DefaultWaveformLibPath = directoryPath;
                     viewModel.SelectedDirectory = directoryPath;
                     LoadAndBindWaveformLibraryData(viewModel.SelectedDirectory);
                 }));
            }
            return Task.Delay(1);
        }

        private async void OnDownloadGroupWaveformCommand(string commandParamter)
        {
            // A fresh source per run; it is passed to StartNew as the state argument t, not as a
            // token, so cancellation is seen only where the code checks the token itself.
            runTaskCancellationTokenSource = new CancellationTokenSource();
            await Task.Factory.StartNew(t =>
            {
                try
                {
                    runTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        viewModel.IsRunning = true;
                        viewModel.ProgessStatusText = "Please wait..";
                    }));
                    ObservableCollection<WaveformLibChartData> waveformData = new ObservableCollection<WaveformLibChartData>();
                    // Indexes 0 to 4 pick Group1Waveform to Group5Waveform; any other value keeps
                    // the empty collection, so nothing is sent and IsRunning is simply reset.
                    if (viewModel.SelectedGroupIndex == 0)
                    {
                        waveformData = viewModel.Group1Waveform;
                    }
                    else if (viewModel.SelectedGroupIndex == 1)
                    {
                        waveformData = viewModel.Group2Waveform;
                    }
                    else if (viewModel.SelectedGroupIndex == 2)
                    {
                        waveformData = viewModel.Group3Waveform;
                    }
                    else if (viewModel.SelectedGroupIndex == 3)
                    {
                        waveformData = viewModel.Group4Waveform;
                    }
                    else if (viewModel.SelectedGroupIndex == 4)
                    {
                        waveformData = viewModel.Group5Waveform;
                    }
                    // Each waveform is announced on the dispatcher before DownloadWaveformToDevice
                    // sends it, one after another on this task.
                    waveformData.ToList().ForEach(x =>
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            viewModel.ProgessStatusText = "Downloading arbitrary waveform " + x.ChartTitle.ToUpperInvariant() + " to AC source memory...";
                        }));
                        DownloadWaveformToDevice(x.ChartTitle, 1024, x.ChartData);
                    });
                    // Unlike the full download, no reload of the device's waveform list follows
                    // here.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        viewModel.IsRunning = false;
                    }));
                }
                catch (OperationCanceledException) { }

            }, runTaskCancellationTokenSource);
        }

        private void OnConfirmationWindowClosed(object sender, WindowClosedEventArgs e)
        {
            // GetValueOrDefault treats a null result like No, so only an explicit true deletes.
            if (e.DialogResult.GetValueOrDefault())
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    viewModel.IsRunning = true;
                    viewModel.ProgessStatusText = "Please wait..";

                    
                    // Overwrites the wait text in the same dispatcher call, so only this text is
                    // shown.
                    viewModel.ProgessStatusText = "Deleting all waveforms from AC source memory...";
                }));

                string strPayload = "trac:del:all";
                // The write runs synchronously before the busy state is cleared and the controller
                // reloads the waveform list from the device.
                communicationService.Write(strPayload);

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    viewModel.IsRunning = false;
                    viewModel.ProgessStatusText = string.Empty;
                }));
                controller.LoadWaveformsFromDevice();
            }
        }

        private async void OnDownloadWaveformCommand(string commandParamter)
        {
            runTaskCancellationTokenSource = new CancellationTokenSource();
            await Task.Factory.StartNew(t =>
            {
                try
                {
                    // Checked once before starting; once the loop begins, cancellation is handled
                    // per waveform inside DownloadWaveformToDevice.
                    runTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        viewModel.IsRunning = true;
                        viewModel.ProgessStatusText = "Please wait..";
                    }));
                    // Take(57) matches the number of files placed into the five groups; files
                    // beyond the 57th are not sent.
                    viewModel.WaveformData.Take(57).ToList().ForEach(x =>
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            viewModel.ProgessStatusText = "Downloading arbitrary waveform " + x.ChartTitle.ToUpperInvariant() + " to AC source memory...";
                        }));
                        DownloadWaveformToDevice(x.ChartTitle, 1024, x.ChartData);
                    });
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // After all sends, the controller reloads the device's waveform list
                        // before IsRunning is cleared.
                        controller.LoadWaveformsFromDevice();
                        viewModel.IsRunning = false;
                    }));
                }
                catch (OperationCanceledException){}
                
            }, runTaskCancellationTokenSource);
        }
        private void view_Loaded(object sender, RoutedEventArgs e)
        {
            // The tree's data context must already be an ExplorerWindowViewModel here; otherwise
            // the next line throws.
            explorerWindowViewModel = view.FileSystemTree.DataContext as ExplorerWindowViewModel;
            explorerWindowViewModel.PropertyChanged += explorerWindowViewModel_PropertyChanged;
        }
        void explorerWindowViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of CurrentDirectory reloads; the selected directory is set first
            // because LoadAndBindWaveformLibraryData reads files from SelectedDirectory, not from
            // its argument.
            if (e.PropertyName == "CurrentDirectory")
            {
                viewModel.SelectedDirectory = explorerWindowViewModel.CurrentDirectory.Path;
                LoadAndBindWaveformLibraryData(viewModel.SelectedDirectory);
            }
        }

        public IViewModel ViewModel
        {
            get
            {
                return viewModel;
            }
            // The as cast leaves the shared field null if given anything other than a
            // DiskLibraryViewModel.
            private set
            {
                viewModel = value as DiskLibraryViewModel;
            }
        }
        public IView View
        {
            get
            {
                return view;
            }
            private set
            {
                view = value as DiskLibraryControl;
            }
        }

        public string Name
        {
            get { return typeof(DiskLibraryViewController).Name; }
        }
        public string ViewName
        {
            get { return "Disk Waveform Library"; }
        }

        /// <summary>
        /// Rebuilds WaveformData from every .abw file in the folder and redistributes the entries
        /// into the five groups; a missing folder changes nothing, a folder with no such files
        /// clears all six collections, and any other exception is logged.
        /// </summary>
        private void LoadAndBindWaveformLibraryData(string path)
        {
            try
            {
                if (Directory.Exists(path))
                {
                    // Both callers set SelectedDirectory to path first, so the folder tested and
                    // the folder read are the same.
                    System.IO.FileInfo[] files = new DirectoryInfo(viewModel.SelectedDirectory).GetFiles("*.abw");
                    if (files != null && files.Count() > 0)
                    {
                        viewModel.WaveformData.Clear();
                        files.ToList().ForEach(file =>
                        {
                            WaveformLibChartData chartData = new WaveformLibChartData();
                            chartData.ChartTitle = Path.GetFileNameWithoutExtension(file.Name);
                            // The reader is disposed once the file has been read.
                            string line;
                            int index = 1;
                            using (StreamReader sr = new StreamReader(file.FullName))
                            while ((line = sr.ReadLine()) != null)
                            {
                                // Each line must be exactly one comma-separated x,y pair; blank
                                // lines and lines with fewer or more fields are skipped.
                                string[] set = line.Split(',');
                                
                                if (set.Length == 2)
                                {
                                    try
                                    {
                                        double xVal = double.Parse(set[0], CultureInfo.InvariantCulture);
                                        double yVal = double.Parse(set[1], CultureInfo.InvariantCulture);
                                       
                                        // Scales the stored value by the voltage range text read
                                        // as a number and by the square root of two: with text
                                        // 100, 0.5 becomes about 70.71. A range text that does not
                                        // parse throws and the line is skipped.
                                        yVal = yVal * double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text.Trim(), CultureInfo.InvariantCulture) * Math.Sqrt(2);
                                        // Divides by 2.844 and truncates toward zero: x = 10 gives
                                        // 3.516, stored as 3.
                                        xVal = (int)((xVal / 2.844));
                                        // Only the first 1024 successfully parsed pairs become
                                        // points; index is not advanced when a parse throws, so
                                        // skipped lines do not count.
                                        if (index <= 1024)
                                        {
                                            chartData.ChartData.Add(new TestStandards.Entities.ChartItem<double, double>() { Category = xVal, Value = yVal });
                                        }
                                        
                                        index++;
                                    }
                                    catch (Exception) { }
                                }
                            }
                            // Every file yields an entry, even one with no valid points, titled by
                            // its file name without extension.
                            viewModel.WaveformData.Add(chartData);
                        });
                        Application.Current.Dispatcher.Invoke(new Action(() => 
                        {
                            viewModel.Group1Waveform.Clear();
                            viewModel.Group2Waveform.Clear();
                            viewModel.Group3Waveform.Clear();
                            viewModel.Group4Waveform.Clear();
                            viewModel.Group5Waveform.Clear();
                            // Slots 0–11, 12–23, 24–35 and 36–47 fill Groups 1 to 4 with twelve
                            // each, and 48–56 fill Group 5 with nine; with 30 files, Groups 1 and
                            // 2 get twelve, Group 3 gets six, and the rest stay empty.
                            for (int i = 0; i < 57; i++)
                            {
                                if (i < viewModel.WaveformData.Count)
                                {
                                    if (i <= 11)
                                    {
                                        viewModel.Group1Waveform.Add(viewModel.WaveformData[i]);
                                    }
                                    else if (i > 11 && i <= 23)
                                    {
                                        viewModel.Group2Waveform.Add(viewModel.WaveformData[i]);
                                    }
                                    else if (i > 23 && i <= 35)
                                    {
                                        viewModel.Group3Waveform.Add(viewModel.WaveformData[i]);
                                    }
                                    else if (i > 35 && i <= 47)
                                    {
                                        viewModel.Group4Waveform.Add(viewModel.WaveformData[i]);
                                    }
                                    else if (i > 47 && i <= 56)
                                    {
                                        viewModel.Group5Waveform.Add(viewModel.WaveformData[i]);
                                    }
                                }
                            }
                        }));
                        
                    }
                    else
                    {
                        viewModel.WaveformData.Clear();
                        viewModel.Group1Waveform.Clear();
                        viewModel.Group2Waveform.Clear();
                        viewModel.Group3Waveform.Clear();
                        viewModel.Group4Waveform.Clear();
                        viewModel.Group5Waveform.Clear();
                    }

                }

            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
            
        }

        public void Init(ref IView view, ref IViewModel viewModel)
        {
            
        }

        public void Run()
        {
           
        }
        private void DownloadWaveformToDevice(string waveformName, int maxPoints, ObservableCollection<TestStandards.Entities.ChartItem<double, double>> points)
        {
            try
            {
                // Marks the device busy at Send priority before the cancellation check; the reset
                // at the end clears it whether or not cancellation was requested.
                Application.Current.Dispatcher.Invoke(new Action(() => { DeviceContext.Instance.IsDeviceBusy = true; controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy"); }), DispatcherPriority.Send);
                // A cancelled run is caught below, so only this waveform is skipped; the caller's
                // loop reaches the next one, which throws here again, leaving every remaining
                // waveform unsent.
                runTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
                // Deletes any existing trace of this name, defines it anew, then sends all points
                // in one data command, with the name upper-cased.
                string strPayload = "trace:del " + waveformName.ToUpperInvariant();
                communicationService.Write(strPayload);
                strPayload = "trac:def " + waveformName.ToUpperInvariant();
                communicationService.Write(strPayload);
                StringBuilder strWaveformPoints = new StringBuilder();
                strWaveformPoints.Append("trac:data " + waveformName.ToUpperInvariant());
                points.ToList().ForEach(x =>
                {
                    strWaveformPoints.Append(",");
                    // Inverts the load-time scaling: with range text 100, 70.71 becomes 0.5; each
                    // value is rounded to three decimals with invariant formatting.
                    double d = x.Value / (double.Parse(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text.Trim(), CultureInfo.InvariantCulture) * Math.Sqrt(2.0));
                    
                    strWaveformPoints.Append(Math.Round(d, 3).ToString(CultureInfo.InvariantCulture));
                });
                communicationService.Write(strWaveformPoints.ToString().TrimEnd(','));
                // Blocks this background thread 100 ms after the data command, which spaces out
                // consecutive waveforms.
                System.Threading.Thread.Sleep(100);
            }
            catch (OperationCanceledException)
            {
                Application.Current.Dispatcher.Invoke(new Action(() => { DeviceContext.Instance.IsDeviceBusy = false; controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy"); }), DispatcherPriority.Send);
            }
            Application.Current.Dispatcher.Invoke(new Action(() => { DeviceContext.Instance.IsDeviceBusy = false; controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy"); }), DispatcherPriority.Send);
        }
    }
}
