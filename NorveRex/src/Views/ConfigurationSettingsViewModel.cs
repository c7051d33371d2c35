/*
 * Holds the editable state of a configuration screen as bindable properties: averaging sample
 * ranges, a set of PONS values, pre-profiling values with a list of profile names, and an ASTDC
 * group with external reference option lists and ranges. Nearly every property is a backing field
 * plus a setter that stores the value and raises PropertyChanged under its own name, which keeps
 * the view and the code that fills these values in step through data binding. SteadyState and
 * HardwareLimit are read straight from the DeviceContext singleton instead of being stored here.
 * The command properties are never assigned inside the class, so the code that builds this view
 * model has to set them before the view invokes them. On construction the instance resolves the
 * shared ApplicationController and registers itself with it.
 */
using NorveRex.Controller;
using NorveRex.Controls;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using NorveRex.PresentationEntities;
using PowerSeries.UiPlugin.Core;
using System.Collections.ObjectModel;
using System.Windows.Input;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Services;
using System.Windows;
using System.Timers;
using PowerSeries.Common;

namespace NorveRex.Views
{
    public class ConfigurationSettingsViewModel : ViewModelBase, IViewModel
    {
        /// <summary>
        /// Resolved once in the constructor and used only for the registration call; no other
        /// member of this class reads it.
        /// </summary>
        private ApplicationController controller;

        #region Commands

