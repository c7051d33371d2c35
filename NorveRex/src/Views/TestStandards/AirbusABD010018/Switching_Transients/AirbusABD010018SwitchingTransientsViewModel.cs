using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using NorveRex.PresentationEntities;
using NorveRex.PresentationEntities.Enums;
using NorveRex.Views.TestStandards.AirbusABD010018.Permutations;
using NorveRex.Views.TestStandards.AirbusABD010018.Switching_Transients.Report;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using TransientListItem = NorveRex.PresentationEntities.TransientListItem;
using TestNumberDeviceSetting = NorveRex.PresentationEntities.TransientListItem.TestNumberDeviceSetting;

namespace NorveRex.Views.TestStandards.AirbusABD010018.Switching_Transients
{
    /// <summary>
    /// State of the Airbus ABD0100.1.8 switching transients screen: the transparency tests (Figure A,
    /// Figure B tables 1.1, 1.2 and 2) with their transient types and permutation rows read from the
    /// test library, the test tree of test numbers and interrupt cases, the transient list that runs
    /// on the source, and the report data. The controller fills the settings and wires the commands.
    /// </summary>
    public class AirbusABD010018SwitchingTransientsViewModel : BaseViewModel
    {
        /// <summary>
        /// The text of the Figure A table choice.
        /// </summary>
        public const string FigureA = "Figure A";
        /// <summary>
        /// The text of the Figure B, Table 1.1 choice.
        /// </summary>
        public const string FigureBTable11 = "Figure B:Table 1.1";
        /// <summary>
        /// The text of the Figure B, Table 1.2 choice.
        /// </summary>
        public const string FigureBTable12 = "Figure B:Table 1.2";
        /// <summary>
        /// The text of the Figure B, Table 2 choice.
        /// </summary>
        public const string FigureBTable2 = "Figure B:Table 2";

        private double _nominalVoltageTran;
        private string _nominalVoltage;

        public AirbusABD010018SwitchingTransientsViewModel()
        {
            Phases = new ObservableCollectionEx<OptionItem<Phase>>
            {
                new OptionItem<Phase> { Text = "A", Value = Phase.A, IsChecked = true, IsEnabled = true },
                new OptionItem<Phase> { Text = "B", Value = Phase.B, IsEnabled = true },
                new OptionItem<Phase> { Text = "C", Value = Phase.C, IsEnabled = true }
            };
            TransparencyTests = new ObservableCollectionEx<OptionItem>
            {
                new OptionItem { Text = FigureA, Value = FigureA, IsChecked = true },
                new OptionItem { Text = FigureBTable11, Value = FigureBTable11 },
                new OptionItem { Text = FigureBTable12, Value = FigureBTable12 },
                new OptionItem { Text = FigureBTable2, Value = FigureBTable2 }
            };
            N_Options = new ObservableCollectionEx<OptionItem<N_OptionsEnum>>();
            foreach (N_OptionsEnum n in Enum.GetValues(typeof(N_OptionsEnum)))
            {
                N_Options.Add(new OptionItem<N_OptionsEnum> { Text = "N=" + n.ToString().Substring(1), Value = n });
            }
            WaveFormCollection = new ObservableCollectionEx<SwitchingWaveform>
            {
                new SwitchingWaveform { WaveformName = "SINE", Waveform = 0 },
                new SwitchingWaveform { WaveformName = "SQUARE", Waveform = 1 },
                new SwitchingWaveform { WaveformName = "CLIPPED", Waveform = 2 }
            };
            TransientListItems = new ObservableCollectionEx<TransientListItem.TransientListItem>();
            TransientGridData = new ObservableCollectionEx<TransientGridStruct>();
            TransientGraphDataCollection = new ObservableCollectionEx<PermutationsGraph>();
            TestTypeCollection = new ObservableCollection<string>();
            TestNumberDeviceSettings = new Dictionary<N_OptionsEnum, Dictionary<T_InterruptEnum, TestNumberDeviceSetting>>();
            N_T_TestsTreeView = new List<N_TestNumber>();
            DataModes = new ObservableCollectionEx<OptionItem<DataModes>>();
            StartPhaseAngleModes = new ObservableCollectionEx<OptionItem<StartPhaseAngleMode>>();
            ABD010018SwitchingTransientsReport = new ABD010018SwitchingTransientsReport
            {
                TestPermutationsTable = TransientGridData,
                ReportGraphDataCollection = new ObservableCollectionEx<PermutationsGraph>(),
                ReportGraphCollection = new ObservableCollectionEx<NorveRex.Views.TestStandards.Entities.ReportGraph>()
            };
            SelectedTranparencyTest = TransparencyTests[0];
            NominalVoltageTran = DeviceContext.Instance.SteadyState.Voltage.CurrentValue;
            NominalFrequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
            IsFrequencyInRangeMessageBox.Changed += (sender, e) => ActivityText = IsFrequencyInRangeMessageBox.Text;
            try
            {
                WaveFormViewController = new WaveFormViewController();
                WaveFormViewController.Run();
            }
            catch (Exception)
            {
                // Without a device context the screen still works, only without its waveform panel.
            }
            GetTestsList();
        }

