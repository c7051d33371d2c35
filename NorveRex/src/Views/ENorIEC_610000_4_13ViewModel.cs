/*
 * Holds the screen state for a voltage-disturbance test setup and run as a view model that bound
 * views read and write. Each property with a backing field stores the value and then calls
 * RaisePropertyChanged from BaseViewModel, so a bound control refreshes whenever the whole value
 * is replaced. Collections that are changed in place rely on their own change notifications
 * instead. The constructor is the only logic here. It fills the option lists for tables,
 * frequency, EMC class, test steps and setup options, along with the per-test parameter lists and
 * their min/max limits. It then builds three 40-row default limit tables, one per phase, and
 * allocates empty result, resonance, chart and graph collections, so bindings never start against
 * null collections.
 */
using NorveRex.PresentationEntities;
using NorveRex.Properties;
using NorveRex.Views.Arbitrary;
using NorveRex.Views.EN_or_IEC_610000_4_13;
using NorveRex.Views.TestStandards;
using NorveRex.Views.TestStandards.Entities;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.PresentationEntities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Timers;

namespace NorveRex.Views
{
    /// <summary>
    /// Property setters in this class do not compare the new value with the old one, so assigning
    /// an unchanged value still raises a notification and any bound view reacts again.
    /// </summary>
    public class ENorIEC_610000_4_13ViewModel : BaseViewModel
    {        

        #region  Declaration

        /// <summary>
        /// Backing store for StepVoltage. It is an int, so any fractional step that is assigned is
        /// dropped by the caller's conversion before it gets here.
        /// </summary>
        private int stepVoltage;

        /// <summary>
        /// Backing store for IsUserDefinedEMCClass. The constructor never sets it, so it starts
        /// false even though the EutEmc list offers a User(X) entry.
        /// </summary>
        private bool isUserDefinedEMCClass;

        /// <summary>
        /// The two Y-axis bounds are separate fields with separate notifications, so a view sees
        /// them change one at a time. Nothing here keeps the minimum below the maximum.
        /// </summary>
        private double _grphmaxYaxis;

        private double _grphminYaxis;

        /// <summary>
        /// Plain List&lt;double&gt; fields: adding to or removing from them raises nothing, and
        /// only assigning a new list through MinSweep_List or MaxSweep_List notifies the view.
        /// </summary>
        private List<double> _minsweep_list;

        private List<double> _maxsweep_list;

        /// <summary>
        /// Public auto-properties despite the underscore names. They have no backing field and
        /// raise no notification, so a bound control only reads them once unless something else
        /// triggers a refresh. The same holds for the seven properties that follow.
        /// </summary>
        public double _mindwell { get; set; }

        public double _maxdwell { get; set; }

        public double _minpause { get; set; }

        public double _maxpause { get; set; }

        public double _minfcur_level { get; set; }

        public double _maxfcur_level { get; set; }

        public double _minosw_level { get; set; }

        public double _maxosw_level { get; set; }

        string _textProgress;

        bool _showmsg;

        /// <summary>
        /// Backing store for EutEmc, which the constructor fills with four class options, with
        /// Class 2 checked.
        /// </summary>
        private ObservableCollectionEx<OptionItem<EUTEMCClass>> _eutemc;

        /// <summary>
        /// Backing store for Frequency, filled with the 50 Hz and 60 Hz options. Neither option is
        /// marked checked at construction.
        /// </summary>
        private ObservableCollectionEx<OptionItem> _frequency;

        private ObservableCollectionEx<OptionItem> _vtdhharmvalues;

        /// <summary>
        /// Field spelling differs from the property name TestStatus; the property is the only path
        /// through which changes are announced.
        /// </summary>
        private string _teststus;

        private string _thdteststatus;

        private string _selectedphase;

        /// <summary>
        /// Backs PreTestDelay even though the field name reads differently. It is an int with no
        /// range enforced in this class.
        /// </summary>
        private int _pretextdelay;

        private bool _istestrunning;

        /// <summary>
        /// Backs TestSetpSelection, the five-entry list of selectable test steps.
        /// </summary>
        private ObservableCollectionEx<OptionList413> _Testsetpselection;

        private ObservableCollectionEx<OptionList413> _testsetupoption;

        private string _optionteststatus;

        private UserData userData;

        #region IEC 725 test  

        /// <summary>
        /// Two fields share one declaration. Each has its own property, FlatCurveParam and
        /// OverSwingParam, with a separate notification.
        /// </summary>
        private ObservableCollectionEx<OptionList413> _flatcurvparam, _overswingparam;

        /// <summary>
        /// Each result collection below is paired with an OptionList413 parameter list. The
        /// collection stays empty after construction, while its parameter list is filled with fixed
        /// entries and limits.
        /// </summary>
        private ObservableCollectionEx<TestDataCollIEC413> _sweepFreqcollection;

        private ObservableCollectionEx<OptionList413> _sweepfrq_param;

        private ObservableCollectionEx<TestDataCollIEC413> _indivisualharmonicscollections;

        private ObservableCollectionEx<OptionList413> _individualHar_param;

        private ObservableCollectionEx<TestDataCollIEC413> _interharmonicscollection;

        private ObservableCollectionEx<OptionList413> _interhar_param;

        private ObservableCollectionEx<TestDataCollIEC413> _meistercollection;

