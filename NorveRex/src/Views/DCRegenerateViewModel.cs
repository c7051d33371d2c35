/*
 * Holds the data the DC regeneration page binds to: two lists of numeric settings, two lists of
 * phase choices, a status message, a form-enabled flag, the regeneration state text and three
 * commands. Every property setter raises a change notification under the property's own name, so
 * replacing a collection or string updates the bound view. The constructor fills the lists in a
 * fixed order that the controller relies on when it reads and writes list items by index.
 */
using NorveRex.PresentationEntities;
using NorveRex.Views;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;

namespace NorveRex.Views
{
    public class DCRegenerateViewModel : ViewModelBase
    {
        #region Member Variables

        private ObservableCollectionEx<OptionListRegenerate> _voltcurrset;

        private ObservableCollectionEx<OptionListRegenerate> _freqdelset;

        private ObservableCollectionEx<OptionItem> _quphases;
        private ObservableCollectionEx<OptionItem> _sephases;
        private string _statusmsg;
        private bool _isenableform;
        #endregion

  

        #region Public Properties
        private string _regeneratestatus;
        /// <summary>
        /// Index 0 is under voltage, 1 is over voltage, 2 is regeneration current; the controller
        /// maps device commands to these positions.
        /// </summary>
        public ObservableCollectionEx<OptionListRegenerate> VoltCurrSet
        {
            get { return this._voltcurrset; }
            set
            {
                this._voltcurrset = value;
                RaisePropertyChanged("VoltCurrSet");
            }
        }

        /// <summary>
        /// Index 0 is the frequency delay and 1 is the output delay, matching the controller's
        /// REG:DEL:FREQ and REG:DEL:OUTP commands.
        /// </summary>
        public ObservableCollectionEx<OptionListRegenerate> FreqDelSet
        {
            get { return this._freqdelset; }
            set
            {
                this._freqdelset = value;
                RaisePropertyChanged("FreqDelSet");
            }
        }
        /// <summary>
        /// Phases offered for a query; items carry no Value, so the controller works out the
        /// channel number from the checked item's position plus one.
        /// </summary>
        public ObservableCollectionEx<OptionItem> QuPhases
        {
            get { return this._quphases; }
            set
            {
                this._quphases = value;
                RaisePropertyChanged("QuPhases");
            }
        }
        /// <summary>
        /// Phases offered for setting values; each Value (1 to 3) is sent as the channel number in
        /// INST:NSEL.
        /// </summary>
        public ObservableCollectionEx<OptionItem> SePhases
        {
            get { return this._sephases; }
            set
            {
                this._sephases = value;
                RaisePropertyChanged("SePhases");
            }
        }
        public string StatusMsg
        {
            get { return this._statusmsg; }
            set
            {
                this._statusmsg = value;
                RaisePropertyChanged("StatusMsg");
            }
        }
        public bool IsEnableForm
        {
            get { return this._isenableform; }
            set
            {
                this._isenableform = value;
                RaisePropertyChanged("IsEnableForm");
            }
        }
        public string RegenerateStatus
        {
            get { return this._regeneratestatus; }
            set
            {
                this._regeneratestatus = value;
                RaisePropertyChanged("RegenerateStatus");
            }
        }
        #endregion

        public DCRegenerateViewModel()
        {

            this.VoltCurrSet = new ObservableCollectionEx<OptionListRegenerate>();
            // Each field's range is 0 to 999 in its stated unit.
            this.VoltCurrSet.Add(new OptionListRegenerate() { Text = "Under Volt :", Units = "VDC",MaxValue = 999,MinValue = 0 });
            this.VoltCurrSet.Add(new OptionListRegenerate() { Text = "Over Volt :", Units = "VDC", MaxValue = 999, MinValue = 0 });
            this.VoltCurrSet.Add(new OptionListRegenerate() { Text = "Regen Curr :", Units = "Amp", MaxValue = 999, MinValue = 0 });

            this.FreqDelSet = new ObservableCollectionEx<OptionListRegenerate>();
            this.FreqDelSet.Add(new OptionListRegenerate() { Text = "Delay F :", Units = "Sec" , MaxValue = 999, MinValue = 0 });
            this.FreqDelSet.Add(new OptionListRegenerate() { Text = "Delay R :", Units = "Sec", MaxValue = 999, MinValue = 0 });

            this.QuPhases = new ObservableCollectionEx<OptionItem>();
            this.QuPhases.Add(new OptionItem() { Text = "A" });
            this.QuPhases.Add(new OptionItem() { Text = "B" });
            this.QuPhases.Add(new OptionItem() { Text = "C" });

            this.SePhases = new ObservableCollectionEx<OptionItem>();
            this.SePhases.Add(new OptionItem() { Text = "A", Value = 1 });
            this.SePhases.Add(new OptionItem() { Text = "B", Value = 2 });
            this.SePhases.Add(new OptionItem() { Text = "C", Value = 3 });
        }
        /// <summary>
        /// These three commands have no setup here; the controller's constructor assigns them
        /// before the view can use them.
        /// </summary>
        public RelayCommand<string> ExecCommand { get; set; }
        public RelayCommand<string> QueryCommand { get; set; }
        public RelayCommand<string> RegenerateCommand { get; set; }
    }
}
