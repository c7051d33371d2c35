/*
 * Calibrates the high-frequency output voltage: it sets the source to a chosen phase and frequency
 * (500 to 800), measures the AC output, and computes a correction factor equal to set voltage
 * divided by measured voltage. Factors form a 3 by 4 grid (phase by frequency) that is read from
 * and written to HFVolt_CalFactors.ini in the current directory. The grid is held in
 * viewModel.CalFactorsCollection, one entry per phase, while the four CalFactXXXFreq properties
 * show the factors of the first checked phase. Edits to those properties are copied back into the
 * collection, and a phase change copies the other way. Start and Save run on pool threads and send
 * dialogs and relay switching to the UI thread through the dispatcher.
 */
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;
using PowerSeries.Services;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using System.Globalization;
using PowerSeries.Common.Enums;

namespace NorveRex.Views.Calibration.CalHFOutput
{
    /// <summary>
    /// The view and view model are static, so each instance of this controller attaches its own
    /// handlers and commands to the same shared pair.
    /// </summary>
    public class CalHFOutputViewController
    {
        #region Private Members

        /// <summary>
        /// Created once by the static constructor and shared by every instance; the View property's
        /// private setter replaces it for all instances.
        /// </summary>
        static CalHFOutputControl view;
        static CalHFOutputViewModel viewModel;
        ApplicationController controller;
        IniFile ini;

        /// <summary>
        /// Replaced on each Start; its token is given to the Task constructor in
        /// StartCommandHandler.
        /// </summary>
        private CancellationTokenSource cancelTokenSource;
        /// <summary>
        /// Set only when the relay-confirmation dialog is declined.
        /// </summary>
        bool bDontSwitchOnRelay = false;
        private Task runTask;
        private readonly DeviceCommunicationService communicationService;

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CalHFOutputViewController"/> class.
        /// </summary>
        static CalHFOutputViewController()
        {
            // Binding the shared view model as DataContext here means every controller instance
            // drives the same bound screen.
            view = new CalHFOutputControl();
            viewModel = new CalHFOutputViewModel();
            view.DataContext = viewModel;
        }
        public CalHFOutputViewController()
        {

            // ApplicationController is resolved by name from the Unity container; every SCPI
            // command and relay switch in this class goes through it.
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            controller.RegisterViewModel(ViewModel);
            // Both commands can always execute, because their CanExecute methods return true.
            viewModel.StartCommand = new RelayCommand<Object>(CommandArgument => StartCommandHandler(), CommandArgument => CanExecuteStartCommand());
            viewModel.SaveCommand = new RelayCommand<Object>(CommandArgument => SaveCommandHandler(), CommandArgument => CanExecuteSaveCommand());

            // A steady-state voltage-mode message only triggers a refresh of the displayed
            // factors; beyond its null check, the message's contents are not read.
            PowerSeries.Core.Mvvm.Messanger.Messenger.Default.Register<SteadyStateVoltageModeMessage>(this, voltageModes_Selected);

            view.Loaded += view_Loaded;
            viewModel.PropertyChanged += viewModel_PropertyChanged;

            // Default set voltage is 115; StartCommand sends it as the step target and divides by
            // it when computing a factor.
            viewModel.Voltage = 115;

            // Checking a frequency updates viewModel.Frequency, which StartCommand sends as the
            // FREQ command.
            viewModel.Frequencies.ItemPropertyChanged += Frequencies_ItemPropertyChanged;
            
            viewModel.Phases.ItemPropertyChanged += Phases_ItemPropertyChanged;
            // Loading comes after the handlers are attached. The Phases handler indexes
            // CalFactorsCollection[0..2], so the collection must hold three entries before any
            // phase is checked.
            LoadCalFactorsFromIniFile();
        }