        /// <summary>
        /// Null until assigned from outside; a button bound to a null command runs nothing when
        /// clicked.
        /// </summary>
        public ICommand SaveSettingsCommand { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Pass-through to the singleton's SteadyState with no backing field and no change
        /// notification from this class. If DeviceContext swaps in a different object, bindings
        /// that went through this property keep the old one until they read it again.
        /// </summary>
        public PresentationEntities.SteadyState SteadyState
        {
            get { return DeviceContext.Instance.SteadyState; }
        }
        private PowerSourceSettingRange _voltageAvgSamples;
        /// <summary>
        /// Each setter below follows one pattern: store the value, then raise PropertyChanged with
        /// a literal name. That name must match the property name exactly because bindings listen
        /// by that string, and a mismatch leaves the view showing stale data without any error. The
        /// event fires on every assignment, even when the new value equals the old one.
        /// </summary>
        public PowerSourceSettingRange VoltageAvgSamples
        {
            get { return _voltageAvgSamples; }
            set
            {
                _voltageAvgSamples = value;
                RaisePropertyChanged("VoltageAvgSamples");
            }
        }

        private PowerSourceSettingRange _currentAvgSamples;
        public PowerSourceSettingRange CurrentAvgSamples
        {
            get { return _currentAvgSamples; }
            set
            {
                _currentAvgSamples = value;
                RaisePropertyChanged("CurrentAvgSamples");
            }
        }

        private PowerSourceSettingRange _totalSystemCurrent;
        public PowerSourceSettingRange TotalSystemCurrent
        {
            get { return _totalSystemCurrent; }
            set
            {
                _totalSystemCurrent = value;
                RaisePropertyChanged("TotalSystemCurrent");
            }
        }

        /// <summary>
        /// Plain flag; nothing in this class reads it or changes any other property when it flips.
        /// </summary>
        private bool _isDefaultCurrentChecked;
        public bool IsDefaultCurrentChecked
        {
            get { return _isDefaultCurrentChecked; }
            set
            {
                _isDefaultCurrentChecked = value;
                RaisePropertyChanged("IsDefaultCurrentChecked");
            }
        }

        /// <summary>
        /// Unit label texts for the voltage, current, OVP and power ExtFS settings. They are plain
        /// strings set from outside and are not tied to any of the range values.
        /// </summary>
        private string _voltExtFSUnitText;
        public string VoltExtFSUnitText
        {
            get { return _voltExtFSUnitText; }
            set
            {
                _voltExtFSUnitText = value;
                RaisePropertyChanged("VoltExtFSUnitText");
            }
        }

        private string _currExtFSUnitText;
        public string CurrExtFSUnitText
        {
            get { return _currExtFSUnitText; }
            set
            {
                _currExtFSUnitText = value;
                RaisePropertyChanged("CurrExtFSUnitText");
            }
        }

        private string _ovpExtFSUnitText;
        public string OvpExtFSUnitText
        {
            get { return _ovpExtFSUnitText; }
            set
            {
                _ovpExtFSUnitText = value;
                RaisePropertyChanged("OvpExtFSUnitText");
            }
        }

        private string _powExtFSUnitText;
        public string PowExtFSUnitText
        {
            get { return _powExtFSUnitText; }
            set
            {
                _powExtFSUnitText = value;
                RaisePropertyChanged("PowExtFSUnitText");
            }
        }

        #region Commands

        /// <summary>
        /// Like SaveSettingsCommand, these three commands are only declared here and must be
        /// assigned by the code that owns the view model.
        /// </summary>
        public ICommand SavePONSCommand { get; set; }
        public ICommand SaveASTDCPONSCommand { get; set; }
        public ICommand LoadFromDeviceCommand { get; set; }

        #endregion

        /// <summary>
        /// Read from the DeviceContext singleton on every get, like SteadyState, with no
        /// notification from this class.
        /// </summary>
        public HardwareLimit HardwareLimit
        {
            get { return DeviceContext.Instance.HardwareLimit; }
        }

        private PowerSourceSettingRange _voltagePONS;
        public PowerSourceSettingRange VoltagePONS
        {
            get { return _voltagePONS; }
            set
            {
                _voltagePONS = value;
                RaisePropertyChanged("VoltagePONS");
            }
        }

        private PowerSourceSettingRange _currentPONS;
        public PowerSourceSettingRange CurrentPONS
        {
            get { return _currentPONS; }
            set
            {
                _currentPONS = value;
                RaisePropertyChanged("CurrentPONS");
            }
        }

        private PowerSourceSettingRange _ovpPONS;
        /// <summary>
        /// The raised name is the upper-case "OVPPONS", matching this property. The ASTDC
        /// counterpart further down is spelled OvpPONSASTDC, and each string follows its own
        /// property.
        /// </summary>
        public PowerSourceSettingRange OVPPONS
        {
            get { return _ovpPONS; }
            set
            {
                _ovpPONS = value;
                RaisePropertyChanged("OVPPONS");
            }
        }

        /// <summary>
        /// Unlike the other PONS values this is a bare double, not a PowerSourceSettingRange, so a
        /// binding reaches the number directly.
        /// </summary>
        private double _currAvgSamplesPONS;
        public double CurrAvgSamplesPONS
        {
            get { return _currAvgSamplesPONS; }
            set
            {
                _currAvgSamplesPONS = value;
                RaisePropertyChanged("CurrAvgSamplesPONS");
            }
        }

        private bool _isPONSRelayOn;
        public bool IsPONSRelayOn
        {
            get { return _isPONSRelayOn; }
            set
            {
                _isPONSRelayOn = value;
                RaisePropertyChanged("IsPONSRelayOn");
            }
        }

        #region PreProfiling

        /// <summary>
        /// Backing field for ProfileList; it stays null until a list is assigned, and until then a
        /// bound list has no items to show.
        /// </summary>
        private ObservableCollection<string> profileList;


        #region Commands

        public ICommand SaveProfileCommand { get; set; }
        public ICommand ApplyProfileCommand { get; set; }

        #endregion

        /// <summary>
        /// Replacing the whole collection raises PropertyChanged, so bindings switch to the new
        /// instance. Adding or removing names in the existing collection is reported by
        /// ObservableCollection itself and needs no call here.
        /// </summary>
        public ObservableCollection<string> ProfileList
        {
            get { return profileList; }
            set
            {
                profileList = value;
                RaisePropertyChanged("ProfileList");
            }
        }

        private string profileName;
        /// <summary>
        /// Stored exactly as given, with no trimming, emptiness check or uniqueness check against
        /// ProfileList.
        /// </summary>
        public string ProfileName
        {
            get { return profileName; }
            set
            {
                profileName = value;
                RaisePropertyChanged("ProfileName");
            }
        }

        private PowerSourceSettingRange _voltageProfile;
        public PowerSourceSettingRange VoltageProfile
        {
            get { return _voltageProfile; }
            set
            {
                _voltageProfile = value;
                RaisePropertyChanged("VoltageProfile");
            }
        }

        private PowerSourceSettingRange _currentProfile;
        public PowerSourceSettingRange CurrentProfile
        {
            get { return _currentProfile; }
            set
            {
                _currentProfile = value;
                RaisePropertyChanged("CurrentProfile");
            }
        }

        private PowerSourceSettingRange _ovpProfile;
        public PowerSourceSettingRange OVPProfile
        {
            get { return _ovpProfile; }
            set
            {
                _ovpProfile = value;
                RaisePropertyChanged("OVPProfile");
            }
        }

        private bool _isProfileRelayOn;
        /// <summary>
        /// Kept separate from IsPONSRelayOn and IsPONSASTDCRelayOn; the three relay flags are
        /// independent and are never copied into one another here.
        /// </summary>
        public bool IsProfileRelayOn
        {
            get { return _isProfileRelayOn; }
            set
            {
                _isProfileRelayOn = value;
                RaisePropertyChanged("IsProfileRelayOn");
            }
        }

        #endregion

        #region ASTDC Prog Supply

        /// <summary>
        /// The ASTDC group repeats the PONS pattern and adds soft limits, power and measurement
        /// averaging ranges. Each has its own field, so these values can differ from the plain PONS
        /// ones.
        /// </summary>
        private PowerSourceSettingRange _voltagePONSASTDC;
        public PowerSourceSettingRange VoltagePONSASTDC
        {
            get { return _voltagePONSASTDC; }
            set
            {
                _voltagePONSASTDC = value;
                RaisePropertyChanged("VoltagePONSASTDC");
            }
        }

        private PowerSourceSettingRange _currentPONSASTDC;
        public PowerSourceSettingRange CurrentPONSASTDC
        {
            get { return _currentPONSASTDC; }
            set
            {
                _currentPONSASTDC = value;
                RaisePropertyChanged("CurrentPONSASTDC");
            }
        }

        private PowerSourceSettingRange _ovpPONSASTDC;
        public PowerSourceSettingRange OvpPONSASTDC
        {
            get { return _ovpPONSASTDC; }
            set
            {
                _ovpPONSASTDC = value;
                RaisePropertyChanged("OvpPONSASTDC");
            }
        }

        private PowerSourceSettingRange _currentSoftLimPONSASTDC;
        public PowerSourceSettingRange CurrentSoftLimPONSASTDC
        {
            get { return _currentSoftLimPONSASTDC; }
            set
            {
                _currentSoftLimPONSASTDC = value;
                RaisePropertyChanged("CurrentSoftLimPONSASTDC");
            }
        }

        private PowerSourceSettingRange _voltageSoftLimPONSASTDC;
        public PowerSourceSettingRange VoltageSoftLimPONSASTDC
        {
            get { return _voltageSoftLimPONSASTDC; }
            set
            {
                _voltageSoftLimPONSASTDC = value;
                RaisePropertyChanged("VoltageSoftLimPONSASTDC");
            }
        }

        private PowerSourceSettingRange _powerPONSASTDC;
        public PowerSourceSettingRange PowerPONSASTDC
        {
            get { return _powerPONSASTDC; }
            set
            {
                _powerPONSASTDC = value;
                RaisePropertyChanged("PowerPONSASTDC");
            }
        }

        private bool _isPONSASTDCRelayOn;
        public bool IsPONSASTDCRelayOn
        {
            get { return _isPONSASTDCRelayOn; }
            set
            {
                _isPONSASTDCRelayOn = value;
                RaisePropertyChanged("IsPONSASTDCRelayOn");
            }
        }

        private PowerSourceSettingRange _currMeasAvgPONSASTDC;
        public PowerSourceSettingRange CurrMeasAvgPONSASTDC
        {
            get { return _currMeasAvgPONSASTDC; }
            set
            {
                _currMeasAvgPONSASTDC = value;
                RaisePropertyChanged("CurrMeasAvgPONSASTDC");
            }
        }


        private PowerSourceSettingRange _voltMeasAvgPONSASTDC;
        public PowerSourceSettingRange VoltMeasAvgPONSASTDC
        {
            get { return _voltMeasAvgPONSASTDC; }
            set
            {
                _voltMeasAvgPONSASTDC = value;
                RaisePropertyChanged("VoltMeasAvgPONSASTDC");
            }
        }

        #region External Ref

        /// <summary>
        /// As auto-properties these option lists raise no PropertyChanged. They have to be assigned
        /// before the view binds or be filled in place afterward; otherwise the view keeps the
        /// earlier collection.
        /// </summary>
        public ObservableCollectionEx<OptionItem<ASTDCPONSExternalRefSource>> ASTDCPONSExternalRefSources { get; set; }
        public ObservableCollectionEx<OptionItem<ASTDCPONSRegulationMode>> ASTDCPONSRegulationModes { get; set; }
        public ObservableCollectionEx<OptionItem<ASTDCPONSCurrRefMode>> ASTDCPONSCurrRefModes { get; set; }
        public ObservableCollectionEx<OptionItem<ASTDCPONSVoltRefMode>> ASTDCPONSVoltRefModes { get; set; }
        public ObservableCollectionEx<OptionItem<ASTDCPONSPowRefMode>> ASTDCPONSPowRefModes { get; set; }
        public ObservableCollectionEx<OptionItem<ASTDCPONSOVPRefMode>> ASTDCPONSOVPRefModes { get; set; }
        /// <summary>
        /// Both visibility flags are set only from outside; this class does not derive them from
        /// the selected reference modes.
        /// </summary>
        private bool _isPONSPOWRefModeVisible;
        public bool IsPONSPOWRefModeVisible
        {
            get { return _isPONSPOWRefModeVisible; }
            set
            {
                _isPONSPOWRefModeVisible = value;
                RaisePropertyChanged("IsPONSPOWRefModeVisible");
            }
        }

        private bool _is420mAModeVisible;
        public bool Is420mAModeVisible
        {
            get { return _is420mAModeVisible; }
            set
            {
                _is420mAModeVisible = value;
                RaisePropertyChanged("Is420mAModeVisible");
            }
        }

        /// <summary>
        /// The current, OV, voltage and power reference ranges are stored independently, and this
        /// class does not check them against HardwareLimit.
        /// </summary>
        private PowerSourceSettingRange _aSTDCPONSCurrRefFSCRanges;
        public PowerSourceSettingRange ASTDCPONSCurrRefFSCRanges
        {
            get { return _aSTDCPONSCurrRefFSCRanges; }
            set
            {
                _aSTDCPONSCurrRefFSCRanges = value;
                RaisePropertyChanged("ASTDCPONSCurrRefFSCRanges");
            }
        }

        private PowerSourceSettingRange _aSTDCPONSOVRefFSCRanges;
        public PowerSourceSettingRange ASTDCPONSOVRefFSCRanges
        {
            get { return _aSTDCPONSOVRefFSCRanges; }
            set
            {
                _aSTDCPONSOVRefFSCRanges = value;
                RaisePropertyChanged("ASTDCPONSOVRefFSCRanges");
            }
        }

        private PowerSourceSettingRange _aSTDCPONSVoltRefFSCRanges;
        public PowerSourceSettingRange ASTDCPONSVoltRefFSCRanges
        {
            get { return _aSTDCPONSVoltRefFSCRanges; }
            set
            {
                _aSTDCPONSVoltRefFSCRanges = value;
                RaisePropertyChanged("ASTDCPONSVoltRefFSCRanges");
            }
        }

        private PowerSourceSettingRange _aSTDCPONSPowRefFSCRanges;
        public PowerSourceSettingRange ASTDCPONSPowRefFSCRanges
        {
            get { return _aSTDCPONSPowRefFSCRanges; }
            set
            {
                _aSTDCPONSPowRefFSCRanges = value;
                RaisePropertyChanged("ASTDCPONSPowRefFSCRanges");
            }
        }
        #endregion

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Resolves the ApplicationController registered under the name "ApplicationController" and
        /// registers this instance with it, so the controller can reach this view model later. The
        /// as-cast yields null if the resolved object is of another type, and the following call
        /// would then throw NullReferenceException.
        /// </summary>
        public ConfigurationSettingsViewModel()
        {
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            controller.RegisterViewModel(this);
        }
        #endregion
    }
}
