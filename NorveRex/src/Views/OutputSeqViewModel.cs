/*
 * Holds the bindable state of an output-sequence screen: test details text, two option lists,
 * three per-phase step collections, the selected tab, a status message, and flags for running
 * state, phase availability and frequency availability. Every property setter stores the value and
 * then raises PropertyChanged with the property's name, so a bound WPF view refreshes. The
 * notification is sent even when the new value equals the old one. The constructor fills the
 * option lists and creates a report source. The commands and phase collections are left for other
 * code to assign.
 */
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using System.Windows;
using System.Windows.Media.Media3D;

namespace NorveRex.Views
{
    public class OutputSeqViewModel : ViewModelBase
    {
        /// <summary>
        /// The constructor assigns none of the command properties, so each stays null until other
        /// code sets it, and a bound control has nothing to invoke before then. These are plain
        /// auto-properties with no change notification, so a command assigned after the view has
        /// bound is not announced through this class.
        /// </summary>
        public RelayCommand<string> MeasureCommand { get; set; }
        public RelayCommand<string> AbortCommand { get; set; }
        public RelayCommand<string> OpenCommand { get; set; }
        public RelayCommand<string> SaveCommand { get; set; }
        public RelayCommand<string> AddStepCommand { get; set; }
        public RelayCommand<string> DeleteStepCommand { get; set; }
        public RelayCommand<string> ClearMeasDataCommand { get; set; }

        public RelayCommand<string> PrintCommand { get; set; }

        private string testedBy;
        public string TestedBy
        {
            get { return testedBy; }
            set
            {
                testedBy = value;
                // The string passed here must match the property name exactly, or the binding
                // would not update; renaming the property means changing the string too. The same
                // holds for every setter below.
                RaisePropertyChanged("TestedBy");
            }
        }
        string eut;

        public string EUT
        {
            get { return eut; }
            set
            {
                eut = value;
                RaisePropertyChanged("EUT");
            }
        }
        private string comment;

        public string Comment
        {
            get { return comment; }
            set
            {
                comment = value;
                RaisePropertyChanged("Comment");
            }
        }

        private ObservableCollectionEx<OptionItem> endOfTestOptions;

        public ObservableCollectionEx<OptionItem> EndOfTestOptions
        {
            get { return endOfTestOptions; }
            set
            {
                endOfTestOptions = value;
                RaisePropertyChanged("EndOfTestOptions");
            }
        }
        private ObservableCollectionEx<OptionItem> executionOptions;

        public ObservableCollectionEx<OptionItem> ExecutionOptions
        {
            get { return executionOptions; }
            set
            {
                executionOptions = value;
                RaisePropertyChanged("ExecutionOptions");
            }
        }

        /// <summary>
        /// All three phase lists start null. Assigning a new list through the setter notifies the
        /// view, which then shows the new instance.
        /// </summary>
        private ObservableCollectionEx<OutputSequencerStep> outputSequencerCollectionPhaseA;
        public ObservableCollectionEx<OutputSequencerStep> OutputSequencerCollectionPhaseA
        {
            get { return outputSequencerCollectionPhaseA; }
            set
            {
                outputSequencerCollectionPhaseA = value;
                RaisePropertyChanged("OutputSequencerCollectionPhaseA");
            }
        }
        private ObservableCollectionEx<OutputSequencerStep> outputSequencerCollectionPhaseB;
        public ObservableCollectionEx<OutputSequencerStep> OutputSequencerCollectionPhaseB
        {
            get { return outputSequencerCollectionPhaseB; }
            set
            {
                outputSequencerCollectionPhaseB = value;
                RaisePropertyChanged("OutputSequencerCollectionPhaseB");
            }
        }
        private ObservableCollectionEx<OutputSequencerStep> outputSequencerCollectionPhaseC;
        public ObservableCollectionEx<OutputSequencerStep> OutputSequencerCollectionPhaseC
        {
            get { return outputSequencerCollectionPhaseC; }
            set
            {
                outputSequencerCollectionPhaseC = value;
                RaisePropertyChanged("OutputSequencerCollectionPhaseC");
            }
        }
        private int selectedTabIndex;
        public int SelectedTabIndex
        {
            get { return selectedTabIndex; }
            set
            {
                selectedTabIndex = value;
                RaisePropertyChanged("SelectedTabIndex");
            }
        }
        /// <summary>
        /// Starts as an empty string rather than null, so a bound text box shows blank without any
        /// null handling.
        /// </summary>
        private string _messageText = string.Empty;
        public string MessageText
        {
            get { return _messageText; }
            set
            {
                _messageText = value;
                RaisePropertyChanged("MessageText");
            }
        }
        /// <summary>
        /// Defaults to true, which is the idle state; the name is negated, so true means no
        /// sequence is running.
        /// </summary>
        private bool _isSequenceNotRunning = true;
        public bool IsSequenceNotRunning
        {
            get { return _isSequenceNotRunning; }
            set
            {
                _isSequenceNotRunning = value;
                RaisePropertyChanged("IsSequenceNotRunning");
            }
        }
        /// <summary>
        /// Each phase starts disabled. The three flags are independent, and nothing here ties them
        /// to whether the matching step collection has been set.
        /// </summary>
        private bool _isPhaseAEnabled = false;
        public bool IsPhaseAEnabled
        {
            get { return _isPhaseAEnabled; }
            set
            {
                _isPhaseAEnabled = value;
                RaisePropertyChanged("IsPhaseAEnabled");
            }
        }
        private bool _isPhaseBEnabled = false;
        public bool IsPhaseBEnabled
        {
            get { return _isPhaseBEnabled; }
            set
            {
                _isPhaseBEnabled = value;
                RaisePropertyChanged("IsPhaseBEnabled");
            }
        }
        private bool _isPhaseCEnabled = false;
        public bool IsPhaseCEnabled
        {
            get { return _isPhaseCEnabled; }
            set
            {
                _isPhaseCEnabled = value;
                RaisePropertyChanged("IsPhaseCEnabled");
            }
        }

        private bool isFrequencyAvailable;
        public bool IsFrequencyAvailable
        {
            get { return isFrequencyAvailable; }
            set
            {
                isFrequencyAvailable = value;
                RaisePropertyChanged("IsFrequencyAvailable");
            }
        }

        public OutputSeqViewModel()
        {
            // Both option lists get three entries in a fixed order, each with only Text set. Any
            // code that picks an option by position depends on this order.
            EndOfTestOptions = new ObservableCollectionEx<OptionItem>();
            EndOfTestOptions.Add(new OptionItem() { Text = "Print Report" });
            EndOfTestOptions.Add(new OptionItem() { Text = "Save Data" });
            EndOfTestOptions.Add(new OptionItem() { Text = "Output Off" });

            ExecutionOptions = new ObservableCollectionEx<OptionItem>();
            ExecutionOptions.Add(new OptionItem() { Text = "Run in Loop Mode"});
            ExecutionOptions.Add(new OptionItem() { Text = "Abort Test on any Fail" });
            ExecutionOptions.Add(new OptionItem() { Text = "Auto Vrange change" });

            // The report source is created once here. OutputSeqReportSource is an auto-property
            // without notification, so replacing it later does not update bound views.
            OutputSeqReportSource = new OutputSequencerReportSource();
        }

        //Report
        public OutputSequencerReportSource OutputSeqReportSource { get; set; }
    }
}
