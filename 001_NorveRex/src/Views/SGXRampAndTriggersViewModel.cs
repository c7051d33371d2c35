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

        public PowerSourceSettingRange FromVoltage
        {
            get { return fromVoltage; }
            set { fromVoltage = value; RaisePropertyChanged("FromVoltage"); }
        }

        public PowerSourceSettingRange ToVoltage
        {
            get { return toVoltage; }
            set { toVoltage = value; RaisePropertyChanged("ToVoltage"); }
        }

        public PowerSourceSettingRange VoltRampCurrLim
        {
            get { return voltRampCurrLim; }
            set { voltRampCurrLim = value; RaisePropertyChanged("VoltRampCurrLim"); }
        }

        public PowerSourceSettingRange VoltRampTime
        {
            get { return voltRampTime; }
            set { voltRampTime = value; RaisePropertyChanged("VoltRampTime"); }
        }

        public PowerSourceSettingRange FromCurrent
        {
            get { return fromCurrent; }
            set { fromCurrent = value; RaisePropertyChanged("FromCurrent"); }
        }

        public PowerSourceSettingRange ToCurrent
        {
            get { return toCurrent; }
            set { toCurrent = value; RaisePropertyChanged("ToCurrent"); }
        }

        public PowerSourceSettingRange CurrRampVoltage
        {
            get { return currRampVoltage; }
            set { currRampVoltage = value; RaisePropertyChanged("CurrRampVoltage"); }
        }

        public PowerSourceSettingRange CurrRampTime
        {
            get { return currRampTime; }
            set { currRampTime = value; RaisePropertyChanged("CurrRampTime"); }
        }

        public string VoltTriggerOrAbortText
        {
            get { return voltTriggerOrAbortText; }
            set { voltTriggerOrAbortText = value; RaisePropertyChanged("VoltTriggerOrAbortText"); }
        }

        public string CurrTriggerOrAbortText
        {
            get { return currTriggerOrAbortText; }
            set { currTriggerOrAbortText = value; RaisePropertyChanged("CurrTriggerOrAbortText"); }
        }

        public bool IsVoltTrigOrAbortBtnEnabled
        {
            get { return isVoltTrigOrAbortBtnEnabled; }
            set { isVoltTrigOrAbortBtnEnabled = value; RaisePropertyChanged("IsVoltTrigOrAbortBtnEnabled"); }
        }

        public bool IsCurrTrigOrAbortBtnEnabled
        {
            get { return isCurrTrigOrAbortBtnEnabled; }
            set { isCurrTrigOrAbortBtnEnabled = value; RaisePropertyChanged("IsCurrTrigOrAbortBtnEnabled"); }
        }

        public bool IsVoltRampAborted
        {
            get { return isVoltRampAborted; }
            set { isVoltRampAborted = value; RaisePropertyChanged("IsVoltRampAborted"); }
        }

        public bool IsCurrRampAborted
        {
            get { return isCurrRampAborted; }
            set { isCurrRampAborted = value; RaisePropertyChanged("IsCurrRampAborted"); }
        }

        public bool IsVoltRampSWTrigger
        {
            get { return isVoltRampSWTrigger; }
            set { isVoltRampSWTrigger = value; RaisePropertyChanged("IsVoltRampSWTrigger"); }
        }

        public bool IsVoltRampHWTrigger
        {
            get { return isVoltRampHWTrigger; }
            set { isVoltRampHWTrigger = value; RaisePropertyChanged("IsVoltRampHWTrigger"); }
        }

        public bool IsVoltRampImmediateTrigger
        {
            get { return isVoltRampImmediateTrigger; }
            set { isVoltRampImmediateTrigger = value; RaisePropertyChanged("IsVoltRampImmediateTrigger"); }
        }

        public bool IsCurrRampSWTrigger
        {
            get { return isCurrRampSWTrigger; }
            set { isCurrRampSWTrigger = value; RaisePropertyChanged("IsCurrRampSWTrigger"); }
        }

        public bool IsCurrRampHWTrigger
        {
            get { return isCurrRampHWTrigger; }
            set { isCurrRampHWTrigger = value; RaisePropertyChanged("IsCurrRampHWTrigger"); }
        }

        public bool IsCurrRampImmediateTrigger
        {
            get { return isCurrRampImmediateTrigger; }
            set { isCurrRampImmediateTrigger = value; RaisePropertyChanged("IsCurrRampImmediateTrigger"); }
        }

        public bool IsVoltReturnToStartVoltage
        {
            get { return isVoltReturnToStartVoltage; }
            set { isVoltReturnToStartVoltage = value; RaisePropertyChanged("IsVoltReturnToStartVoltage"); }
        }

        public bool IsCurrReturnToStartCurrent
        {
            get { return isCurrReturnToStartCurrent; }
            set { isCurrReturnToStartCurrent = value; RaisePropertyChanged("IsCurrReturnToStartCurrent"); }
        }

        public RelayCommand<string> InitializeVoltageRampCommand { get; set; }

        public RelayCommand<string> InitializeCurrRampCommand { get; set; }

        public RelayCommand<string> TrigOrAbortVoltageRampCommand { get; set; }

        public RelayCommand<string> TrigOrAbortCurrentRampCommand { get; set; }

        public RelayCommand<string> VoltRampCancelCommand { get; set; }

        public RelayCommand<string> CurrRampCancelCommand { get; set; }
    }
}
