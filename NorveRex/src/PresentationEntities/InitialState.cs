/*
 * Holds a device's initial output state: frequency, voltage and current as doubles, plus mode and
 * state enums such as voltage, phase, protection, sense and clock source. Each setter stores the
 * value and raises a notification for its own property every time, even when the value is
 * unchanged, so bindings refresh on every assignment. There is no constructor, so the numbers
 * start at 0 and each enum starts at its zero value until assigned. DeviceContext creates one
 * instance for the shared context.
 */
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm;

namespace NorveRex.PresentationEntities
{
    public class InitialState:PropertyChangedBase
    {
       
        VoltageMode voltageMode;
        PhaseMode phaseMode;
        AlcMode alMode;
        ProtectionMode protectionMode;
        SenseMode  senseMode;
        VoltageReferenceMode voltageReferenceMode;
        OutputRelayState outputRelayState;
        VoltageRangeMode voltageRangeMode;
        ELoadMode eloadMode;
        OperatingMode operatingMode;
        double current;
       double voltage;
       double frequency;
        ClockSourceMode clockSourceMode;

        /// <summary>
        /// No range check is done here; any double, including a negative value or NaN, is stored
        /// and notified.
        /// </summary>
        public double Frequency
        {
            get { return frequency; }
            set { frequency = value; 
            RaisePropertyChanged("Frequency");
            }
        }
        

        public double Voltage
        {
            get { return voltage; }
            set { voltage = value;
            RaisePropertyChanged("Voltage");
            }
        }

        public double Current
        {
            get { return current; }
            set { current = value;
            RaisePropertyChanged("Current");
            }
        }

        /// <summary>
        /// Enum setters accept any value of the type, even one with no named member, since nothing
        /// here validates it.
        /// </summary>
        public VoltageMode VoltageMode
        {
            get { return voltageMode; }
            set { voltageMode = value;
            RaisePropertyChanged("VoltageMode");
            }
        }
        public PhaseMode PhaseMode
        {
            get { return phaseMode; }
            set { phaseMode = value;
            RaisePropertyChanged("PhaseMode");
            }
        }
        /// <summary>
        /// The property is named AlMode while its type is AlcMode; bindings must use "AlMode", the
        /// name passed to the notification.
        /// </summary>
        public AlcMode AlMode
        {
            get { return alMode; }
            set { alMode = value;
            RaisePropertyChanged("AlMode");
            }
        }
        public ProtectionMode ProtectionMode
        {
            get { return protectionMode; }
            set { protectionMode = value;
            RaisePropertyChanged("ProtectionMode");
            }
        }
        public SenseMode SenseMode
        {
            get { return senseMode; }
            set { senseMode = value;
            RaisePropertyChanged("SenseMode");
            }
        }
        public VoltageReferenceMode VoltageReferenceMode
        {
            get { return voltageReferenceMode; }
            set { voltageReferenceMode = value;
            RaisePropertyChanged("VoltageReferenceMode");
            }
        }
        public OutputRelayState OutputRelayState
        {
            get { return outputRelayState; }
            set { outputRelayState = value;
            RaisePropertyChanged("OutputRelayState");
            }
        }
        public VoltageRangeMode VoltageRangeMode
        {
            get { return voltageRangeMode; }
            set { voltageRangeMode = value;
            RaisePropertyChanged("VoltageRangeMode");
            }
        }
        public ClockSourceMode ClockSourceMode
        {
            get { return clockSourceMode; }
            set { clockSourceMode = value;
            RaisePropertyChanged("ClockSourceMode");
            }
        }

        /// <summary>
        /// The bound property name is EloadMode, and the notification raised below passes the
        /// same name string.
        /// </summary>
        public ELoadMode EloadMode
        {
            get { return eloadMode; }
            set { eloadMode = value;
            RaisePropertyChanged("EloadMode");
            }
        }

        public OperatingMode OperatingMode
        {
            get { return operatingMode; }
            set { operatingMode = value;
            RaisePropertyChanged("OperatingMode");
            }
        }
    }
}
