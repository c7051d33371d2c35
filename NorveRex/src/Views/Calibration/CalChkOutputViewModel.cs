/*
 * Holds the state bound by the source output check screen and the records it reports. The view
 * model exposes three per-phase reading collections, the selected tab, running and abort flags,
 * phase enable flags and three commands, all driven by the controller, and each of its setters
 * raises a change notification. CalibrationReading is one sweep step. CalChkOutputReportSource is
 * a plain holder without notifications, which the controller fills each time a report is printed.
 */
using PowerSeries.Core.Mvvm;
using System.Windows.Input;
using PowerSeries.Core.Mvvm.Extensions;
namespace NorveRex.Views.Calibration
{
    public class CalChkOutputViewModel : ViewModelBase
    {
        /// <summary>
        /// Tab index 0, 1 and 2 stand for phases A, B and C. The controller also sends this value
        /// to the device as index + 1.
        /// </summary>
        private int _selectedTabIndex;
        /// <summary>
        /// Running and not running form a complementary pair that the controller always sets
        /// together. The idle starting state is false here and true in _isAcquireDataNotRunning.
        /// </summary>
        private bool _isAcquireDataRunning;
        /// <summary>
        /// Set by the abort command and cleared at the start of each sweep. The sweep loop polls it
        /// once per step.
        /// </summary>
        private bool _isAborted;
        private bool _isPhaseAEnabled;
        private bool _isPhaseBEnabled;
        private bool _isPhaseCEnabled;
        /// <summary>
        /// Initialized so the grids bind to empty collections before the first sweep. AcquireData
        /// replaces all three with new instances at the start of every sweep.
        /// </summary>
        ObservableCollectionEx<CalibrationReading> calibrationReadingCollectionPhaseA = new ObservableCollectionEx<CalibrationReading>();
        ObservableCollectionEx<CalibrationReading> calibrationReadingCollectionPhaseB = new ObservableCollectionEx<CalibrationReading>();
        ObservableCollectionEx<CalibrationReading> calibrationReadingCollectionPhaseC = new ObservableCollectionEx<CalibrationReading>();

        /// <summary>
        /// Each view model has a single report source, and every print overwrites its fields
        /// instead of creating a new one.
        /// </summary>
        public CalChkOutputViewModel()
        {
            CalChkOutputReportSource = new CalChkOutputReportSource();
        }
        /// <summary>
        /// Assigned by the controller's constructor; they stay null until it has run.
        /// </summary>
        public ICommand AcquireCommand { get; set; }
        public ICommand AbortCommand { get; set; }
        public ICommand PrintCommand { get; set; }
        /// <summary>
        /// The setter raises a notification only when the whole collection instance is replaced,
        /// which AcquireData does at the start of each sweep.
        /// </summary>
        public ObservableCollectionEx<CalibrationReading> CalibrationReadingCollectionPhaseA
        {
            get
            {
                return calibrationReadingCollectionPhaseA;
            }
            set
            {
                calibrationReadingCollectionPhaseA = value;
                RaisePropertyChanged(() => CalibrationReadingCollectionPhaseA);
            }
        }
        public ObservableCollectionEx<CalibrationReading> CalibrationReadingCollectionPhaseB
        {
            get
            {
                return calibrationReadingCollectionPhaseB;
            }
            set
            {
                calibrationReadingCollectionPhaseB = value;
                RaisePropertyChanged(() => CalibrationReadingCollectionPhaseB);
            }
        }

        public ObservableCollectionEx<CalibrationReading> CalibrationReadingCollectionPhaseC
        {
            get
            {
                return calibrationReadingCollectionPhaseC;
            }
            set
            {
                calibrationReadingCollectionPhaseC = value;
                RaisePropertyChanged(() => CalibrationReadingCollectionPhaseC);
            }
        }


        public int SelectedTabIndex
        {
            get
            {
                return _selectedTabIndex;
            }
            set
            {
                _selectedTabIndex = value;
                RaisePropertyChanged(() => SelectedTabIndex);
            }
        }
        public bool IsAcquireDataRunning
        {
            get
            {
                return _isAcquireDataRunning;
            }
            set
            {
                _isAcquireDataRunning = value;
                RaisePropertyChanged(() => IsAcquireDataRunning);
            }
        }

        private bool _isAcquireDataNotRunning = true;

        public bool IsAcquireDataNotRunning
        {
            get { return _isAcquireDataNotRunning; }
            set
            {
                _isAcquireDataNotRunning = value;
                RaisePropertyChanged(() => IsAcquireDataNotRunning);
            }
        }

