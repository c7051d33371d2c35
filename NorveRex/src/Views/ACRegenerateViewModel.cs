/*
 * Holds the bindable state for the AC regenerate screen: two lists of numeric settings, two lists
 * of phase choices, status texts and a flag that enables the form. The constructor fills the lists
 * in a fixed order that the controller relies on when it reads and writes entries by index. Each
 * property setter raises a change notification so the bound view refreshes, and the controller
 * assigns the three commands later.
 */
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;


namespace NorveRex.Views
{
    public class ACRegenerateViewModel : BaseViewModel
    {
        private ObservableCollectionEx<OptionListRegenerate> _voltcurrset;
        private ObservableCollectionEx<OptionListRegenerate> _freqdelset;
        private ObservableCollectionEx<OptionItem> _quphases;
        private ObservableCollectionEx<OptionItem> _sephases;
        private string regeneratestatus;
        private string _statusmsg;
        private bool _isenableform;
        
        /// <summary>
        /// Entries 0 to 2 are under volt, over volt and regen current. The controller addresses
        /// them by these positions, so reordering or inserting entries here changes which device
        /// setting each value goes to.
        /// </summary>
        public ObservableCollectionEx<OptionListRegenerate> VoltCurrSet {
            get { return _voltcurrset; }
            set { _voltcurrset = value; RaisePropertyChanged("VoltCurrSet"); }
        }

        /// <summary>
        /// Entries 0 to 2 are frequency deviation, frequency delay and output delay, also addressed
        /// by position.
        /// </summary>
        public ObservableCollectionEx<OptionListRegenerate> FreqDelSet {
            get { return _freqdelset; }
            set { _freqdelset = value; RaisePropertyChanged("FreqDelSet"); }
        }

        /// <summary>
        /// Query phases carry no Value; the controller uses their position to form the channel
        /// number.
        /// </summary>
        public ObservableCollectionEx<OptionItem> QuPhases {
            get { return _quphases; }
            set { _quphases = value; RaisePropertyChanged("QuPhases"); }
        }

        /// <summary>
        /// Setting phases carry a Value of 1 to 3, which is sent as the channel number.
        /// </summary>
        public ObservableCollectionEx<OptionItem> SePhases {
            get { return _sephases; }
            set { _sephases = value; RaisePropertyChanged("SePhases"); }
        }

        public string RegenerateStatus {
            get { return regeneratestatus; }
            set { regeneratestatus = value; RaisePropertyChanged("RegenerateStatus"); }
        }

        public string StatusMsg {
            get { return _statusmsg; }
            set { _statusmsg = value; RaisePropertyChanged("StatusMsg"); }
        }

        /// <summary>
        /// The controller sets this false when the view isn't in AC mode or the frequency is
        /// outside 40 to 80 Hz.
        /// </summary>
        public bool IsEnableForm {
            get { return _isenableform; }
            set { _isenableform = value; RaisePropertyChanged("IsEnableForm"); }
        }
        
        public ACRegenerateViewModel()
        {
            VoltCurrSet = new ObservableCollectionEx<OptionListRegenerate>();
            // Every entry gets bounds of 0 to 999; the controller's writes don't check values
            // against them.
            VoltCurrSet.Add(new OptionListRegenerate()
            {
                Text = "Under Volt :",
                Units = "VAC",
                MaxValue = 999,
                MinValue = 0
            });

            VoltCurrSet.Add(new OptionListRegenerate()
            {
                Text = "Over Volt :",
                Units = "VAC",
                MaxValue = 999,
                MinValue = 0
            });

            VoltCurrSet.Add(new OptionListRegenerate()
            {
                Text = "Regen Curr :",
                Units = "Amp",
                MaxValue = 999,
                MinValue = 0
            });
            
            FreqDelSet = new ObservableCollectionEx<OptionListRegenerate>();
            FreqDelSet.Add(new OptionListRegenerate()
            {
                Text = "Dfreq :",
                Units = "Hz",
                MaxValue = 999,
                MinValue = 0
            });

            FreqDelSet.Add(new OptionListRegenerate()
            {
                Text = "Delay F :",
                Units = "Sec",
                MaxValue = 999,
                MinValue = 0
            });

            FreqDelSet.Add(new OptionListRegenerate()
            {
                Text = "Delay R :",
                Units = "Sec",
                MaxValue = 999,
                MinValue = 0
            });

            QuPhases = new ObservableCollectionEx<OptionItem>();
            QuPhases.Add(new OptionItem() { Text = "A"});
            QuPhases.Add(new OptionItem() { Text = "B"});
            QuPhases.Add(new OptionItem() { Text = "C"});

            SePhases = new ObservableCollectionEx<OptionItem>();
            SePhases.Add(new OptionItem() { Text = "A", Value = 1 });
            SePhases.Add(new OptionItem() { Text = "B", Value = 2 });
            SePhases.Add(new OptionItem() { Text = "C", Value = 3 });


        }

        /// <summary>
        /// Null until the controller's constructor assigns them.
        /// </summary>
        public RelayCommand<string> ExecCommand { get; set; }
        public RelayCommand<string> QueryCommand { get; set; }
        public RelayCommand<string> RegenerateCommand { get; set; }
    }
}
