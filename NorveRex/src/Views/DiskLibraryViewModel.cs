/*
 * Bindable state for the disk waveform library: the current folder, every loaded waveform in
 * WaveformData and up to 57 of them split across five group collections, the chosen group, a
 * running flag and progress text. DiskLibraryViewController fills the collections, assigns the
 * four commands and updates the flags; this class only stores values and raises change notices.
 */
using NorveRex.PresentationEntities;
using PowerSeries.UiPlugin.Core;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace NorveRex.Views
{
    public class DiskLibraryViewModel : BaseViewModel, IViewModel
    {
        string _selectedDirectory;
        int _selectedGroupIndex;
        string defaultWaveformLibPath;
        bool _isRunning;
        string progessStatusText;

        /// <summary>
        /// Created once in the constructor and afterwards only cleared and refilled, so bindings to
        /// these collections keep working; assigning a new collection raises no notice.
        /// </summary>
        public ObservableCollection<WaveformLibChartData> WaveformData { get; set; }
        public ObservableCollection<WaveformLibChartData> Group1Waveform { get; set; }
        public ObservableCollection<WaveformLibChartData> Group2Waveform { get; set; }
        public ObservableCollection<WaveformLibChartData> Group3Waveform { get; set; }
        public ObservableCollection<WaveformLibChartData> Group4Waveform { get; set; }
        public ObservableCollection<WaveformLibChartData> Group5Waveform { get; set; }
        public string SelectedDirectory
        {
            get
            {
                return _selectedDirectory;
            }
            set
            {
                _selectedDirectory = value;
                RaisePropertyChanged("SelectedDirectory");
            }
        }

        public ICommand DownloadWaveformCommand { get; set; }
        public ICommand DownloadGroupWaveformCommand { get; set; }
        public ICommand DeleteAllWaveformsCommand { get; set; }
        public ICommand AbortCommand { get; set; }
        
        /// <summary>
        /// Read by the group download as 0 to 4 for Group1Waveform to Group5Waveform.
        /// </summary>
        public int SelectedGroupIndex
        {
            get { return _selectedGroupIndex; }
            set
            {
                _selectedGroupIndex = value;
                RaisePropertyChanged("SelectedGroupIndex");
            }
        }
        public string DefaultWaveformLibPath
        {
            get { return defaultWaveformLibPath; }
            set
            {
                defaultWaveformLibPath = value;
                RaisePropertyChanged("DefaultWaveformLibPath");
            }
        }
        /// <summary>
        /// Set true at the start of a download or delete and false when it ends or is aborted.
        /// </summary>
        public bool IsRunning
        {
            get { return _isRunning; }
            set
            {
                _isRunning = value;
                RaisePropertyChanged("IsRunning");
            }
        }
        public string ProgessStatusText
        {
            get { return progessStatusText; }
            set
            {
                progessStatusText = value;
                RaisePropertyChanged("ProgessStatusText");
            }
        }

        /// <summary>
        /// Creates all six collections so the controller can clear and add without null checks.
        /// </summary>
        public DiskLibraryViewModel()
        {
            WaveformData = new ObservableCollection<WaveformLibChartData>();
            Group1Waveform = new ObservableCollection<WaveformLibChartData>();
            Group2Waveform = new ObservableCollection<WaveformLibChartData>();
            Group3Waveform = new ObservableCollection<WaveformLibChartData>();
            Group4Waveform = new ObservableCollection<WaveformLibChartData>();
            Group5Waveform = new ObservableCollection<WaveformLibChartData>();
        }
    }
}
