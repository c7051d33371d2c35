/*
 * Holds the bindable state for a DC ripple test screen, plus two small supporting types: a DC
 * reading of voltage, current and power, and a checkable voltage entry with bounds. Each property
 * with a backing field stores the value and then raises PropertyChanged, naming itself in a string
 * literal, so bound views refresh. Auto-properties such as the report model, the chart lists and
 * the commands raise nothing, so their instances should be assigned before the view binds to them.
 * The constructor creates only the progress log. Every other collection, command and setting stays
 * null until other code assigns it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows.Input;
using Unity;
using NorveRex.PresentationEntities;
using NorveRex.Views.EN_or_IEC_610000_4_17;
using NorveRex.Views.TestStandards.Entities;
using PowerSeries.Communication.Contracts;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.Services;
using Telerik.Windows.Controls.ChartView;
using TestProgressItem = PowerSeries.PresentationEntities.TestProgressItem;

namespace NorveRex.Views
{
    public class ENorIEC_610000_4_17ViewModel : BaseViewModel
    {
        /// <summary>
        /// Frequency starts at 60 and keeps that value until something assigns the property.
        /// </summary>
        private double _frequency = 60;
        private string _graphTitle = "IEC 61000-4-17 DC Ripple Test";
        /// <summary>
        /// The escaped backslashes make this the relative path \TestLibrary\IEC417 at runtime.
        /// FolderPath returns it until it is replaced.
        /// </summary>
        private string _folderpath = "\\TestLibrary\\IEC417";
        /// <summary>
        /// This is the initial heading. TestProgressHeading can replace it, and the setter notifies
        /// the view.
        /// </summary>
        private string _testProgressHeading = "Test is in Progress";
        #region Properties
        /// <summary>
        /// This property raises no change notification, so swapping the instance after binding
        /// leaves the view showing the old object.
        /// </summary>
        public IEC417ReportModel IEC417ReportModel { get; set; }
        public MeasTriggerOption MeasTriggerOption { get; set; }


        /// <summary>
        /// To Fill Phase Combo in UI
        /// </summary>
        public ObservableCollectionEx<OptionItem<Phase>> PhasesInput { get; set; }
        /// <summary>
        /// The collection reports items being added and removed, but replacing the whole collection
        /// is not reported.
        /// </summary>
        public ObservableCollection<PhaseSpecificChartData> PhaseSpecificChartData { get; set; }
        private PhaseSpecificChartData selectedPhaseSpecificChartData;
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the new value equals
        /// the old one.
        /// </summary>
        public PhaseSpecificChartData SelectedPhaseSpecificChartData
        {
            get { return selectedPhaseSpecificChartData; }
            set
            {
                selectedPhaseSpecificChartData = value;
                // The string must match the property name exactly. If the property is renamed and
                // this literal is not, bindings stop updating and no error is raised.
                RaisePropertyChanged("SelectedPhaseSpecificChartData");
            }
        }

        /// <summary>
        /// The backing field is declared after the property. In C# member order has no effect.
        /// </summary>
        public SettingRangeWithValue AcqOffset
        {
            get { return acqOffset; }
            set
            {
                acqOffset = value;
                RaisePropertyChanged("AcqOffset");
            }
        }

        private SettingRangeWithValue acqOffset;

        public SettingRangeWithValue AcqSamplingRate
        {
            get { return acqSamplingRate; }
            set
            {
                acqSamplingRate = value;
                RaisePropertyChanged("AcqSamplingRate");
            }
        }

        private SettingRangeWithValue acqSamplingRate;

        /// <summary>
        /// This list uses IEC411PhaseSelection as its item type, unlike PhasesInput, which holds
        /// Phase options. The two are separate lists.
        /// </summary>
        private ObservableCollectionEx<OptionItem<IEC411PhaseSelection>> _phases;
        public ObservableCollectionEx<OptionItem<IEC411PhaseSelection>> Phases
        {
            get { return _phases; }
            set { _phases = value; RaisePropertyChanged("Phases"); }
        }

        #region Public Properties
        private bool _istestrunning;
        public bool IsTestRunning
        {
            get { return _istestrunning; }
            set { _istestrunning = value; RaisePropertyChanged("IsTestRunning"); }
        }

        public double Frequency
        {
            get { return _frequency; }
            set { _frequency = value; RaisePropertyChanged("Frequency"); }
        }

        /// <summary>
        /// The min and max are stored exactly as given. Nothing in this class compares them with
        /// each other or with Frequency.
        /// </summary>
        private double _minfreqnom;
        public double MinFreqNom
        {
            get { return _minfreqnom; }
            set { _minfreqnom = value; RaisePropertyChanged("MinFreqNom"); }
        }
        private double _maxfreqnom;
        public double MaxFreqNom
        {
            get { return _maxfreqnom; }
            set { _maxfreqnom = value; RaisePropertyChanged("MaxFreqNom"); }
        }
        /// <summary>
        /// TestTime is a double while PreTestTime is an int, so a fractional pre-test time cannot
        /// be stored.
        /// </summary>
        private double _testtime;
        public double TestTime
        {
            get { return _testtime; }
            set { _testtime = value; RaisePropertyChanged("TestTime"); }
        }
        private int _preTestTime;

        public int PreTestTime
        {
            get { return _preTestTime; }
            set { _preTestTime = value; RaisePropertyChanged("PreTestTime"); }
        }

        /// <summary>
        /// This field holds the option list behind EutTestLevel. The chosen numeric level goes in
        /// EUTXPer, a separate property.
        /// </summary>
        private ObservableCollectionEx<OptionItem> _euttestlevels;

        public ObservableCollectionEx<OptionItem> EutTestLevel
        {
            get { return _euttestlevels; }
            set { _euttestlevels = value; RaisePropertyChanged("EutTestLevel"); }
        }

        private double _eutxper;
        public double EUTXPer
        {
            get { return _eutxper; }
            set { _eutxper = value; RaisePropertyChanged("EUTXPer"); }
        }

        /// <summary>
        /// This field holds the option list behind RippleFreq. The chosen numeric frequency goes in
        /// XRippleFreq, a separate property.
        /// </summary>
        private ObservableCollectionEx<OptionItem> _ripplefreq;

        public ObservableCollectionEx<OptionItem> RippleFreq
        {
            get { return _ripplefreq; }
            set { _ripplefreq = value; RaisePropertyChanged("RippleFreq"); }
        }

        private double _xripplefreq;
        public double XRippleFreq
        {
            get { return _xripplefreq; }
            set { _xripplefreq = value; RaisePropertyChanged("XRippleFreq"); }
        }

        private string _operatorobservation;
        public string OperatorObservations
        {
            get { return _operatorobservation; }
            set { _operatorobservation = value; RaisePropertyChanged("OperatorObservations"); }
        }

        private UserData userData;
        public UserData UserData
        {
            get { return userData; }
            set { userData = value; RaisePropertyChanged("UserData"); }
        }

        private string _hintmsg;
        public string HintMsg
        {
            get { return _hintmsg; }
            set { _hintmsg = value; RaisePropertyChanged("HintMsg"); }
        }

        private bool _showmsg;

        public bool ShowMsg
        {
            get { return _showmsg; }
            set { _showmsg = value; RaisePropertyChanged("ShowMsg"); }
        }

        private bool _showIEC61000417;

        public bool ShowIEC61000417
        {
            get { return _showIEC61000417; }
            set { _showIEC61000417 = value; RaisePropertyChanged("ShowIEC61000417"); }
        }

        /// <summary>
        /// This field backs TestStatus. It is null until the first assignment.
        /// </summary>
        private string _teststus;

        public string TestStatus
        {
            get { return _teststus; }
            set { _teststus = value; RaisePropertyChanged("TestStatus"); }
        }

        /// <summary>
        /// GrphMaxVoltage and GrphMinVoltage are stored independently, with no check that the max
        /// is above the min.
        /// </summary>
        private double _grphmxvoltage;
        public double GrphMaxVoltage
        {
            get { return _grphmxvoltage; }
            set { _grphmxvoltage = value; RaisePropertyChanged("GrphMaxVoltage"); }
        }

        private double _grphminVoltage;
        public double GrphMinVoltage
        {
            get { return _grphminVoltage; }
            set { _grphminVoltage = value; RaisePropertyChanged("GrphMinVoltage"); }
        }

        private string _textProgress;
        public string TextProgress
        {
            get { return _textProgress; }
            set { _textProgress = value; RaisePropertyChanged("TextProgress"); }
        }
        /// <summary>
        /// This is an auto-property, so assigning it later does not notify the view.
        /// </summary>
        public WaveFormGraphControlIEC417 WaveFormViewControllerIEC { get; set; }


        #region Device Measurements

        /// <summary>
        /// This is a plain List. Adding, removing or replacing entries is not reported to bindings.
        /// </summary>
        public List<DeviceMeasurementIEC> DeviceMeasurementListIEC { get; set; }

        private DeviceMeasurementIEC deviceMeasurementiec;
        /// <summary>
        /// The property is typed as the abstract base, which declares no members. Binding paths
        /// such as VoltageDC resolve only when the held object has that property, as
        /// DcDeviceMeasurementIEC does.
        /// </summary>
        public DeviceMeasurementIEC DeviceMeasurementIEC
        {
            get { return deviceMeasurementiec; }
            set { deviceMeasurementiec = value; RaisePropertyChanged("DeviceMeasurementIEC"); }
        }

        private string _graphSubTitle;
        public string GraphSubTitle
        {
            get { return _graphSubTitle; }
            set { _graphSubTitle = value; RaisePropertyChanged("GraphSubTitle"); }
        }

        public string GraphTitle
        {
            get { return _graphTitle; }
            set { _graphTitle = value; RaisePropertyChanged("GraphTitle"); }
        }
        #endregion

        private ObservableCollectionEx<VoltageSettings417> _voltagesettings417;

        public ObservableCollectionEx<VoltageSettings417> VoltageSettings417
        {
            get { return _voltagesettings417; }
            set { _voltagesettings417 = value; RaisePropertyChanged("VoltageSettings417"); }
        }

        public string FolderPath
        {
            get { return _folderpath; }
            set { _folderpath = value; RaisePropertyChanged("FolderPath"); }
        }

        #region Chart Data
        /// <summary>
        /// The field name differs from its property. The setter raises "ChartVoltData", the name
        /// bindings use.
        /// </summary>
        private ObservableCollection<ChartItem<double, float>> _chartData;
        public ObservableCollection<ChartItem<double, float>> ChartVoltData
        {
            get { return _chartData; }
            set { _chartData = value; RaisePropertyChanged("ChartVoltData"); }
        }

        /// <summary>
        /// This holds the phase currently chosen for plotting, which is one item from PhasesInput
        /// or null.
        /// </summary>
        private OptionItem<Phase> selectedPhaseToPlotChartData;
        public OptionItem<Phase> SelectedPhaseToPlotChartData
        {
            get { return selectedPhaseToPlotChartData; }
            set
            {
                selectedPhaseToPlotChartData = value;
                RaisePropertyChanged("SelectedPhaseToPlotChartData");

            }
        }

        public string TestProgressHeading
        {
            get
            {
                return _testProgressHeading;
            }
            set
            {
                _testProgressHeading = value;
                RaisePropertyChanged("TestProgressHeading");
            }
        }

        /// <summary>
        /// The flag defaults to false until it is set.
        /// </summary>
        private bool _isPauseAvailable;
        public bool IsPauseAvailable
        {
            get
            {
                return _isPauseAvailable;
            }
            set
            {
                _isPauseAvailable = value;
                RaisePropertyChanged("IsPauseAvailable");
            }
        }
        /// <summary>
        /// The private setter means only this class can assign the log, and only the constructor
        /// does so. The log is therefore never null, and callers should add to it or clear it
        /// rather than replace it.
        /// </summary>
        public ObservableCollection<TestProgressItem> TestProgressMessageLogs { get; private set; }
        #endregion
        /// <summary>
        /// The command properties stay null until something assigns them. They raise no change
        /// notification, so they must be set before binding.
        /// </summary>
        public RelayCommand<string> StartTestCommand { get; set; }
        public RelayCommand<string> AbortTestCommand { get; set; }

        /// <summary>
        /// These three are typed as ICommand, while the start, abort and print commands are
        /// RelayCommand&lt;string&gt;.
        /// </summary>
        public ICommand ClearWaveformCommand { get; set; }
        public ICommand SaveWaveformToFileCommand { get; set; }
        public ICommand OpenWavformFileCommand { get; set; }
        public RelayCommand<string> PrintReportCommand { get; set; }


        #endregion
        #endregion
        #region Constructor

        /// <summary>
        /// The constructor creates only the progress log, so the log is ready for messages before
        /// any test state is set.
        /// </summary>
        public ENorIEC_610000_4_17ViewModel()
        {
            TestProgressMessageLogs = new ObservableCollection<TestProgressItem>();
        }
        #endregion
    }

    /// <summary>
    /// This base class declares no members of its own. It lets the single measurement slot and the
    /// measurement list hold any measurement subclass.
    /// </summary>
    public abstract class DeviceMeasurementIEC : PropertyChangedBase
    {
    }
    public class DcDeviceMeasurementIEC : DeviceMeasurementIEC
    {
        /// <summary>
        /// Each of the three settings is created visible and labelled, so the properties are
        /// non-null from construction onward.
        /// </summary>
        public DcDeviceMeasurementIEC()
        {
            // The Name strings are the labels the UISetting carries.
            VoltageDC = new UISetting<double>() { Name = "V dc", IsVisible = true };
            DcCurrent = new UISetting<double>() { Name = "I dc", IsVisible = true };
            Power = new UISetting<double>() { Name = "Power", IsVisible = true };
        }
        #region Properties
        private UISetting<double> voltageDC;

        public UISetting<double> VoltageDC
        {
            get { return voltageDC; }
            set
            {
                voltageDC = value;
                RaisePropertyChanged("VoltageDC");
            }
        }
        private UISetting<double> dcCurrent;

        public UISetting<double> DcCurrent
        {
            get { return dcCurrent; }
            set
            {
                dcCurrent = value;
                RaisePropertyChanged("DcCurrent");
            }
        }
        private UISetting<double> power;

        public UISetting<double> Power
        {
            get { return power; }
            set
            {
                power = value;
                RaisePropertyChanged("Power");
            }
        }

        #endregion
    }

    /// <summary>
    /// This class describes one checkable voltage choice: display text, a selected flag, a value
    /// and its bounds.
    /// </summary>
    public class VoltageSettings417 : PropertyChangedBase
    {


        private string _text;
        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                RaisePropertyChanged("Text");
            }
        }


        private bool _ischecked;
        public bool IsChecked
        {
            get { return _ischecked; }
            set
            {
                _ischecked = value;
                RaisePropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// The setter stores any value without comparing it to MinValue or MaxValue. Keeping it in
        /// range is left to the code that assigns it.
        /// </summary>
        private double _value;
        public double Value
        {
            get { return _value; }
            set
            {
                _value = value;
                RaisePropertyChanged("Value");
            }
        }

        /// <summary>
        /// The bounds are ordinary notifying properties, so changing them does not re-check a Value
        /// that is already stored.
        /// </summary>
        private double _minvalue;
        public double MinValue
        {
            get { return _minvalue; }
            set
            {
                _minvalue = value;
                RaisePropertyChanged("MinValue");
            }
        }

        private double _maxValue;
        public double MaxValue
        {
            get { return _maxValue; }
            set
            {
                _maxValue = value;
                RaisePropertyChanged("MaxValue");
            }
        }
    }



}
