/*
 * Holds the bindable state for a transient list screen: option lists for triggers, phases, data
 * and execution modes, the editable list of transient rows, chart data, column header texts and
 * run status. Most settings are plain notifying properties, but one group passes straight through
 * to the TransientOptions object, so that object must be assigned before the view binds to them.
 * Nominal voltage and frequency are clamped at set time to limits read from the DeviceContext
 * singleton. The elapsed-time property also keeps a formatted clock string in step. No command is
 * created here, so each one stays null until something assigns it.
 */
using NorveRex.PresentationEntities;
using NorveRex.PresentationEntities.Enums;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.PresentationEntities;
using System;
using System.Linq;
using Telerik.Windows.Controls;
using PowerSeries.Common.Enums;
using NorveRex.PresentationEntities.TransientListItem;
using DataModes = NorveRex.PresentationEntities.Enums.DataModes;

namespace NorveRex.Views
{
    /// <summary>
    /// Every setter raises PropertyChanged with the property name as a literal string, even when
    /// the new value equals the old one, so renaming a property means renaming its string too.
    /// </summary>
    public class TransientListControllerViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Backs ChartData and is null until a collection is assigned; replacing the whole
        /// collection is what raises the notification.
        /// </summary>
        private ObservableCollectionEx<ChartDataItem<double>> chartData;
        /// <summary>
        /// Assigned only through TransientTimeElapsed, so RunningTransientTime is always rebuilt
        /// from it.
        /// </summary>
        private double tansientTimeElapsed;
        private string runningTransientTime;
        /// <summary>
        /// The running and not-running flags are separate fields and neither setter touches the
        /// other, so code that starts or ends a run must set both; the not-running flag starts true
        /// so that anything bound to it starts out enabled.
        /// </summary>
        private bool isTransientRunning;
        private bool isTransientNotRunning = true;
        private string estimatedTransientTime;
        private string transientProgressText;
        private bool isACMode;
        private bool isTriggerStepOptionsEnabled;
        private bool isAutoAcquireWaveform;
        private bool isWaveformAvailable;
        private SettingRangeWithValue wavformAcquistionStep;
        private OptionItem<TestStandardTriggerOptions> selectedTriggerOptionMode;
        private OptionItem<TriggerSource> selectedTriggerSource;
        private OptionItem<TriggerStep> selectedTriggerSteps;
        private bool isSteadyState;
        private double nominalVoltage;
        private double nominalFrequency;
        private string freqHeader;
        private string dwellHeader;
        private string voltAHeader;
        private string voltBHeader;
        private string voltCHeader;


        #endregion

        #region Properties
        /// <summary>
        /// Not created by this class. Each pass-through property below reads and writes it directly
        /// and throws while it is null, except the IsFrequecySelected getter, which returns false
        /// in that case.
        /// </summary>
        public TransientOptions TransientOptions { get; set; }

        /// <summary>
        /// Read from the DeviceContext singleton on every get; this class raises no change
        /// notification for it.
        /// </summary>
        public DeviceConnectionStatus DeviceConnectionStatus => DeviceContext.Instance.DeviceConnectionStatus;

        public ObservableCollectionEx<OptionItem<TestStandardTriggerOptions>> TriggerPulseModes { get; set; }

        public ObservableCollectionEx<OptionItem<TriggerSource>> TriggerSources { get; set; }

        public ObservableCollectionEx<OptionItem<TriggerStep>> TriggerSteps { get; set; }

        /// <summary>
        /// The editable transient rows; created empty in the constructor and not linked to the
        /// report source's collection.
        /// </summary>
        public ObservableCollectionEx<DirectTransitListItems> DirectTransitListItems { get; set; }

        public ObservableCollectionEx<OptionItem<Phase>> Phases { get; set; }

        public ObservableCollectionEx<OptionItem<StartPhaseAngleMode>> StartPhaseAngleModes { get; set; }

        public ObservableCollectionEx<OptionItem<DataModes>> DataModes { get; set; }

        public ObservableCollectionEx<OptionItem<ExecutionModes>> ExecutionModes { get; set; }

        public GridViewColumnCollection Columns { get; set; }