        #region Collections

        /// <summary>
        /// The phases; the checked ones get the transients.
        /// </summary>
        public ObservableCollectionEx<OptionItem<Phase>> Phases { get; private set; }

        /// <summary>
        /// Figure A and Figure B tables 1.1, 1.2 and 2; the checked one decides the test library file.
        /// </summary>
        public ObservableCollectionEx<OptionItem> TransparencyTests { get; private set; }

        /// <summary>
        /// The test numbers offered.
        /// </summary>
        public ObservableCollectionEx<OptionItem<N_OptionsEnum>> N_Options { get; private set; }

        /// <summary>
        /// Absolute or relative values; the checked one is used.
        /// </summary>
        public ObservableCollectionEx<OptionItem<DataModes>> DataModes { get; set; }

        /// <summary>
        /// How the list starts: randomly or at a phase angle.
        /// </summary>
        public ObservableCollectionEx<OptionItem<StartPhaseAngleMode>> StartPhaseAngleModes { get; set; }

        /// <summary>
        /// The transient list that runs on the source.
        /// </summary>
        public ObservableCollectionEx<TransientListItem.TransientListItem> TransientListItems { get; set; }

        /// <summary>
        /// The permutation rows of the selected transient type (cleared and refilled in place).
        /// </summary>
        public ObservableCollectionEx<TransientGridStruct> TransientGridData { get; private set; }

        /// <summary>
        /// One graph per permutation row, drawn on the tabs Permutation 1 … 5.
        /// </summary>
        public ObservableCollectionEx<PermutationsGraph> TransientGraphDataCollection { get; private set; }

        /// <summary>
        /// The transient types of the checked table; the section of the test library file is
        /// "TransientType" + the 1-based position (Figure A, Table 2) or + the text (Tables 1.1, 1.2).
        /// </summary>
        public ObservableCollection<string> TestTypeCollection { get; private set; }

        /// <summary>
        /// The transient types of Figure A.
        /// </summary>
        public List<string> TestTimesList { get; private set; }

        /// <summary>
        /// The transient types of Table 1.1.
        /// </summary>
        public List<string> Tab11TransientsList { get; private set; }

        /// <summary>
        /// The transient types of Table 1.2.
        /// </summary>
        public List<string> Tab12TransientsList { get; private set; }

        /// <summary>
        /// The transient types of Table 2.
        /// </summary>
        public List<string> Tab2TransientsList { get; private set; }

        /// <summary>
        /// The waveforms a permutation can put on a phase, by name and waveform table number.
        /// </summary>
        public ObservableCollectionEx<SwitchingWaveform> WaveFormCollection { get; private set; }

        /// <summary>
        /// The columns of the transient list grid, by UniqueName (VoltageA, FunctionA …).
        /// </summary>
        public Telerik.Windows.Controls.GridViewColumnCollection TransientColumns { get; set; }

