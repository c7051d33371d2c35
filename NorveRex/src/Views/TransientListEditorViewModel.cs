/*
 * Holds the bindable state of the transient list editor: list items, option collections, the
 * current selection, run progress and timing text, trigger and waveform settings, and grid column
 * header strings. It also holds nominal voltage, current and frequency, each clamped to device
 * limits. Every setter stores its value and raises PropertyChanged under the property's name. One
 * group of properties reads and writes straight through to TransientOptions, so TransientOptions
 * must be set before they are used; only IsFrequecySelected and IsDwellDisabled guard their
 * getters against null. The constructor already needs DeviceContext.Instance, because setting
 * NominalFrequency clamps against its hardware limits.
 */
using NorveRex.PresentationEntities;
using System;
using PowerSeries.PresentationEntities;
using PowerSeries.Core.Mvvm;
using System.Linq;
using System.Windows;
using PowerSeries.Communication.Contracts;
using PowerSeries.Core;
using System.Resources;
using PowerSeries.Services;
using NorveRex.PresentationEntities.TransientListItem;
using TransientListItem = NorveRex.PresentationEntities.TransientListItem;
using PowerSeries.Common.Enums;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using NorveRex.PresentationEntities.Enums;
using PowerSeries.Core.Mvvm.Extensions;


namespace NorveRex.Views
{
    /// <summary>
    /// The report code reads three members of this class: TransientListItems and the Phases check
    /// states decide what is printed and which layout is used, and TransientListReportSource is the
    /// object the report binds to.
    /// </summary>
    public class TransientListEditorViewModel : BaseViewModel
    {
        ObservableCollectionEx<ChartDataItem<double>> chartData;
        /// <summary>
        /// This field is public and also backs SelectedTransientListItem. Assigning it directly
        /// skips the change notification that the property raises.
        /// </summary>
        public TransientListItem.TransientListItem selectedTransientListItem;
        /// <summary>
        /// Starts true while isTransientRunning starts false. They are separate fields and nothing
        /// in this class keeps them opposite, so whoever sets one also has to set the other.
        /// </summary>
        bool isTransientNotRunning = true;
        bool isTransientAborted;
        /// <summary>
        /// Elapsed run time in seconds; RunningTransientTime is derived from it.
        /// </summary>
        double tansientTimeElapsed;
        string runningTransientTime;
        bool isTransientRunning;
        string estimatedTransientTime;
        string transientProgressText;
        string runtransientProgressText;
        bool isACMode;
        bool isTriggerStepOptionsEnabled;
        bool isAutoAcquireWaveform;
        bool isWaveformAvailable;
        SettingRangeWithValue wavformAcquistionStep;
        OptionItem<PowerSeries.Common.Enums.TestStandardTriggerOptions> selectedTriggerOptionMode;
        OptionItem<TriggerSource> selectedTriggerSource;
        OptionItem<TriggerStep> selectedTriggerSteps;
        string filepath;
        bool isSteadyState;
        double nominalVoltage;
        double nominalCurrent;
        double nominalFrequency;
        string freqHeader;
        string dwellHeader;
        string delayHeader;
        string voltAHeader;
        string voltBHeader;
        string voltCHeader;
        string currAHeader;
        string currBHeader;
        string currCHeader;

        /// <summary>
        /// Backing store for the pass-through properties below. Replacing this object changes what
        /// they return, but no PropertyChanged is raised for them when it is replaced.
        /// </summary>
        public TransientOptions TransientOptions { get; set; }
        /// <summary>
        /// Read live from DeviceContext.Instance. This class raises no change notification for it,
        /// so a binding only refreshes when something else raises one.
        /// </summary>
        public DeviceConnectionStatus DeviceConnectionStatus { get { return DeviceContext.Instance.DeviceConnectionStatus; } }

