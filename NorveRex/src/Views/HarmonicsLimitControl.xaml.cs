/*
 * Drives a harmonics-limit test screen by scoring each measured harmonic against limits read from
 * a limit file. One view and view model are built once and shared, and the constructor wires four
 * commands to them. Acquire runs on a thread-pool task in a fixed order: it fills each phase table
 * with 55 blank rows, loads the limit file, reads power and power factor per phase, then fetches
 * voltage or current harmonics and scores each row. Open and Save move the shared DeviceContext
 * IEC32 model to and from .htd XML files. Print copies the three phase tables into a report model
 * and shows them in the embedded report viewer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using PowerSeries.Common.Enums;
using PowerSeries.Services;

using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using NorveRex.Controller;
using NorveRex.Views.TestStandards.Entities;
using PowerSeries.Core.Mvvm.Helpers;
using PowerSeries.Common.Logging;

namespace NorveRex.Views
{
    /// <summary>
    /// Controller reached through the static Instance field; because the view, view model and
    /// communication service are static, every instance works on the same screen and the same
    /// device connection.
    /// </summary>
    public class HarmonicLimitsViewController
    {
        /// <summary>
        /// Shared by every instance and created once in the static constructor; the View property
        /// exposes it.
        /// </summary>
        private static HarmonicLimitsControl view;
        /// <summary>
        /// Shared view model; it is also the view's DataContext, so whatever the controller writes
        /// here is what the screen binds to.
        /// </summary>
        private static HarmonicLimitsViewModel viewModel;
        private ApplicationController controller;

        /// <summary>
        /// Resolved by name from the Unity container in the static constructor; every device write
        /// and read in this controller goes through it.
        /// </summary>
        private static DeviceCommunicationService communicationService;
        /// <summary>
        /// A new token source and task replace these on each Acquire, so they only describe the
        /// latest run.
        /// </summary>
        private CancellationTokenSource cancelTokenSource;
        private Task runTask;
        public static readonly HarmonicLimitsViewController Instance;
        /// <summary>
        /// Holds the report most recently built by PrintHarmonicReport; the viewer's report source
        /// refers to this object.
        /// </summary>
        private HarmonicLimitReport harmoniclimitreport = null;
      

        /// <summary>
        /// Runs once before first use of the type. The view and view model must be assigned before
        /// Instance is created, because the instance constructor subscribes to their events and
        /// sets commands on the view model. The "as" cast leaves communicationService null if the
        /// container returns some other type.
        /// </summary>
        static HarmonicLimitsViewController()
        {
            view = new HarmonicLimitsControl();
            viewModel = new HarmonicLimitsViewModel();
            view.DataContext = viewModel;
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            Instance = new HarmonicLimitsViewController();
        }

        /// <summary>
        /// Resolves the application controller, registers the shared view model with it, subscribes
        /// to the view's Loaded event and the view model's PropertyChanged event, and binds the
        /// four commands. Because the view and view model are static, each construction adds
        /// another set of handlers to the same objects and replaces the commands.
        /// </summary>
        public HarmonicLimitsViewController()
        {
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            controller.RegisterViewModel(this.ViewModel);

            view.Loaded += view_Loaded;
            viewModel.PropertyChanged += viewModel_PropertyChanged;
            // Command parameters are ignored, and every can-execute callback returns true, so
            // these commands are always enabled.
            viewModel.AcquireCommand = new RelayCommand<string>((param) => this.AquireCommandHandler(), (param) => this.CanExecuteStartCommand());
            viewModel.SaveTestFileCommand = new RelayCommand<string>((param) => this.SaveCommandTestHandler(), (param) => this.CanExecuteSaveTestCommand());
            viewModel.OpenTestFileCommand = new RelayCommand<string>((param) => this.OpenTestCommandHandler(), (param) => this.CanExecuteOpenTestCommand());
            viewModel.PrintCommand = new RelayCommand<Object>(((CommandArgument) => this.OnPrintReportCommand()), ((CommandArgument) => this.CanExecutePrintCommand()));
        }

        /// <summary>
        /// Has an empty body; all setup happens in the two constructors.
        /// </summary>
        public void Initialize()
        {
        }
        #region
        /// <summary>
        /// Moves the open step onto a thread-pool thread, which then hands the dialog and the load
        /// back to the UI thread; the await finishes only after the dialog is closed and any load
        /// has run.
        /// </summary>
        private async void OpenTestCommandHandler()
        {
           
            await Task.Run(() => this.OnOpenIECTestFile());
        }
        private void OnOpenIECTestFile()
        {
            // A WinForms dialog has to run on the UI thread; Invoke blocks the worker until the
            // dialog closes and LoadSettings returns.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog();
                fileDialog.RestoreDirectory = true;
                fileDialog.Filter = "IES file|*.htd";
                fileDialog.Title = "IES 32 Test Files";
                fileDialog.RestoreDirectory = true;
                // The dialog result is not checked; a cancel leaves FileName empty, and the next
                // line catches that.
                fileDialog.ShowDialog();
                
                if(string.IsNullOrEmpty(fileDialog.FileName)) return;
              
                // A path that does not exist ends the open without touching the shared model or
                // the view model.
                if (File.Exists(fileDialog.FileName) == false) return;
               
                this.LoadSettings(fileDialog.FileName);                      
                           
            }));
        }

        /// <summary>
        /// Deserializes a whole IEC32 model from XML, replaces DeviceContext's model with it, then
        /// pushes its values into the view model. On any exception, such as bad XML or an IO error,
        /// the previous model stays in place, UpdateUISettings is skipped, and the message goes to
        /// HintMsg and to the log.
        /// </summary>
        private void LoadSettings(string strFileName)
        {
           
            try
            {
            
                // The model is replaced only after Load returns, so a partial read never reaches
                // DeviceContext.
                DeviceContext.Instance.IEC32Mode = ObjectXMLSerializer<IEC32Model>.Load(strFileName, SerializedFormat.Document);

                UpdateUISettings(); 
             
            }
            catch (Exception ex)
            {
                string message = "Unable to save Harmonic Test Result!" + Environment.NewLine + Environment.NewLine + ex.Message;
                ViewModel.HintMsg = message;

                Logger.Log(ex, ex.Message);
            }
        }

        /// <summary>
        /// Copies the selected test file and the three phase tables from the shared model into the
        /// view model. Setting SelectedTestFile can raise PropertyChanged, and
        /// viewModel_PropertyChanged then recomputes ClassDVisible for the loaded file.
        /// </summary>
        private void UpdateUISettings()
        {

            viewModel.SelectedTestFile = DeviceContext.Instance.IEC32Mode.SelectedTestFile;

            viewModel.HarmonicsDataCollectionA = DeviceContext.Instance.IEC32Mode.HarmonicsDataCollectionA;
            this.ViewModel.HarmonicsDataCollectionB = DeviceContext.Instance.IEC32Mode.HarmonicsDataCollectionB;
            viewModel.HarmonicsDataCollectionC = DeviceContext.Instance.IEC32Mode.HarmonicsDataCollectionC;
          
        }

        /// <summary>
        /// Runs the save on a thread-pool thread; that thread hands the dialog back to the UI
        /// thread.
        /// </summary>
        private async void SaveCommandTestHandler()
        {
           
            await Task.Run(() => this.OnSaveIEC32setting());
        }

       
        /// <summary>
        /// Writes the current view model state into the shared DeviceContext model before the
        /// dialog opens. The shared model is therefore updated even when the user cancels and no
        /// file is written.
        /// </summary>
        private void OnSaveIEC32setting()
        {
         
            DeviceContext.Instance.IEC32Mode.SelectedTestFile = viewModel.SelectedTestFile;

            DeviceContext.Instance.IEC32Mode.HarmonicsDataCollectionA = viewModel.HarmonicsDataCollectionA;
            DeviceContext.Instance.IEC32Mode.HarmonicsDataCollectionB = this.ViewModel.HarmonicsDataCollectionB;
            DeviceContext.Instance.IEC32Mode.HarmonicsDataCollectionC = viewModel.HarmonicsDataCollectionC;
           
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                System.Windows.Forms.SaveFileDialog fileDialog = new System.Windows.Forms.SaveFileDialog();
                // Suggests a default file name and the .htd extension; the filter matches the open
                // dialog, so saved files can be opened again.
                fileDialog.FileName = "IEC_32Test_Files";
                fileDialog.DefaultExt = ".htd";
                fileDialog.Filter = "IES file|*.htd";
                fileDialog.Title = "IES 32 Test Files";
                fileDialog.RestoreDirectory = true;
                // Only OK goes on to write the file; Cancel or close returns with nothing written.
                if (fileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;

                this.saveIEC32Settings(fileDialog.FileName);

            }));
        }

        /// <summary>
        /// Serializes the shared IEC32 model to the chosen path. A failure is reported through
        /// HintMsg and the log and is not rethrown, so the save command always completes.
        /// </summary>
        private void saveIEC32Settings(string xmlFileName)
        {
            try
            {
                ObjectXMLSerializer<IEC32Model>.Save(DeviceContext.Instance.IEC32Mode, xmlFileName);
            }
            catch (Exception ex)
            {
                string message = "Unable to save Harmonic Test Result!" + Environment.NewLine + Environment.NewLine + ex.Message;
                ViewModel.HintMsg = message;

                Logger.Log(ex, ex.Message);
            }
        }

        /// <summary>
        /// Reacts only to SelectedTestFile changes. ClassDVisible switches on the Class D handling
        /// in DisplayHarmonicsData. The test is a case-insensitive substring match: a file named
        /// "IEC32_ClassD_Steady.csv" sets it true, and "iec32_classa.csv" sets it false.
        /// </summary>
        private void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedTestFile")
            {
                if (viewModel.SelectedTestFile.Text.ToLowerInvariant().Contains("iec32_classd_steady"))
                {
                    viewModel.ClassDVisible = true;
                }
                else
                {
                    viewModel.ClassDVisible = false;
                }

            }
        }
        #endregion
        /// <summary>
        /// Runs each time the view is loaded. Single-phase mode enables only the phase A table;
        /// every other phase mode enables all three.
        /// </summary>
        private void view_Loaded(object sender, RoutedEventArgs e)
        {
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Single)
            {
                viewModel.IsEnableA = true;
                viewModel.IsEnableB = false;
                viewModel.IsEnableC = false;
            }
            else
            {
                viewModel.IsEnableA = true;
                viewModel.IsEnableB = true;
                viewModel.IsEnableC = true;
            }
        }

        /// <summary>
        /// Returns the shared static control, so every instance hands out the same view; only this
        /// class can replace it.
        /// </summary>
        public HarmonicLimitsControl View
        {
            get { return HarmonicLimitsViewController.view; }
            private set { HarmonicLimitsViewController.view = value; }
        }

        /// <summary>
        /// Returns the class's own type name, "HarmonicLimitsViewController".
        /// </summary>
        public string Name
        {
            get { return typeof(HarmonicLimitsViewController).Name; }
        }

        /// <summary>
        /// Fixed display title for this screen.
        /// </summary>
        public string ViewName
        {
            get { return "Harmonic Limits"; }
        }


        /// <summary>
        /// Returns the shared static view model that the constructor registered with the
        /// application controller.
        /// </summary>
        public HarmonicLimitsViewModel ViewModel
        {
            get { return HarmonicLimitsViewController.viewModel; }
            private set { HarmonicLimitsViewController.viewModel = value; }
        }
        /// <summary>
        /// Each Acquire gets a fresh token source and a task that is created but not started.
        /// Task.Run only starts that task from the pool, so the first await ends as soon as Start
        /// is called. The second await waits for OnAquireCommand to finish and rethrows its
        /// exceptions, such as a missing limit file or a bad device reply, into the catch below.
        /// </summary>
        private async void AquireCommandHandler()
        {
            cancelTokenSource = new CancellationTokenSource();
            runTask = new Task(this.OnAquireCommand, cancelTokenSource.Token);
            await Task.Run(() => runTask.Start());
            try
            {
                // Any exception from the acquisition thread surfaces here and is shown in HintMsg
                // and logged instead of reaching the UI thread unhandled.
                await runTask;
            }
            catch (Exception ex)
            {
                string message = "Unable to acquire harmonics!" + Environment.NewLine + Environment.NewLine + ex.Message;
                ViewModel.HintMsg = message;

                Logger.Log(ex, ex.Message);
            }
        }

        /// <summary>
        /// Acquisition sequence on the background task: reset the three phase tables, load limits,
        /// read power per phase, then fetch and score harmonics. Harmonics must come after power
        /// because the Type 3 and Type 4 limits use the power values stored here.
        /// </summary>
        private void OnAquireCommand()
        {
                 
           // Each phase table is replaced with 55 blank rows. DisplayHarmonicsData writes by
           // index, into rows 0 to 38, so these rows must exist before any harmonics arrive.
           viewModel.HarmonicsDataCollectionA = new ObservableCollectionEx<HarmonicsData>();
            for (int i = 0; i < 55; i++)
            {
                viewModel.HarmonicsDataCollectionA.Add(new HarmonicsData());
            }
                viewModel.HarmonicsDataCollectionB = new ObservableCollectionEx<HarmonicsData>();
            for (int i = 0; i < 55; i++)
            {
                viewModel.HarmonicsDataCollectionB.Add(new HarmonicsData());
            }
                viewModel.HarmonicsDataCollectionC = new ObservableCollectionEx<HarmonicsData>();
            for (int i = 0; i < 55; i++)
            {
                viewModel.HarmonicsDataCollectionC.Add(new HarmonicsData());
            }
            // With fewer than two limit entries, no device reads happen and only a status-bar
            // message is shown.
            if (LoadLimitFile())
            {
                // In both three-phase modes (3-wire and 4-wire), power is read for each phase
                // ticked in SteadyState.Phases. Any other mode reads phase A only.
                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase || DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Three_Phase_4_Wire)
                {
                    DeviceContext.Instance.SteadyState.Phases.ToList().ForEach(phaseentity => { if (phaseentity.IsChecked)
                    {
                            AcquireByPhase(phaseentity.Phase);
                        }});
                }
                else
                {
                    // The chart-data object only carries Phase.A into AcquireByPhase.
                    PhaseSpecificChartData phaseData = new PhaseSpecificChartData();
                    phaseData.Phase = Phase.A;
                    AcquireByPhase(phaseData.Phase);
                }
                // Harmonics are fetched last so the limit formulas see this run's PowerA, PowerB
                // and PowerC.
                GetHormonicsFromDevice();
            }
            else
            {
                controller.NotifyToStatusBar("Could not load limit file.");
            }
        }


        /// <summary>
        /// Stores a measured power value for one phase. For device models whose name contains "CSW"
        /// in any case, the reading is multiplied by 1000, so 1.2 becomes 1200. Phases other than
        /// A, B and C fall through the switch and are ignored.
        /// </summary>
        private void GetPower(NorveRex.PresentationEntities.Phase phase, double power)
        {
            if (DeviceContext.Instance.DeviceInfo.Model.ToUpperInvariant().Contains("CSW"))
            {
                power = power * 1000;
            }
            // Invoke blocks the acquisition thread until the view model holds the new value, so
            // the limit calculations that follow read it.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                switch (phase)
                {
                    case Phase.A:
                        viewModel.PowerA = power;
                        break;
                    case Phase.B:
                        viewModel.PowerB = power;
                        break;
                    case Phase.C:
                        viewModel.PowerC = power;
                        break;
                }
            }));
        }


        /// <summary>
        /// Routes a power-factor reading to PowerFormA, PowerFormB or PowerFormC on the UI thread,
        /// with no scaling; other phases are ignored.
        /// </summary>
        private void GetPowerFactor(NorveRex.PresentationEntities.Phase phase, double powerform)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                switch (phase)
                {
                    case Phase.A:
                        viewModel.PowerFormA = powerform;
                        break;
                    case Phase.B:
                        viewModel.PowerFormB = powerform;
                        break;
                    case Phase.C:
                        viewModel.PowerFormC = powerform;
                        break;
                }
            }));
        }


        /// <summary>
        /// Reads the limit table named by SelectedTestFile.Text. Each line after two header lines
        /// is expected as "Sno,Type,Value", parsed with the invariant culture; "3,3,3.4" gives Sno
        /// 3, Type 3, Value 3.4. Returns true only when at least two entries were read. A missing
        /// file throws from the StreamReader constructor, and that exception reaches
        /// AquireCommandHandler.
        /// </summary>
        private bool LoadLimitFile()
        {
            if (viewModel.HarmLimitCollection != null)
            {
                // Clearing stops limits from an earlier run from piling up; when the collection is
                // null the clear is skipped.
                viewModel.HarmLimitCollection.Clear();
            }                      
            // Builds the folder next to the executing assembly by splitting its path on '\',
            // dropping the last segment and joining the rest. For C:\App\NorveRex.exe and file
            // classA.csv this gives C:\App\TestLibrary\IEC32\classA.csv.
            StreamReader sreader = new StreamReader("" + Assembly.GetExecutingAssembly().Location.Split('\\').Reverse().Skip(1).Reverse().Aggregate((a, b) => a + "\\" + b) + "\\TestLibrary\\IEC32\\" + viewModel.SelectedTestFile.Text);         


            // The first two lines are discarded as headers; in a shorter file they read null and
            // the loop below never runs.
            sreader.ReadLine();
            sreader.ReadLine();

            string strData;

            while ((strData = sreader.ReadLine()) != null)
            {
                // A line with fewer than three fields, or a field that will not parse, throws
                // inside the try; the empty catch drops that line and keeps reading.
                string[] datasplit = strData.Split(',');
                try
                {
                    viewModel.HarmLimitCollection.Add(new HlmDataoptions { Sno = int.Parse(datasplit[0], CultureInfo.InvariantCulture), Type = int.Parse(datasplit[1], CultureInfo.InvariantCulture), Value = double.Parse(datasplit[2], CultureInfo.InvariantCulture) });
                }
                catch (Exception)
                {}              
            }
            // One entry or none counts as a failed load.
            if (viewModel.HarmLimitCollection.Count > 1)
            {

                
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Fills one phase table from the newest harmonics fetch and scores it. Voltage or current
        /// data is chosen by DisplayFunctions[0], the same flag GetHormonicsFromDevice uses. Row k
        /// holds harmonic order k+1: its frequency is fundamental × (k+1), Actual is Data[k], and
        /// its limit comes from the entry with Sno k+1. PerLimit is |Actual| × 100 / limit. Above
        /// 100 the row shows "Fail", otherwise "PASS".
        /// </summary>
        private void DisplayHarmonicsData(Phase phase)
        {
            // Both variables are declared once per call and shared by every harmonic row of the
            // phase being filled.
            double limitval = 0.0;
            bool x = false;
            // Checked selects voltage harmonics; otherwise the current-harmonics branch further
            // down runs.
            if (viewModel.DisplayFunctions[0].IsChecked == true)
            {
                // Index of the newest voltage entry; phases B and C read this one, and phase A
                // reads entry 0.
                int idx = this.ViewModel.VoltageHarmnicsData.Count - 1;
                switch (phase)
                {
                    case Phase.A:
                      
                        // Row 0 is set here to the fundamental; the loop's first pass (i = 1)
                        // writes the same frequency and Data[0] into it again.
                        viewModel.HarmonicsDataCollectionA[0].Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
                        viewModel.HarmonicsDataCollectionA[0].Actual = this.ViewModel.VoltageHarmnicsData[0].Data[0];
                        for (int i = 1; i < this.ViewModel.VoltageHarmnicsData[0].Data.Count; i++)
                        {
                            // Caps the table at 39 harmonics even when the device returns more.
                            // With 50 values, i runs from 1 to 39, rows 0 to 38 are filled, and
                            // rows 39 to 54 keep their blank values. A shorter reply stops earlier
                            // at the loop bound.
                            if (i >= 40) break;
                            // With a 50 Hz fundamental and i = 5, row 4 shows 250 Hz.
                            viewModel.HarmonicsDataCollectionA[i - 1].Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue * i;                            
                            viewModel.HarmonicsDataCollectionA[i - 1].Actual = this.ViewModel.VoltageHarmnicsData[0].Data[i -1];
                            // Only the first entry with a matching Sno is used; with no entry the
                            // row gets blank limit fields in the else branch.
                            var testonitor = viewModel.HarmLimitCollection.ToList().Where(option => option.Sno == i).ToList();
                            if (testonitor.Count != 0)
                            { 
                                switch (testonitor[0].Type)
                                {
                                    // Type 1 takes the file value directly as an absolute limit.
                                    case 1:
                                        limitval = testonitor[0].Value;
                                        break;
                                    case 2:
                                        limitval = viewModel.HarmonicsDataCollectionA[0].Actual * this.ViewModel.VoltageHarmnicsData[0].Data[i -1] / 100;
                                        break;
                                    // Type 3 is a per-watt limit: Value × power / 1000, so Value
                                    // 3.4 at 75 W gives 0.255. In Class D, when PowerA is above
                                    // ClassDMinWatt, it becomes Value × 0.6 instead, so 3.4 gives
                                    // 2.04.
                                    case 3:
                                        if (viewModel.ClassDVisible == true)
                                        {
                                            if (viewModel.PowerA > viewModel.ClassDMinWatt)
                                            {
                                                limitval = testonitor[0].Value * 0.6d;
                                            }
                                            else
                                            {
                                                limitval = testonitor[0].Value * viewModel.PowerA / 1000;
                                            }
                                        }
                                        else
                                        {
                                            limitval = testonitor[0].Value * viewModel.PowerA / 1000;
                                        }
                                        break;
                                    // Type 4 scales the fundamental reading by the file value and
                                    // the phase power: a fundamental of 2, Value 5 and power 10
                                    // give 2 × 5 × 10 / 100 = 1.
                                    case 4:
                                        limitval = viewModel.HarmonicsDataCollectionA[0].Actual * testonitor[0].Value * viewModel.PowerA / 100;
                                        break;
                                }

                                // In Class D with PowerA below ClassDMaxWatt, the limit is zeroed
                                // and x marks the row to get blank Limit, PerLimit and Compare
                                // text.
                                if (viewModel.ClassDVisible == true && viewModel.PowerA < viewModel.ClassDMaxWatt)
                                {
                                    limitval = 0d;
                                    x = true;
                                }

                                // The limit is stored as text with the invariant culture so the
                                // grid and the report show a dot decimal separator.
                                if (x) { viewModel.HarmonicsDataCollectionA[i - 1].Limit = ""; }
                                else { viewModel.HarmonicsDataCollectionA[i - 1].Limit = Convert.ToString(limitval, CultureInfo.InvariantCulture); }

                                if (!x)
                                {
                                    // Example: Actual −0.3 against a limit of 0.6 gives 50,
                                    // because the sign is dropped. A limit of zero or below skips
                                    // the division and shows "0.0", which then scores PASS.
                                    if (limitval > 0)
                                    {
                                        viewModel.HarmonicsDataCollectionA[i - 1].PerLimit = Convert.ToString((Math.Abs(viewModel.HarmonicsDataCollectionA[i - 1].Actual) * 100 / limitval), CultureInfo.InvariantCulture);
                                    }
                                    else
                                    {
                                        viewModel.HarmonicsDataCollectionA[i - 1].PerLimit = "0.0";
                                    }
                                }
                                else
                                {
                                    viewModel.HarmonicsDataCollectionA[i - 1].PerLimit = " ";
                                }
                                // PerLimit is parsed back from its own invariant text; exactly 100
                                // still passes, and only values above 100 fail.
                                if (!x && Convert.ToDouble(viewModel.HarmonicsDataCollectionA[i - 1].PerLimit, CultureInfo.InvariantCulture) > 100)
                                {
                                    viewModel.HarmonicsDataCollectionA[i - 1].Compare = "Fail";
                                }
                                else if (!x)
                                {
                                    viewModel.HarmonicsDataCollectionA[i - 1].Compare = "PASS";
                                }
                                else
                                {
                                    viewModel.HarmonicsDataCollectionA[i - 1].Compare = " ";
                                }
                            }
                            else
                            {
                                // A harmonic order with no entry in the limit file gets no limit,
                                // no percentage and no verdict.
                                viewModel.HarmonicsDataCollectionA[i - 1].Limit = "";
                                viewModel.HarmonicsDataCollectionA[i - 1].PerLimit = " ";
                                viewModel.HarmonicsDataCollectionA[i - 1].Compare = " ";
                            }
                        }
                        break;
                    // Same steps as phase A, written to collection B; the Type 3 and Type 4
                    // formulas use PowerB.
                    case Phase.B:
                        viewModel.HarmonicsDataCollectionB[0].Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
                        viewModel.HarmonicsDataCollectionB[0].Actual = this.ViewModel.VoltageHarmnicsData[idx].Data[0];
                        // Phase B reads the entry most recently added to VoltageHarmnicsData,
                        // which is the one just fetched for this phase.
                        for (int i = 1; i < this.ViewModel.VoltageHarmnicsData[idx].Data.Count; i++)
                        {
                            if (i >= 40) break;
                            viewModel.HarmonicsDataCollectionB[i - 1].Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue * i;
                            viewModel.HarmonicsDataCollectionB[i - 1].Actual = this.ViewModel.VoltageHarmnicsData[idx].Data[i - 1];
                            var testonitor = viewModel.HarmLimitCollection.ToList().Where(option => option.Sno == i).ToList();
                            if (testonitor.Count != 0)
                            {
                                switch (testonitor[0].Type)
                                {
                                    case 1:
                                        limitval = testonitor[0].Value;
                                        break;
                                    case 2:
                                        limitval = viewModel.HarmonicsDataCollectionB[0].Actual * this.ViewModel.VoltageHarmnicsData[idx].Data[i - 1] / 100;
                                        break;
                                    case 3:
                                        if (viewModel.ClassDVisible == true)
                                        {
                                            if (viewModel.PowerA > viewModel.ClassDMinWatt)
                                            {
                                                limitval = testonitor[0].Value * 0.6d;
                                            }
                                            else
                                            {
                                                limitval = testonitor[0].Value * viewModel.PowerB / 1000;
                                            }
                                        }
                                        else
                                        {
                                            limitval = testonitor[0].Value * viewModel.PowerB / 1000;
                                        }
                                        break;
                                    case 4:
                                        limitval = viewModel.HarmonicsDataCollectionB[0].Actual * testonitor[0].Value * viewModel.PowerB / 100;
                                        break;
                                }

                                if (viewModel.ClassDVisible == true && viewModel.PowerA < viewModel.ClassDMaxWatt)
                                {
                                    limitval = 0d;
                                    x = true;
                                }

                                if (x) { viewModel.HarmonicsDataCollectionB[i - 1].Limit = ""; }
                                else { viewModel.HarmonicsDataCollectionB[i - 1].Limit = Convert.ToString(limitval, CultureInfo.InvariantCulture); }

                                if (!x)
                                {
                                    if (limitval > 0)
                                    {
                                        viewModel.HarmonicsDataCollectionB[i - 1].PerLimit = Convert.ToString((Math.Abs(viewModel.HarmonicsDataCollectionB[i - 1].Actual) * 100 / limitval), CultureInfo.InvariantCulture);
                                    }
                                    else
                                    {
                                        viewModel.HarmonicsDataCollectionB[i - 1].PerLimit = "0.0";
                                    }
                                }
                                else
                                {
                                    viewModel.HarmonicsDataCollectionB[i - 1].PerLimit = " ";
                                }
                                
                                if (!x && Convert.ToDouble(viewModel.HarmonicsDataCollectionB[i - 1].PerLimit, CultureInfo.InvariantCulture) > 100)
                                {
                                    viewModel.HarmonicsDataCollectionB[i - 1].Compare = "Fail";
                                }
                                else if (!x)
                                {
                                    viewModel.HarmonicsDataCollectionB[i - 1].Compare = "PASS";
                                }
                                else
                                {
                                    viewModel.HarmonicsDataCollectionB[i - 1].Compare = "";
                                }
                                
                            }
                            else
                            {
                                viewModel.HarmonicsDataCollectionB[i - 1].Limit = "";
                                viewModel.HarmonicsDataCollectionB[i - 1].PerLimit = " ";
                                viewModel.HarmonicsDataCollectionB[i - 1].Compare = " ";
                            }
                        }
                        break;
                    // Same steps as phase A, written to collection C; the Type 3 and Type 4
                    // formulas use PowerC.
                    case Phase.C:
                        viewModel.HarmonicsDataCollectionC[0].Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
                        viewModel.HarmonicsDataCollectionC[0].Actual = this.ViewModel.VoltageHarmnicsData[idx].Data[0];
                        // Phase C reads the entry most recently added to the harmonics list,
                        // which is the one just fetched for this phase.
                        for (int i = 1; i < this.ViewModel.VoltageHarmnicsData[idx].Data.Count; i++)
                        {
                            if (i >= 40) break;
                            viewModel.HarmonicsDataCollectionC[i - 1].Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue * i;
                            viewModel.HarmonicsDataCollectionC[i - 1].Actual = this.ViewModel.VoltageHarmnicsData[idx].Data[i - 1];
                            var testonitor = viewModel.HarmLimitCollection.ToList().Where(option => option.Sno == i).ToList();
                            if (testonitor.Count != 0)
                            {                                
                                switch (testonitor[0].Type)
                                {
                                    case 1:
                                        limitval = testonitor[0].Value;
                                        break;
                                    case 2:
                                        limitval = viewModel.HarmonicsDataCollectionC[0].Actual * this.ViewModel.VoltageHarmnicsData[idx].Data[i - 1] / 100;
                                        break;
                                    case 3:
                                        if (viewModel.ClassDVisible == true) 
                                        {
                                            if (viewModel.PowerA > viewModel.ClassDMinWatt)
                                            {
                                                limitval = testonitor[0].Value * 0.6d;
                                            }
                                            else
                                            {
                                                limitval = testonitor[0].Value * viewModel.PowerC / 1000;
                                            }
                                        }
                                        else
                                        {
                                            limitval = testonitor[0].Value * viewModel.PowerC / 1000;
                                        }
                                        break;
                                    case 4:
                                        limitval = viewModel.HarmonicsDataCollectionC[0].Actual * testonitor[0].Value * viewModel.PowerC / 100;
                                        break;

                                }
                                if (viewModel.ClassDVisible == true && viewModel.PowerA < viewModel.ClassDMaxWatt)
                                {                                    
                                    limitval = 0d;
                                    x = true;
                                }

                                if (x == true) { viewModel.HarmonicsDataCollectionC[i - 1].Limit = ""; }
                                else { viewModel.HarmonicsDataCollectionC[i - 1].Limit = Convert.ToString(limitval); }

                                if (!x)
                                {
                                    if (limitval > 0)
                                    {
                                        viewModel.HarmonicsDataCollectionC[i - 1].PerLimit = Convert.ToString((Math.Abs(viewModel.HarmonicsDataCollectionC[i - 1].Actual) * 100 / limitval), CultureInfo.InvariantCulture);
                                    }
                                    else
                                    {
                                        viewModel.HarmonicsDataCollectionC[i - 1].PerLimit = "0.0";
                                    }
                                }
                                else
                                {
                                    viewModel.HarmonicsDataCollectionC[i - 1].PerLimit = " ";
                                }
                                
                                if (!x && Convert.ToDouble(viewModel.HarmonicsDataCollectionC[i - 1].PerLimit, CultureInfo.InvariantCulture) > 100)
                                {
                                    viewModel.HarmonicsDataCollectionC[i - 1].Compare = "Fail";
                                }
                                else if (!x)
                                {
                                    viewModel.HarmonicsDataCollectionC[i - 1].Compare = "PASS";
                                }
                                else
                                {
                                    viewModel.HarmonicsDataCollectionC[i - 1].Compare = " ";
                                }
                            }
                            else
                            {
                                viewModel.HarmonicsDataCollectionC[i - 1].Limit = "";
                                viewModel.HarmonicsDataCollectionC[i - 1].PerLimit = " ";
                                viewModel.HarmonicsDataCollectionC[i - 1].Compare = " ";
                            }
                        }
                        break;
                }
            }
            else
            {
                // Current-harmonics branch: the same row layout, 39-row cap and limit rules as the
                // voltage branch, reading CurrentHarmnicsData. Here too phase A reads entry 0, and
                // phases B and C read the newest entry at idx.
                int idx = this.ViewModel.CurrentHarmnicsData.Count - 1;
                switch (phase)
                {
                    // Phase A current rows: frequencies from the fundamental, Actual from the
                    // first current entry, limits matched by Sno.
                    case Phase.A:
                        viewModel.HarmonicsDataCollectionA[0].Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
                        viewModel.HarmonicsDataCollectionA[0].Actual = this.ViewModel.CurrentHarmnicsData[0].Data[0];
                        for (int i = 1; i < this.ViewModel.CurrentHarmnicsData[0].Data.Count; i++)
                        {
                            if (i >= 40) break;
                            viewModel.HarmonicsDataCollectionA[i - 1].Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue * i;                            
                            viewModel.HarmonicsDataCollectionA[i - 1].Actual = this.ViewModel.CurrentHarmnicsData[0].Data[i - 1];
                            var testonitor = viewModel.HarmLimitCollection.ToList().Where(option => option.Sno == i).ToList();
                            if (testonitor.Count != 0)
                            {
                                switch (testonitor[0].Type)
                                {
                                    case 1:
                                        limitval = testonitor[0].Value;
                                        break;
                                    case 2:
                                        limitval = viewModel.HarmonicsDataCollectionA[0].Actual * this.ViewModel.CurrentHarmnicsData[0].Data[i - 1] / 100;
                                        break;
                                    case 3:
                                        if (viewModel.ClassDVisible == true)
                                        {
                                            if (viewModel.PowerA > viewModel.ClassDMinWatt)
                                            {
                                                limitval = testonitor[0].Value * 0.6d;
                                            }
                                            else
                                            {
                                                limitval = testonitor[0].Value * viewModel.PowerA / 1000;
                                            }
                                        }
                                        else
                                        {
                                            limitval = testonitor[0].Value * viewModel.PowerA / 1000;
                                        }
                                        break;
                                    case 4:
                                        limitval = viewModel.HarmonicsDataCollectionA[0].Actual * testonitor[0].Value * viewModel.PowerA / 100;
                                        break;
                                }
                                if (viewModel.ClassDVisible == true && viewModel.PowerA < viewModel.ClassDMaxWatt)
                                {
                                    limitval = 0d;
                                    x = true;
                                }

                                if (x == true) { viewModel.HarmonicsDataCollectionA[i - 1].Limit = ""; }
                                else { viewModel.HarmonicsDataCollectionA[i - 1].Limit = Convert.ToString(limitval, CultureInfo.InvariantCulture); }

                                
                                if (!x)
                                {
                                    if (limitval > 0)
                                    {
                                        viewModel.HarmonicsDataCollectionA[i - 1].PerLimit = Convert.ToString((Math.Abs(viewModel.HarmonicsDataCollectionA[i - 1].Actual) * 100 / limitval), CultureInfo.InvariantCulture);
                                    }
                                    else
                                    {
                                        viewModel.HarmonicsDataCollectionA[i - 1].PerLimit = "0.0";
                                    }
                                }
                                else
                                {
                                    viewModel.HarmonicsDataCollectionA[i - 1].PerLimit = " ";
                                }
                                if (!x && Convert.ToDouble(viewModel.HarmonicsDataCollectionA[i - 1].PerLimit, CultureInfo.InvariantCulture) > 100)
                                {
                                    viewModel.HarmonicsDataCollectionA[i - 1].Compare = "Fail";
                                }
                                else if (!x)
                                {
                                    viewModel.HarmonicsDataCollectionA[i - 1].Compare = "PASS";
                                }
                                else
                                {
                                    viewModel.HarmonicsDataCollectionA[i - 1].Compare = " ";
                                }
                            }
                            else
                            {
                                viewModel.HarmonicsDataCollectionA[i - 1].Limit = "";
                                viewModel.HarmonicsDataCollectionA[i - 1].PerLimit = " ";
                                viewModel.HarmonicsDataCollectionA[i - 1].Compare = " ";
                            }
                        }
                        break;
                    // Phase B current rows read the entry just appended by GetHormonicsFromDevice,
                    // and use PowerB in the Type 3 and Type 4 limits.
                    case Phase.B:
                        viewModel.HarmonicsDataCollectionB[0].Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
                        viewModel.HarmonicsDataCollectionB[0].Actual = this.ViewModel.CurrentHarmnicsData[idx].Data[0];
                        for (int i = 1; i < this.ViewModel.CurrentHarmnicsData[idx].Data.Count; i++)
                        {
                            if (i >= 40) break;
                            viewModel.HarmonicsDataCollectionB[i - 1].Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue * i;
                            viewModel.HarmonicsDataCollectionB[i - 1].Actual = this.ViewModel.CurrentHarmnicsData[idx].Data[i - 1];
                            var testonitor = viewModel.HarmLimitCollection.ToList().Where(option => option.Sno == i).ToList();
                            if (testonitor.Count != 0)
                            {
                                switch (testonitor[0].Type)
                                {
                                    case 1:
                                        limitval = testonitor[0].Value;
                                        break;
                                    case 2:
                                        limitval = viewModel.HarmonicsDataCollectionB[0].Actual * this.ViewModel.CurrentHarmnicsData[idx].Data[i - 1] / 100;
                                        break;
                                    case 3:
                                        if (viewModel.ClassDVisible == true)
                                        {
                                            if (viewModel.PowerA > viewModel.ClassDMinWatt)
                                            {
                                                limitval = testonitor[0].Value * 0.6d;
                                            }
                                            else
                                            {
                                                limitval = testonitor[0].Value * viewModel.PowerB / 1000;
                                            }
                                        }
                                        else
                                        {
                                            limitval = testonitor[0].Value * viewModel.PowerB / 1000;
                                        }
                                        break;
                                    case 4:
                                        limitval = viewModel.HarmonicsDataCollectionB[0].Actual * testonitor[0].Value * viewModel.PowerB / 100;
                                        break;
                                }
                                if (viewModel.ClassDVisible == true && viewModel.PowerA < viewModel.ClassDMaxWatt)
                                {
                                    limitval = 0d;
                                    x = true;
                                }

                                if (x == true) { viewModel.HarmonicsDataCollectionB[i - 1].Limit = ""; }
                                else { viewModel.HarmonicsDataCollectionB[i - 1].Limit = Convert.ToString(limitval, CultureInfo.InvariantCulture); }

                                if (!x)
                                {
                                    if (limitval > 0)
                                    {
                                        viewModel.HarmonicsDataCollectionB[i - 1].PerLimit = Convert.ToString((Math.Abs(viewModel.HarmonicsDataCollectionB[i - 1].Actual) * 100 / limitval), CultureInfo.InvariantCulture);
                                    }
                                    else
                                    {
                                        viewModel.HarmonicsDataCollectionB[i - 1].PerLimit = "0.0";
                                    }
                                }
                                else
                                {
                                    viewModel.HarmonicsDataCollectionB[i - 1].PerLimit = " ";
                                }

                                if (!x && Convert.ToDouble(viewModel.HarmonicsDataCollectionB[i - 1].PerLimit, CultureInfo.InvariantCulture) > 100)
                                {
                                    viewModel.HarmonicsDataCollectionB[i - 1].Compare = "Fail";
                                }
                                else if (!x)
                                {
                                    viewModel.HarmonicsDataCollectionB[i - 1].Compare = "PASS";
                                }
                                else
                                {
                                    viewModel.HarmonicsDataCollectionB[i - 1].Compare = " ";
                                }
                            }
                            else
                            {
                                viewModel.HarmonicsDataCollectionB[i - 1].Limit = "";
                                viewModel.HarmonicsDataCollectionB[i - 1].PerLimit = " ";
                                viewModel.HarmonicsDataCollectionB[i - 1].Compare = " ";
                            }
                        }
                        break;
                    // Phase C current rows read the entry just appended, and use PowerC in the
                    // Type 3 and Type 4 limits.
                    case Phase.C:
                        viewModel.HarmonicsDataCollectionC[0].Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
                        viewModel.HarmonicsDataCollectionC[0].Actual = this.ViewModel.CurrentHarmnicsData[idx].Data[0];
                        for (int i = 1; i < this.ViewModel.CurrentHarmnicsData[idx].Data.Count; i++)
                        {
                            if (i >= 40) break;

                            viewModel.HarmonicsDataCollectionC[i - 1].Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue * i;
                            viewModel.HarmonicsDataCollectionC[i - 1].Actual = this.ViewModel.CurrentHarmnicsData[idx].Data[i - 1];
                            var testonitor = viewModel.HarmLimitCollection.ToList().Where(option => option.Sno == i).ToList();
                            if (testonitor.Count != 0)
                            {
                                switch (testonitor[0].Type)
                                {
                                    case 1:
                                        limitval = testonitor[0].Value;
                                        break;
                                    case 2:
                                        limitval = viewModel.HarmonicsDataCollectionC[0].Actual * this.ViewModel.CurrentHarmnicsData[idx].Data[i - 1] / 100;
                                        break;
                                    case 3:
                                        if (viewModel.ClassDVisible == true)
                                        {
                                            if (viewModel.PowerA > viewModel.ClassDMinWatt)
                                            {
                                                limitval = testonitor[0].Value * 0.6d;
                                            }
                                            else
                                            {
                                                limitval = testonitor[0].Value * viewModel.PowerC / 1000;
                                            }
                                        }
                                        else
                                        {
                                            limitval = testonitor[0].Value * viewModel.PowerC / 1000;
                                        }
                                        break;
                                    case 4:
                                        limitval = viewModel.HarmonicsDataCollectionC[0].Actual * testonitor[0].Value * viewModel.PowerC / 100;
                                        break;
                                }

                                if (viewModel.ClassDVisible == true && viewModel.PowerA < viewModel.ClassDMaxWatt)
                                {
                                    limitval = 0d;
                                    x = true;
                                }

                                if (x == true) { viewModel.HarmonicsDataCollectionC[i - 1].Limit = ""; }
                                else { viewModel.HarmonicsDataCollectionC[i - 1].Limit = Convert.ToString(limitval, CultureInfo.InvariantCulture); }

                                if (!x)
                                {
                                    if (limitval > 0)
                                    {
                                        viewModel.HarmonicsDataCollectionC[i - 1].PerLimit = Convert.ToString((Math.Abs(viewModel.HarmonicsDataCollectionC[i - 1].Actual) * 100 / limitval), CultureInfo.InvariantCulture);
                                    }
                                    else
                                    {
                                        viewModel.HarmonicsDataCollectionC[i - 1].PerLimit = "0.0";
                                    }
                                }
                                else
                                {
                                    viewModel.HarmonicsDataCollectionC[i - 1].PerLimit = " ";
                                }

                                if (!x && Convert.ToDouble(viewModel.HarmonicsDataCollectionC[i - 1].PerLimit, CultureInfo.InvariantCulture) > 100)
                                {
                                    viewModel.HarmonicsDataCollectionC[i - 1].Compare = "Fail";
                                }
                                else if(!x)
                                {
                                    viewModel.HarmonicsDataCollectionC[i - 1].Compare = "PASS";
                                }
                                else
                                {
                                    viewModel.HarmonicsDataCollectionC[i - 1].Compare = " ";
                                }
                            }
                            else
                            {
                                viewModel.HarmonicsDataCollectionC[i - 1].Limit = "";
                                viewModel.HarmonicsDataCollectionC[i - 1].PerLimit = " ";
                                viewModel.HarmonicsDataCollectionC[i - 1].Compare = " ";
                            }
                        }
                        break;
                }
            }
        }
        #region Communication
        /// <summary>
        /// Clears the stored harmonics, then fetches and displays one phase at a time. When the
        /// voltage mode is ThreeLN, nothing is fetched and the tables keep the blank rows set in
        /// OnAquireCommand. Each phase's reply is appended and displayed before the next phase is
        /// selected. This order is required because DisplayHarmonicsData reads the newest entry for
        /// phases B and C.
        /// </summary>
        private void GetHormonicsFromDevice()
        {
            if (viewModel.VoltageHarmnicsData != null)
            {
                viewModel.VoltageHarmnicsData.Clear();
            }
            if (viewModel.CurrentHarmnicsData != null)
            {
                viewModel.CurrentHarmnicsData.Clear();
            }
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.ThreeLN)
            {
                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase || DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Three_Phase_4_Wire)
                {
                    DeviceContext.Instance.SteadyState.Phases.ToList().ForEach(phase =>
                    {
                        if (phase.IsChecked)
                        {
                            // Selects the instrument channel by the numeric value of the Phase
                            // enum; if the write fails, that phase is skipped with no message.
                            var rs232MeterResult = communicationService.Write("inst:nsel " + ((int)phase.Phase).ToString(CultureInfo.InvariantCulture));
                            if (rs232MeterResult.IsOperationSuccessful)
                            {
                                if (viewModel.DisplayFunctions[0].IsChecked == true)
                                {
                                    // The reply is a comma-separated list of numbers; the
                                    // controller converts the pieces to doubles for storage.
                                    var rs232Result = communicationService.Read("fetc:arr:volt:harm?");                                    
                                    string statusmsg = rs232Result.DeviceValue.ToString(CultureInfo.InvariantCulture);
                                    double[] statusvariables = controller.ConvertStringArrayToDoubleArray(statusmsg.Split(','));
                                    // Appending before the display call puts this reply at the
                                    // last index, where phases B and C look for it.
                                    viewModel.VoltageHarmnicsData.Add(new Views.TestStandards.Entities.HarmnicsData { Phase = phase.Phase, Type = HarmonicsType.Voltage, Data = new ObservableCollection<double>(statusvariables) });

                                    DisplayHarmonicsData(phase.Phase);

                                }
                                else
                                {
                                    var rs232Result = communicationService.Read("fetc:arr:curr:harm?");                                    
                                    string statusmsg = rs232Result.DeviceValue.ToString(CultureInfo.InvariantCulture);
                                    double[] statusvariables = controller.ConvertStringArrayToDoubleArray(statusmsg.Split(','));
                                    viewModel.CurrentHarmnicsData.Add(new Views.TestStandards.Entities.HarmnicsData { Phase = phase.Phase, Type = HarmonicsType.Current, Data = new ObservableCollection<double>(statusvariables) });

                                    DisplayHarmonicsData(phase.Phase);
                                }
                            }
                        }
                    });
                }
                else
                {
                    // Outside the three-phase modes, channel 1 is selected and its data is stored
                    // and shown as phase A.
                    var rs232MeterResult = communicationService.Write("inst:nsel 1");
                    if (rs232MeterResult.IsOperationSuccessful)
                    {
                        if (viewModel.DisplayFunctions[0].IsChecked == true)
                        {
                            var rs232Result = communicationService.Read("fetc:arr:volt:harm?");
                            string statusmsg = rs232Result.DeviceValue.ToString(CultureInfo.InvariantCulture);
                            double[] statusvariables = controller.ConvertStringArrayToDoubleArray(statusmsg.Split(','));
                            viewModel.VoltageHarmnicsData.Add(new Views.TestStandards.Entities.HarmnicsData { Phase = NorveRex.PresentationEntities.Phase.A, Type = HarmonicsType.Voltage, Data = new ObservableCollection<double>(statusvariables) });

                            DisplayHarmonicsData(NorveRex.PresentationEntities.Phase.A);

                        }
                        else
                        {
                            var rs232Result = communicationService.Read("fetc:arr:curr:harm?");

                            string statusmsg = rs232Result.DeviceValue.ToString(CultureInfo.InvariantCulture);
                            double[] statusvariables = controller.ConvertStringArrayToDoubleArray(statusmsg.Split(','));
                            viewModel.CurrentHarmnicsData.Add(new Views.TestStandards.Entities.HarmnicsData { Phase = NorveRex.PresentationEntities.Phase.A, Type = HarmonicsType.Current, Data = new ObservableCollection<double>(statusvariables) });

                            DisplayHarmonicsData(NorveRex.PresentationEntities.Phase.A);
                        }
                    }
                }
            }            
        }


        /// <summary>
        /// Sets coupling to none and selects the phase's channel in one write, with the two
        /// commands joined by ";:". It then reads active power and power factor. Each value is
        /// applied only when its read succeeded and returned a value, so a failed read leaves the
        /// earlier PowerX or PowerFormX in place.
        /// </summary>
        private void AcquireByPhase(Phase phase)
        {

         
            var rs232MeterResult = communicationService.Write("inst:coup none" + ";:inst:nsel " + ((int) phase).ToString());
            var rs232Result = communicationService.Read("meas:pow:ac?");
            if (rs232Result.IsOperationSuccessful && rs232Result.DeviceValue!=null)
            {                
                // The reply is parsed with the invariant culture; a non-numeric reply throws
                // FormatException, which ends the acquisition and is reported by
                // AquireCommandHandler.
                GetPower(phase, Convert.ToDouble(rs232Result.DeviceValue, CultureInfo.InvariantCulture));
            }
            rs232Result = communicationService.Read("fetc:pow:ac:pfac?");
            if (rs232Result.IsOperationSuccessful && rs232Result.DeviceValue != null)
            {
                GetPowerFactor(phase, Convert.ToDouble(rs232Result.DeviceValue, CultureInfo.InvariantCulture));
            }

        }
        #endregion

        /// <summary>
        /// Starts printing on a thread-pool thread, which immediately hands all of the work to the
        /// UI thread.
        /// </summary>
        private async void OnPrintReportCommand()
        {
            await Task.Run(() => this.PrintHarmonicReport());
        }
        /// <summary>
        /// Everything runs on the UI thread because it touches view controls. The report tab is
        /// selected first so the viewer is visible. The three phase tables are copied into the
        /// report model, and a new report is built on every print. The single model is wrapped in a
        /// one-item list, so the report renders one record. The viewer then gets a new instance
        /// source and is refreshed.
        /// </summary>
        private void PrintHarmonicReport()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                view.tbiReport.IsSelected = true;
                viewModel.HarmLmtReportModel.HarmonicsDataCollectionA = viewModel.HarmonicsDataCollectionA;
                viewModel.HarmLmtReportModel.HarmonicsDataCollectionB = viewModel.HarmonicsDataCollectionB;
                viewModel.HarmLmtReportModel.HarmonicsDataCollectionC = viewModel.HarmonicsDataCollectionC;
                harmoniclimitreport = new HarmonicLimitReport();
                Telerik.Reporting.ObjectDataSource objectDataSource1 = new Telerik.Reporting.ObjectDataSource();
                objectDataSource1.DataSource = new List<HarmLmtReportModel> { ViewModel.HarmLmtReportModel };
                this.harmoniclimitreport.DataSource = objectDataSource1;
                Telerik.Reporting.InstanceReportSource instanceReportSource1 = new Telerik.Reporting.InstanceReportSource();
                instanceReportSource1.ReportDocument = this.harmoniclimitreport;
                view.reptHarmonicsLimits.ReportSource = instanceReportSource1;
                view.reptHarmonicsLimits.RefreshReport();
               
            }));
        }

        /// <summary>
        /// All four can-execute callbacks return true, so Acquire, Open, Save and Print can be run
        /// at any time, including while an acquisition is still running.
        /// </summary>
        private bool CanExecuteStartCommand()
        {
            return true;
        }
        private bool CanExecuteOpenTestCommand()
        {
            return true;
        }
        private bool CanExecuteSaveTestCommand()
        {
            return true;
        }

        private bool CanExecutePrintCommand()
        {
            return true;
        }
       
    }

}