        /// <summary>
        /// The waveform screen that shows the phases chosen here.
        /// </summary>
        public WaveFormViewController WaveFormViewController { get; set; }

        /// <summary>
        /// The data of the test report.
        /// </summary>
        public ABD010018SwitchingTransientsReport ABD010018SwitchingTransientsReport { get; set; }

        #endregion

        /// <summary>
        /// Nominal voltage as shown; setting a number also sets NominalVoltageTran.
        /// </summary>
        public string NominalVoltage
        {
            get { return _nominalVoltage; }
            set
            {
                _nominalVoltage = value;
                double voltage;
                if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out voltage))
                {
                    NominalVoltageTran = voltage;
                }
                RaisePropertyChanged("NominalVoltage");
            }
        }

        /// <summary>
        /// Nominal voltage (V) the relative voltages of the transient list refer to.
        /// </summary>
        public double NominalVoltageTran
        {
            get { return _nominalVoltageTran; }
            set
            {
                _nominalVoltageTran = value;
                RaisePropertyChanged("NominalVoltageTran");
            }
        }

        private N_OptionsEnum _selected_N_Option;

        /// <summary>
        /// The test number whose interrupt case is selected in the test tree.
        /// </summary>
        public N_OptionsEnum Selected_N_Option
        {
            get { return _selected_N_Option; }
            set
            {
                _selected_N_Option = value;
                RaisePropertyChanged("Selected_N_Option");
            }
        }

        private T_InterruptEnum _selected_T_Option;

        /// <summary>
        /// The interrupt case selected in the test tree.
        /// </summary>
        public T_InterruptEnum Selected_T_Option
        {
            get { return _selected_T_Option; }
            set
            {
                _selected_T_Option = value;
                RaisePropertyChanged("Selected_T_Option");
            }
        }

        private TestNumberDeviceSetting _selectedTestDeviceSetting;

        /// <summary>
        /// Source settings and timings of the selected test number and interrupt case.
        /// </summary>
        public TestNumberDeviceSetting SelectedTestDeviceSetting
        {
            get { return _selectedTestDeviceSetting; }
            set
            {
                _selectedTestDeviceSetting = value;
                RaisePropertyChanged("SelectedTestDeviceSetting");
            }
        }

        private Dictionary<N_OptionsEnum, Dictionary<T_InterruptEnum, TestNumberDeviceSetting>> _testNumberDeviceSettings;

        /// <summary>
        /// Source settings of every test number and interrupt case (filled by the controller).
        /// </summary>
        public Dictionary<N_OptionsEnum, Dictionary<T_InterruptEnum, TestNumberDeviceSetting>> TestNumberDeviceSettings
        {
            get { return _testNumberDeviceSettings; }
            set
            {
                _testNumberDeviceSettings = value;
                RaisePropertyChanged("TestNumberDeviceSettings");
            }
        }

        private List<N_TestNumber> _n_T_TestsTreeView;

        /// <summary>
        /// The test tree: test numbers with their interrupt cases.
        /// </summary>
        public List<N_TestNumber> N_T_TestsTreeView
        {
            get { return _n_T_TestsTreeView; }
            set
            {
                _n_T_TestsTreeView = value;
                RaisePropertyChanged("N_T_TestsTreeView");
            }
        }

        private OptionItem<N_OptionsEnum> _selectedN_Option;

        /// <summary>
        /// The checked test number option.
        /// </summary>
        public OptionItem<N_OptionsEnum> SelectedN_Option
        {
            get { return _selectedN_Option; }
            set
            {
                _selectedN_Option = value;
                RaisePropertyChanged("SelectedN_Option");
            }
        }

        private OptionItem _selectedTranparencyTest;

        /// <summary>
        /// The checked transparency test (figure or table).
        /// </summary>
        public OptionItem SelectedTranparencyTest
        {
            get { return _selectedTranparencyTest; }
            set
            {
                _selectedTranparencyTest = value;
                RaisePropertyChanged("SelectedTranparencyTest");
            }
        }

        private OptionItem<Phase> _selectedPhase;

        /// <summary>
        /// The phase checked last.
        /// </summary>
        public OptionItem<Phase> SelectedPhase
        {
            get { return _selectedPhase; }
            set
            {
                _selectedPhase = value;
                RaisePropertyChanged("SelectedPhase");
            }
        }

        private string _selectedTestType;

        /// <summary>
        /// The transient type of the selected table; changing it reloads the permutation rows from the test library.
        /// </summary>
        public string SelectedTestType
        {
            get { return _selectedTestType; }
            set
            {
                _selectedTestType = value;
                RaisePropertyChanged("SelectedTestType");
            }
        }

        private string _frequency1;

        /// <summary>
        /// Start frequency (Hz) of a Table 2 transient type (FreqF1).
        /// </summary>
        public string Frequency1
        {
            get { return _frequency1; }
            set
            {
                _frequency1 = value;
                RaisePropertyChanged("Frequency1");
            }
        }

        private string _frequency2;

        /// <summary>
        /// End frequency (Hz) of a Table 2 transient type (FreqF2).
        /// </summary>
        public string Frequency2
        {
            get { return _frequency2; }
            set
            {
                _frequency2 = value;
                RaisePropertyChanged("Frequency2");
            }
        }

        private string _frequency;

        /// <summary>
        /// Nominal frequency as shown ("DC" in DC mode).
        /// </summary>
        public string Frequency
        {
            get { return _frequency; }
            set
            {
                _frequency = value;
                RaisePropertyChanged("Frequency");
            }
        }

        private string _secondExpanderText;

        /// <summary>
        /// Caption of the permutation/waveform data panel.
        /// </summary>
        public string SecondExpanderText
        {
            get { return _secondExpanderText; }
            set
            {
                _secondExpanderText = value;
                RaisePropertyChanged("SecondExpanderText");
            }
        }

        private string _transientProgressText;

        /// <summary>
        /// Progress of the running transient list.
        /// </summary>
        public string TransientProgressText
        {
            get { return _transientProgressText; }
            set
            {
                _transientProgressText = value;
                RaisePropertyChanged("TransientProgressText");
            }
        }

        private string _filepath;

        /// <summary>
        /// The transient list file last opened or saved.
        /// </summary>
        public string Filepath
        {
            get { return _filepath; }
            set
            {
                _filepath = value;
                RaisePropertyChanged("Filepath");
            }
        }

        private string _testResult;

        /// <summary>
        /// Result of the last run, for the report.
        /// </summary>
        public string TestResult
        {
            get { return _testResult; }
            set
            {
                _testResult = value;
                RaisePropertyChanged("TestResult");
            }
        }

        private string _selectedWaveformA = "SINE";

        /// <summary>
        /// Waveform used on phase A by the permutations.
        /// </summary>
        public string SelectedWaveformA
        {
            get { return _selectedWaveformA; }
            set
            {
                _selectedWaveformA = value;
                RaisePropertyChanged("SelectedWaveformA");
            }
        }

        private string _selectedWaveformB = "SINE";

        /// <summary>
        /// Waveform used on phase B by the permutations.
        /// </summary>
        public string SelectedWaveformB
        {
            get { return _selectedWaveformB; }
            set
            {
                _selectedWaveformB = value;
                RaisePropertyChanged("SelectedWaveformB");
            }
        }

        private string _selectedWaveformC = "SINE";

        /// <summary>
        /// Waveform used on phase C by the permutations.
        /// </summary>
        public string SelectedWaveformC
        {
            get { return _selectedWaveformC; }
            set
            {
                _selectedWaveformC = value;
                RaisePropertyChanged("SelectedWaveformC");
            }
        }

        private string _activityText;

        /// <summary>
        /// The activities in progress (for example "Downloading Waveforms…"), one per line.
        /// </summary>
        public string ActivityText
        {
            get { return _activityText; }
            set
            {
                _activityText = value;
                RaisePropertyChanged("ActivityText");
            }
        }

        private double _nominalFrequency;

        /// <summary>
        /// Nominal frequency (Hz) the relative frequencies of the transient list refer to.
        /// </summary>
        public double NominalFrequency
        {
            get { return _nominalFrequency; }
            set
            {
                _nominalFrequency = value;
                RaisePropertyChanged("NominalFrequency");
            }
        }

        private double _transientTimeElapsed;

        /// <summary>
        /// Ticks of the run timer since the transient list started.
        /// </summary>
        public double TransientTimeElapsed
        {
            get { return _transientTimeElapsed; }
            set
            {
                _transientTimeElapsed = value;
                RaisePropertyChanged("TransientTimeElapsed");
            }
        }

        private double _startingphaseAngle;

        /// <summary>
        /// Start phase angle (degrees) used when "Start at" is chosen.
        /// </summary>
        public double StartingphaseAngle
        {
            get { return _startingphaseAngle; }
            set
            {
                _startingphaseAngle = value;
                RaisePropertyChanged("StartingphaseAngle");
            }
        }

        private int _repeatCount = 1;

        /// <summary>
        /// How many times the transient list runs.
        /// </summary>
        public int RepeatCount
        {
            get { return _repeatCount; }
            set
            {
                _repeatCount = value;
                RaisePropertyChanged("RepeatCount");
            }
        }

        private bool _isSteadyState;

        /// <summary>
        /// Whether the list starts from the steady-state values.
        /// </summary>
        public bool IsSteadyState
        {
            get { return _isSteadyState; }
            set
            {
                _isSteadyState = value;
                RaisePropertyChanged("IsSteadyState");
            }
        }

        private bool _isTransientNotRunning;

        /// <summary>
        /// True when a list with dwell time is loaded and not running (Start enabled).
        /// </summary>
        public bool IsTransientNotRunning
        {
            get { return _isTransientNotRunning; }
            set
            {
                _isTransientNotRunning = value;
                RaisePropertyChanged("IsTransientNotRunning");
            }
        }

        private bool _isTransientRunning;

        /// <summary>
        /// True while the transient list runs.
        /// </summary>
        public bool IsTransientRunning
        {
            get { return _isTransientRunning; }
            set
            {
                _isTransientRunning = value;
                RaisePropertyChanged("IsTransientRunning");
            }
        }

        private bool _isTransientAborted;

        /// <summary>
        /// True when the last run was aborted.
        /// </summary>
        public bool IsTransientAborted
        {
            get { return _isTransientAborted; }
            set
            {
                _isTransientAborted = value;
                RaisePropertyChanged("IsTransientAborted");
            }
        }

        private bool _isFrequecySelected;

        /// <summary>
        /// Whether the transient list programs the frequency (AC modes).
        /// </summary>
        public bool IsFrequecySelected
        {
            get { return _isFrequecySelected; }
            set
            {
                _isFrequecySelected = value;
                RaisePropertyChanged("IsFrequecySelected");
            }
        }

        private bool _isACMode;

        /// <summary>
        /// True in AC modes: each phase uses its own waveform.
        /// </summary>
        public bool IsACMode
        {
            get { return _isACMode; }
            set
            {
                _isACMode = value;
                RaisePropertyChanged("IsACMode");
            }
        }

        private bool _isACVoltageMode;

        /// <summary>
        /// True when the source is in an AC mode.
        /// </summary>
        public bool IsACVoltageMode
        {
            get { return _isACVoltageMode; }
            set
            {
                _isACVoltageMode = value;
                RaisePropertyChanged("IsACVoltageMode");
            }
        }

        private bool _isDCVoltageMode;

        /// <summary>
        /// True when the source is in DC mode.
        /// </summary>
        public bool IsDCVoltageMode
        {
            get { return _isDCVoltageMode; }
            set
            {
                _isDCVoltageMode = value;
                RaisePropertyChanged("IsDCVoltageMode");
            }
        }

        private bool _isTimeInCycles;

        /// <summary>
        /// Whether dwell times are given in cycles instead of seconds.
        /// </summary>
        public bool IsTimeInCycles
        {
            get { return _isTimeInCycles; }
            set
            {
                _isTimeInCycles = value;
                RaisePropertyChanged("IsTimeInCycles");
            }
        }

        private bool _isReturnToSteadyState = true;

        /// <summary>
        /// Whether the source returns to the steady state after the list.
        /// </summary>
        public bool IsReturnToSteadyState
        {
            get { return _isReturnToSteadyState; }
            set
            {
                _isReturnToSteadyState = value;
                RaisePropertyChanged("IsReturnToSteadyState");
            }
        }

        private bool _isFrequenciesVisible;

        /// <summary>
        /// Shows Frequency1/Frequency2 (Figure B: Table 2).
        /// </summary>
        public bool IsFrequenciesVisible
        {
            get { return _isFrequenciesVisible; }
            set
            {
                _isFrequenciesVisible = value;
                RaisePropertyChanged("IsFrequenciesVisible");
            }
        }

        private bool _isPhasesVisible = true;

        /// <summary>
        /// Shows the phase selection (AC modes).
        /// </summary>
        public bool IsPhasesVisible
        {
            get { return _isPhasesVisible; }
            set
            {
                _isPhasesVisible = value;
                RaisePropertyChanged("IsPhasesVisible");
            }
        }

        private bool _isTransTypeVisible;

        /// <summary>
        /// Shows the transient type selection (Figure B: Table 1.1).
        /// </summary>
        public bool IsTransTypeVisible
        {
            get { return _isTransTypeVisible; }
            set
            {
                _isTransTypeVisible = value;
                RaisePropertyChanged("IsTransTypeVisible");
            }
        }

        private bool _isTab1Visible = true;

        /// <summary>
        /// Shows graph tab Permutation 1.
        /// </summary>
        public bool IsTab1Visible
        {
            get { return _isTab1Visible; }
            set
            {
                _isTab1Visible = value;
                RaisePropertyChanged("IsTab1Visible");
            }
        }

        private bool _isTab2Visible = true;

        /// <summary>
        /// Shows graph tab Permutation 2.
        /// </summary>
        public bool IsTab2Visible
        {
            get { return _isTab2Visible; }
            set
            {
                _isTab2Visible = value;
                RaisePropertyChanged("IsTab2Visible");
            }
        }

        private bool _isTab3Visible = true;

        /// <summary>
        /// Shows graph tab Permutation 3.
        /// </summary>
        public bool IsTab3Visible
        {
            get { return _isTab3Visible; }
            set
            {
                _isTab3Visible = value;
                RaisePropertyChanged("IsTab3Visible");
            }
        }

        private bool _isTab4Visible = true;

        /// <summary>
        /// Shows graph tab Permutation 4.
        /// </summary>
        public bool IsTab4Visible
        {
            get { return _isTab4Visible; }
            set
            {
                _isTab4Visible = value;
                RaisePropertyChanged("IsTab4Visible");
            }
        }

        private bool _isTab5Visible = true;

        /// <summary>
        /// Shows graph tab Permutation 5.
        /// </summary>
        public bool IsTab5Visible
        {
            get { return _isTab5Visible; }
            set
            {
                _isTab5Visible = value;
                RaisePropertyChanged("IsTab5Visible");
            }
        }

        private bool _isStartBtnEnabled;

        /// <summary>
        /// Enables the Start button once the view is loaded.
        /// </summary>
        public bool IsStartBtnEnabled
        {
            get { return _isStartBtnEnabled; }
            set
            {
                _isStartBtnEnabled = value;
                RaisePropertyChanged("IsStartBtnEnabled");
            }
        }

        private bool _isTransientTableVisible = true;

        /// <summary>
        /// Shows the transient list table.
        /// </summary>
        public bool IsTransientTableVisible
        {
            get { return _isTransientTableVisible; }
            set
            {
                _isTransientTableVisible = value;
                RaisePropertyChanged("IsTransientTableVisible");
            }
        }

        private bool _isTransientPanelVisible = true;

        /// <summary>
        /// Shows the transient panel.
        /// </summary>
        public bool IsTransientPanelVisible
        {
            get { return _isTransientPanelVisible; }
            set
            {
                _isTransientPanelVisible = value;
                RaisePropertyChanged("IsTransientPanelVisible");
            }
        }

        private bool _isTransientPanelNotVisible;

        /// <summary>
        /// Shows the permutation panel in place of the transient panel.
        /// </summary>
        public bool IsTransientPanelNotVisible
        {
            get { return _isTransientPanelNotVisible; }
            set
            {
                _isTransientPanelNotVisible = value;
                RaisePropertyChanged("IsTransientPanelNotVisible");
            }
        }

        private bool _isNSelectionVisible = true;

        /// <summary>
        /// Shows the test number selection.
        /// </summary>
        public bool IsNSelectionVisible
        {
            get { return _isNSelectionVisible; }
            set
            {
                _isNSelectionVisible = value;
                RaisePropertyChanged("IsNSelectionVisible");
            }
        }

        private UserData _userData = new UserData();

        /// <summary>
        /// Test site, operator, EUT and conditions for the report.
        /// </summary>
        public UserData UserData
        {
            get { return _userData; }
            set
            {
                _userData = value;
                RaisePropertyChanged("UserData");
            }
        }

        private TransientListItem.TransientListItem _selectedTransientListItem;

        /// <summary>
        /// The transient list row running or selected.
        /// </summary>
        public TransientListItem.TransientListItem SelectedTransientListItem
        {
            get { return _selectedTransientListItem; }
            set
            {
                _selectedTransientListItem = value;
                RaisePropertyChanged("SelectedTransientListItem");
            }
        }

        private TransientListItem.TransientOptions _transientOptions;

        /// <summary>
        /// Trigger and start phase options of the run.
        /// </summary>
        public TransientListItem.TransientOptions TransientOptions
        {
            get { return _transientOptions; }
            set
            {
                _transientOptions = value;
                RaisePropertyChanged("TransientOptions");
            }
        }

        #region Commands

        /// <summary>
        /// Starts the test.
        /// </summary>
        public RelayCommand<object> StartCommand { get; set; }

        /// <summary>
        /// Aborts the test.
        /// </summary>
        public RelayCommand<object> AbortCommand { get; set; }

        /// <summary>
        /// Saves the transient list to a file.
        /// </summary>
        public RelayCommand<object> SaveCommand { get; set; }

        /// <summary>
        /// Opens a transient list file.
        /// </summary>
        public RelayCommand<object> OpenCommand { get; set; }

        /// <summary>
        /// Shows the test report.
        /// </summary>
        public RelayCommand<object> PrintReportCommand { get; set; }

        /// <summary>
        /// Parameter: the Tuple of test number and interrupt case of the chosen test tree node.
        /// </summary>
        public RelayCommand<object> TestInterruptCheckedCommand { get; set; }

        /// <summary>
        /// Clears the transient list.
        /// </summary>
        public RelayCommand<string> ClearTransientCommand { get; set; }

        #endregion

        /// <summary>
        /// Fills the transient types of every table (the sections of the test library files
        /// ABD010018_TransTableA/11/12/2.ini) and shows those of the checked table, selecting its first.
        /// </summary>
        public void GetTestsList()
        {
            TestTimesList = new List<string> { "Type 1", "Type 2", "Type 3" };
            Tab11TransientsList = new List<string> { "A", "B", "C" };
            Tab12TransientsList = new List<string> { "D", "E", "F" };
            Tab2TransientsList = new List<string> { "Type 1", "Type 2" };
            var checkedTest = TransparencyTests.FirstOrDefault(x => x.IsChecked);
            string figure = checkedTest == null ? FigureA : checkedTest.Text;
            List<string> types = figure == FigureBTable11 ? Tab11TransientsList
                : figure == FigureBTable12 ? Tab12TransientsList
                : figure == FigureBTable2 ? Tab2TransientsList
                : TestTimesList;
            TestTypeCollection.Clear();
            types.ForEach(x => TestTypeCollection.Add(x));
            SelectedTestType = TestTypeCollection.FirstOrDefault();
        }
    }
}