        /// <summary>
        /// Notifies with a name string rather than an expression, so renaming the property also
        /// requires changing the string.
        /// </summary>
        public bool IsAborted
        {
            get
            {
                return _isAborted;
            }
            set
            {
                _isAborted = value;
                RaisePropertyChanged("IsAborted");
            }
        }
        /// <summary>
        /// The controller always sets A to true. B is enabled only in three-phase mode, and C in
        /// two- and three-phase modes.
        /// </summary>
        public bool IsPhaseAEnabled
        {
            get
            {
                return _isPhaseAEnabled;
            }

            set
            {
                _isPhaseAEnabled = value;
                RaisePropertyChanged(() => IsPhaseAEnabled);
            }
        }

        public bool IsPhaseBEnabled
        {
            get
            {
                return _isPhaseBEnabled;
            }

            set
            {
                _isPhaseBEnabled = value;
                RaisePropertyChanged(() => IsPhaseBEnabled);
            }
        }
        public bool IsPhaseCEnabled
        {
            get
            {
                return _isPhaseCEnabled;
            }

            set
            {
                _isPhaseCEnabled = value;
                RaisePropertyChanged(() => IsPhaseCEnabled);
            }
        }
        public CalChkOutputReportSource CalChkOutputReportSource
        {
            get;
            set;
        }
    }

    /// <summary>
    /// One step of a sweep. The controller rounds every value to three decimals before storing it.
    /// </summary>
    public class CalibrationReading : PropertyChangedBase
    {
        private double voltProgrammed;
        private double voltMeasured;
        private double delta;
        private double percentFS;
        private double currentRMS;
        private double power;
        /// <summary>
        /// Programmed values are multiples of 10 V, starting at 10.
        /// </summary>
        public double VoltProgrammed
        {
            get
            {
                return voltProgrammed;
            }
            set
            {
                voltProgrammed = value;
                RaisePropertyChanged("VoltProgrammed");
            }
        }
        public double VoltMeasured
        {
            get
            {
                return voltMeasured;
            }
            set
            {
                voltMeasured = value;
                RaisePropertyChanged("VoltMeasured");
            }

        }

        /// <summary>
        /// Absolute difference between programmed and measured voltage, so it is never negative.
        /// </summary>
        public double Delta
        {
            get
            {
                return delta;
            }

            set
            {
                delta = value;
                RaisePropertyChanged("Delta");
            }
        }
        /// <summary>
        /// Delta as a percentage of the rated voltage range; for example, a delta of 0.15 on a 150
        /// V range gives 0.1.
        /// </summary>
        public double PercentFS
        {
            get
            {
                return percentFS;
            }

            set
            {
                percentFS = value;
                RaisePropertyChanged("PercentFS");
            }
        }

        public double CurrentRMS
        {
            get
            {
                return currentRMS;
            }

            set
            {
                currentRMS = value;
                RaisePropertyChanged("CurrentRMS");
            }
        }
        public double Power
        {
            get
            {
                return power;
            }

            set
            {
                power = value;
                RaisePropertyChanged("Power");
            }
        }
    }

    /// <summary>
    /// Holds values copied by the controller at print time. Unlike the view model, its properties
    /// raise no change notifications.
    /// </summary>
    public class CalChkOutputReportSource
    {
        public CalChkOutputReportSource()
        {
        }

        private double outputFreq;
        private double voltageRange;
        private string model;
        private string serialNo;
        private string voltMode;
        private string phase;
        /// <summary>
        /// PrintReport assigns one of the phase collections here by reference. The report therefore
        /// shares that instance until the next sweep replaces the view model's collections.
        /// </summary>
        private ObservableCollectionEx<CalibrationReading> calibrationReadingReportCollection = new ObservableCollectionEx<CalibrationReading>();

        public ObservableCollectionEx<CalibrationReading> CalibrationReadingReportCollection
        {
            get { return calibrationReadingReportCollection; }
            set
            {
                calibrationReadingReportCollection = value;
            }
        }

        /// <summary>
        /// Taken from the current value of the steady-state frequency.
        /// </summary>
        public double OutputFreq
        {
            get { return outputFreq; }
            set {
                outputFreq = value;
            }
        }

        /// <summary>
        /// The voltage range text, parsed as a number with invariant culture.
        /// </summary>
        public double VoltageRange
        {
            get { return voltageRange; }
            set
            {
                voltageRange = value;
            }
        }

        public string Model
        {
            get { return model; }
            set
            {
                model = value;
            }
        }

        public string SerialNo
        {
            get { return serialNo; }
            set
            {
                serialNo = value;
            }
        }

        public string VoltMode
        {
            get { return voltMode; }
            set
            {
                voltMode = value;
            }
        }

        /// <summary>
        /// Header text of the phase tab that was selected when the report was printed.
        /// </summary>
        public string Phase
        {
            get { return phase; }
            set
            {
                phase = value;
            }
        }
    }
}