        private ObservableCollectionEx<OptionList413> _meister_param;

        /// <summary>
        /// Three per-phase limit tables. Each gets its own 40 freshly created rows in the
        /// constructor, so editing a row in one phase never changes another.
        /// </summary>
        private ObservableCollectionEx<THDDataIEC413> _thdCollectionA;

        private ObservableCollectionEx<THDDataIEC413> _thdCollectionB;

        private ObservableCollectionEx<THDDataIEC413> _thdCollectionC;

        /// <summary>
        /// Per-phase resonance collections, created empty. The Freqcurrent ones below share the
        /// same element type but are separate instances.
        /// </summary>
        private ObservableCollectionEx<ResonanceDataIEC413> _rescollectionA;

        private ObservableCollectionEx<ResonanceDataIEC413> _rescollectionB;

        private ObservableCollectionEx<ResonanceDataIEC413> _rescollectionC;

        private ObservableCollectionEx<ResonanceDataIEC413> _freqcurrentrescollectionA;

        private ObservableCollectionEx<ResonanceDataIEC413> _freqcurrentrescollectionB;

        private ObservableCollectionEx<ResonanceDataIEC413> _freqcurrentrescollectionC;


        /// <summary>
        /// The setter is private, so outside code cannot replace this log and must add or clear
        /// items on the single instance the constructor creates. This keeps existing bindings
        /// attached to the same collection.
        /// </summary>
        public ObservableCollection<TestProgressItem> TestProgressMessageLogs { get; private set; }

        #endregion

        /// <summary>
        /// Backs NoOfResonancePointsA; the B and C counterparts follow. They are plain counts with
        /// no link to the size of the matching resonance collection.
        /// </summary>
        private int noOfResonancePointsA;

        private int noOfResonancePointsB;

        private int noOfResonancePointsC;

        private bool _showIEC61000413;

        private double _selectedfreq;

        private string _operatorobservations;

        /// <summary>
        /// Three fields in one declaration, exposed as Voltage, MinVoltNom and MaxVoltNom. No check
        /// keeps the voltage between the two bounds.
        /// </summary>
        private double _voltage, _minvoltage, _maxvoltage;

        private bool isBusy;

        /// <summary>
        /// Backs GraphParamsCollection; the OSW collection after it is a separate instance, so the
        /// two graph parameter sets never share items.
        /// </summary>
        private ObservableCollectionEx<ArbitraryGraphParams> graphParamsCollection;

        private ObservableCollectionEx<ArbitraryGraphParams> _graphparametercollectionOSW;

        /// <summary>
        /// Backs ChartVoltData; the name of the field and the name of the property differ.
        /// </summary>
        private ObservableCollection<ChartItem<double, float>> _chartData;

        private bool _enablestart;

        string _busycontent;

        /// <summary>
        /// Backs IsHormonicsTableSelectionApplicable, which starts false because the constructor
        /// leaves it unset.
        /// </summary>
        private bool isHormonicsTableSelectionApplicable;

        bool _isPhaseAApplicable;

        bool _isPhaseBApplicable;

        bool _isPhaseCApplicable;

        /// <summary>
        /// Initial label "Pause", so the first read of PauseResumeText returns this text even
        /// before any setter runs.
        /// </summary>
        private string _pauseResumeText = "Pause";

        /// <summary>
        /// Default heading returned by TestProgressHeading until a new value is assigned.
        /// </summary>
        private string _testProgressHeading = "Test is in Progress";

        bool _isPauseAvailable;

        #endregion

        #region Properties

        /// <summary>
        /// Auto-property with no notification. The constructor creates the instance using the fully
        /// qualified type name, because inside this class the simple name IEC413ReportModel binds
        /// to this property rather than to the type.
        /// </summary>
        public IEC413ReportModel IEC413ReportModel { get; set; }
        /// <summary>
        /// Set to UserActionValue.FromUI by the constructor. It is an auto-property, so later
        /// changes are not announced to the view.
        /// </summary>
        public UserActionValue IsUserActionForEUTEMCClass { get; set; }

        /// <summary>
        /// Wraps stepVoltage; the setter raises the change every time it is assigned.
        /// </summary>
        public int StepVoltage
        {
            get { return stepVoltage; }
            set
            {
                stepVoltage = value;
                RaisePropertyChanged(nameof(StepVoltage)); ;
            }
        }

        /// <summary>
        /// Auto-property without notification. The constructor gives it a new MeasTriggerOption so
        /// readers never see null straight after construction.
        /// </summary>
        public MeasTriggerOption MeasTriggerOption { get; set; }

        public bool IsUserDefinedEMCClass
        {
            get { return isUserDefinedEMCClass; }
            set
            {
                isUserDefinedEMCClass = value;
                RaisePropertyChanged(nameof(IsUserDefinedEMCClass));
            }
        }

        /// <summary>
        /// Upper chart bound; it is paired with GrphMinYAxis and neither setter clamps the value.
        /// </summary>
        public double GrphMaxYAxis
        {
            get { return _grphmaxYaxis; }
            set
            {
                _grphmaxYaxis = value;
                RaisePropertyChanged(nameof(GrphMaxYAxis));
            }
        }

        public double GrphMinYAxis
        {
            get { return _grphminYaxis; }
            set
            {
                _grphminYaxis = value;
                RaisePropertyChanged(nameof(GrphMinYAxis));
            }
        }

