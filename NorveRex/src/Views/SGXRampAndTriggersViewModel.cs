using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;
using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views
{
    /// <summary>
    /// State of the ramp and triggers screen: the voltage ramp (from, to, current limit, time) and
    /// the current ramp (from, to, voltage, time), each with its trigger choice (software,
    /// hardware or immediate), its return-to-start option and the trigger/abort button state.
    /// Every setter raises PropertyChanged under its own name.
    /// </summary>
    public class SGXRampAndTriggersViewModel : ViewModelBase, IViewModel
    {
        private PowerSourceSettingRange fromVoltage;
        private PowerSourceSettingRange toVoltage;
        private PowerSourceSettingRange voltRampCurrLim;
        private PowerSourceSettingRange voltRampTime;
        private PowerSourceSettingRange fromCurrent;
        private PowerSourceSettingRange toCurrent;
        private PowerSourceSettingRange currRampVoltage;
        private PowerSourceSettingRange currRampTime;
        private string voltTriggerOrAbortText;
        private string currTriggerOrAbortText;
        private bool isVoltTrigOrAbortBtnEnabled;
        private bool isCurrTrigOrAbortBtnEnabled;
        private bool isVoltRampAborted;
        private bool isCurrRampAborted;
        private bool isVoltRampSWTrigger;
        private bool isVoltRampHWTrigger;
        private bool isVoltRampImmediateTrigger;
        private bool isCurrRampSWTrigger;
        private bool isCurrRampHWTrigger;
        private bool isCurrRampImmediateTrigger;
        private bool isVoltReturnToStartVoltage;
        private bool isCurrReturnToStartCurrent;

        /// <summary>
        /// The voltage the voltage ramp starts at.
        /// </summary>
        public PowerSourceSettingRange FromVoltage
        {
            get { return fromVoltage; }
            set { fromVoltage = value; RaisePropertyChanged("FromVoltage"); }
        }

        /// <summary>
        /// The voltage the voltage ramp ends at.
        /// </summary>
        public PowerSourceSettingRange ToVoltage
        {
            get { return toVoltage; }
            set { toVoltage = value; RaisePropertyChanged("ToVoltage"); }
        }

        /// <summary>
        /// The current limit during the voltage ramp.
        /// </summary>
        public PowerSourceSettingRange VoltRampCurrLim
        {
            get { return voltRampCurrLim; }
            set { voltRampCurrLim = value; RaisePropertyChanged("VoltRampCurrLim"); }
        }

        /// <summary>
        /// The time of the voltage ramp.
        /// </summary>
        public PowerSourceSettingRange VoltRampTime
        {
            get { return voltRampTime; }
            set { voltRampTime = value; RaisePropertyChanged("VoltRampTime"); }
        }

        /// <summary>
        /// The current the current ramp starts at.
        /// </summary>
        public PowerSourceSettingRange FromCurrent
        {
            get { return fromCurrent; }
            set { fromCurrent = value; RaisePropertyChanged("FromCurrent"); }
        }

        /// <summary>
        /// The current the current ramp ends at.
        /// </summary>
        public PowerSourceSettingRange ToCurrent
        {
            get { return toCurrent; }
            set { toCurrent = value; RaisePropertyChanged("ToCurrent"); }
        }

        /// <summary>
        /// The voltage during the current ramp.
        /// </summary>
        public PowerSourceSettingRange CurrRampVoltage
        {
            get { return currRampVoltage; }
            set { currRampVoltage = value; RaisePropertyChanged("CurrRampVoltage"); }
        }

        /// <summary>
        /// The time of the current ramp.
        /// </summary>
        public PowerSourceSettingRange CurrRampTime
        {
            get { return currRampTime; }
            set { currRampTime = value; RaisePropertyChanged("CurrRampTime"); }
        }

        /// <summary>
        /// The caption of the voltage ramp's trigger/abort button.
        /// </summary>
        public string VoltTriggerOrAbortText
        {
            get { return voltTriggerOrAbortText; }
            set { voltTriggerOrAbortText = value; RaisePropertyChanged("VoltTriggerOrAbortText"); }
        }

        /// <summary>
        /// The caption of the current ramp's trigger/abort button.
        /// </summary>
        public string CurrTriggerOrAbortText
        {
            get { return currTriggerOrAbortText; }
            set { currTriggerOrAbortText = value; RaisePropertyChanged("CurrTriggerOrAbortText"); }
        }

        /// <summary>
        /// Enables the voltage ramp's trigger/abort button.
        /// </summary>
        public bool IsVoltTrigOrAbortBtnEnabled
        {
            get { return isVoltTrigOrAbortBtnEnabled; }
            set { isVoltTrigOrAbortBtnEnabled = value; RaisePropertyChanged("IsVoltTrigOrAbortBtnEnabled"); }
        }

        /// <summary>
        /// Enables the current ramp's trigger/abort button.
        /// </summary>
        public bool IsCurrTrigOrAbortBtnEnabled
        {
            get { return isCurrTrigOrAbortBtnEnabled; }
            set { isCurrTrigOrAbortBtnEnabled = value; RaisePropertyChanged("IsCurrTrigOrAbortBtnEnabled"); }
        }

        /// <summary>
        /// Set when the voltage ramp is aborted; ends the wait for a hardware trigger.
        /// </summary>
        public bool IsVoltRampAborted
        {
            get { return isVoltRampAborted; }
            set { isVoltRampAborted = value; RaisePropertyChanged("IsVoltRampAborted"); }
        }

        /// <summary>
        /// Set when the current ramp is aborted; ends the wait for a hardware trigger.
        /// </summary>
        public bool IsCurrRampAborted
        {
            get { return isCurrRampAborted; }
            set { isCurrRampAborted = value; RaisePropertyChanged("IsCurrRampAborted"); }
        }

        /// <summary>
        /// The voltage ramp starts on a software trigger.
        /// </summary>
        public bool IsVoltRampSWTrigger
        {
            get { return isVoltRampSWTrigger; }
            set { isVoltRampSWTrigger = value; RaisePropertyChanged("IsVoltRampSWTrigger"); }
        }

        /// <summary>
        /// The voltage ramp starts on a hardware trigger.
        /// </summary>
        public bool IsVoltRampHWTrigger
        {
            get { return isVoltRampHWTrigger; }
            set { isVoltRampHWTrigger = value; RaisePropertyChanged("IsVoltRampHWTrigger"); }
        }

        /// <summary>
        /// The voltage ramp starts at once.
        /// </summary>
        public bool IsVoltRampImmediateTrigger
        {
            get { return isVoltRampImmediateTrigger; }
            set { isVoltRampImmediateTrigger = value; RaisePropertyChanged("IsVoltRampImmediateTrigger"); }
        }

        /// <summary>
        /// The current ramp starts on a software trigger.
        /// </summary>
        public bool IsCurrRampSWTrigger
        {
            get { return isCurrRampSWTrigger; }
            set { isCurrRampSWTrigger = value; RaisePropertyChanged("IsCurrRampSWTrigger"); }
        }

        /// <summary>
        /// The current ramp starts on a hardware trigger.
        /// </summary>
        public bool IsCurrRampHWTrigger
        {
            get { return isCurrRampHWTrigger; }
            set { isCurrRampHWTrigger = value; RaisePropertyChanged("IsCurrRampHWTrigger"); }
        }

        /// <summary>
        /// The current ramp starts at once.
        /// </summary>
        public bool IsCurrRampImmediateTrigger
        {
            get { return isCurrRampImmediateTrigger; }
            set { isCurrRampImmediateTrigger = value; RaisePropertyChanged("IsCurrRampImmediateTrigger"); }
        }

        /// <summary>
        /// Writes the voltage from before the ramp back after the voltage ramp.
        /// </summary>
        public bool IsVoltReturnToStartVoltage
        {
            get { return isVoltReturnToStartVoltage; }
            set { isVoltReturnToStartVoltage = value; RaisePropertyChanged("IsVoltReturnToStartVoltage"); }
        }

        /// <summary>
        /// Writes the current from before the ramp back after the current ramp.
        /// </summary>
        public bool IsCurrReturnToStartCurrent
        {
            get { return isCurrReturnToStartCurrent; }
            set { isCurrReturnToStartCurrent = value; RaisePropertyChanged("IsCurrReturnToStartCurrent"); }
        }

        /// <summary>
        /// Sends the voltage ramp settings to the source.
        /// </summary>
        public RelayCommand<string> InitializeVoltageRampCommand { get; set; }

        /// <summary>
        /// Sends the current ramp settings to the source.
        /// </summary>
        public RelayCommand<string> InitializeCurrRampCommand { get; set; }

        /// <summary>
        /// Triggers the voltage ramp, or aborts it while it runs.
        /// </summary>
        public RelayCommand<string> TrigOrAbortVoltageRampCommand { get; set; }

        /// <summary>
        /// Triggers the current ramp, or aborts it while it runs.
        /// </summary>
        public RelayCommand<string> TrigOrAbortCurrentRampCommand { get; set; }

        /// <summary>
        /// Aborts the ramp.
        /// </summary>
        public RelayCommand<string> VoltRampCancelCommand { get; set; }

        /// <summary>
        /// Aborts the ramp.
        /// </summary>
        public RelayCommand<string> CurrRampCancelCommand { get; set; }
    }
}