        /// <summary>
        /// Writes an edited displayed factor back into the collection entry of the first checked
        /// phase, checked in order 0, 1, 2. If no phase is checked, the edit stays only in the
        /// displayed property and Save will not write it.
        /// </summary>
        private void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CalFact500Freq")
            {
                // Example: with phase 2 checked, setting CalFact500Freq to 1.0240 stores 1.0240 in
                // CalFactorsCollection[1].Freq500CalFactor.
                if (viewModel.Phases[0].IsChecked)
                    viewModel.CalFactorsCollection[0].Freq500CalFactor = viewModel.CalFact500Freq;
                else if (viewModel.Phases[1].IsChecked)
                    viewModel.CalFactorsCollection[1].Freq500CalFactor = viewModel.CalFact500Freq;
                else if (viewModel.Phases[2].IsChecked)
                    viewModel.CalFactorsCollection[2].Freq500CalFactor = viewModel.CalFact500Freq;
            }
            else if (e.PropertyName == "CalFact600Freq")
            {
                {
                    if (viewModel.Phases[0].IsChecked)
                        viewModel.CalFactorsCollection[0].Freq600CalFactor = viewModel.CalFact600Freq;
                    else if (viewModel.Phases[1].IsChecked)
                        viewModel.CalFactorsCollection[1].Freq600CalFactor = viewModel.CalFact600Freq;
                    else if (viewModel.Phases[2].IsChecked)
                        viewModel.CalFactorsCollection[2].Freq600CalFactor = viewModel.CalFact600Freq;
                }
            }
            else if (e.PropertyName == "CalFact700Freq")
            {
                if (viewModel.Phases[0].IsChecked)
                    viewModel.CalFactorsCollection[0].Freq700CalFactor = viewModel.CalFact700Freq;
                else if (viewModel.Phases[1].IsChecked)
                    viewModel.CalFactorsCollection[1].Freq700CalFactor = viewModel.CalFact700Freq;
                else if (viewModel.Phases[2].IsChecked)
                    viewModel.CalFactorsCollection[2].Freq700CalFactor = viewModel.CalFact700Freq;
            }
            else if (e.PropertyName == "CalFact800Freq")
            {
                if (viewModel.Phases[0].IsChecked)
                    viewModel.CalFactorsCollection[0].Freq800CalFactor = viewModel.CalFact800Freq;
                else if (viewModel.Phases[1].IsChecked)
                    viewModel.CalFactorsCollection[1].Freq800CalFactor = viewModel.CalFact800Freq;
                else if (viewModel.Phases[2].IsChecked)
                    viewModel.CalFactorsCollection[2].Freq800CalFactor = viewModel.CalFact800Freq;
            }
        }

        private bool CanExecuteSaveCommand()
        {
            return true;
        }