        /// <summary>
        /// Replacing the list notifies the view, but changes made inside the current list do not,
        /// because List&lt;double&gt; raises no events.
        /// </summary>
        public List<double> MinSweep_List
        {
            get { return _minsweep_list; }
            set
            {
                _minsweep_list = value;
                RaisePropertyChanged(nameof(MinSweep_List));
            }
        }

        public List<double> MaxSweep_List
        {
            get { return _maxsweep_list; }
            set
            {
                _maxsweep_list = value;
                RaisePropertyChanged(nameof(MaxSweep_List));
            }
        }

        public string TextProgress
        {
            get { return _textProgress; }
            set
            {
                _textProgress = value;
                RaisePropertyChanged(nameof(TextProgress));
            }
        }

        public bool ShowMsg
        {
            get { return _showmsg; }
            set
            {
                _showmsg = value;
                RaisePropertyChanged(nameof(ShowMsg));
            }
        }

        /// <summary>
        /// Auto-property with no setter notification. The constructor fills it with four table
        /// options, and only "All Tables" starts checked.
        /// </summary>
        public ObservableCollectionEx<OptionItem<HarmonicsTable>> HarmonicsTables { get; set; }

        /// <summary>
        /// Replacing EutEmc raises a notification, while toggling IsChecked on its items depends on
        /// OptionItem's own notifications.
        /// </summary>
        public ObservableCollectionEx<OptionItem<EUTEMCClass>> EutEmc
        {
            get { return _eutemc; }
            set
            {
                _eutemc = value;
                RaisePropertyChanged(nameof(EutEmc));
            }
        }

        public ObservableCollectionEx<OptionItem> Frequency
        {
            get { return _frequency; }
            set
            {
                _frequency = value;
                RaisePropertyChanged(nameof(Frequency));
            }
        }

        /// <summary>
        /// Holds three entries labelled for phases A, B and C. Their Value members are left unset
        /// by the constructor.
        /// </summary>
        public ObservableCollectionEx<OptionItem> VTDHarmValues
        {
            get { return _vtdhharmvalues; }
            set
            {
                _vtdhharmvalues = value;
                RaisePropertyChanged(nameof(VTDHarmValues));
            }
        }

        /// <summary>
        /// Free-text status; THDTestStatus and OptionTestStatus are kept separately, so each can
        /// show its own message.
        /// </summary>
        public string TestStatus
        {
            get { return _teststus; }
            set
            {
                _teststus = value;
                RaisePropertyChanged(nameof(TestStatus));
            }
        }

        public string THDTestStatus
        {
            get { return _thdteststatus; }
            set
            {
                _thdteststatus = value;
                RaisePropertyChanged(nameof(THDTestStatus));
            }
        }

        public string SelectedPhase
        {
            get { return _selectedphase; }
            set
            {
                _selectedphase = value;
                RaisePropertyChanged(nameof(SelectedPhase));
            }
        }

        /// <summary>
        /// Exposes _pretextdelay; the name mismatch is only in the field.
        /// </summary>
        public int PreTestDelay
        {
            get { return _pretextdelay; }
            set
            {
                _pretextdelay = value;
                RaisePropertyChanged(nameof(PreTestDelay));
            }
        }

        /// <summary>
        /// Raises a notification on every assignment, so views bound to the running state refresh
        /// even when the value does not change.
        /// </summary>
        public bool IsTestRunning
        {
            get { return _istestrunning; }
            set
            {
                _istestrunning = value;
                RaisePropertyChanged(nameof(IsTestRunning));
            }
        }

        #region IEC 725 test
        /// <summary>
        /// Five test steps with their checked and enabled flags; see the constructor for which ones
        /// start checked.
        /// </summary>
        public ObservableCollectionEx<OptionList413> TestSetpSelection
        {
            get { return _Testsetpselection; }
            set
            {
                _Testsetpselection = value;
                RaisePropertyChanged(nameof(TestSetpSelection));
            }
        }

        /// <summary>
        /// Setup options identified by their TestSetupOption value rather than their position in
        /// the list.
        /// </summary>
        public ObservableCollectionEx<OptionList413> TestSetupOption
        {
            get { return _testsetupoption; }
            set
            {
                _testsetupoption = value;
                RaisePropertyChanged(nameof(TestSetupOption));
            }
        }

        public string OptionTestStatus
        {
            get { return _optionteststatus; }
            set
            {
                _optionteststatus = value;
                RaisePropertyChanged(nameof(OptionTestStatus));
            }
        }

        /// <summary>
        /// Assigned a new UserData in the constructor; replacing the instance later notifies the
        /// view.
        /// </summary>
        public UserData UserData
        {
            get
            {
                return userData;
            }
            set
            {
                userData = value;
                RaisePropertyChanged(nameof(UserData));
            }
        }

        /// <summary>
        /// Three entries: dwell, pause and level, each carrying its own MinValue and MaxValue.
        /// </summary>
        public ObservableCollectionEx<OptionList413> FlatCurveParam
        {
            get { return _flatcurvparam; }
            set
            {
                _flatcurvparam = value;
                RaisePropertyChanged(nameof(FlatCurveParam));
            }
        }

