/*
 * Holds the state behind the waveform screen, exported through MEF as an IViewModel. The
 * constructor fills the fixed choice lists: nine device measurements, six graph types and three
 * phases. It leaves every "selected" property null and every command unassigned. Selections,
 * acquisition settings, status text and chart titles are plain properties with change notification
 * for binding, while the option objects and collections themselves never raise notifications when
 * replaced. Steady-state data is not stored here; it is read through from DeviceContext.Instance.
 */
using System.Collections.Generic;
using NorveRex.PresentationEntities;
using System.ComponentModel.Composition;
using System.Windows.Input;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.UiPlugin.Core;
using System.Collections.ObjectModel;
using NorveRex.Views.TestStandards.Entities;


namespace NorveRex.Views
{
    /// <summary>
    /// MEF exports this class under the contract name "WaveFormViewModel" as IViewModel, so
    /// importers must ask for that exact name to receive it.
    /// </summary>
    [Export("WaveFormViewModel", typeof(IViewModel))]
    public class WaveFormViewModel : BaseViewModel, IViewModel
    {
        #region Private Fields

        private UISetting<GraphType> selectedGraphtype;
        private OptionItem<Phase> selectedPhase;
        private SettingRangeWithValue acqOffset;
        private SettingRangeWithValue acqSamplingRate;
        double acqTriggerPhase;
        DeviceMeasurement deviceMeasurement;
        bool showUITransientInACDCMode;
        PhaseSpecificChartData selectedPhaseSpecificChartData;
        /// <summary>
        /// Both flags start false, so the view shows an idle, single-shot state until something
        /// sets them.
        /// </summary>
        bool isRunning = false;
        string messageText;
        bool isContinuousMode = false;
        #endregion
        #region Constructor