        public ObservableCollectionEx<OptionItem<TestStandardTriggerOptions>> TriggerPulseModes { get; set; }
        public ObservableCollectionEx<OptionItem<TriggerSource>> TriggerSources { get; set; }
        public ObservableCollectionEx<OptionItem<TriggerStep>> TriggerSteps { get; set; }

        /// <summary>
        /// This collection is handed to TransientListReportSource.TransientListCollection each time
        /// a report is built.
        /// </summary>
        public ObservableCollectionEx<TransientListItem.TransientListItem> TransientListItems { get; set; }

        /// <summary>
        /// The IsChecked values of these items decide which of the seven report layouts is shown,
        /// and with how many phases.
        /// </summary>
        public ObservableCollectionEx<OptionItem<Phase>> Phases { get; set; }

        public ObservableCollectionEx<OptionItem<NorveRex.PresentationEntities.Enums.StartPhaseAngleMode>> StartPhaseAngleModes { get; set; }
        public ObservableCollectionEx<OptionItem<NorveRex.PresentationEntities.Enums.DataModes>> DataModes { get; set; }
        public ObservableCollectionEx<OptionItem<NorveRex.PresentationEntities.Enums.ExecutionModes>> ExecutionModes { get; set; }

        public Telerik.Windows.Controls.GridViewColumnCollection Columns { get; set; }


        /// <summary>
        /// Read live from DeviceContext.Instance like DeviceConnectionStatus, with no notification
        /// from this class. The nominal voltage and current setters read their limits from this
        /// same object.
        /// </summary>
        public PresentationEntities.SteadyState SteadyState
        {
            get { return DeviceContext.Instance.SteadyState; }
        }
        public WaveFormViewController WaveFormViewController { get; set; }

