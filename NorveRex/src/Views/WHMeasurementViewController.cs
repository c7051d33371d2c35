/*
 * Drives a watt-hour measurement on the connected device through SCPI commands and feeds the
 * readings to a shared view model. A static constructor builds a single shared view and view
 * model, then the Instance that wires their Start and Abort commands. Start sends the start
 * command and starts a one-second timer. Each tick polls the elapsed time and per-phase energy,
 * and a chart point is appended only every TimeInterval × 15 ticks. Abort stops the timer and then
 * the device run. Initialize asks the device whether a run is already active and resumes polling
 * if so; every device exchange happens only while the connection status is Live.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using NorveRex.PresentationEntities.Enums;
using PowerSeries.Core.Mvvm;
using System.Windows.Forms;

namespace NorveRex.Views
{
    /// <summary>
    /// The view and view model are static and shared, while the timer and counters belong to each
    /// instance. Constructing another instance would re-register the same view model and replace
    /// its commands with ones bound to that instance.
    /// </summary>
    public class WHMeasurementViewController
    {
        #region Fields

        private static WHMeasurementControl view;

        private static WHMeasurementViewModel viewModel;
        private ApplicationController controller;

        int iPlotPoint = 0;

        int PlotInterval;          //interval is in seconds

        /// <summary>
        /// The number of ticks since the last plotted point; it is reset to 0 on start, on resume
        /// and after each point.
        /// </summary>
        int iInterval = 0;

        /// <summary>
        /// The last reading taken with all outputs coupled; it is refreshed only by three-phase
        /// polls and otherwise keeps its previous value.
        /// </summary>
        double gPhaseSum = 0.0;

        Timer timer1;

        #endregion

        /// <summary>
        /// The view and view model must exist before Instance is created, because the instance
        /// constructor registers viewModel and subscribes to view.Loaded.
        /// </summary>
        static WHMeasurementViewController()
        {
            view = new WHMeasurementControl();
            viewModel = new WHMeasurementViewModel();
            view.DataContext = viewModel;
            Instance = new WHMeasurementViewController();
        }

        public static readonly WHMeasurementViewController Instance;

        /// <summary>
        /// Energy of phases A, B and C as last read. The device answers the energy since the meter
        /// was started, so each poll replaces the value it read before.
        /// </summary>
        double[] garrPhaseKWH = new double[3];


        double[,] arrPlotGraph = new double[4,240];

        public WHMeasurementViewController()
        {
            // Relies on the container's named registration resolving to an ApplicationController;
            // otherwise the cast yields null and the next line throws.
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            controller.RegisterViewModel(viewModel);

            // Both commands ignore their argument and CanExecute always returns true, so command
            // state never disables them; the class toggles IsStartBtnEnable and IsAbortBtnEnable
            // instead.
            viewModel.StartCommand = new RelayCommand<object>(
                new Action<object>(obj =>
                {
                    StartCommandHandler();
                }),
                CommandArgument => CanExecuteStartCommand());

            viewModel.AbortCommand = new RelayCommand<object>(
                new Action<object>(obj =>
                {
                    AbortCommandHandler();
                }),
                CommandArgument => CanExecuteAbortCommand());

            // Each time the view loads, the graph visibility is set from the phase mode at that
            // moment.
            view.Loaded +=new RoutedEventHandler(view_Loaded);

            // A Windows Forms timer, so Tick arrives through the message loop of the thread that
            // created it. At 1000 ms it polls about once a second, and only StopWHMProcess stops
            // it.
            timer1 = new Timer();

            timer1.Tick += new System.EventHandler(timer1_Tick);
            timer1.Interval = 1000;

        }
        /// <summary>
        /// Clears all four graph series, then asks the device whether a run is already in progress.
        /// </summary>
        public void Initialize()
        {
            viewModel.PhaseAWHCollection.Clear();
            viewModel.PhaseBWHCollection.Clear();
            viewModel.PhaseCWHCollection.Clear();
            viewModel.PhaseSumWHCollection.Clear();
            WHMInitialize();
        }
        /// <summary>
        /// Single shows phase A only, Split shows A, C and the sum, and Three shows all four; any
        /// other phase mode leaves the flags as they were.
        /// </summary>
        void view_Loaded(object sender, RoutedEventArgs e)
        {
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Single)
            {
                viewModel.IsPhaseAGraphVisible = true;
                viewModel.IsPhaseBGraphVisible = false;
                viewModel.IsPhaseCGraphVisible = false;
                viewModel.IsPhaseSumGraphVisible = false;
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Split)
            {
                viewModel.IsPhaseAGraphVisible = true;
                viewModel.IsPhaseBGraphVisible = false;
                viewModel.IsPhaseCGraphVisible = true;
                viewModel.IsPhaseSumGraphVisible = true;
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Three)
            {
                viewModel.IsPhaseAGraphVisible = true;
                viewModel.IsPhaseBGraphVisible = true;
                viewModel.IsPhaseCGraphVisible = true;
                viewModel.IsPhaseSumGraphVisible = true;
            }
        }

        private bool CanExecuteAbortCommand()
        {
            return true;
        }

        private bool CanExecuteStartCommand()
        {
            return true;
        }

        /// <summary>
        /// Only the exact reply "1" counts as running. In that case the view is reset and the timer
        /// restarted without sending a start command, so polling picks up the device's own elapsed
        /// time and energy totals. Any other reply enables Start and disables Abort, and when the
        /// device is not Live nothing changes.
        /// </summary>
        public void WHMInitialize()
        {
            String strResponse, strCmd;
            strCmd = "whm:stat?";

            if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
            {
                strResponse = controller.SendScpiCommandToDevice(strCmd);
                if (strResponse == "1")  //measurement is already running on the device
                {
                    viewModel.PhaseAWHCollection.Clear();
                    viewModel.PhaseBWHCollection.Clear();
                    viewModel.PhaseCWHCollection.Clear();
                    viewModel.PhaseSumWHCollection.Clear();
                    viewModel.IsStartBtnEnable = false;
                    viewModel.IsAbortBtnEnable = true;
                    viewModel.ElapsedTime = "00:00:00:000";
                    viewModel.KWHPhaseA = Convert.ToDouble("0.000", System.Globalization.CultureInfo.InvariantCulture);
                    // Ticks per plotted point: a TimeInterval of 2 gives 30, so a point is added
                    // about every 30 seconds. A TimeInterval of 0 or less gives a target that
                    // iInterval, which is at least 1 when compared, does not match, so no points
                    // are plotted.
                    PlotInterval = viewModel.TimeInterval;
                    PlotInterval = PlotInterval * 15;
                    iInterval = 0;
                    timer1.Start();
                }
                else
                {
                    viewModel.IsStartBtnEnable = true;
                    viewModel.IsAbortBtnEnable = false;
                }
            }
        }

        private void StartCommandHandler()
        {
            StartWHMProcess();
        }


        /// <summary>
        /// The body runs synchronously on the WPF dispatcher, and the nested Invoke for
        /// IsDeviceBusy is already on that thread, so it runs inline. The reply to the start
        /// command is not checked. The timer starts last, after the counters and display are reset,
        /// so the first tick begins from zero.
        /// </summary>
        private void StartWHMProcess()
        {
            String strResponse, strCmd;

            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {

                if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                {

                viewModel.PhaseAWHCollection.Clear();
                viewModel.PhaseBWHCollection.Clear();
                viewModel.PhaseCWHCollection.Clear();
                viewModel.PhaseSumWHCollection.Clear();

                viewModel.IsStartBtnEnable = false;
                viewModel.IsAbortBtnEnable = true;
                strCmd = "whm:stat 1";
                strResponse = controller.SendScpiCommandToDevice(strCmd);

                // Only phase A's reading is zeroed here; B, C and the sum keep their earlier
                // values until a poll overwrites them.
                viewModel.ElapsedTime = "00:00:00:000";
                viewModel.KWHPhaseA = Convert.ToDouble("0.000", System.Globalization.CultureInfo.InvariantCulture);
                PlotInterval = viewModel.TimeInterval;
                PlotInterval = PlotInterval * 15;
                iInterval = 0;
                    // Set here and cleared in StopWHMProcess; the steady-state view model is told
                    // to re-read it each time.
                    DeviceContext.Instance.IsDeviceBusy = true;
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    }));
                    timer1.Start();

            }
            }));
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            GetWHMData();
        }
        /// <summary>
        /// Each call is one poll. It reads the elapsed time, reads each phase with coupling off,
        /// reads the coupled total in three-phase mode, then counts the tick and plots once the
        /// count reaches PlotInterval. A failed conversion throws out of the dispatcher call, and
        /// the rest of that poll is skipped.
        /// </summary>
        public void GetWHMData()
        {
            String strCmd, strResponse, strTime;
            int NumPhase;
            // Stays "0" when the elapsed-time reply is empty, so any point plotted on such a tick
            // carries that label.
            String strPlotTime = "0";

            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {

                if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                {
                    strCmd = "whm:etim?";
                    strResponse = controller.SendScpiCommandToDevice(strCmd);
                    if (String.IsNullOrEmpty(strResponse) == false)
                    {
                        String[] ElapsedTime;
                        ElapsedTime = strResponse.Split(',');
                        // The reply is split on commas and needs at least four fields (h,m,s,ms);
                        // fewer fields throw. The h, m and s fields make an elapsed time span, so
                        // 24 hours or more read as days, for example "1.02:00:05".
                        strPlotTime = ElapsedTime[0] + ":" + ElapsedTime[1] + ":" + ElapsedTime[2];
                        strTime = ElapsedTime[0] + ":" + ElapsedTime[1] + ":" + ElapsedTime[2] + ":" + ElapsedTime[3];
                        TimeSpan dt = new TimeSpan(Convert.ToInt32(ElapsedTime[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToInt32(ElapsedTime[1], System.Globalization.CultureInfo.InvariantCulture), Convert.ToInt32(ElapsedTime[2], System.Globalization.CultureInfo.InvariantCulture));
                        strPlotTime = dt.ToString();
                        viewModel.ElapsedTime = strTime;
                    }

                    // With coupling off, each output is selected by number in turn so whm:who?
                    // returns that phase alone.
                    strCmd = "inst:coup none";
                    strResponse = controller.SendScpiCommandToDevice(strCmd);

                    // Three phases are read only when the voltage mode is Independent or Variable
                    // and the phase mode is not Single; every other combination reads phase 1
                    // alone.
                    if (DeviceContext.Instance.SteadyState.VoltageMode.Value == PowerSeries.Common.Enums.VoltageMode.Independent || DeviceContext.Instance.SteadyState.VoltageMode.Value == PowerSeries.Common.Enums.VoltageMode.Variable)
                    {
                        if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PowerSeries.Common.Enums.PhaseMode.Single)
                            NumPhase = 1;
                        else
                            NumPhase = 3;
                    }
                    else
                    {
                        NumPhase = 1;
                    }

                    for (int i = 0; i < NumPhase; i++)
                    {
                        strCmd = "inst:nsel " + (i + 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        strResponse = controller.SendScpiCommandToDevice(strCmd);
                        strCmd = "whm:who?";
                        strResponse = controller.SendScpiCommandToDevice(strCmd);
                        // The reply is the phase's energy since the meter was started and is shown
                        // as read. It must be an invariant-culture number, or the conversion throws.
                        garrPhaseKWH[i] = Convert.ToDouble(strResponse, System.Globalization.CultureInfo.InvariantCulture);
                    }

                    // After a one-phase poll, B and C show whatever the array last held, which is
                    // zero until a three-phase poll has filled them.
                    viewModel.KWHPhaseA = garrPhaseKWH[0];
                    viewModel.KWHPhaseB = garrPhaseKWH[1];
                    viewModel.KWHPhaseC = garrPhaseKWH[2];
                    if (NumPhase == 3)
                    {
                        strCmd = "inst:coup all";
                        strResponse = controller.SendScpiCommandToDevice(strCmd);
                        strCmd = "whm:who?";
                        strResponse = controller.SendScpiCommandToDevice(strCmd);
                        gPhaseSum = (Convert.ToDouble(strResponse, System.Globalization.CultureInfo.InvariantCulture));
                        viewModel.KWHSum = gPhaseSum;
                    }

                    // Counts every Live tick, including ticks whose elapsed-time reply was empty.
                    iInterval += 1;               
                    if (iInterval == PlotInterval)
                    {
                        // Step and MaxValue are single values that each plotted series overwrites,
                        // so after plotting they reflect the last one: the sum in three-phase
                        // mode, phase A otherwise. A sum of 12.5, for example, leaves Step at 1.25
                        // and MaxValue at 12.5, and a reading of 0 makes both 0.
                        for (int i = 0; i < NumPhase; i++)
                        {
                            if (i == 0)
                            {
                                viewModel.Step = Math.Abs((garrPhaseKWH[i] / 10));
                                viewModel.MaxValue = Math.Abs((garrPhaseKWH[i]));                               
                                viewModel.PhaseAWHCollection.Add(new WattHourGraph() { ETime = strPlotTime, WattHour = garrPhaseKWH[i] });
                            }
                            else if (i == 1)
                            {
                                viewModel.Step = Math.Abs((garrPhaseKWH[i] / 10));
                                viewModel.MaxValue = Math.Abs((garrPhaseKWH[i]));
                                viewModel.PhaseBWHCollection.Add(new WattHourGraph() { ETime = strPlotTime, WattHour = garrPhaseKWH[i] });
                            }
                            else if (i == 2)
                            {   
                                viewModel.Step = Math.Abs((garrPhaseKWH[i] / 10));
                                viewModel.MaxValue = Math.Abs((garrPhaseKWH[i]));
                                viewModel.PhaseCWHCollection.Add(new WattHourGraph() { ETime = strPlotTime, WattHour = garrPhaseKWH[i] });
                            }
                        }
                        if (NumPhase == 3)
                        {
                            viewModel.Step = Math.Abs((gPhaseSum / 10));
                            viewModel.MaxValue = Math.Abs((gPhaseSum));
                                   
                            viewModel.PhaseSumWHCollection.Add(new WattHourGraph() { ETime = strPlotTime, WattHour = gPhaseSum });
                        }
                        iPlotPoint += 1;
                        iInterval = 0;                      
                    }
                }
            }));
        }

        /// <summary>
        /// Task.Run moves the call to a pool thread, but StopWHMProcess at once marshals its work
        /// back onto the dispatcher; because the method is async void, callers get no task to wait
        /// on.
        /// </summary>
        private async void AbortCommandHandler()
        {            
           await Task.Run(new Action(()=>
            {
                StopWHMProcess();
            }));

        }

        /// <summary>
        /// The timer is stopped before the stop command is sent, so no poll is scheduled after the
        /// device run ends. If the device is not Live nothing is done: the timer keeps firing and
        /// its polls do nothing until the device is Live again.
        /// </summary>
        private void StopWHMProcess()
        {
            String strResponse, strCmd;


            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (DeviceContext.Instance.DeviceConnectionStatus.ConnectionStatus == DeviceConnectionStatusMode.Live)
                {

                    viewModel.IsStartBtnEnable = true;
                    viewModel.IsAbortBtnEnable = false;
                    timer1.Stop();

                    strCmd = "whm:stat 0";
                    strResponse = controller.SendScpiCommandToDevice(strCmd);
                    DeviceContext.Instance.IsDeviceBusy = false;
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    }));
                }
            }));

        }

        #region ViewController Implementation

        /// <summary>
        /// Instance properties over static fields, so every instance returns the same view and view
        /// model.
        /// </summary>
        public WHMeasurementControl View
        {
            get { return view; }
            private set { view = value; }
        }

        /// <summary>
        /// Taken from the type, so it reads "WHMeasurementViewController"; ViewName is the fixed
        /// display title.
        /// </summary>
        public string Name
        {
            get { return typeof(WHMeasurementViewController).Name; }
        }

        public string ViewName
        {
            get
            {
                return "Watt Hour Measurement";
            }
        }

        public WHMeasurementViewModel ViewModel
        {
            get { return viewModel; }
            private set { viewModel = value; }
        }
        #endregion
    }
}
