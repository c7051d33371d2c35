/*
 * Holds the bindable state for a harmonic analysis screen. It covers the choices for graph
 * content, chart form, phase, file writing mode and file format, the per-phase and even/odd
 * harmonic collections, and the flags and text shown while acquiring or logging. The constructor
 * fills every choice list with fixed entries and marks defaults through IsChecked, so a bound view
 * starts with ØA, OverWrite and CSV File checked. Scalar properties store the new value and then
 * raise a change notification under the property's own name. Collections and commands are plain
 * auto-properties that raise nothing when replaced, and the command properties stay null until
 * something outside this class assigns them.
 */
using System;
using System.Collections.ObjectModel;
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;
using System.Windows.Input;
using NorveRex.Views.Harmonics.Analysis.Entities;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views
{
    public class HarmonicAnalysisViewModel : BaseViewModel, IViewModel
    {
        #region Fields
        /// <summary>
        /// Holds the entry chosen from GraphParameters (current or voltage harmonics); nothing in
        /// this class sets it, so it is null until the setter runs.
        /// </summary>
        private UISetting<GraphType> _graphParameter;
        private OptionItem<Phase> selectedPhase;
        private UISetting<GraphType> selectedGraphtype;
        private string _graphTitle;
        private string _graphSubTitle;
        bool isRunning;
        private PhaseSpecificHarmonics selectedPhaseSpecificHarmonics;
        private string progessStatusText;
        private bool isDataLogChecked;
        /// <summary>
        /// The constructor writes 5 here directly, while the property setter lifts anything below 1
        /// up to 1.
        /// </summary>
        private Int32 timeInterval;
        private string filepath;
        private bool isLogging;
        private bool isLogBtnEnabled;
        #endregion

        public HarmonicAnalysisViewModel()
        {
            // One entry is created per phase, in the order A, B, C, so index 0 is phase A.
            PhaseSpecificHarmonics = new ObservableCollection<PhaseSpecificHarmonics>();
            PhaseSpecificHarmonics.Add(new PhaseSpecificHarmonics() { Phase = Phase.A });
            PhaseSpecificHarmonics.Add(new PhaseSpecificHarmonics() { Phase = Phase.B });
            PhaseSpecificHarmonics.Add(new PhaseSpecificHarmonics() { Phase = Phase.C });

            // GraphParameters chooses which quantity is plotted and GraphTypes chooses how it is
            // drawn. Both hold UISetting<GraphType>, so their Value members come from the same
            // enum.
            GraphTypes = new ObservableCollection<UISetting<GraphType>>();
            GraphParameters = new ObservableCollection<UISetting<GraphType>>();

            GraphParameters.Add(new UISetting<GraphType>() { Name = "Current Harmonics", Value = GraphType.Current });
            GraphParameters.Add(new UISetting<GraphType>() { Name = "Voltage Harmonics", Value = GraphType.Voltage });

            GraphTypes.Add(new UISetting<GraphType>() { Name = "Bar Chart - Absolute", Value = GraphType.HarmonicBarChartAbsolute });
            GraphTypes.Add(new UISetting<GraphType>() { Name = "Bar Chart - Relative", Value = GraphType.HarmonicBarChartRelative });
            GraphTypes.Add(new UISetting<GraphType>() { Name = "Time Domain", Value = GraphType.TimeDomain });

            PhaseList = new ObservableCollectionEx<OptionItem<Phase>>();
            // Only ØA starts checked. SelectedPhase is not set here, so the checked flag and
            // SelectedPhase start out independent.
            PhaseList.Add(new OptionItem<Phase>() { Text = "ØA", Value = Phase.A, IsEnabled = true, IsChecked = true });
            PhaseList.Add(new OptionItem<Phase>() { Text = "ØB", Value = Phase.B, IsEnabled = true });
            PhaseList.Add(new OptionItem<Phase>() { Text = "ØC", Value = Phase.C, IsEnabled = true });

            EvenHarmonics = new ObservableCollection<HarmonicDeviceData>();
            OddHarmonics = new ObservableCollection<HarmonicDeviceData>();

            // These OptionItem entries carry no Value, so the chosen mode and format can only be
            // told apart by Text or position.
            FileWritingModes = new ObservableCollectionEx<OptionItem>();
            FileWritingModes.Add(new OptionItem() { Text = "OverWrite", IsChecked = true });
            FileWritingModes.Add(new OptionItem() { Text = "AppendText" });

            FileFormats = new ObservableCollectionEx<OptionItem>();
            FileFormats.Add(new OptionItem() { Text = "CSV File", IsChecked = true });
            FileFormats.Add(new OptionItem() { Text = "Text File" });

            // Set through the property so the view is notified. The interval below goes straight
            // to the field instead, which skips both the clamp and the notification.
            IsDataLogChecked = true;
            //Default value during initial
            this.timeInterval = 5;
        }

        #region [Properties] Public

        public UISetting<GraphType> GraphParameter
        {
            get
            {
                return _graphParameter;
            }
            set
            {
                _graphParameter = value;
                // Raised on every assignment, even when the same instance is assigned again.
                RaisePropertyChanged("GraphParameter");
            }
        }

        public OptionItem<Phase> SelectedPhase
        {
            get
            {
                return selectedPhase;
            }
            set
            {
                selectedPhase = value;
                RaisePropertyChanged("SelectedPhase");
            }
        }

        public UISetting<GraphType> SelectedGraphtype
        {
            get
            {
                return selectedGraphtype;
            }
            set
            {
                selectedGraphtype = value;
                RaisePropertyChanged("SelectedGraphtype");
            }
        }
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

        /// <summary>
        /// Replacing one of these collections raises no notification, so a bound view is not told
        /// about the new instance; change the contents instead.
        /// </summary>
        public ObservableCollection<UISetting<GraphType>> GraphTypes { get; set; }
        public ObservableCollection<UISetting<GraphType>> GraphParameters { get; set; }
        public ObservableCollectionEx<OptionItem<Phase>> PhaseList { get; set; }
        /// <summary>
        /// Even and odd harmonic rows are kept in separate collections; this class creates them
        /// empty and never fills them.
        /// </summary>
        public ObservableCollection<HarmonicDeviceData> EvenHarmonics { get; set; }
        public ObservableCollection<HarmonicDeviceData> OddHarmonics { get; set; }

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

        /// <summary>
        /// The constructor fills this with the three per-phase entries.
        /// SelectedPhaseSpecificHarmonics is separate and starts null.
        /// </summary>
        public ObservableCollection<PhaseSpecificHarmonics> PhaseSpecificHarmonics { get; set; }

        /// <summary>
        /// Not assigned in this class, so these start null and are not linked to the entries in
        /// PhaseSpecificHarmonics unless someone assigns them from it.
        /// </summary>
        public PhaseSpecificHarmonics A_phaseSpecificHarmonics { get; set; }
        public PhaseSpecificHarmonics B_phaseSpecificHarmonics { get; set; }
        public PhaseSpecificHarmonics C_phaseSpecificHarmonics { get; set; }


        public string ProgessStatusText
        {
            get
            {
                return progessStatusText;
            }

            set
            {
                progessStatusText = value;
                RaisePropertyChanged("ProgessStatusText");
            }
        }


        public PhaseSpecificHarmonics SelectedPhaseSpecificHarmonics
        {
            get
            {
                return selectedPhaseSpecificHarmonics;
            }
            set
            {
                selectedPhaseSpecificHarmonics = value;
                RaisePropertyChanged("SelectedPhaseSpecificHarmonics");
            }
        }

        /// <summary>
        /// None of these commands is created here; each stays null until assigned from outside.
        /// </summary>
        public ICommand AbortCommand { get; set; }
        public ICommand AcquireWaveformCommand { get; set; }
        public ICommand OpenWavformFileCommand { get; set; }
        public ICommand SaveWaveformToFileCommand { get; set; }
        public ICommand ShowReportCommand { get; set; }
        public ICommand ClearWaveformCommand { get; set; }
        public ICommand SaveWaveformAsImageCommand { get; set; }

        public bool IsDataLogChecked
        {
            get
            {
                return isDataLogChecked;
            }

            set
            {
                isDataLogChecked = value;
                RaisePropertyChanged("IsDataLogChecked");
            }
        }

        public Int32 TimeInterval
        {
            get
            {
                return timeInterval;
            }

            set
            {
                // Zero or a negative value becomes 1, so -3 and 0 both store 1 while 7 stores 7.
                // The notification is raised in every case.
                if (value <= 0)
                {
                    this.timeInterval = 1;
                }
                else
                {
                    this.timeInterval = value;
                }
                RaisePropertyChanged("TimeInterval");
            }
        }

        public String Filepath
        {
            get
            {
                return this.filepath;
            }

            set
            {
                this.filepath = value;
                RaisePropertyChanged("Filepath");
            }
        }

        public bool IsLogging
        {
            get
            {
                return this.isLogging;
            }

            set
            {
                this.isLogging = value;
                RaisePropertyChanged("IsLogging");
            }
        }

        public bool IsLogBtnEnabled
        {
            get
            {
                return isLogBtnEnabled;
            }

            set
            {
                isLogBtnEnabled = value;
                RaisePropertyChanged("IsLogBtnEnabled");
            }
        }
        /// <summary>
        /// Each list starts with its first entry checked: OverWrite for the writing mode and CSV
        /// File for the format.
        /// </summary>
        public ObservableCollectionEx<OptionItem> FileWritingModes { get; set; }
        public ObservableCollectionEx<OptionItem> FileFormats { get; set; }

        /// <summary>
        /// Typed as RelayCommand&lt;object&gt;, unlike the ICommand properties above, and likewise
        /// left unassigned here.
        /// </summary>
        public RelayCommand<object> BrowseCommand { get; set; }
        public RelayCommand<object> LogCommand { get; set; }
        public RelayCommand<object> StopLogCommand { get; set; }
        #endregion
    }
}