        public TransientListItem.TransientListItem SelectedTransientListItem
        {
            get { return selectedTransientListItem; }
            set
            {

                selectedTransientListItem = value;

                RaisePropertyChanged("SelectedTransientListItem");
            }
        }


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
        /// Setting the elapsed seconds also rewrites RunningTransientTime as hh:mm:ss. For example,
        /// 3725.4 gives 01:02:05. Only the Hours component is used, so whole days drop out: 90000
        /// seconds gives 01:00:00.
        /// </summary>
        public double TransientTimeElapsed
        {
            get { return tansientTimeElapsed; }
            set
            {
                tansientTimeElapsed = value;

                RaisePropertyChanged("TransientTimeElapsed");

                // TimeSpan.FromSeconds throws for NaN or for values beyond TimeSpan's range. The
                // field and its notification are already updated by then, so TransientTimeElapsed
                // changes while RunningTransientTime keeps its old text.
                TimeSpan t = TimeSpan.FromSeconds(tansientTimeElapsed);

                // D2 pads each part to two digits. The fraction of a second is not shown: 3725.9
                // seconds still displays 05 seconds, because the fraction lands in Milliseconds.
                RunningTransientTime = string.Format("{0:D2}:{1:D2}:{2:D2}",
                                t.Hours,
                                t.Minutes,
                                t.Seconds);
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

        public bool IsTransientAborted
        {
            get { return isTransientAborted; }
            set
            {
                isTransientAborted = value;

                RaisePropertyChanged("IsTransientAborted");
            }
        }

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
        /// This property and the ones that follow up to TriggerSource have no field of their own,
        /// except IsWaveformAvailable, and forward to TransientOptions. Apart from the two
        /// null-guarded getters below, reading or writing any of them while TransientOptions is
        /// null throws NullReferenceException.
        /// </summary>
        public double StartingphaseAngle
        {
            get
            {
                return TransientOptions.StartingphaseAngle;
            }

            set
            {
                TransientOptions.StartingphaseAngle = value;

                RaisePropertyChanged("StartingphaseAngle");
            }

        }

        public int RepeatCount
        {
            get
            {
                return TransientOptions.RepeatCount;
            }

            set
            {
                TransientOptions.RepeatCount = value;

                RaisePropertyChanged("RepeatCount");
            }
        }

        public bool IsRetrigger
        {
            get
            {
                return TransientOptions.IsRetrigger;
            }

            set
            {
                TransientOptions.IsRetrigger = value;

                RaisePropertyChanged("IsRetrigger");
            }
        }

        public bool IsReturnToSteadyState
        {
            get
            {
                return TransientOptions.IsReturnToSteadyState;
            }

            set
            {
                TransientOptions.IsReturnToSteadyState = value;

                RaisePropertyChanged("IsReturnToSteadyState");
            }
        }

        public bool IsAutoAcquireWaveform
        {
            get
            {
                return TransientOptions.IsAutoAcquireWaveform;
            }

            set
            {
                TransientOptions.IsAutoAcquireWaveform = value;

                RaisePropertyChanged("IsAutoAcquireWaveform");
            }
        }

        /// <summary>
        /// Unlike its neighbours this value is kept in its own field, so it is unaffected when
        /// TransientOptions is replaced.
        /// </summary>
        public bool IsWaveformAvailable
        {
            get
            {
                return isWaveformAvailable;
            }

            set
            {
                isWaveformAvailable = value;

                RaisePropertyChanged("IsWaveformAvailable");
            }
        }

        /// <summary>
        /// The getter returns false while TransientOptions is null, so bindings can read it before
        /// options are assigned. The setter has no such guard and throws in that state.
        /// </summary>
        public bool IsFrequecySelected
        {
            get
            {
                return (TransientOptions != null) && TransientOptions.IsFrequecySelected;
            }

            set
            {
                TransientOptions.IsFrequecySelected = value;

                RaisePropertyChanged("IsFrequecySelected");
            }
        }

        /// <summary>
        /// Same null handling as IsFrequecySelected: a safe false when read, a
        /// NullReferenceException when written without TransientOptions.
        /// </summary>
        public bool IsDwellDisabled
        {
            get
            {
                return (TransientOptions != null) && TransientOptions.IsDwellDisabled;
            }

            set
            {
                TransientOptions.IsDwellDisabled = value;

                RaisePropertyChanged("IsDwellDisabled");
            }
        }

        public bool IsTimeInCycles
        {
            get
            {
                return TransientOptions.IsTimeInCycles;
            }

            set
            {
                TransientOptions.IsTimeInCycles = value;

                RaisePropertyChanged("IsTimeInCycles");
            }
        }

        public bool IsShowPopUpWhenDone
        {
            get
            {
                return TransientOptions.IsShowPopUpWhenDone;
            }

            set
            {
                TransientOptions.IsShowPopUpWhenDone = value;

                RaisePropertyChanged("IsShowPopUpWhenDone");
            }
        }

        public TriggerSource TriggerSource
        {
            get
            {
                return TransientOptions.TriggerSource;
            }

            set
            {
                TransientOptions.TriggerSource = value;

                RaisePropertyChanged("TriggerSource");
            }
        }

        /// <summary>
        /// Replacing the whole collection raises ChartData, but changes made inside the current
        /// collection do not raise this property.
        /// </summary>
        public ObservableCollectionEx<ChartDataItem<double>> ChartData
        {
            set
            {
                chartData = value;
                RaisePropertyChanged("ChartData");
            }
            get
            {
                return chartData;
            }
        }

        public RelayCommand<string> RunTransientCommand { get; set; }
        public RelayCommand<string> AbortTransientCommand { get; set; }


        //Button Command
        public RelayCommand<string> SaveCommand { get; set; } 
        public RelayCommand<string> OpenCommand { get; set; }
        public RelayCommand<TransientListItem.TransientListItem> InsertAboveCommand { get; set; }
        public RelayCommand<TransientListItem.TransientListItem> InsertBelowCommand { get; set; }
        public RelayCommand<TransientListItem.TransientListItem> DeleteCommand { get; set; }
        public RelayCommand<string> ClearCommand { get; set; }
        public RelayCommand<string> ReadSourceListCommand { get; set; }
        public RelayCommand<string> WriteSourceListCommand { get; set; }
        public RelayCommand<string> PrintCommand { get; set; }
        public RelayCommand<string> ShowTestReportCommand { get; set; }

        public string Filepath
        {
            get { return filepath; }
            set
            {
                filepath = value;
                RaisePropertyChanged("Filepath");
            }
        }

        /// <summary>
        /// Created once in the constructor and reused by every report build, which overwrites its
        /// TransientListCollection each time.
        /// </summary>
        public TransientListReportSource TransientListReportSource { get; set; }

        /// <summary>
        /// Only the dwell and delay headers get initial text; the frequency, voltage and current
        /// headers start null until set.
        /// </summary>
        public TransientListEditorViewModel()
        {
            DwellHeader = "Slew Time (sec)";
            DelayHeader = "Delay (sec)";

            this.TransientListReportSource = new TransientListReportSource();

            try
            {
                // Any exception from constructing or running the waveform controller is caught and
                // ignored. If the constructor throws, WaveFormViewController stays null. If only
                // Run throws, the property holds an instance whose Run did not complete.
                WaveFormViewController = new WaveFormViewController();
                WaveFormViewController.Run();
            }
            catch (Exception)
            {

            }

            // The value 60 goes through the clamping setter, so construction already reads
            // DeviceContext.Instance.HardwareLimit. If 60 lies outside its Frequency range, the
            // nearer bound is stored instead.
            NominalFrequency = 60;
        }

        public bool IsSteadyState
        {
            get { return isSteadyState; }
            set
            {
                isSteadyState = value;
                RaisePropertyChanged("IsSteadyState");
            }
        }

        /// <summary>
        /// Out-of-range input is clamped to the steady-state voltage limits, not rejected. With Min
        /// 0 and Max 300, setting 350 stores 300 and setting -5 stores 0. PropertyChanged is raised
        /// either way, so a bound field shows the clamped value. NaN fails both comparisons and is
        /// stored unchanged.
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
        /// Clamped the same way as NominalVoltage, using SteadyState.Current's Min and Max read
        /// from DeviceContext.Instance on each set.
        /// </summary>
        public double NominalCurrent
        {
            get
            {
                return nominalCurrent;
            }
            set
            {
                if (value < DeviceContext.Instance.SteadyState.Current.Min)
                {
                    nominalCurrent = DeviceContext.Instance.SteadyState.Current.Min;
                }
                else if (value > DeviceContext.Instance.SteadyState.Current.Max)
                {
                    nominalCurrent = DeviceContext.Instance.SteadyState.Current.Max;
                }
                else
                {
                    nominalCurrent = value;
                }
                RaisePropertyChanged("NominalCurrent");
            }
        }

        /// <summary>
        /// Clamped against HardwareLimit.Frequency rather than the steady-state limits. The bounds
        /// are read on every set, so they reflect the device context at that moment, and NaN passes
        /// through as it does for voltage.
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
        /// Grid column header texts. Each setter only stores and notifies, and nothing in this
        /// class derives them from the nominal values or the mode flags.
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

        public string DelayHeader
        {
            get
            {
                return delayHeader;
            }

            set
            {
                delayHeader = value;

                RaisePropertyChanged("DelayHeader");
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

        public string CurrAHeader
        {
            get
            {
                return currAHeader;
            }

            set
            {
                currAHeader = value;

                RaisePropertyChanged("CurrAHeader");
            }
        }

        public string CurrBHeader
        {
            get
            {
                return currBHeader;
            }

            set
            {
                currBHeader = value;

                RaisePropertyChanged("CurrBHeader");
            }
        }

        public string CurrCHeader
        {
            get
            {
                return currCHeader;
            }

            set
            {
                currCHeader = value;

                RaisePropertyChanged("CurrCHeader");
            }
        }
    }
}