        /// <summary>
        /// Six entries, in which harmonic levels and phase angles alternate.
        /// </summary>
        public ObservableCollectionEx<OptionList413> OverSwingParam
        {
            get { return _overswingparam; }
            set
            {
                _overswingparam = value;
                RaisePropertyChanged(nameof(OverSwingParam));
            }
        }

        /// <summary>
        /// Created empty; the single sweep parameter lives in SweepFrq_Param.
        /// </summary>
        public ObservableCollectionEx<TestDataCollIEC413> SweepFreqCollection
        {
            get { return _sweepFreqcollection; }
            set
            {
                _sweepFreqcollection = value;
                RaisePropertyChanged(nameof(SweepFreqCollection));
            }
        }

        public ObservableCollectionEx<OptionList413> SweepFrq_Param
        {
            get { return _sweepfrq_param; }
            set
            {
                _sweepfrq_param = value;
                RaisePropertyChanged(nameof(SweepFrq_Param));
            }
        }

        /// <summary>
        /// Property names keep the spelling used in the field. Bindings refer to these exact names
        /// through nameof.
        /// </summary>
        public ObservableCollectionEx<TestDataCollIEC413> IndivisualHarmonicsCollections
        {
            get { return _indivisualharmonicscollections; }
            set
            {
                _indivisualharmonicscollections = value;
                RaisePropertyChanged(nameof(IndivisualHarmonicsCollections));
            }
        }

        public ObservableCollectionEx<OptionList413> Indivisual_Param
        {
            get { return _individualHar_param; }
            set
            {
                _individualHar_param = value;
                RaisePropertyChanged(nameof(Indivisual_Param));
            }
        }

        public ObservableCollectionEx<TestDataCollIEC413> InterHarmonicsCollection
        {
            get { return _interharmonicscollection; }
            set
            {
                _interharmonicscollection = value;
                RaisePropertyChanged(nameof(InterHarmonicsCollection));
            }
        }

        public ObservableCollectionEx<OptionList413> InterHarm_param
        {
            get { return _interhar_param; }
            set
            {
                _interhar_param = value;
                RaisePropertyChanged(nameof(InterHarm_param));
            }
        }

        public ObservableCollectionEx<TestDataCollIEC413> MeisterCollection
        {
            get { return _meistercollection; }
            set
            {
                _meistercollection = value;
                RaisePropertyChanged(nameof(MeisterCollection));
            }
        }

        public ObservableCollectionEx<OptionList413> Meister_Param
        {
            get { return _meister_param; }
            set
            {
                _meister_param = value;
                RaisePropertyChanged(nameof(Meister_Param));
            }
        }

        /// <summary>
        /// Each THD table holds 40 rows from construction onward; the values for row 0 come from
        /// THDDataIEC413's defaults.
        /// </summary>
        public ObservableCollectionEx<THDDataIEC413> THDCollectionA
        {
            get { return _thdCollectionA; }
            set
            {
                _thdCollectionA = value;
                RaisePropertyChanged(nameof(THDCollectionA));
            }
        }

        public ObservableCollectionEx<THDDataIEC413> THDCollectionB
        {
            get { return _thdCollectionB; }
            set
            {
                _thdCollectionB = value;
                RaisePropertyChanged(nameof(THDCollectionB));
            }
        }

        public ObservableCollectionEx<THDDataIEC413> THDCollectionC
        {
            get { return _thdCollectionC; }
            set
            {
                _thdCollectionC = value;
                RaisePropertyChanged(nameof(THDCollectionC));
            }
        }


        /// <summary>
        /// Created empty, with one collection per phase; NoOfResonancePointsA..C are separate
        /// counts.
        /// </summary>
        public ObservableCollectionEx<ResonanceDataIEC413> ResCollectionA
        {
            get { return _rescollectionA; }
            set
            {
                _rescollectionA = value;
                RaisePropertyChanged(nameof(ResCollectionA));
            }
        }

        public ObservableCollectionEx<ResonanceDataIEC413> ResCollectionB
        {
            get { return _rescollectionB; }
            set
            {
                _rescollectionB = value;
                RaisePropertyChanged(nameof(ResCollectionB));
            }
        }

        public ObservableCollectionEx<ResonanceDataIEC413> ResCollectionC
        {
            get { return _rescollectionC; }
            set
            {
                _rescollectionC = value;
                RaisePropertyChanged(nameof(ResCollectionC));
            }
        }

        /// <summary>
        /// The C, B and A properties are declared in reverse order. Each is created in the
        /// constructor before any other collection, straight after the message log.
        /// </summary>
        public ObservableCollectionEx<ResonanceDataIEC413> FreqcurrentrescollectionC
        {
            get
            {
                return _freqcurrentrescollectionC;
            }

            set
            {
                _freqcurrentrescollectionC = value;
                RaisePropertyChanged(nameof(FreqcurrentrescollectionC));
            }
        }

        public ObservableCollectionEx<ResonanceDataIEC413> FreqcurrentrescollectionB
        {
            get
            {
                return _freqcurrentrescollectionB;
            }

            set
            {
                _freqcurrentrescollectionB = value;
                RaisePropertyChanged(nameof(FreqcurrentrescollectionB));
            }
        }

        public ObservableCollectionEx<ResonanceDataIEC413> FreqcurrentrescollectionA
        {
            get
            {
                return _freqcurrentrescollectionA;
            }

            set
            {
                _freqcurrentrescollectionA = value;
                RaisePropertyChanged(nameof(FreqcurrentrescollectionA));
            }
        }