        /// <summary>
        /// Shows the four stored factors of the first checked phase. Assigning the CalFactXXXFreq
        /// properties also raises viewModel_PropertyChanged, which writes the same values back to
        /// the same entry, so the round trip leaves the collection unchanged.
        /// </summary>
        void Phases_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (viewModel.Phases[0].IsChecked)
            { 
                viewModel.CalFact500Freq = viewModel.CalFactorsCollection[0].Freq500CalFactor;
                viewModel.CalFact600Freq = viewModel.CalFactorsCollection[0].Freq600CalFactor;
                viewModel.CalFact700Freq = viewModel.CalFactorsCollection[0].Freq700CalFactor;
                viewModel.CalFact800Freq = viewModel.CalFactorsCollection[0].Freq800CalFactor;
            }
            else if (viewModel.Phases[1].IsChecked)
            {
                viewModel.CalFact500Freq = viewModel.CalFactorsCollection[1].Freq500CalFactor;
                viewModel.CalFact600Freq = viewModel.CalFactorsCollection[1].Freq600CalFactor;
                viewModel.CalFact700Freq = viewModel.CalFactorsCollection[1].Freq700CalFactor;
                viewModel.CalFact800Freq = viewModel.CalFactorsCollection[1].Freq800CalFactor;
            }
            else if (viewModel.Phases[2].IsChecked)
            {
                viewModel.CalFact500Freq = viewModel.CalFactorsCollection[2].Freq500CalFactor;
                viewModel.CalFact600Freq = viewModel.CalFactorsCollection[2].Freq600CalFactor;
                viewModel.CalFact700Freq = viewModel.CalFactorsCollection[2].Freq700CalFactor;
                viewModel.CalFact800Freq = viewModel.CalFactorsCollection[2].Freq800CalFactor;
            }
        }

        void Frequencies_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            viewModel.Frequency = Convert.ToDouble(viewModel.Frequencies.First(x => x.IsChecked==true).Text.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Dispatcher.Invoke runs the refresh synchronously on the UI thread, because the message
        /// may arrive from another thread.
        /// </summary>
        private void voltageModes_Selected(SteadyStateVoltageModeMessage message)
        {
            if (message != null)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (viewModel.Phases[0].IsChecked)
                    {
                        viewModel.CalFact500Freq = viewModel.CalFactorsCollection[0].Freq500CalFactor;
                        viewModel.CalFact600Freq = viewModel.CalFactorsCollection[0].Freq600CalFactor;
                        viewModel.CalFact700Freq = viewModel.CalFactorsCollection[0].Freq700CalFactor;
                        viewModel.CalFact800Freq = viewModel.CalFactorsCollection[0].Freq800CalFactor;

                    }
                    else if (viewModel.Phases[1].IsChecked)
                    {
                        viewModel.CalFact500Freq = viewModel.CalFactorsCollection[1].Freq500CalFactor;
                        viewModel.CalFact600Freq = viewModel.CalFactorsCollection[1].Freq600CalFactor;
                        viewModel.CalFact700Freq = viewModel.CalFactorsCollection[1].Freq700CalFactor;
                        viewModel.CalFact800Freq = viewModel.CalFactorsCollection[1].Freq800CalFactor;
                    }
                    else if (viewModel.Phases[2].IsChecked)
                    {
                        viewModel.CalFact500Freq = viewModel.CalFactorsCollection[2].Freq500CalFactor;
                        viewModel.CalFact600Freq = viewModel.CalFactorsCollection[2].Freq600CalFactor;
                        viewModel.CalFact700Freq = viewModel.CalFactorsCollection[2].Freq700CalFactor;
                        viewModel.CalFact800Freq = viewModel.CalFactorsCollection[2].Freq800CalFactor;
                    }

                }));
            }
        }

        /// <summary>
        /// Reads all twelve factors into viewModel.arrCalFactors, then rebuilds
        /// CalFactorsCollection from what viewModel.GetFactors returns.
        /// </summary>
        public void LoadCalFactorsFromIniFile()
        {
            // The path depends on the process working directory, not on the executable location;
            // SaveCommand builds the same path.
            string sFilePath = Environment.CurrentDirectory + @"\HFVolt_CalFactors.ini";
            ini = new IniFile(sFilePath);

            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    // Section "Voltage" + (i+1), key "VF" + (500 + j*100). For example, i=1, j=2
                    // reads key VF700 in section Voltage2 into arrCalFactors[1,2]. A null string
                    // converts to 0, while a non-numeric string throws FormatException.
                    viewModel.arrCalFactors[i, j] = Convert.ToDouble(ini.IniReadValue("Voltage" + (i + 1).ToString(CultureInfo.InvariantCulture), "VF" + (500 + j * 100).ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
                }
            }

            // The collection is cleared and refilled rather than replaced, so bindings to the same
            // collection instance stay attached.
            viewModel.CalFactorsCollection.Clear();
            foreach (var frequencyCalFactors in viewModel.GetFactors())
            {
                viewModel.CalFactorsCollection.Add(frequencyCalFactors);
            }
        }

        #endregion

        #region StartCommand

        /// <summary>
        /// Task.Run only calls runTask.Start, so the await finishes once StartCommand has been
        /// scheduled, not when it has finished running.
        /// </summary>
        async private void StartCommandHandler()
        {
            cancelTokenSource = new CancellationTokenSource();
            // The token only keeps the task from starting if it is cancelled first; StartCommand
            // itself never reads it.
            runTask = new Task(StartCommand, cancelTokenSource.Token);
            await Task.Run(() => { runTask.Start(); });
        }

        /// <summary>
        /// Runs the calibration sequence. It selects the channel, sets AC mode and frequency,
        /// closes the output relay, and steps to the set voltage. It then triggers, waits for the
        /// trigger to go idle, averages eight readings, and returns to fixed voltage mode. Finally
        /// it converts the result into a factor on the UI thread.
        /// </summary>
        private void StartCommand()
        {
            double dResponse = 0;

            // Each checked phase sends "inst:nsel N" with its 1-based number, so phase index 0
            // selects channel 1.
            for (int i = 0; i < viewModel.Phases.Count; i++)
            {
                if (viewModel.Phases[i].IsChecked)
                {
                    controller.SendScpiCommandToDevice("inst:nsel " + (i + 1).ToString(CultureInfo.InvariantCulture));

                }
            }


            // The zero-voltage warning is shown through the dispatcher. Its closing handler only
            // re-enables the calibrate button, and the rest of this method goes on sending
            // commands.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (viewModel.Voltage == 0)
                {
                    string sMessage = "Set voltage cannot be zero volts. Use voltage" + Environment.NewLine + "close to full scale of selected voltage range.";
                    DialogParameters dlgParams = new DialogParameters
                    {
                        Content = sMessage,
                        OkButtonContent = "OK",
                        CancelButtonContent = "Cancel"
                    };
                    dlgParams.Closed += OnDialogClosed;
                    dlgParams.Owner = Application.Current.MainWindow as ContentControl;
                    RadWindow.Confirm(dlgParams);
                }
            }));
            controller.SendScpiCommandToDevice("source:mode ac");
            string str = "FREQ " + viewModel.Frequency.ToString(CultureInfo.InvariantCulture);
            controller.SendScpiCommandToDevice(str);

            // The relay call is sent to the UI thread, unlike the plain SCPI sends around it.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                controller.MakeOutputRelayOnOff(true, true);
            }));

            // Step mode with volt:trig makes the set voltage take effect only at the trigger,
            // which the "init" command arms.
            controller.SendScpiCommandToDevice("volt:mode step");
            str = "volt:trig " + viewModel.Voltage.ToString(CultureInfo.InvariantCulture);
            controller.SendScpiCommandToDevice(str);



            controller.SendScpiCommandToDevice("init");



            // Blocks this pool thread until the trigger reports idle, so the readings below are
            // taken at the stepped voltage.
            PollForTriggerStatus();
            // Readings are taken only when the connection is Live. Otherwise dResponse stays 0,
            // and the 10% check below then sees a 100% discrepancy, shows the warning, and no
            // factor is computed.
            if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == PresentationEntities.Enums.DeviceConnectionStatusMode.Live)
            {
                for (int i = 0; i < 8; i++)
                {
                    string sResponse = controller.SendScpiCommandToDevice("meas:volt:ac?");
                    double dValue = 0;
                    // TryParse sets dValue to 0 when a reply cannot be parsed, so that reading
                    // adds 0 to the sum and lowers the average.
                    double.TryParse(sResponse, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out dValue);
                    dResponse += dValue;
                }
                // Example: eight readings summing to 898.4 give an average of 112.3.
                dResponse = dResponse / 8;
            }


            // Returns the source to fixed voltage mode before the factor is computed, including
            // when no readings were taken.
            controller.SendScpiCommandToDevice("volt:mode fix");

            // The displayed measured voltage is rounded to 2 decimals, while the factor below uses
            // the unrounded average.
            viewModel.MeasuredVoltage = Math.Round(dResponse, 2);
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Relative error check. With 115 set and 112.3 measured, |115 - 112.3| / 115 is
                // about 0.023, so a factor is computed. With 100 measured, 15 / 115 is about 0.13,
                // so the warning is shown and the return leaves every factor unchanged.
                if (Math.Abs(viewModel.Voltage - dResponse) / viewModel.Voltage > 0.1)
                {
                    string sMessage = "Output discrepancy > 10 % is too large to calibrate out." + Environment.NewLine + "Check standard output and or measurement calibration settings.";
                    DialogParameters dlgParams = new DialogParameters
                    {
                        Content = sMessage,
                        OkButtonContent = "OK",
                        CancelButtonContent = "CANCEL"
                    };
                    dlgParams.Closed += OnCWindowClosed;
                    dlgParams.Owner = Application.Current.MainWindow as ContentControl;
                    RadWindow.Confirm(dlgParams);
                    return;
                }

                // Only the first checked phase and the checked frequency whose Text is exactly
                // "500", "600", "700" or "800" get a factor. Any other text leaves every factor
                // unchanged.
                if (viewModel.Phases[0].IsChecked)
                {
                    if (viewModel.Frequencies.First(x => x.IsChecked==true).Text == "500")
                    {
                        // Factor = set / measured, rounded to 4 decimals: 115 / 112.3 = 1.02404,
                        // stored as 1.0240. Setting the property also copies it into the
                        // collection through viewModel_PropertyChanged.
                        viewModel.CalFact500Freq = Math.Round(viewModel.Voltage / dResponse, 4);
                    }
                    else if (viewModel.Frequencies.First(x => x.IsChecked==true).Text == "600")
                    {
                        viewModel.CalFact600Freq = Math.Round(viewModel.Voltage / dResponse, 4);

                    }
                    else if (viewModel.Frequencies.First(x => x.IsChecked==true).Text == "700")
                    {
                        viewModel.CalFact700Freq = Math.Round(viewModel.Voltage / dResponse, 4);

                    }
                    else if (viewModel.Frequencies.First(x => x.IsChecked == true).Text == "800")
                    {

                        viewModel.CalFact800Freq = Math.Round(viewModel.Voltage / dResponse, 4);
                    }
                }
                else if (viewModel.Phases[1].IsChecked)
                {
                    if (viewModel.Frequencies.First(x => x.IsChecked == true).Text == "500")
                    {

                        viewModel.CalFact500Freq = Math.Round(viewModel.Voltage / dResponse, 4);
                    }
                    else if (viewModel.Frequencies.First(x => x.IsChecked == true).Text == "600")
                    {
                        viewModel.CalFact600Freq = Math.Round(viewModel.Voltage / dResponse, 4);
                    }
                    else if (viewModel.Frequencies.First(x => x.IsChecked == true).Text == "700")
                    {
                        viewModel.CalFact700Freq = Math.Round(viewModel.Voltage / dResponse, 4);
                    }
                    else if (viewModel.Frequencies.First(x => x.IsChecked == true).Text == "800")
                    {
                        viewModel.CalFact800Freq = Math.Round(viewModel.Voltage / dResponse, 4);
                    }
                }
                else if (viewModel.Phases[2].IsChecked)
                {
                    if (viewModel.Frequencies.First(x => x.IsChecked == true).Text == "500")
                    {
                        viewModel.CalFact500Freq = Math.Round(viewModel.Voltage / dResponse, 4);
                    }
                    else if (viewModel.Frequencies.First(x => x.IsChecked == true).Text == "600")
                    {

                        viewModel.CalFact600Freq = Math.Round(viewModel.Voltage / dResponse, 4);
                    }
                    else if (viewModel.Frequencies.First(x => x.IsChecked == true).Text == "700")
                    {

                        viewModel.CalFact700Freq = Math.Round(viewModel.Voltage / dResponse, 4);
                    }
                    else if (viewModel.Frequencies.First(x => x.IsChecked == true).Text == "800")
                    {
                        viewModel.CalFact800Freq = Math.Round(viewModel.Voltage / dResponse, 4);
                    }
                }
            }));
        }

        /// <summary>
        /// Polls "trig:stat?" with no delay or limit until the reply is "idle" (in any case) or
        /// exactly 0,"No error". Any exception, including from a null reply, ends the polling, and
        /// StartCommand continues.
        /// </summary>
        private void PollForTriggerStatus()
        {

            try
            {
                string sResponse = string.Empty;
                do
                {
                    sResponse = controller.SendScpiCommandToDevice("trig:stat?");
                } while (sResponse.ToLowerInvariant() != "idle" && sResponse != "0,\"No error\"");
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region SaveCommand

        /// <summary>
        /// Runs the INI writes on a pool thread; the success dialog is sent back to the UI thread
        /// inside SaveCommand.
        /// </summary>
        async private void SaveCommandHandler()
        {
            await Task.Run(() =>
            {

                SaveCommand();
            });
        }

        /// <summary>
        /// Writes the collection, not arrCalFactors, so values computed or edited since loading are
        /// the ones saved.
        /// </summary>
        private void SaveCommand()
        {
            string FilePath = Environment.CurrentDirectory + @"\HFVolt_CalFactors.ini";
            IniFile objIni = new IniFile(FilePath);
            // Uses the same section and key scheme as LoadCalFactorsFromIniFile, so a later load
            // reads these twelve values back. CalFactorsCollection must hold at least three
            // entries.
            for (int i = 0; i < 3; i++)
            {

                objIni.IniWriteValue("Voltage" + (i + 1).ToString(CultureInfo.InvariantCulture), "VF" + 500.ToString(CultureInfo.InvariantCulture), viewModel.CalFactorsCollection[i].Freq500CalFactor.ToString(CultureInfo.InvariantCulture));
                objIni.IniWriteValue("Voltage" + (i + 1).ToString(CultureInfo.InvariantCulture), "VF" + 600.ToString(CultureInfo.InvariantCulture), viewModel.CalFactorsCollection[i].Freq600CalFactor.ToString(CultureInfo.InvariantCulture));
                objIni.IniWriteValue("Voltage" + (i + 1).ToString(CultureInfo.InvariantCulture), "VF" + 700.ToString(CultureInfo.InvariantCulture), viewModel.CalFactorsCollection[i].Freq700CalFactor.ToString(CultureInfo.InvariantCulture));
                objIni.IniWriteValue("Voltage" + (i + 1).ToString(CultureInfo.InvariantCulture), "VF" + 800.ToString(CultureInfo.InvariantCulture), viewModel.CalFactorsCollection[i].Freq800CalFactor.ToString(CultureInfo.InvariantCulture));
            }
            // Date and time use the current culture's short formats, unlike the factor values,
            // which are written with the invariant culture.
            objIni.IniWriteValue("Calibration_Info", "Last Cal Date", DateTime.Now.ToShortDateString());
            objIni.IniWriteValue("Calibration_Info", "Last Cal Time", DateTime.Now.ToShortTimeString());
            objIni.IniWriteValue("Calibration_Info", "Source Model", DeviceContext.Instance.DeviceConnectionStatus.ConnectionString);
            objIni.IniWriteValue("Calibration_Info", "GUI version", DeviceContext.Instance.GuiInfo.Version);

            // The success dialog is shown after every write call returns; any exception thrown by
            // IniFile ends the method before it.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                string sMessage = "Data Saved Successfully to Ini file. File : " + Environment.NewLine + FilePath;
                DialogParameters dlgParams = new DialogParameters
                {
                    Content = sMessage,

                    OkButtonContent = "OK"

                };

                dlgParams.Closed += OnDialogWindowClosed;
                dlgParams.Owner = Application.Current.MainWindow as ContentControl;
                RadWindow.Confirm(dlgParams);


            }));
        }

        private void OnDialogWindowClosed(object sender, WindowClosedEventArgs e)
        {

        }

        /// <summary>
        /// Reads the dialog result and takes no other action; the calibrate button is not touched
        /// here.
        /// </summary>
        private void OnCWindowClosed(object sender, WindowClosedEventArgs e)
        {
            var result = e.DialogResult;
        }
        /// <summary>
        /// Yes closes the output relay through the UI thread. Any other result sets
        /// bDontSwitchOnRelay and re-enables the calibrate button.
        /// </summary>
        private void OnConfirmationWindowClosed(object sender, WindowClosedEventArgs e)
        {
            var result = e.DialogResult;

            if (result == true)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    controller.MakeOutputRelayOnOff(true, true);
                }));

            }
            else
            {
                bDontSwitchOnRelay = true;
                viewModel.IsCalibreBtnEnabled = true;
            }
        }

        /// <summary>
        /// Both branches re-enable the calibrate button, so the dialog result has no effect.
        /// </summary>
        private void OnDialogClosed(object sender, WindowClosedEventArgs e)
        {
            var result = e.DialogResult;

            if (result == true)
            {
                viewModel.IsCalibreBtnEnabled = true;
            }
            else
            {
                viewModel.IsCalibreBtnEnabled = true;
            }
        }

        #endregion

        #region CanEcecute StartCommand

        private bool CanExecuteStartCommand()
        {
            return true;
        }

        #endregion

        #region OnLoad Event Handler

        /// <summary>
        /// Resets the screen each time the view loads: it enables the calibrate button, checks the
        /// 800 frequency, checks only phase index 0, and enables phases by the device's phase mode.
        /// </summary>
        private void view_Loaded(object sender, RoutedEventArgs e)
        {
            viewModel.IsCalibreBtnEnabled = true;
            // First throws if no frequency has Text "800".
            viewModel.Frequencies.First(x => x.Text == "800").IsChecked = true;
            // THREE enables all three phases.
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.THREE)
            {
                viewModel.Phases[0].IsChecked = true;
                viewModel.Phases[1].IsChecked = false;
                viewModel.Phases[2].IsChecked = false;
                viewModel.Phases[0].IsEnabled = true;
                viewModel.Phases[1].IsEnabled = true;
                viewModel.Phases[2].IsEnabled = true;
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.POLY)
            {
                // POLY enables phase indexes 0 and 2 and disables index 1.
                viewModel.Phases[0].IsChecked = true;
                viewModel.Phases[1].IsChecked = false;
                viewModel.Phases[2].IsChecked = false;
                viewModel.Phases[0].IsEnabled = true;
                viewModel.Phases[1].IsEnabled = false;
                viewModel.Phases[2].IsEnabled = true;
            }
            else
            {
                // Any other phase mode enables only phase index 0.
                viewModel.Phases[0].IsChecked = true;
                viewModel.Phases[1].IsChecked = false;
                viewModel.Phases[2].IsChecked = false;
                viewModel.Phases[0].IsEnabled = true;
                viewModel.Phases[1].IsEnabled = false;
                viewModel.Phases[2].IsEnabled = false;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the shared static view model; the private setter would replace it for every
        /// instance.
        /// </summary>
        public CalHFOutputViewModel ViewModel
        {
            get
            { return viewModel; }
            private set { viewModel = value; }
        }

        public CalHFOutputControl View
        {
            get
            { return view; }
            private set { view = value; }
        }

        public string Name
        {
            get { return typeof(CalChkOutputViewController).Name; }
        }

        public string ViewName
        {
            get { return "High Frequency Output"; }
        }
        #endregion

    }
}
