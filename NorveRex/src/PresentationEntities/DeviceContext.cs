/*
 * Holds the application-wide device state in one shared object: the device's functions and
 * options, the per-mode and per-standard models, the initial state, user and hardware limits,
 * connection status, fonts and fault-monitor members. The static constructor builds the single
 * instance and the private constructor blocks any other, so every reader and writer works on the
 * same objects. Only the busy flag, status message, fonts, fault-monitor status and GUI info raise
 * change notifications. The other properties can be replaced without any binding being told.
 */
using PowerSeries.Communication.Contracts;
using PowerSeries.Core.Mvvm;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.UiPlugin.Core;
using Unity;
using NorveRex.Views;
using System.Windows.Media;
using System.Collections.Generic;
using PowerSeries.Common.Entities;
using static NorveRex.Views.FaultCompletionViewModel;
using PowerSeries.Common.Enums;

namespace NorveRex.PresentationEntities
{
    public class DeviceContext : PropertyChangedBase
    {

        /// <summary>
        /// Assigned once by the static constructor and readonly, so the reference never changes,
        /// though the objects it exposes can still be swapped through their setters.
        /// </summary>
        public static readonly DeviceContext Instance;

        /// <summary>
        /// The runtime runs this once, before the first access to Instance or any other static
        /// member.
        /// </summary>
        static DeviceContext()
        {
            Instance = new DeviceContext();
        }

        /// <summary>
        /// Private, so Instance stays the only object of this type.
        /// </summary>
        private DeviceContext()
        {
            // Both lists start empty and have private setters, so callers fill them in place
            // rather than replacing them.
            DeviceFunctions = new System.Collections.Generic.List<PowerSeries.DeviceDescription.Entities.DeviceFunction>();
            DeviceOptions = new System.Collections.Generic.List<PowerSeries.DeviceDescription.Entities.DeviceOption>();
            SteadyState = new SteadyState();
            RTCAFirmwareMode = new RTCAFirmwareMode();
            MIL704Firmware = new MIL704Firmware();
            InitialState = new InitialState();
            UserLimit = new UserLimit();
            HardwareLimit = new HardwareLimit();
            // UnityContainer, Phase and the two fonts are not set here and start null.
            // IEC61000427Mode is the only per-standard mode property this constructor does not
            // create.
            DeviceConnectionStatus = new DeviceConnectionStatus();
            // Starts true, and nothing in this class changes it afterwards.
            isReadOperation = true;
            IEC61000411Mode = new IEC61000411Model();
            IEC61000428Mode = new IEC61000428Model();
            IEC61000414Mode = new IEC61000414Model();
            IEC61000429Mode = new IEC61000429Model();
            IEC61000413Mode = new IEC61000413Model();
            IEC61000417Mode = new IEC61000417Model();
            F47Mode = new F47Model();
            IEC32Mode = new IEC32Model();
            UserLimitsItemsModel = new UserLimitsItemsModel();
            // The busy text is preset here while IsDeviceBusy itself starts false; the two
            // properties are set independently.
            DeviceStatusMessage = "Device is busy";
            GuiInfo = new GUIInfo();
        }

        public List<PowerSeries.DeviceDescription.Entities.DeviceFunction> DeviceFunctions { get; private set; }

        public List<PowerSeries.DeviceDescription.Entities.DeviceOption> DeviceOptions { get; private set; }

        public DeviceIdentificationInfo DeviceInfo { get; set; }

        public Unity.IUnityContainer UnityContainer { get; set; }

        public SteadyState SteadyState { get; set; }

        public RTCAFirmwareMode RTCAFirmwareMode { get; set; }

        public MIL704Firmware MIL704Firmware { get; set; }

        public InitialState InitialState { get; set; }

        public UserLimit UserLimit { get; set; }


        public HardwareLimit HardwareLimit { get; set; }

        public PhaseEntity Phase { get; set; }

        public IEC61000411Model IEC61000411Mode { get; set; }

        public F47Model F47Mode { get; set; }

        public IEC61000428Model IEC61000428Mode { get; set; }

        public IEC61000414Model IEC61000414Mode { get; set; }

        public IEC61000429Model IEC61000429Mode { get; set; }

        public IEC61000413Model IEC61000413Mode { get; set; }

        public IEC61000427Model IEC61000427Mode { get; set; }

        public IEC61000417Model IEC61000417Mode { get; set; }

        public IEC32Model IEC32Mode { get; set; }

        public UserLimitsItemsModel UserLimitsItemsModel { get; set; }

        public DeviceConnectionStatus DeviceConnectionStatus { get; set; }

        public bool isReadOperation { get; set; }

        public ExportedComponentProvider ExportedComponentProvider { get; set; }
        private bool _isDeviceBusy;

        /// <summary>
        /// Raises IsDeviceBusy on every set, even when the value is unchanged.
        /// </summary>
        public bool IsDeviceBusy
        {
            get { return _isDeviceBusy; }
            set
            {
                _isDeviceBusy = value;
                RaisePropertyChanged("IsDeviceBusy");
            }
        }

        private string _deviceStatusMessage;

        public string DeviceStatusMessage
        {
            get { return _deviceStatusMessage; }
            set
            {
                _deviceStatusMessage = value;
                RaisePropertyChanged("DeviceStatusMessage");
            }
        }
        DeviceModel selectedPowerModel;

        /// <summary>
        /// Raises no change notification, so bindings to this property do not see later
        /// assignments.
        /// </summary>
        public PowerSeries.DeviceDescription.Entities.DeviceModel SelectedPowerModel
        {
            get { return selectedPowerModel; }
            set { selectedPowerModel = value; }
        }

        FontFamily digitalfont;


        public FontFamily Digitalfont
        {
            get { return digitalfont; }
            set
            {
                digitalfont = value;
                RaisePropertyChanged("Digitalfont");
            }
        }

        FontFamily headerTextfont;

        public FontFamily HeaderTextfont
        {
            get { return headerTextfont; }
            set
            {
                headerTextfont = value;
                RaisePropertyChanged("HeaderTextfont");
            }
        }

        /// <summary>
        /// Public fields of types nested in FaultCompletionViewModel, reached through the using
        /// static directive. Nothing in this class assigns them.
        /// </summary>
        public OnFaultMonitorRaisedFault OnFaultMonitorRaisedFault;
        public OnFaultMonitorStopped OnFaultMonitorStopped;

        FaultMonitorStatus faultMonitorStatus;

        /// <summary>
        /// Notifies on every set, with no comparison to the old value.
        /// </summary>
        public FaultMonitorStatus FaultMonitorStatus
        {
            get { return faultMonitorStatus; }
            set { faultMonitorStatus = value; RaisePropertyChanged("FaultMonitorStatus"); }
        }

        private GUIInfo _guiInfo;

        public GUIInfo GuiInfo
        {
            get { return _guiInfo; }
            set { _guiInfo = value; RaisePropertyChanged("GuiInfo"); }
        }
    }
}