        #endregion

        /// <summary>
        /// Plain counter: setting it does not resize or read ResCollectionC.
        /// </summary>
        public int NoOfResonancePointsC
        {
            get
            {
                return noOfResonancePointsC;
            }

            set
            {
                noOfResonancePointsC = value;
                RaisePropertyChanged(nameof(NoOfResonancePointsC));
            }
        }

        public int NoOfResonancePointsB
        {
            get
            {
                return noOfResonancePointsB;
            }

            set
            {
                noOfResonancePointsB = value;
                RaisePropertyChanged(nameof(NoOfResonancePointsB));
            }
        }

        public int NoOfResonancePointsA
        {
            get
            {
                return noOfResonancePointsA;
            }

            set
            {
                noOfResonancePointsA = value;
                RaisePropertyChanged(nameof(NoOfResonancePointsA));
            }
        }

        /// <summary>
        /// Toggles visibility state for the test view. It starts false because the constructor
        /// leaves it unset.
        /// </summary>
        public bool ShowIEC61000413
        {
            get
            {
                return _showIEC61000413;
            }

            set
            {
                _showIEC61000413 = value;
                RaisePropertyChanged(nameof(ShowIEC61000413));
            }
        }

        /// <summary>
        /// A free double with no link to the Frequency option list; selecting an option does not
        /// update it here.
        /// </summary>
        public double SelectedFreq
        {
            get { return _selectedfreq; }
            set
            {
                _selectedfreq = value;
                RaisePropertyChanged(nameof(SelectedFreq));
            }
        }

        /// <summary>
        /// Operator notes text, starting null because the constructor does not assign it.
        /// </summary>
        public string OperatorObservations
        {
            get { return _operatorobservations; }
            set
            {
                _operatorobservations = value;
                RaisePropertyChanged(nameof(OperatorObservations));
            }
        }

        public double Voltage
        {
            get { return _voltage; }
            set
            {
                _voltage = value;
                RaisePropertyChanged(nameof(Voltage));
            }
        }

        /// <summary>
        /// Reads and writes _minvoltage; no check keeps it below MaxVoltNom.
        /// </summary>
        public double MinVoltNom
        {
            get
            {
                return _minvoltage;
            }
            set
            {
                _minvoltage = value;
                RaisePropertyChanged(nameof(MinVoltNom));
            }
        }

        public double MaxVoltNom
        {
            get
            {
                return _maxvoltage;
            }
            set
            {
                _maxvoltage = value;
                RaisePropertyChanged(nameof(MaxVoltNom));
            }
        }

