/*
 * Holds the state that a calibration report view binds to. The constructor creates four empty
 * collections for AC and DC output calibration in low and high ranges, plus a general report
 * collection. The model also has slots for save, load, submit, cancel, write, print and refresh
 * commands, and flags for the impedance option and for whether a dialog is shown. Through
 * IDataErrorInfo it checks a typed password against an application setting.
 */
namespace NorveRex.Views.Calibration
{
    using PowerSeries.Core.Mvvm;
    using PowerSeries.Core.Mvvm.Extensions;
    using NorveRex.PresentationEntities;
    using System.ComponentModel;
    public class CalReportViewModel : BaseViewModel, IDataErrorInfo
    {
        /// <summary>
        /// Backing field for CalibrationReportCollection. The constructor replaces its initial
        /// empty collection with a new one through the property setter.
        /// </summary>
        private ObservableCollectionEx<CalibrationReport> measurementsCollection = new ObservableCollectionEx<CalibrationReport>();
        /// <summary>
        /// Initializes a new instance of the CalReportViewModel class.
        /// </summary>
        public CalReportViewModel()
        {
            // Every collection and the source object start as empty instances, so bindings never
            // see null. The general collection is assigned through its setter, which also raises a
            // change notification.
            this.CalReportSource = new CalReportSource();
            OutputCalACLowRangeParameters = new ObservableCollectionEx<CalibrationReport>();
            OutputCalACHighRangeParameters = new ObservableCollectionEx<CalibrationReport>();
            OutputCalDCLowRangeParameters = new ObservableCollectionEx<CalibrationReport>();
            OutputCalDCHighRangeParameters = new ObservableCollectionEx<CalibrationReport>();

            CalibrationReportCollection = new ObservableCollectionEx<CalibrationReport>();
        }

        /// <summary>
        /// The four range collections are auto-properties, so replacing one with a new instance
        /// raises no property-change notification, unlike CalibrationReportCollection.
        /// </summary>
        public ObservableCollectionEx<CalibrationReport> OutputCalACLowRangeParameters { get; set; }

        public ObservableCollectionEx<CalibrationReport> OutputCalACHighRangeParameters { get; set; }

        public ObservableCollectionEx<CalibrationReport> OutputCalDCLowRangeParameters { get; set; }

        public ObservableCollectionEx<CalibrationReport> OutputCalDCHighRangeParameters { get; set; }

        public ObservableCollectionEx<CalibrationReport> CalibrationReportCollection
        {
            get
            {
                return measurementsCollection;
            }

            set
            {
                measurementsCollection = value;
                RaisePropertyChanged("CalibrationReportCollection");
            }
        }

        /// <summary>
        /// Gets or sets save command to set the save operation.
        /// </summary>
        public RelayCommand<object> SaveCommand { get; set; }

        /// <summary>
        /// Gets or sets load command to set the load operation.
        /// </summary>
        public RelayCommand<object> LoadCommand { get; set; }

        /// <summary>
        /// The constructor does not set any of these commands, so each stays null until something
        /// assigns it.
        /// </summary>
        public RelayCommand<object> SubmitCommand { get; set; }

        public RelayCommand<object> CancelCommand { get; set; }

        public RelayCommand<object> WriteCommand { get; set; }

        public RelayCommand<object> PrintCommand { get; set; }

        public RelayCommand<object> RefreshCommand { get; set; }

        private bool isImpedenceEnabled;
        public bool IsImpedenceEnabled
        {
            get
            {
                return isImpedenceEnabled;
            }
            set
            {
                isImpedenceEnabled = value;
                RaisePropertyChanged("IsImpedenceEnabled");
            }
        }

        private bool isDialogShown;

        public bool IsDialogShown
        {
            get
            {
                return isDialogShown;
            }
            set
            {
                isDialogShown = value;
                RaisePropertyChanged("IsDialogShown");
            }
        }

        private string inputstring;

        /// <summary>
        /// The setter raises a change for "Inputstring", which is the same key the validation
        /// indexer checks, not the property's own name.
        /// </summary>
        public string Input_string
        {
            get { return inputstring; }
            set
            {
                inputstring = value;
                RaisePropertyChanged("Inputstring");
            }
        }

        /// <summary>
        /// Always null, so the object as a whole never reports an error; only the per-property
        /// indexer does.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        /// <summary>
        /// An empty string means valid. For the "Inputstring" key, a null or empty input fails, and
        /// so does any input that differs from the stored setting once both are lower-cased
        /// invariantly. For example, if the setting were "Abc", then "aBC" would pass and "Ab"
        /// would fail. Both failure cases return the same message, and every other key is always
        /// valid.
        /// </summary>
        public string this[string propName]
        {
            get
            {
                if (propName == "Inputstring")
                {
                    if (string.IsNullOrEmpty(Input_string))
                    {
                        return "Please enter valid Password";
                    }
                    else if (Input_string.ToLowerInvariant() != NorveRex.Properties.Settings.Default.CalReportPassword.ToLowerInvariant())
                    {
                        return "Please enter valid Password";
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Set by the constructor to an empty CalReportSource.
        /// </summary>
        public CalReportSource CalReportSource { get; set; }

    }
}