        /// <summary>
        /// The sampling rate and offset ranges, the chart-data collection and both option objects
        /// are created first. This way bindings find non-null objects even before any acquisition
        /// settings are loaded.
        /// </summary>
        public WaveFormViewModel()
        {
            AcqSamplingRate = new SettingRangeWithValue();
            AcqOffset = new SettingRangeWithValue();
            PhaseSpecificChartData = new ObservableCollection<PhaseSpecificChartData>();
            WaveformAcquisitionOption = new WaveformAcquisitionOption();
            MeasTriggerOption = new MeasTriggerOption();
            DeviceMeasurementList = new List<DeviceMeasurement>();
            // The order is fixed: indices 0 to 2 are AC for phases A, B and C, indices 3 to 5 are
            // DC, and indices 6 to 8 are AC/DC. For example, index 4 is the DC measurement for
            // phase B. DeviceMeasurement is not set to any of them here.
            DeviceMeasurementList.Add(new AcDeviceMeasurement() { Phase = Phase.A });
            DeviceMeasurementList.Add(new AcDeviceMeasurement() { Phase = Phase.B });
            DeviceMeasurementList.Add(new AcDeviceMeasurement() { Phase = Phase.C });
            DeviceMeasurementList.Add(new DcDeviceMeasurement() { Phase = Phase.A });
            DeviceMeasurementList.Add(new DcDeviceMeasurement() { Phase = Phase.B });
            DeviceMeasurementList.Add(new DcDeviceMeasurement() { Phase = Phase.C });
            DeviceMeasurementList.Add(new AcDcDeviceMeasurement() { Phase = Phase.A });
            DeviceMeasurementList.Add(new AcDcDeviceMeasurement() { Phase = Phase.B });
            DeviceMeasurementList.Add(new AcDcDeviceMeasurement() { Phase = Phase.C });
            GraphTypes = new ObservableCollection<UISetting<GraphType>>();
            // Each graph type is a UISetting whose Name is the label shown and whose Value is the
            // GraphType enum. SelectedGraphtype stays null until the view picks one.
            GraphTypes.Add(new UISetting<GraphType>() { Name = "Voltage", Value = GraphType.Voltage });
            GraphTypes.Add(new UISetting<GraphType>() { Name = "Current", Value = GraphType.Current });
            GraphTypes.Add(new UISetting<GraphType>() { Name = "Current/Voltage", Value = GraphType.Both });
            GraphTypes.Add(new UISetting<GraphType>() { Name = "Power", Value = GraphType.Power });
            GraphTypes.Add(new UISetting<GraphType>() { Name = "3-phase Current", Value = GraphType.ThreePhaseCurrent });
            GraphTypes.Add(new UISetting<GraphType>() { Name = "3-phase Voltage", Value = GraphType.ThreePhaseVoltage });

            // All three phase options start enabled and checked, with the text ØA, ØB and ØC;
            // SelectedPhase is not set from this list.
            PhaseList = new ObservableCollectionEx<OptionItem<Phase>> { new OptionItem<Phase> { Text = "ØA",Value = Phase.A ,IsEnabled =true,IsChecked=true}, new OptionItem<Phase> { Text = "ØB", Value = Phase.B ,IsEnabled =true,IsChecked=true}, new OptionItem<Phase> { Text = "ØC", Value = Phase.C  ,IsEnabled =true,IsChecked=true} };
        }
        public WaveformAcquisitionOption WaveformAcquisitionOption { get; set; }
        public ObservableCollection<PhaseSpecificChartData> PhaseSpecificChartData { get; set; }
        public ObservableCollection<UISetting<GraphType>> GraphTypes { get; set; }
        public ObservableCollectionEx<OptionItem<Phase>> PhaseList { get; set; }
        /// <summary>
        /// Has no backing field and raises no notification of its own; each read returns whatever
        /// DeviceContext.Instance currently holds.
        /// </summary>
        public PresentationEntities.SteadyState SteadyState
        {
            get { return DeviceContext.Instance.SteadyState; }
        }
        public UISetting<GraphType> SelectedGraphtype
        {
            get { return selectedGraphtype; }
            set
            {
                selectedGraphtype = value;
                RaisePropertyChanged("SelectedGraphtype");
            }
        }
        public OptionItem<Phase> SelectedPhase
        {
            get { return selectedPhase; }
            set
            {
                selectedPhase = value;
                RaisePropertyChanged("SelectedPhase");
            }
        }
        public MeasTriggerOption MeasTriggerOption { get; set; }
        public SettingRangeWithValue AcqOffset
        {
            get { return acqOffset; }
            set
            {
                acqOffset = value;
                RaisePropertyChanged("AcqOffset");
            }
        }
        public double AcqTriggerPhase
        {
            get { return acqTriggerPhase; }
            set
            {
                acqTriggerPhase = value;
                RaisePropertyChanged("AcqTriggerPhase");
            }
        }
        public SettingRangeWithValue AcqSamplingRate
        {
            get { return acqSamplingRate; }
            set
            {
                acqSamplingRate = value;
                RaisePropertyChanged("AcqSamplingRate");
            }
        }
        public List<DeviceMeasurement> DeviceMeasurementList { get; set; }
        /// <summary>
        /// Holds the currently shown measurement, which is null until assigned; it is typed to the
        /// empty base, so the view must handle the AC, DC and AC/DC types separately.
        /// </summary>
        public DeviceMeasurement DeviceMeasurement
        {
            get { return deviceMeasurement; }
            set
            {
                deviceMeasurement = value;
                RaisePropertyChanged("DeviceMeasurement");
            }
        }
        public bool ShowUITransientInACDCMode
        {
            get { return showUITransientInACDCMode; }
            set
            {
                showUITransientInACDCMode = value;
                RaisePropertyChanged("ShowUITransientInACDCMode");
            }
        }
        /// <summary>
        /// None of these commands is assigned in this class, and their setters raise no
        /// notification, so bindings read them as null unless they are set before binding.
        /// </summary>
        public ICommand AbortCommand { get; set; }
        public ICommand AcquireWaveformCommand { get; set; }
        public ICommand OpenWavformFileCommand { get; set; }
        public ICommand SaveWaveformToFileCommand { get; set; }
        public ICommand ShowReportCommand { get; set; }
        public ICommand ClearWaveformCommand { get; set; }
        public ICommand SaveWaveformAsImageCommand { get; set; }
        public ICommand ZoomInCommand { get; set; }
        public ICommand ZoomOutCommand { get; set; }
        public PhaseSpecificChartData SelectedPhaseSpecificChartData
        {
            get { return selectedPhaseSpecificChartData; }
            set { selectedPhaseSpecificChartData = value; RaisePropertyChanged("SelectedPhaseSpecificChartData"); }
        }
        public bool IsRunning
        {
            get
            {
                return isRunning;
            }
            set
            {
                isRunning = value;
                RaisePropertyChanged("IsRunning");
            }
        }
        public string MessageText
        {
            get { return messageText; }
            set
            {
                messageText = value;
                RaisePropertyChanged("MessageText");
            }
        }
        public bool IsContinuousMode
        {
            get { return isContinuousMode; }
            set
            {
                isContinuousMode = value;
                RaisePropertyChanged("IsContinuousMode");
            }
        }
        string _graphSubTitle;
        public string GraphSubTitle
        {
            get
            {
                return _graphSubTitle;
            }
            set
            {
                _graphSubTitle = value;
                RaisePropertyChanged("GraphSubTitle");
            }
        }

        string _graphTitle;
        public string GraphTitle
        {
            get
            {
                return _graphTitle;
            }
            set
            {
                _graphTitle = value;
                RaisePropertyChanged("GraphTitle");
            }
        }
        #endregion
    }

    /// <summary>
    /// A plain holder of acquisition parameters with no change notification; every value is a
    /// double and starts at 0, including BufferSize and DataPoints.
    /// </summary>
    public class WaveformAcquisitionOption
    {
        public double Offset { get; set; }

        public double SamplingInterval { get; set; }

        public double BufferSize { get; set; }

        public double DataPoints { get; set; }

        public double TriggerPhase { get; set; }
    }
}
