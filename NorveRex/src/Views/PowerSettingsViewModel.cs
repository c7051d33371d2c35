/*
 * Holds the bindable state of a power source settings screen: option lists for mode selectors,
 * numeric setpoints, setting-range objects for sync values, power and per-phase R, L and C loads,
 * and many boolean flags a view can bind to for showing or enabling controls. Most value and flag
 * properties store the value and then raise PropertyChanged under their own name, so a bound view
 * refreshes. The option lists, commands, clipLevels and CurrentLimitRange are plain properties
 * that notify nothing when replaced. The constructor resolves the ApplicationController from the
 * shared Unity container, registers itself with it, and only then creates the collections and
 * range objects.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.UiPlugin.Core;
using Unity;
using System.Xml.Serialization;
using PowerSeries.Common.Enums;
using System.Threading;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;


namespace NorveRex.Views
{
    /// <summary>
    /// Each instance hands itself to the ApplicationController while it is being constructed, so
    /// creating one has a side effect on the controller.
    /// </summary>
    public class PowerSettingsViewModel : ViewModelBase, IViewModel
    {
        /// <summary>
        /// Set once in the constructor and not reassigned in this class; it is null only if the
        /// container returns something that is not an ApplicationController, and construction then
        /// fails at the RegisterViewModel call.
        /// </summary>
        ApplicationController controller = null;

        /// <summary>
        /// Public and not assigned in this class, so it stays null until other code sets it;
        /// anything that cancels through it has to handle that null.
        /// </summary>
        public CancellationTokenSource runTaskCancellationTokenSource;

        #region Traffic Light Properties
        /// <summary>
        /// Each OptionItem list is created empty by the constructor and gets no items there. The
        /// setter is a plain auto-property, so assigning a new list after binding raises no
        /// PropertyChanged and a bound selector keeps showing the old instance.
        /// </summary>
        public ObservableCollectionEx<OptionItem<VoltageMode>> VoltageModes
        { get; set; }

        /// <summary>
        /// public ObservableCollection<int> clipLevels { get; set; } created because in GUI it is refered as clipLevels not ClipLevels hence in runtime it was
        /// throwing issue for not finding the property. It is only for Clip level Value selection.
        /// </summary>
        public ObservableCollection<int> clipLevels { get; set; }
        public ObservableCollectionEx<OptionItem<OperatingMode>> OperatingModes
        { get; set; }

        public ObservableCollectionEx<OptionItem<EUTEMCClass_pons>> IEC413Classes
        { get; set; }

        public ObservableCollectionEx<OptionItem<ProtectionMode>> ProtectionModes
        { get; set; }

        public ObservableCollectionEx<OptionItem<VoltageRangeMode>> VoltageRanges
        { get; set; }

        public ObservableCollectionEx<OptionItem<ELoadMode>> EloadModes
        { get; set; }

        public ObservableCollectionEx<OptionItem<CurrentMode>> CurrentProgramModes
        { get; set; }

        public ObservableCollectionEx<OptionItem<PONSPhaseMode>> PhaseModes
        {
            get;
            set;
        }

        public ObservableCollectionEx<OptionItem<SenseMode>> SenseModes
        { get; set; }

        public ObservableCollectionEx<OptionItem<ReferenceMode>> ReferenceModes
        { get; set; }

        public ObservableCollectionEx<OptionItem<AlcMode>> AlcModes
        { get; set; }

        public ObservableCollectionEx<OptionItem<WaveformGroup>> WaveformGroups
        { get; set; }

        public ObservableCollectionEx<OptionItem<OutputRelayState>> OutputRelayStates
        { get; set; }

        public ObservableCollectionEx<OptionItem<ClockSourceMode>> ClockModes
        { get; set; }

        /// <summary>
        /// Private storage behind PhaseSelection; assigning it directly skips the PhaseSelection
        /// change notification the public property raises.
        /// </summary>
        private ObservableCollectionEx<PhaseEntity> phaseSelection { get; set; }

        /// <summary>
        /// Neither command is assigned in this class, so a view bound to them gets null until other
        /// code sets them.
        /// </summary>
        public ICommand DownloadToDeviceCommand { get; set; }

        public ICommand LoadFromDeviceCommand { get; set; }


        /// <summary>
        /// Each get reads through the DeviceContext singleton instead of a local field; there is no
        /// setter, and this class raises no change notification for it, so a bound view does not
        /// see the singleton swapping its object.
        /// </summary>
        public NorveRex.PresentationEntities.SteadyState SteadyState
        {
            get { return DeviceContext.Instance.SteadyState; }
        }

        /// <summary>
        /// Same pass-through as SteadyState: read from the DeviceContext singleton on each get,
        /// with no setter and no notification from here.
        /// </summary>
        public HardwareLimit HardwareLimit
        {
            get { return DeviceContext.Instance.HardwareLimit; }
        }
        private Double _voltage;
        /// <summary>
        /// Stored as given with no check against VoltageLimit. The literal string passed to
        /// RaisePropertyChanged must match the property name exactly, or bindings to this property
        /// stop updating; the same holds for every setter below.
        /// </summary>
        public double Voltage
        {
            get { return _voltage; }
            set { _voltage = value; this.RaisePropertyChanged("Voltage"); }
        }
        private PowerSourceSettingRange syncVoltage;

        /// <summary>
        /// The sync voltage, phase and frequency ranges are created empty by the constructor.
        /// Assigning a new object here notifies, but edits to members inside the existing object
        /// depend on PowerSourceSettingRange itself and not on this class.
        /// </summary>
        public PowerSourceSettingRange SyncVoltage
        {
            get { return syncVoltage; }
            set { syncVoltage = value; this.RaisePropertyChanged("SyncVoltage"); }
        }
        private PowerSourceSettingRange syncPhase;

        public PowerSourceSettingRange SyncPhase
        {
            get { return syncPhase; }
            set { syncPhase = value; this.RaisePropertyChanged("SyncPhase"); }
        }
        private PowerSourceSettingRange syncFreq;

        public PowerSourceSettingRange SyncFreq
        {
            get { return syncFreq; }
            set { syncFreq = value; this.RaisePropertyChanged("SyncFreq"); }
        }
        private PowerSourceSettingRange activePower;

        public PowerSourceSettingRange ActivePower
        {
            get { return activePower; }
            set { activePower = value; this.RaisePropertyChanged("ActivePower"); }
        }
        private PowerSourceSettingRange reactivePower;

        public PowerSourceSettingRange ReactivePower
        {
            get { return reactivePower; }
            set { reactivePower = value; this.RaisePropertyChanged("ReactivePower"); }
        }
        private PowerSourceSettingRange resistiveLoad;

        /// <summary>
        /// These three load ranges are not tied to any phase; the per-phase A, B and C sets below
        /// are separate objects, and nothing here keeps them in step with these.
        /// </summary>
        public PowerSourceSettingRange ResistiveLoad
        {
            get { return resistiveLoad; }
            set { resistiveLoad = value; this.RaisePropertyChanged("ResistiveLoad"); }
        }
        private PowerSourceSettingRange capacitiveLoad;

        public PowerSourceSettingRange CapacitiveLoad
        {
            get { return capacitiveLoad; }
            set { capacitiveLoad = value; this.RaisePropertyChanged("CapacitiveLoad"); }
        }
        private PowerSourceSettingRange inductiveLoad;

        public PowerSourceSettingRange InductiveLoad
        {
            get { return inductiveLoad; }
            set { inductiveLoad = value; this.RaisePropertyChanged("InductiveLoad"); }
        }
        private PowerSourceSettingRange resistiveLoadPhaseA;

        /// <summary>
        /// Phase A's R, C and L ranges; the phase B and C sets below follow the same pattern,
        /// differing only in names and notification strings.
        /// </summary>
        public PowerSourceSettingRange ResistiveLoadPhaseA
        {
            get { return resistiveLoadPhaseA; }
            set { resistiveLoadPhaseA = value; this.RaisePropertyChanged("ResistiveLoadPhaseA"); }
        }
        private PowerSourceSettingRange capacitiveLoadPhaseA;

        public PowerSourceSettingRange CapacitiveLoadPhaseA
        {
            get { return capacitiveLoadPhaseA; }
            set { capacitiveLoadPhaseA = value; this.RaisePropertyChanged("CapacitiveLoadPhaseA"); }
        }
        private PowerSourceSettingRange inductiveLoadPhaseA;

        public PowerSourceSettingRange InductiveLoadPhaseA
        {
            get { return inductiveLoadPhaseA; }
            set { inductiveLoadPhaseA = value; this.RaisePropertyChanged("InductiveLoadPhaseA"); }
        }
        private PowerSourceSettingRange resistiveLoadPhaseB;

        /// <summary>
        /// Phase B load ranges, each created empty by the constructor and replaced only through
        /// these setters.
        /// </summary>
        public PowerSourceSettingRange ResistiveLoadPhaseB
        {
            get { return resistiveLoadPhaseB; }
            set { resistiveLoadPhaseB = value; this.RaisePropertyChanged("ResistiveLoadPhaseB"); }
        }
        private PowerSourceSettingRange capacitiveLoadPhaseB;

        public PowerSourceSettingRange CapacitiveLoadPhaseB
        {
            get { return capacitiveLoadPhaseB; }
            set { capacitiveLoadPhaseB = value; this.RaisePropertyChanged("CapacitiveLoadPhaseB"); }
        }
        private PowerSourceSettingRange inductiveLoadPhaseB;

        public PowerSourceSettingRange InductiveLoadPhaseB
        {
            get { return inductiveLoadPhaseB; }
            set { inductiveLoadPhaseB = value; this.RaisePropertyChanged("InductiveLoadPhaseB"); }
        }
        private PowerSourceSettingRange resistiveLoadPhaseC;

        /// <summary>
        /// Phase C load ranges, each created empty by the constructor.
        /// </summary>
        public PowerSourceSettingRange ResistiveLoadPhaseC
        {
            get { return resistiveLoadPhaseC; }
            set { resistiveLoadPhaseC = value; this.RaisePropertyChanged("ResistiveLoadPhaseC"); }
        }
        private PowerSourceSettingRange capacitiveLoadPhaseC;

        public PowerSourceSettingRange CapacitiveLoadPhaseC
        {
            get { return capacitiveLoadPhaseC; }
            set { capacitiveLoadPhaseC = value; this.RaisePropertyChanged("CapacitiveLoadPhaseC"); }
        }
        private PowerSourceSettingRange inductiveLoadPhaseC;

        public PowerSourceSettingRange InductiveLoadPhaseC
        {
            get { return inductiveLoadPhaseC; }
            set { inductiveLoadPhaseC = value; this.RaisePropertyChanged("InductiveLoadPhaseC"); }
        }
        private Double _ovpLrange;
        /// <summary>
        /// Low-range and high-range overvoltage setpoints. The matching OvpLrangeLimits and
        /// OvpHrangeLimits hold their bounds, but no setter here compares a value with those
        /// bounds, so out-of-range input is stored as given.
        /// </summary>
        public double OvpLrange
        {
            get { return _ovpLrange; }
            set { _ovpLrange = value; this.RaisePropertyChanged("OvpLrange"); }
        }
        private Double _ovpHrange;
        public double OvpHrange
        {
            get { return _ovpHrange; }
            set { _ovpHrange = value; this.RaisePropertyChanged("OvpHrange"); }
        }

        private bool isFreqVisible;
        /// <summary>
        /// The visibility flags are independent booleans and all read false after construction.
        /// This class derives none of them from another, so code that changes a mode must set each
        /// flag that depends on it.
        /// </summary>
        public bool IsFreqVisible
        {
            get { return isFreqVisible; }
            set { isFreqVisible = value; this.RaisePropertyChanged("IsFreqVisible"); }
        }

        private bool isWaveFormVisible;
        public bool IsWaveFormVisible
        {
            get { return isWaveFormVisible; }
            set { isWaveFormVisible = value; this.RaisePropertyChanged("IsWaveFormVisible"); }
        }

        private bool isVoltVisible;
        public bool IsVoltVisible
        {
            get { return isVoltVisible; }
            set { isVoltVisible = value; this.RaisePropertyChanged("IsVoltVisible"); }
        }

        private bool isPhaseShiftVisible;
        public bool IsPhaseShiftVisible
        {
            get { return isPhaseShiftVisible; }
            set { isPhaseShiftVisible = value; this.RaisePropertyChanged("IsPhaseShiftVisible"); }
        }

        private bool isPowerFactorVisible;
        public bool IsPowerFactorVisible
        {
            get { return isPowerFactorVisible; }
            set { isPowerFactorVisible = value; this.RaisePropertyChanged("IsPowerFactorVisible"); }
        }

        private bool isPhaseAngleVisible;
        public bool IsPhaseAngleVisible
        {
            get { return isPhaseAngleVisible; }
            set { isPhaseAngleVisible = value; this.RaisePropertyChanged("IsPhaseAngleVisible"); }
        }

        private bool isCurrentLimitVisible;
        public bool IsCurrentLimitVisible
        {
            get { return isCurrentLimitVisible; }
            set { isCurrentLimitVisible = value; this.RaisePropertyChanged("IsCurrentLimitVisible"); }
        }

        private bool isSyncFreqLimitVisible;
        public bool IsSyncFreqLimitVisible
        {
            get { return isSyncFreqLimitVisible; }
            set { isSyncFreqLimitVisible = value; this.RaisePropertyChanged("IsSyncFreqLimitVisible"); }
        }

        private bool isSyncPhaseLimitVisible;
        public bool IsSyncPhaseLimitVisible
        {
            get { return isSyncPhaseLimitVisible; }
            set { isSyncPhaseLimitVisible = value; this.RaisePropertyChanged("IsSyncPhaseLimitVisible"); }
        }

        private bool isProtectionModeVisible;
        public bool IsProtectionModeVisible
        {
            get { return isProtectionModeVisible; }
            set { isProtectionModeVisible = value; this.RaisePropertyChanged("IsProtectionModeVisible"); }
        }

        private bool isOVPLimitVisible;
        public bool IsOVPLimitVisible
        {
            get { return isOVPLimitVisible; }
            set { isOVPLimitVisible = value; this.RaisePropertyChanged("IsOVPLimitVisible"); }
        }

        private bool isOvpHighLimitVisible;
        public bool IsOvpHighLimitVisible
        {
            get { return isOvpHighLimitVisible; }
            set { isOvpHighLimitVisible = value; this.RaisePropertyChanged("IsOvpHighLimitVisible"); }
        }

        private bool isALCVisible;
        public bool IsALCVisible
        {
            get { return isALCVisible; }
            set { isALCVisible = value; this.RaisePropertyChanged("IsALCVisible"); }
        }

        private bool isClockSourceVisible;
        public bool IsClockSourceVisible
        {
            get { return isClockSourceVisible; }
            set { isClockSourceVisible = value; this.RaisePropertyChanged("IsClockSourceVisible"); }
        }
       
        private bool isEloadMode;
        /// <summary>
        /// IsEloadMode, IsSourceMode and IsGridMode are separate flags; this class does not keep
        /// them mutually exclusive, so two can be true at once.
        /// </summary>
        public bool IsEloadMode
        {
            get { return isEloadMode; }
            set { isEloadMode = value; this.RaisePropertyChanged("IsEloadMode"); }
        }

        private bool isPhaseAVisible;
        public bool IsPhaseAVisible
        {
            get { return isPhaseAVisible; }
            set { isPhaseAVisible = value; this.RaisePropertyChanged("IsPhaseAVisible"); }
        }

        private bool isPhaseBVisible;
        public bool IsPhaseBVisible
        {
            get { return isPhaseBVisible; }
            set { isPhaseBVisible = value; this.RaisePropertyChanged("IsPhaseBVisible"); }
        }

        private bool isOperatingModeVisible;
        public bool IsOperatingModeVisible
        {
            get { return isOperatingModeVisible; }
            set { isOperatingModeVisible = value; this.RaisePropertyChanged("IsOperatingModeVisible"); }
        }

        private bool isIEC413SelectionVisible;
        public bool IsIEC413SelectionVisible
        {
            get { return isIEC413SelectionVisible; }
            set { isIEC413SelectionVisible = value; this.RaisePropertyChanged("IsIEC413SelectionVisible"); }
        }

        private bool isPhaseCVisible;
        public bool IsPhaseCVisible
        {
            get { return isPhaseCVisible; }
            set { isPhaseCVisible = value; this.RaisePropertyChanged("IsPhaseCVisible"); }
        }

        private bool isSourceMode;
        public bool IsSourceMode
        {
            get { return isSourceMode; }
            set { isSourceMode = value; this.RaisePropertyChanged("IsSourceMode"); }
        }

        /// <summary>
        /// XmlSerializer writes this collection as a PhaseSelection element whose items are also
        /// named PhaseSelection and typed PhaseEntity; renaming either attribute changes the XML
        /// shape, and XML written under the old names would no longer map onto this property.
        /// </summary>
        [XmlArray("PhaseSelection")]
        [XmlArrayItem("PhaseSelection", typeof(PhaseEntity))]
        public ObservableCollectionEx<PhaseEntity> PhaseSelection
        {
            get => phaseSelection;
            set
            {
                phaseSelection = value;
                RaisePropertyChanged("PhaseSelection");
            }
        }

        /// <summary>
        /// Shares storage with the lower-case clipLevels auto-property. Assigning through this name
        /// raises ClipLevels; assigning clipLevels raises nothing. A view bound to clipLevels
        /// therefore sees only additions and removals on the same ObservableCollection instance,
        /// not a replaced list.
        /// </summary>
        public ObservableCollection<int> ClipLevels
        {
            get => clipLevels;
            set { clipLevels = value;
                RaisePropertyChanged("ClipLevels");
            }
        }

        private bool isGridMode;
        public bool IsGridMode
        {
            get { return isGridMode; }
            set { isGridMode = value; this.RaisePropertyChanged("IsGridMode"); }
        }

        #region set properties for currentprogram mode commands-
        /// <summary>
        /// IsEloadModeCurr and IsEloadModePwr are plain flags; unlike the RLC pair below, setting
        /// one does not clear the other.
        /// </summary>
        private bool isEloadModeCurr;
        public bool IsEloadModeCurr
        {
            get { return isEloadModeCurr; }
            set { isEloadModeCurr = value; this.RaisePropertyChanged("IsEloadModeCurr"); }
        }

        private bool isEloadModePwr;
        public bool IsEloadModePwr
        {
            get { return isEloadModePwr; }
            set { isEloadModePwr = value; this.RaisePropertyChanged("IsEloadModePwr"); }
        }

        private bool isNotEloadModeRlc;
        /// <summary>
        /// Normally the inverse of IsEloadModeRlc, but only because that setter writes it;
        /// assigning this property directly does not touch IsEloadModeRlc, and after construction
        /// both read false.
        /// </summary>
        public bool IsNotEloadModeRlc
        {
            get { return isNotEloadModeRlc; }
            set { isNotEloadModeRlc = value; this.RaisePropertyChanged("IsNotEloadModeRlc"); }
        }

        private bool isEloadModeRlc;
        public bool IsEloadModeRlc
        {
            get { return isEloadModeRlc; }
            set { isEloadModeRlc = value; this.RaisePropertyChanged("IsEloadModeRlc");
                // Keeps the pair complementary whenever IsEloadModeRlc is set: setting it to true
                // raises IsEloadModeRlc, then sets IsNotEloadModeRlc to false and raises that too;
                // setting it to false gives IsNotEloadModeRlc true.
                if (isEloadModeRlc)
                {
                    IsNotEloadModeRlc = false;
                }
                else
                {
                    IsNotEloadModeRlc=true;
                }
            }
        }
        #endregion

        private DeviceSettingRange voltageLimit;
        /// <summary>
        /// Bounds objects created empty in the constructor; Voltage is not clamped to VoltageLimit
        /// anywhere in this class.
        /// </summary>
        public DeviceSettingRange VoltageLimit
        {
            get { return voltageLimit; }
            set { voltageLimit = value; this.RaisePropertyChanged("VoltageLimit"); }
        }

        private DeviceSettingRange ovpLrangeLimits;
        public DeviceSettingRange OvpLrangeLimits
        {
            get { return ovpLrangeLimits; }
            set { ovpLrangeLimits = value; this.RaisePropertyChanged("OvpLrangeLimits"); }
        }

        private DeviceSettingRange ovpHrangeLimits;
        public DeviceSettingRange OvpHrangeLimits
        {
            get { return ovpHrangeLimits; }
            set { ovpHrangeLimits = value; this.RaisePropertyChanged("OvpHrangeLimits"); }
        }
        private Double _currentLimit;
        /// <summary>
        /// Not compared with CurrentLimitRange, so a value below that range's Min of 0 is stored as
        /// given.
        /// </summary>
        public double CurrentLimit
        {
            get { return _currentLimit; }
            set { _currentLimit = value; this.RaisePropertyChanged("CurrentLimit"); }
        }
        private SettingRange currentLimitRange;
        /// <summary>
        /// Unlike its neighbours, this property raises no PropertyChanged, so assigning a new range
        /// after binding does not refresh the view. The constructor creates it and sets Min to 0.
        /// </summary>
        public SettingRange CurrentLimitRange { get => currentLimitRange; set => currentLimitRange = value;}
        


        private Double _frequency;
        /// <summary>
        /// Frequency and PhaseAngle are plain doubles that start at 0 and are stored without range
        /// checks.
        /// </summary>
        public double Frequency
        {
            get { return _frequency; }
            set { _frequency = value; this.RaisePropertyChanged("Frequency"); }
        }

        private Double _PhaseAngle;
        public double PhaseAngle
        {
            get { return _PhaseAngle; }
            set { _PhaseAngle = value; this.RaisePropertyChanged("PhaseAngle"); }
        }
        #endregion
        #region Power Properties 
        /// <summary>
        /// Backing field is declared just after the property. The constructor creates PhaseShift
        /// and PowerFactor as empty range objects.
        /// </summary>
        public PowerSourceSettingRange PhaseShift
        {
            get { return _phaseShift; }
            set { _phaseShift = value; this.RaisePropertyChanged("PhaseShift"); }
        }
        PowerSourceSettingRange _phaseShift;
        public PowerSourceSettingRange PowerFactor
        {
            get { return _powerFactor; }
            set { _powerFactor = value; this.RaisePropertyChanged("PowerFactor"); }
        }
        PowerSourceSettingRange _powerFactor;
        #endregion

        #region preson Properties
        /// <summary>
        /// Starts false, so an AC-dependent binding sees the non-AC state until this is set.
        /// </summary>
        public bool IsACMode
        {
            get { return _isACMode; }
            set { _isACMode = value; this.RaisePropertyChanged("IsACMode"); }
        }
        private bool _isACMode;

        /// <summary>
        /// Starts false, so the phase mode selector is not editable until other code sets this.
        /// </summary>
        public bool IsPhaseModeEditable
        {
            get { return _isPhaseModeEditable; }
            set { _isPhaseModeEditable = value; this.RaisePropertyChanged("IsPhaseModeEditable"); }
        }
        private bool _isPhaseModeEditable;

        private bool ischeckRphaseA;

        /// <summary>
        /// Nine independent check flags, one per R, L and C element for each of phases A, B and C.
        /// Each starts false, and none of them changes the matching load range or phase visibility
        /// flag in this class.
        /// </summary>
        public bool IscheckRphaseA
        {
            get { return ischeckRphaseA; }
            set { ischeckRphaseA = value;
                this.RaisePropertyChanged("IscheckRphaseA");
            }
        }

        private bool ischeckLphaseA;

        public bool IscheckLphaseA
        {
            get { return ischeckLphaseA; }
            set { ischeckLphaseA = value;
                this.RaisePropertyChanged("IscheckLphaseA");
            }
        }

        private bool ischeckCphaseA;

        public bool IscheckCphaseA
        {
            get { return ischeckCphaseA; }
            set { ischeckCphaseA = value;
                this.RaisePropertyChanged("IscheckCphaseA");
            }
        }

        private bool ischeckRphaseB;

        public bool IscheckRphaseB
        {
            get { return ischeckRphaseB; }
            set { ischeckRphaseB = value;
                this.RaisePropertyChanged("IscheckRphaseB");
            }
        }

        private bool ischeckLphaseB;

        public bool IscheckLphaseB
        {
            get { return ischeckLphaseB; }
            set { ischeckLphaseB = value;
                this.RaisePropertyChanged("IscheckLphaseB");
            }
        }

        private bool ischeckCphaseB;

        public bool IscheckCphaseB
        {
            get { return ischeckCphaseB; }
            set { ischeckCphaseB = value;
                this.RaisePropertyChanged("IscheckCphaseB");
            }
        }

        private bool ischeckRphaseC;

        public bool IscheckRphaseC
        {
            get { return ischeckRphaseC; }
            set { ischeckRphaseC = value;
                this.RaisePropertyChanged("IscheckRphaseC");
            }
        }

        private bool ischeckLphaseC;

        public bool IscheckLphaseC
        {
            get { return ischeckLphaseC; }
            set { ischeckLphaseC = value;
                this.RaisePropertyChanged("IscheckLphaseC");
            }
        }

        private bool ischeckCphaseC;

        public bool IscheckCphaseC
        {
            get { return ischeckCphaseC; }
            set { ischeckCphaseC = value;
                this.RaisePropertyChanged("IscheckCphaseC");
            }
        }





        #endregion
        /// <summary>
        /// Order matters: the controller is resolved and given this instance before any collection
        /// or range is created, so anything the controller reads from the view model during
        /// RegisterViewModel still finds those properties null.
        /// </summary>
        public PowerSettingsViewModel()
        {
            // The controller is resolved by the registration name ApplicationController. The as
            // cast yields null if that registration gives another type, and the next line then
            // throws a NullReferenceException.
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;

            controller.RegisterViewModel(this);
            // Matches the default value; this line makes the IEC 413 class selector start hidden.
            IsIEC413SelectionVisible = false;
            CurrentLimitRange = new SettingRange();
            CurrentLimitRange.Min = 0;

            #region Power
            // The three DeviceSettingRange bounds objects start empty, so bounds stay at whatever
            // DeviceSettingRange defaults to until they are filled.
            VoltageLimit = new DeviceSettingRange();
            OvpHrangeLimits = new DeviceSettingRange();
            OvpLrangeLimits = new DeviceSettingRange();

            SyncVoltage =  new PowerSourceSettingRange();
            SyncPhase = new PowerSourceSettingRange();
            SyncFreq = new PowerSourceSettingRange();

            // Every option list starts empty, so each selector bound to one shows no choices until
            // items are added.
            VoltageModes = new ObservableCollectionEx<OptionItem<VoltageMode>>();
            OperatingModes = new ObservableCollectionEx<OptionItem<OperatingMode>>();
            IEC413Classes = new ObservableCollectionEx<OptionItem<EUTEMCClass_pons>>();
            EloadModes = new ObservableCollectionEx<OptionItem<ELoadMode>>();
            ProtectionModes = new ObservableCollectionEx<OptionItem<ProtectionMode>>();
            PhaseModes = new ObservableCollectionEx<OptionItem<PONSPhaseMode>>();
            VoltageRanges = new ObservableCollectionEx<OptionItem<VoltageRangeMode>>();
            AlcModes = new ObservableCollectionEx<OptionItem<AlcMode>>();
            WaveformGroups = new ObservableCollectionEx<OptionItem<WaveformGroup>>();
            SenseModes = new ObservableCollectionEx<OptionItem<SenseMode>>();
            ReferenceModes = new ObservableCollectionEx<OptionItem<ReferenceMode>>();
            OutputRelayStates = new ObservableCollectionEx<OptionItem<OutputRelayState>>();
            ClockModes = new ObservableCollectionEx<OptionItem<ClockSourceMode>>();
            // Assigned through the public property, so PropertyChanged fires for PhaseSelection,
            // and the private phaseSelection holds this same empty collection.
            PhaseSelection = new ObservableCollectionEx<PhaseEntity>();

            ResistiveLoad = new PowerSourceSettingRange();
            CapacitiveLoad = new PowerSourceSettingRange();
            InductiveLoad = new PowerSourceSettingRange();

            ActivePower = new PowerSourceSettingRange();
            ReactivePower = new PowerSourceSettingRange();
            // Goes through ClipLevels, so clipLevels and ClipLevels now refer to the same empty
            // list.
            ClipLevels = new ObservableCollection<int>();

            CurrentProgramModes = new ObservableCollectionEx<OptionItem<CurrentMode>>();

            ResistiveLoadPhaseA = new PowerSourceSettingRange();
            InductiveLoadPhaseA = new PowerSourceSettingRange();
            CapacitiveLoadPhaseA = new PowerSourceSettingRange();

            ResistiveLoadPhaseB = new PowerSourceSettingRange();
            InductiveLoadPhaseB = new PowerSourceSettingRange();
            CapacitiveLoadPhaseB = new PowerSourceSettingRange();

            ResistiveLoadPhaseC = new PowerSourceSettingRange();
            InductiveLoadPhaseC = new PowerSourceSettingRange();
            CapacitiveLoadPhaseC = new PowerSourceSettingRange();
            #endregion

            #region preson Init
            // ActivePower and ReactivePower receive new empty objects again here, so after
            // construction they hold these instances, not the ones created above.
            PhaseShift = new PowerSourceSettingRange();
            PowerFactor = new PowerSourceSettingRange();
            ActivePower = new PowerSourceSettingRange();
            ReactivePower = new PowerSourceSettingRange();

            #endregion
        }
    }
}
