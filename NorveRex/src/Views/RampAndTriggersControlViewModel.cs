/*
 * Holds the bindable settings for a ramp, trigger and pulse control view, grouped as voltage ramp,
 * current ramp, triggered levels and pulse values. Every settable property stores its backing
 * field and then calls RaisePropertyChanged with its own name, so a bound view rereads it.
 * Steady-state values are not kept here but read from the shared DeviceContext instance on each
 * access. The constructor assigns nothing, so every setting starts null or false and every command
 * starts null until something outside sets it.
 */
using Unity;
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;
using PowerSeries.Services.CommunicationService;
using System;
using System.Windows;

namespace NorveRex.Views
{
    public class RampAndTriggersControlViewModel : BaseViewModel
    {
        /// <summary>
        /// A target level and its ramp time are held as separate ranges, so either can be replaced
        /// without touching the other.
        /// </summary>
        private PowerSourceSettingRange _rampVoltage;
        private PowerSourceSettingRange _rampVoltageTime;
        private Boolean _isVoltageTriggered;

        private PowerSourceSettingRange _rampCurrent;
        private PowerSourceSettingRange _rampCurrentTime;
        private Boolean _isCurrentTriggered;

        /// <summary>
        /// These fields keep their spelling because the notification strings in the setters below
        /// must match the property names exactly.
        /// </summary>
        private PowerSourceSettingRange _triggerredVoltage;
        private PowerSourceSettingRange _triggerredCurrent;

        private PowerSourceSettingRange _pulseVoltage1;
        private PowerSourceSettingRange _pulseVoltage2;
        private PowerSourceSettingRange _pulseVoltageTime;
        private Boolean _isPulseButtonEnabled;
        
        /// <summary>
        /// Read through the singleton on every get and never cached, so bindings see whichever
        /// SteadyState object DeviceContext holds at that moment.
        /// </summary>
        public PresentationEntities.SteadyState SteadyState => DeviceContext.Instance.SteadyState;

        /// <summary>
        /// Commands take a string parameter, usually the binding's CommandParameter.
        /// </summary>
        public RelayCommand<string> PrintCommand { get; set; }
        public RelayCommand<string> ShowTestReportCommand { get; set; }
        public RelayCommand<string> RampTrigger { get; set; }
        public RelayCommand<string> VITrigger { get; set; }
        public RelayCommand<string> Abort { get; set; }

        public RelayCommand<string> InitiateVoltageRamp { get; set; }
        public RelayCommand<string> InitiateCurrentRamp { get; set; }
        public RelayCommand<string> InitiateTriggeredVoltage { get; set; }
        public RelayCommand<string> InitiateTriggeredCurrent { get; set; }
        public RelayCommand<string> StartPulse { get; set; }

        /// <summary>
        /// Nothing is set up here, so any binding that reads a setting before it is assigned sees
        /// null.
        /// </summary>
        public RampAndTriggersControlViewModel()
        {  
        }         

        public PowerSourceSettingRange RampVoltage
        {
            get { return _rampVoltage; }
            // Notifies even when the new value equals the old one, so assigning the same range
            // again still refreshes bound controls.
            set { _rampVoltage = value; RaisePropertyChanged("RampVoltage"); }
        }
        
        public PowerSourceSettingRange RampVoltageTime
        {
            get { return _rampVoltageTime; }
            set { _rampVoltageTime = value; RaisePropertyChanged("RampVoltageTime"); }
        }
        
        public Boolean IsVoltageTriggered
        {
            get { return _isVoltageTriggered; }
            set { _isVoltageTriggered = value; RaisePropertyChanged("IsVoltageTriggered"); }
        }
        
        public PowerSourceSettingRange RampCurrent
        {
            get { return _rampCurrent; }
            set { _rampCurrent = value; RaisePropertyChanged("RampCurrent"); }
        }
       
        public PowerSourceSettingRange RampCurrentTime
        {
            get { return _rampCurrentTime; }
            set { _rampCurrentTime = value; RaisePropertyChanged("RampCurrentTime"); }
        }
        
        public Boolean IsCurrentTriggered
        {
            get { return _isCurrentTriggered; }
            set { _isCurrentTriggered = value; RaisePropertyChanged("IsCurrentTriggered"); }
        }

        public PowerSourceSettingRange TriggerredVoltage
        {
            get { return _triggerredVoltage; }
            // The string must stay "TriggerredVoltage", since a correctly spelled name would not
            // match the property and bound controls would not refresh.
            set { _triggerredVoltage = value; RaisePropertyChanged("TriggerredVoltage"); }
        }
        
        public PowerSourceSettingRange TriggerredCurrent
        {
            get { return _triggerredCurrent; }
            set { _triggerredCurrent = value; RaisePropertyChanged("TriggerredCurrent"); }
        }

        public PowerSourceSettingRange PulseVoltage1
        {
            get { return _pulseVoltage1; }
            set { _pulseVoltage1 = value; RaisePropertyChanged("PulseVoltage1"); }
        }
        
        public PowerSourceSettingRange PulseVoltage2
        {
            get { return _pulseVoltage2; }
            set { _pulseVoltage2 = value; RaisePropertyChanged("PulseVoltage2"); }
        }
        
        public PowerSourceSettingRange PulseVoltageTime
        {
            get { return _pulseVoltageTime; }
            set { _pulseVoltageTime = value; RaisePropertyChanged("PulseVoltageTime"); }
        }
        
        public Boolean IsPulseButtonEnabled
        {
            get { return _isPulseButtonEnabled; }
            // Raising the change here lets a bound button's IsEnabled follow this flag without a
            // command CanExecute check.
            set { _isPulseButtonEnabled = value; RaisePropertyChanged("IsPulseButtonEnabled"); }
        }
    }
}