        /// <summary>
        /// Paired with BusyContent for the busy message; both start at their defaults (false and
        /// null).
        /// </summary>
        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                RaisePropertyChanged(nameof(IsBusy));
            }
        }

        /// <summary>
        /// Auto-property holding a plain list, so neither replacing it nor editing it raises a
        /// notification.
        /// </summary>
        public List<HarmnicsData> VoltageHarmnicsData { get; set; }

        /// <summary>
        /// ObservableCollection, so adding or removing items notifies the view, while replacing the
        /// instance does not, because the property is an auto-property.
        /// </summary>
        public ObservableCollection<PhaseSpecificChartData> PhaseSpecificChartData { get; set; }

        /// <summary>
        /// Replacing the collection notifies the view; item changes rely on ObservableCollectionEx.
        /// </summary>
        public ObservableCollectionEx<ArbitraryGraphParams> GraphParamsCollection
        {
            get
            {
                return graphParamsCollection;
            }

            set
            {
                graphParamsCollection = value;
                RaisePropertyChanged(nameof(GraphParamsCollection));
            }
        }

        public ObservableCollectionEx<ArbitraryGraphParams> GraphParamCollectionOSW
        {
            get
            {
                return _graphparametercollectionOSW;
            }

            set
            {
                _graphparametercollectionOSW = value;
                RaisePropertyChanged(nameof(GraphParamCollectionOSW));
            }
        }

        /// <summary>
        /// Points pair a double key with a float value; the collection starts empty.
        /// </summary>
        public ObservableCollection<ChartItem<double, float>> ChartVoltData
        {
            get
            {
                return _chartData;
            }

            set
            {
                _chartData = value;
                RaisePropertyChanged(nameof(ChartVoltData));
            }
        }

        /// <summary>
        /// Starts false because the constructor does not assign it.
        /// </summary>
        public bool EnableStart
        {
            get
            {
                return _enablestart;
            }

            set
            {
                _enablestart = value;
                RaisePropertyChanged(nameof(EnableStart));
            }
        }

        public string BusyContent
        {
            get { return _busycontent; }
            set
            {
                _busycontent = value;
                RaisePropertyChanged(nameof(BusyContent));
            }
        }

        public bool IsHormonicsTableSelectionApplicable
        {
            get { return isHormonicsTableSelectionApplicable; }
            set
            {
                isHormonicsTableSelectionApplicable = value;
                RaisePropertyChanged(nameof(IsHormonicsTableSelectionApplicable));
            }
        }

        /// <summary>
        /// The three phase flags are independent, and nothing here requires at least one of them to
        /// be true.
        /// </summary>
        public bool IsPhaseCApplicable
        {
            get
            {
                return _isPhaseCApplicable;
            }

            set
            {
                _isPhaseCApplicable = value;
                RaisePropertyChanged(nameof(IsPhaseCApplicable));
            }
        }

        public bool IsPhaseBApplicable
        {
            get
            {
                return _isPhaseBApplicable;
            }

            set
            {
                _isPhaseBApplicable = value;
                RaisePropertyChanged(nameof(IsPhaseBApplicable));
            }
        }

        public bool IsPhaseAApplicable
        {
            get
            {
                return _isPhaseAApplicable;
            }

            set
            {
                _isPhaseAApplicable = value;
                RaisePropertyChanged(nameof(IsPhaseAApplicable));
            }
        }

        /// <summary>
        /// Starts as "Pause" from the field initializer.
        /// </summary>
        public string PauseResumeText
        {
            get { return _pauseResumeText; }
            set
            {
                _pauseResumeText = value;
                RaisePropertyChanged(nameof(PauseResumeText));
            }
        }

        public string TestProgressHeading
        {
            get { return _testProgressHeading; }
            set
            {
                _testProgressHeading = value;
                RaisePropertyChanged(nameof(TestProgressHeading));
            }
        }

        /// <summary>
        /// Starts false, so pause is not offered until something sets this flag.
        /// </summary>
        public bool IsPauseAvailable
        {
            get { return _isPauseAvailable; }
            set
            {
                _isPauseAvailable = value;
                RaisePropertyChanged(nameof(IsPauseAvailable));
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Gets or sets the open test file command.
        /// </summary>
        /// <value>The open test file command.</value>
        public RelayCommand<string> OpenTestFileCommand { get; set; }

        /// <summary>
        /// Gets or sets the save test file command.
        /// </summary>
        /// <value>The save test file command.</value>
        public RelayCommand<string> SaveTestFileCommand { get; set; }

        /// <summary>
        /// Gets or sets the start test command.
        /// </summary>
        /// <value>The start test command.</value>
        public RelayCommand<string> StartTestCommand { get; set; }

        /// <summary>
        /// Gets or sets the abort test command.
        /// </summary>
        /// <value>The abort test command.</value>
        public RelayCommand<string> AbortTestCommand { get; set; }
        /// <summary>
        /// Gets or sets the Pause/Resume test command.
        /// </summary>
        /// <value>The Pause/Resume test command.</value>
        public RelayCommand<string> PauseResumeTestCommand { get; set; }

        /// <summary>
        /// Gets or sets the print report command.
        /// </summary>
        /// <value>The print report command.</value>
        public RelayCommand<string> PrintReportCommand { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Order matters only where a collection is indexed right after it is filled, as in the THD
        /// loops. Every other assignment here goes through a notifying setter or an auto-property
        /// and stands alone.
        /// </summary>
        public ENorIEC_610000_4_13ViewModel()
        {
            TestProgressMessageLogs = new ObservableCollection<TestProgressItem>();
            FreqcurrentrescollectionA = new ObservableCollectionEx<ResonanceDataIEC413>();
            FreqcurrentrescollectionB = new ObservableCollectionEx<ResonanceDataIEC413>();
            FreqcurrentrescollectionC = new ObservableCollectionEx<ResonanceDataIEC413>();

             // Only "All Tables" is marked IsChecked; the other three entries leave it at
             // OptionItem's default.
             HarmonicsTables = new ObservableCollectionEx<OptionItem<HarmonicsTable>>
            {
                new OptionItem<HarmonicsTable> { Text = "All Tables", Value = HarmonicsTable.AllTable, IsChecked = true },
                new OptionItem<HarmonicsTable> { Text = "Table 1", Value = HarmonicsTable.Table1},
                new OptionItem<HarmonicsTable> { Text = "Table 2", Value = HarmonicsTable.Table2 },
                new OptionItem<HarmonicsTable> { Text = "Table 3", Value = HarmonicsTable.Table3}
            };
            // Values 50 and 60 are stored on the items; no entry is marked checked.
            Frequency = new ObservableCollectionEx<OptionItem>
            {
                new OptionItem { Text = "50 Hz", Value = 50 },
                new OptionItem { Text = "60 Hz", Value = 60 }
            };


            // Class 2 starts checked. Choosing User(X) is represented by a distinct enum value,
            // EUTEMCClass.UserX.
            EutEmc = new ObservableCollectionEx<OptionItem<EUTEMCClass>>
            {
                new OptionItem<EUTEMCClass> { Text = "Class 1", Value = EUTEMCClass.Class1},
                new OptionItem<EUTEMCClass> { Text = "Class 2", Value = EUTEMCClass.Class2, IsChecked = true },
                new OptionItem<EUTEMCClass> { Text = "Class 3", Value = EUTEMCClass.Class3 },
                new OptionItem<EUTEMCClass> { Text = "User(X)", Value = EUTEMCClass.UserX }
            };
            // Marks the EMC class choice as coming from the UI by default.
            IsUserActionForEUTEMCClass = UserActionValue.FromUI;

            #region IEC725

            // The first three steps are checked. The harmonics/interharmonics and Meister steps
            // omit IsChecked and keep OptionList413's default. All five are enabled.
            TestSetpSelection = new ObservableCollectionEx<OptionList413>
            {
                new OptionList413 { Text = "Flat Top Curve Test",TestType = IEC413TestType.FlatCurve, IsChecked = true,IsEnabled=true},
                new OptionList413 {Text = "Overswing Curve Test",TestType = IEC413TestType.OverSwing, IsChecked = true,IsEnabled=true },
                new OptionList413 {Text = "Frequency Sweep Test", TestType = IEC413TestType.FrequencySweep,IsChecked = true,IsEnabled=true},
                new OptionList413 {Text = "Individual Harm. and Interharm. Test", TestType = IEC413TestType.HarmonicsInterHarmonics,IsEnabled=true },
                new OptionList413 { Text = "Meister Curve Test", TestType = IEC413TestType.MeisterCurve,IsEnabled=true}
            };

            // Values use the fully qualified NorveRex.Views.TestSetupOption, because in this class
            // the simple name TestSetupOption binds to the collection property, not the enum. The
            // reference impedance entry omits IsChecked.
            this.TestSetupOption = new ObservableCollectionEx<OptionList413>
            {
                new OptionList413 {Text = "Prompt operator for EUT status after each test setup",IsChecked = true, TestSetupOption=NorveRex.Views.TestSetupOption.PromptUserforEutStatus},
                new OptionList413 { Text = "IEC 725 Reference Impedence",TestSetupOption=NorveRex.Views.TestSetupOption.IEC725ReferenceImpedence},
                new OptionList413 {Text = "Voltage distortion pre-test VTHD",IsChecked = true, TestSetupOption=NorveRex.Views.TestSetupOption.VoltageDistortionPretestVTHD},
                new OptionList413 { Text = "Source Regulation",IsChecked = true, TestSetupOption=NorveRex.Views.TestSetupOption.SourceRegulation},
            };

            // Limits: dwell 0 to 9999 s, pause 1 to 9999 s, level 1 to 100 %. Entries are tagged
            // with TestParameterType, so readers can find them by type rather than by index.
            FlatCurveParam = new ObservableCollectionEx<OptionList413>
            {
                new OptionList413 {Text = "Dwell Time ", Units = "Sec", MaxValue = 9999, MinValue = 0,TestParameterType=IEC413TestParameters.DwellTime},
                new OptionList413 {Text = "Pause Time ", Units = "Sec", MaxValue = 9999, MinValue=1,TestParameterType=IEC413TestParameters.PauseTime},
                 new OptionList413 {Text = "Level ", Units = "%", MaxValue=100, MinValue = 1,TestParameterType=IEC413TestParameters.Level }
            };

            // Here dwell starts at 1, not 0 as on the flat top list. The 3rd-harmonic entry allows
            // up to 9999 % while the 5th allows up to 100 %. The two "Phase " entries share their
            // text, so only TestParameterType tells them apart.
            OverSwingParam = new ObservableCollectionEx<OptionList413>
            {
                new OptionList413 {Text= "Dwell Time ", Units="Sec", MaxValue = 9999, MinValue = 1,TestParameterType=IEC413TestParameters.DwellTime},
                new OptionList413 {Text = "Pause Time ", Units = "Sec", MaxValue = 9999, MinValue=1,TestParameterType=IEC413TestParameters.PauseTime},
                new OptionList413 {Text = "3rd Har ", Units = "%", MaxValue = 9999, MinValue = 1,TestParameterType=IEC413TestParameters.ThirdHarmonics},
                 new OptionList413 {Text = "Phase ", Units = "deg", MaxValue=360, MinValue = 0,TestParameterType=IEC413TestParameters.ThirdHarmonicsPhaseAngle },
                 new OptionList413 {Text = "5th Har ", Units = "%", MaxValue = 100, MinValue = 1,TestParameterType=IEC413TestParameters.FifthHarmonics},
                 new OptionList413 {Text = "Phase ", Units = "deg", MaxValue=360, MinValue = 0,TestParameterType=IEC413TestParameters.FifthHarmonicsPhaseAngle}
            };

           // One dwell entry limited to 300 to 3600 s, which is 5 minutes to 1 hour per range.
           SweepFreqCollection = new ObservableCollectionEx<TestDataCollIEC413>();
            SweepFrq_Param = new ObservableCollectionEx<OptionList413>
            {
                new OptionList413 {Text = "Dwell time per range :", Units = "Sec", MaxValue = 3600, MinValue = 300,TestParameterType=IEC413TestParameters.DwellTime}
            };

            // Dwell and pause per harmonic are both limited to 1 to 9999 s.
            IndivisualHarmonicsCollections = new ObservableCollectionEx<TestDataCollIEC413>();
            Indivisual_Param = new ObservableCollectionEx<OptionList413>
            {
                new OptionList413 {Text= "Dwell time per Harmonic :", Units="Sec", MaxValue = 9999, MinValue = 1,TestParameterType=IEC413TestParameters.DwellTime},
                new OptionList413 {Text = "Pause time per Harmonic :", Units = "Sec", MaxValue = 9999, MinValue = 1,TestParameterType=IEC413TestParameters.PauseTime}
            };

            // Same limits as the individual-harmonic list, but with separate instances, so editing
            // one list does not affect the other.
            InterHarmonicsCollection = new ObservableCollectionEx<TestDataCollIEC413>();
            InterHarm_param = new ObservableCollectionEx<OptionList413>
            {
                new OptionList413 {Text = "Dwell time per InterHarmonic :", Units = "Sec", MaxValue=9999,MinValue=1,TestParameterType=IEC413TestParameters.DwellTime},
                new OptionList413 {Text= "Pause time between Harmonic :", Units="Sec", MaxValue=9999, MinValue=1,TestParameterType=IEC413TestParameters.PauseTime}
            };

            // Both Meister entries allow 0 as their minimum, unlike the harmonic lists, which
            // start at 1.
            MeisterCollection = new ObservableCollectionEx<TestDataCollIEC413>();
            Meister_Param = new ObservableCollectionEx<OptionList413>
            {
                new OptionList413 {Text = "Dwell time per Step :", Units = "Sec", MaxValue=9999, MinValue=0,TestParameterType=IEC413TestParameters.DwellTime},
                new OptionList413{Text ="Pause time between Ranges:", Units="Sec", MaxValue=9999, MinValue=0,TestParameterType=IEC413TestParameters.PauseTime}
            };
            //THD_max for A phase
            THDCollectionA = new ObservableCollectionEx<THDDataIEC413>();
            // The row is added before it is indexed, so THDCollectionA[i] always exists. The ifs
            // are not chained with else, so later ones overwrite earlier ones. Index 0 matches
            // none and keeps the default, 1 to 9 get 0.2, and then 2→0.9, 4→0.4, 6→0.3 and 8→0.2.
            // Indices 10 to 39 get 0.1. For example, i=3 ends at 0.2 and i=4 ends at 0.4.
            for (int i = 0; i < 40; i++)
            {
                THDCollectionA.Add(new THDDataIEC413());

                if ((i < 10) && (i > 0))
                    THDCollectionA[i].IEC = 0.2;
                if (i == 2)
                    THDCollectionA[i].IEC = 0.9;
                if (i == 4)
                    THDCollectionA[i].IEC = 0.4;
                if (i == 6)
                    THDCollectionA[i].IEC = 0.3;
                if (i == 8)
                    THDCollectionA[i].IEC = 0.2;
                if (i > 9)
                    THDCollectionA[i].IEC = 0.1;

            }

            //THD_max for B phase
            THDCollectionB = new ObservableCollectionEx<THDDataIEC413>();
            // Same rules as phase A, giving identical starting values in 40 new rows that belong
            // only to phase B.
            for (int i = 0; i < 40; i++)
            {
                THDCollectionB.Add(new THDDataIEC413());

                if ((i < 10) && (i > 0))
                    THDCollectionB[i].IEC = 0.2;
                if (i == 2)
                    THDCollectionB[i].IEC = 0.9;
                if (i == 4)
                    THDCollectionB[i].IEC = 0.4;
                if (i == 6)
                    THDCollectionB[i].IEC = 0.3;
                if (i == 8)
                    THDCollectionB[i].IEC = 0.2;
                if (i > 9)
                    THDCollectionB[i].IEC = 0.1;
            }

            THDCollectionC = new ObservableCollectionEx<THDDataIEC413>();
            // Same rules again for phase C, so all three phases start with equal but independent
            // tables.
            for (int i = 0; i < 40; i++)
            {
                THDCollectionC.Add(new THDDataIEC413());

                if ((i < 10) && (i > 0))
                    THDCollectionC[i].IEC = 0.2;
                if (i == 2)
                    THDCollectionC[i].IEC = 0.9;
                if (i == 4)
                    THDCollectionC[i].IEC = 0.4;
                if (i == 6)
                    THDCollectionC[i].IEC = 0.3;
                if (i == 8)
                    THDCollectionC[i].IEC = 0.2;
                if (i > 9)
                    THDCollectionC[i].IEC = 0.1;
            }

            
            // Resonance collections start empty; results are added to them later.
            ResCollectionA = new ObservableCollectionEx<ResonanceDataIEC413>();
            ResCollectionB = new ObservableCollectionEx<ResonanceDataIEC413>();
            ResCollectionC = new ObservableCollectionEx<ResonanceDataIEC413>();

            // The sweep lists are plain lists, so later additions to them do not notify the view.
            UserData = new UserData();
            MinSweep_List = new List<double>();
            MaxSweep_List = new List<double>();

            #endregion

            // Only Text is set on the three phase entries; their Value members keep OptionItem's
            // default.
            VTDHarmValues = new ObservableCollectionEx<OptionItem>{
                new OptionItem{Text="ØA :"},
                new OptionItem{Text="ØB :"},
                new OptionItem{Text="ØC :"}
            };

            // Starts empty and raises no notifications, so the view does not see later additions
            // to it.
            VoltageHarmnicsData = new List<HarmnicsData>();

            // Collections for the chart and graphs are created here, so bound controls get empty
            // collections rather than null.
            MeasTriggerOption = new MeasTriggerOption();
            PhaseSpecificChartData = new ObservableCollection<PhaseSpecificChartData>();

            GraphParamsCollection = new ObservableCollectionEx<ArbitraryGraphParams>();
            GraphParamCollectionOSW = new ObservableCollectionEx<ArbitraryGraphParams>();
            ChartVoltData = new ObservableCollection<ChartItem<double, float>>();
            // Uses the full namespace because the simple name refers to this class's
            // IEC413ReportModel property.
            IEC413ReportModel = new NorveRex.Views.EN_or_IEC_610000_4_13.IEC413ReportModel();
        }

        #endregion
    }

}
