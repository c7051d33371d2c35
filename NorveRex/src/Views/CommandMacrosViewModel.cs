/*
 * Holds the command macro panel's bindable state: the editable rows, the selected row, the file
 * path and the run flags that the view controller reads and sets. Each property setter raises
 * PropertyChanged only when the value actually changes. The command properties are plain
 * auto-properties that the controller fills in.
 */
using PowerSeries.Core.Mvvm;
using System.Collections.ObjectModel;

namespace NorveRex.Views
{
    public class CommandMacrosViewModel : ViewModelBase
    {
        private RelayCommand<object> _enterKeyCommand;
        /// <summary>
        /// The rows that are edited, saved and executed; the controller changes this collection in
        /// place, so row changes are reported by the collection itself and only a replacement
        /// raises CommandItems.
        /// </summary>
        private ObservableCollection<commands> _commandItems;
        /// <summary>
        /// The row SendCommand executes; the controller moves it forward after each executed row.
        /// </summary>
        private commands _selectedCommand;
        /// <summary>
        /// Set by Open and Save As; Save writes here, and a null value sends Save to Save As
        /// instead.
        /// </summary>
        private string _selectedFile;
        private string _responseString;
        /// <summary>
        /// When true, a run repeats the list; the controller clears it after a failed plain row.
        /// </summary>
        private bool _loop;
        /// <summary>
        /// Passed to the device call for plain rows; when set, returned error text fails the row
        /// and is shown in an alert.
        /// </summary>
        private bool _errorCheck;
        /// <summary>
        /// Set by Abort and reset at the start of each run; the controller checks it before each
        /// row and between loop passes.
        /// </summary>
        private bool _aborted;
        /// <summary>
        /// Set false for the duration of a run and back to true afterwards, even when the run
        /// throws.
        /// </summary>
        private bool _isControlsEnabled;

        /// <summary>
        /// These command properties raise no change notification when assigned.
        /// </summary>
        public RelayCommand<string> NewFileCommand { get; set; }

        public RelayCommand<string> OpenFileCommand { get; set; }

        public RelayCommand<string> SaveCommand { get; set; }

        public RelayCommand<string> SaveAsCommand { get; set; }

        public RelayCommand<string> RunCommand { get; set; }

        public RelayCommand<string> StepCommand { get; set; }

        public RelayCommand<string> AbortCommand { get; set; }

        public RelayCommand<string> MoveUpCommand { get; set; }

        public RelayCommand<string> MoveDownCommand { get; set; }

        public RelayCommand<commands> InsertCommand { get; set; }

        public RelayCommand<commands> DeleteCommand { get; set; }

        public RelayCommand<commands> InsertBelowCommand { get; set; }

        public RelayCommand<object> EnterKeyCommand
        {
            get { return _enterKeyCommand; }
            set
            {
                if (_enterKeyCommand != value)
                {
                    _enterKeyCommand = value;
                    RaisePropertyChanged("EnterKeyCommand");
                }
            }
        }

        public ObservableCollection<commands> CommandItems
        {
            get { return _commandItems; }

            set
            {
                if (_commandItems != value)
                {
                    _commandItems = value;
                    RaisePropertyChanged("CommandItems");
                }
            }
        }

        public commands SelectedCommand
        {
            get { return this._selectedCommand; }

            set
            {
                if (this._selectedCommand != value)
                {
                    this._selectedCommand = value;
                    RaisePropertyChanged("SelectedCommand");
                }
            }
        }

        public string SelectedFile
        {
            get
            {
                return this._selectedFile;
            }

            set
            {
                if (this._selectedFile != value)
                {
                    this._selectedFile = value;
                    RaisePropertyChanged("SelectedFile");
                }
            }
        }

        public string ResponseString
        {
            get
            {
                return this._responseString;
            }

            set
            {
                if (this._responseString != value)
                {
                    this._responseString = value;
                    RaisePropertyChanged("ResponseString");
                }
            }
        }

        public bool Loop
        {
            get
            {
                return this._loop;
            }

            set
            {
                if (this._loop != value)
                {
                    this._loop = value;
                    RaisePropertyChanged("Loop");
                }
            }
        }

        public bool ErrorCheck
        {
            get
            {
                return this._errorCheck;
            }

            set
            {
                if (this._errorCheck != value)
                {
                    this._errorCheck = value;
                    RaisePropertyChanged("ErrorCheck");
                }
            }
        }

        public bool Aborted
        {
            get
            {
                return this._aborted;
            }

            set
            {
                if (this._aborted != value)
                {
                    this._aborted = value;
                    RaisePropertyChanged("Aborted");
                }
            }
        }

    public bool IsControlsEnabled
        {
            get
            {
                return _isControlsEnabled;
            }

            set
            {
                if (_isControlsEnabled != value)
                {
                    _isControlsEnabled = value;
                    RaisePropertyChanged("IsControlsEnabled");
                }
            }
        }

        /// <summary>
        /// Starts enabled with one NewEntry row, so the list shows one row at first.
        /// </summary>
        public CommandMacrosViewModel()
        {
            IsControlsEnabled = true;
            CommandItems = new ObservableCollection<commands>();
            CommandItems.Add(new commands {ScpiCommand = "NewEntry" });
        }
    }
}