        /// <summary>
        /// Like DeviceConnectionStatus, this is read live from the singleton, and this class never
        /// notifies for it.
        /// </summary>
        public PresentationEntities.SteadyState SteadyState => DeviceContext.Instance.SteadyState;

        public WaveFormViewController WaveFormViewController { get; set; }

        #endregion

        #region Contructor
        public TransientListControllerViewModel()
        {
            // The report source is created with its DirectTransientListCollection left null.
            DirectTransientListReportSource = new TransientListControllerReportSource();
            DirectTransitListItems = new ObservableCollectionEx<DirectTransitListItems>();

            // Any exception from creating or starting the waveform controller is caught and
            // discarded, so the view model still finishes constructing. If the constructor throws,
            // WaveFormViewController stays null; if Run throws, the property holds an instance
            // whose Run did not complete.
            try
            {
                this.WaveFormViewController = new WaveFormViewController();
                this.WaveFormViewController.Run();
            }
            catch (Exception e)
            {
            }

            // This goes through the NominalFrequency setter, so it is clamped to the hardware
            // frequency limits, and DeviceContext must therefore be ready before this view model
            // is built. With limits of 45 to 65, for example, 60 is stored unchanged.
            NominalFrequency = 60.0f;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// The three selected-item properties store whatever the view binds back, including null,
        /// and do not write TransientOptions; only the TriggerSource property further down writes
        /// the trigger source into the options object.
        /// </summary>
        public OptionItem<TestStandardTriggerOptions> SelectedTriggerOptionMode
        {
            get { return selectedTriggerOptionMode; }
            set
            {
                selectedTriggerOptionMode = value;
                RaisePropertyChanged("SelectedTriggerOptionMode");
            }
        }

        public OptionItem<TriggerSource> SelectedTriggerSource
        {
            get { return selectedTriggerSource; }
            set
            {
                selectedTriggerSource = value;
                RaisePropertyChanged("SelectedTriggerSource");
            }
        }

        public OptionItem<TriggerStep> SelectedTriggerSteps
        {
            get { return selectedTriggerSteps; }
            set
            {
                selectedTriggerSteps = value;
                RaisePropertyChanged("SelectedTriggerSteps");
            }
        }
        public SettingRangeWithValue WavformAcquistionStep
        {
            get { return wavformAcquistionStep; }
            set
            {
                wavformAcquistionStep = value;
                RaisePropertyChanged("WavformAcquistionStep");
            }
        }

        #endregion

        #region Bindable Properties
        public bool IsTriggerStepOptionsEnabled
        {
            get { return isTriggerStepOptionsEnabled; }
            set
            {
                isTriggerStepOptionsEnabled = value;
                RaisePropertyChanged("IsTriggerStepOptionsEnabled");
            }
        }


        public bool IsACMode
        {
            get { return isACMode; }
            set
            {
                isACMode = value;
                RaisePropertyChanged("IsACMode");
            }
        }
        public bool IsTransientRunning
        {
            get { return isTransientRunning; }
            set
            {
                isTransientRunning = value;
                RaisePropertyChanged("IsTransientRunning");
            }
        }

        /// <summary>
        /// Setting the elapsed seconds also rebuilds RunningTransientTime. Only the hours, minutes
        /// and seconds components are formatted, so fractions of a second and whole days do not
        /// appear. For example, 3725.6 gives 01:02:05, and 90061 (one day plus 3661 seconds) gives
        /// 01:01:01.
        /// </summary>
        public double TransientTimeElapsed
        {
            get { return tansientTimeElapsed; }
            set
            {
                tansientTimeElapsed = value;
                RaisePropertyChanged("TransientTimeElapsed");
                // TimeSpan.FromSeconds throws OverflowException for values outside TimeSpan's
                // range and ArgumentException for NaN, after the field has already been stored and
                // notified.
                TimeSpan objTime = TimeSpan.FromSeconds(tansientTimeElapsed);
                RunningTransientTime =
                    $"{objTime.Hours:D2}:{objTime.Minutes:D2}:{objTime.Seconds:D2}";
            }
        }

        public string TransientProgressText
        {
            get { return transientProgressText; }
            set
            {
                transientProgressText = value;
                RaisePropertyChanged("TransientProgressText");
            }
        }

        public string RunningTransientTime
        {
            get { return runningTransientTime; }
            set
            {
                runningTransientTime = value;
                RaisePropertyChanged("RunningTransientTime");
            }
        }

        public bool IsTransientNotRunning
        {
            get { return isTransientNotRunning; }
            set
            {
                isTransientNotRunning = value;
                RaisePropertyChanged("IsTransientNotRunning");
            }
        }

        /// <summary>
        /// Shown as given; this class never computes the estimate.
        /// </summary>
        public string EstimatedTransientTime
        {
            get { return estimatedTransientTime; }
            set
            {
                estimatedTransientTime = value;
                RaisePropertyChanged("EstimatedTransientTime");
            }
        }

        /// <summary>
        /// From here to TriggerSource, each property forwards to the matching member of
        /// TransientOptions and keeps no field of its own. The values therefore live in that
        /// options object and are seen by anything else holding the same object.
        /// </summary>
        public double StartingphaseAngle
        {
            get { return TransientOptions.StartingphaseAngle; }
            set
            {
                TransientOptions.StartingphaseAngle = value;
                RaisePropertyChanged("StartingphaseAngle");
            }
        }

        public int RepeatCount
        {
            get { return TransientOptions.RepeatCount; }
            set
            {
                TransientOptions.RepeatCount = value;
                RaisePropertyChanged("RepeatCount");
            }
        }

        public bool IsRetrigger
        {
            get { return TransientOptions.IsRetrigger; }
            set
            {
                TransientOptions.IsRetrigger = value;
                RaisePropertyChanged("IsRetrigger");
            }
        }

        public bool IsReturnToSteadyState
        {
            get { return TransientOptions.IsReturnToSteadyState; }
            set
            {
                TransientOptions.IsReturnToSteadyState = value;
                RaisePropertyChanged("IsReturnToSteadyState");
            }
        }

        public bool IsAutoAcquireWaveform
        {
            get { return TransientOptions.IsAutoAcquireWaveform; }
            set
            {
                TransientOptions.IsAutoAcquireWaveform = value;
                RaisePropertyChanged("IsAutoAcquireWaveform");
            }
        }

        public bool IsWaveformAvailable
        {
            get { return isWaveformAvailable; }
            set
            {
                isWaveformAvailable = value;
                RaisePropertyChanged("IsWaveformAvailable");
            }
        }

        public bool IsFrequecySelected
        {
            get { return TransientOptions != null && TransientOptions.IsFrequecySelected; }
            set
            {
                TransientOptions.IsFrequecySelected = value;
                RaisePropertyChanged("IsFrequecySelected");
            }
        }

        public bool IsTimeInCycles
        {
            get { return TransientOptions.IsTimeInCycles; }
            set
            {
                TransientOptions.IsTimeInCycles = value;
                RaisePropertyChanged("IsTimeInCycles");
            }
        }

        public bool IsShowPopUpWhenDone
        {
            get { return TransientOptions.IsShowPopUpWhenDone; }
            set
            {
                TransientOptions.IsShowPopUpWhenDone = value;
                RaisePropertyChanged("IsShowPopUpWhenDone");
            }
        }
        /// <summary>
        /// Holds the enum value inside the options, separately from SelectedTriggerSource, which
        /// holds the list item; neither property updates the other.
        /// </summary>
        public TriggerSource TriggerSource
        {
            get { return TransientOptions.TriggerSource; }
            set
            {
                TransientOptions.TriggerSource = value;
                RaisePropertyChanged("TriggerSource");
            }
        }
        #endregion
        #region Commands

        /// <summary>
        /// None of these commands is created in this class, so each stays null until assigned.
        /// </summary>
        public RelayCommand<string> RunTransientCommand { get; set; }
        public RelayCommand<string> AbortTransientCommand { get; set; }
        public RelayCommand<string> SaveCommand { get; set; }
        public RelayCommand<string> OpenCommand { get; set; }
        public RelayCommand<DirectTransitListItems> InsertAboveCommand { get; set; }
        public RelayCommand<DirectTransitListItems> InsertBelowCommand { get; set; }
        public RelayCommand<DirectTransitListItems> DeleteCommand { get; set; }
        public RelayCommand<string> ClearCommand { get; set; }
        public RelayCommand<string> ReadSourceListCommand { get; set; }
        public RelayCommand<string> WriteSourceListCommand { get; set; }
        public RelayCommand<string> PrintCommand { get; set; }
        public RelayCommand<string> ShowTestReportCommand { get; set; }
        public RelayCommand<string> WaveformTransferCommand { get; set; }

        #endregion
        #region Plotting Collection
        public ObservableCollectionEx<ChartDataItem<double>> ChartData
        {
            get { return chartData; }
            set
            {
                chartData = value;
                RaisePropertyChanged("ChartData");
            }
        }
        #endregion


        /// <summary>
        /// Created in the constructor; this class never fills or replaces its collection.
        /// </summary>
        public TransientListControllerReportSource DirectTransientListReportSource
        {
            get; set;
        }

        public bool IsSteadyState
        {
            get
            {
                return isSteadyState;
            }

            set
            {
                isSteadyState = value;
                RaisePropertyChanged("IsSteadyState");
            }
        }
        /// <summary>
        /// A value outside the steady-state voltage range is clamped to the nearer bound instead of
        /// being rejected, and the notification always fires, so a binding shows the stored value.
        /// With a range of 0 to 300, for example, setting 350 stores 300 and setting -5 stores 0.
        /// The limits are read on each set, so a later change to the range affects only later
        /// assignments.
        /// </summary>
        public double NominalVoltage
        {
            get
            {
                return nominalVoltage;
            }

            set
            {
                if (value < DeviceContext.Instance.SteadyState.Voltage.Min)
                {
                    nominalVoltage = DeviceContext.Instance.SteadyState.Voltage.Min;
                }
                else if (value > DeviceContext.Instance.SteadyState.Voltage.Max)
                {
                    nominalVoltage = DeviceContext.Instance.SteadyState.Voltage.Max;
                }
                else
                {
                    nominalVoltage = value;
                }
                RaisePropertyChanged("NominalVoltage");
            }
        }

        /// <summary>
        /// Uses the same clamping as NominalVoltage, but against HardwareLimit rather than
        /// SteadyState; with limits of 45 to 65, setting 70 stores 65. NaN fails both comparisons
        /// and is stored unchanged.
        /// </summary>
        public double NominalFrequency
        {
            get
            {
                return nominalFrequency;
            }

            set
            {
                if (value < DeviceContext.Instance.HardwareLimit.Frequency.Min)
                {
                    nominalFrequency = DeviceContext.Instance.HardwareLimit.Frequency.Min;
                }
                else if (value > DeviceContext.Instance.HardwareLimit.Frequency.Max)
                {
                    nominalFrequency = DeviceContext.Instance.HardwareLimit.Frequency.Max;
                }
                else
                {
                    nominalFrequency = value;
                }
                RaisePropertyChanged("NominalFrequency");
            }
        }

        /// <summary>
        /// The header strings are plain notifying properties; this class never sets them, so they
        /// stay null until assigned.
        /// </summary>
        public string FreqHeader
        {
            get
            {
                return freqHeader;
            }

            set
            {
                freqHeader = value;
                RaisePropertyChanged("FreqHeader");
            }
        }

        public string DwellHeader
        {
            get
            {
                return dwellHeader;
            }

            set
            {
                dwellHeader = value;
                RaisePropertyChanged("DwellHeader");
            }
        }

        public string VoltAHeader
        {
            get
            {
                return voltAHeader;
            }

            set
            {
                voltAHeader = value;
                RaisePropertyChanged("VoltAHeader");
            }
        }

        public string VoltBHeader
        {
            get
            {
                return voltBHeader;
            }

            set
            {
                voltBHeader = value;
                RaisePropertyChanged("VoltBHeader");
            }
        }

        public string VoltCHeader
        {
            get
            {
                return voltCHeader;
            }

            set
            {
                voltCHeader = value;
                RaisePropertyChanged("VoltCHeader");
            }
        }


    }

    /// <summary>
    /// Carries report data in one settable collection, which is null after construction because the
    /// constructor assigns nothing.
    /// </summary>
    public class TransientListControllerReportSource
    {
        public ObservableCollectionEx<DirectTransitListItems> DirectTransientListCollection { get; set; }

        public TransientListControllerReportSource()
        {

        }
    }
}
