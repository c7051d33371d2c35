/*
 * Groups hardware bounds for frequency, voltage, positive and negative DC voltage, current and
 * impedance resistance, each as a min/max range object created along with the container. Each
 * range serializes to XML with Min and Max as attributes, while the serializer skips Target, ID
 * and the linked DeviceSetting. The voltage range adds a flag and one extra value.
 */
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm;
using PowerSeries.DeviceDescription.Entities;
using System;

namespace NorveRex.PresentationEntities
{
    public class HardwareLimit
    {
        public DeviceSettingRange Frequency { get; set; }
        public VoltageDeviceSettingRange Voltage { get; set; }
        public DeviceSettingRange DcVoltage { get; set; }
        public DeviceSettingRange NegativeDcVoltage { get; set; }
        public DeviceSettingRange Current { get; set; }
        public DeviceSettingRange ImpedanceResistance { get; set; }
        public HardwareLimit()
        {
            Frequency = new DeviceSettingRange();
            Voltage = new VoltageDeviceSettingRange();
            DcVoltage = new DeviceSettingRange();
            NegativeDcVoltage = new DeviceSettingRange();
            Current = new DeviceSettingRange();
            ImpedanceResistance = new DeviceSettingRange();
        }
    }

    /// <summary>
    /// Extends the plain range with IsHVHXRangeApplicable, which raises no notification, and
    /// HvXvValue, which does.
    /// </summary>
    [System.Xml.Serialization.XmlType(Namespace = "NorveRex.PresentationEntities")]
    public class VoltageDeviceSettingRange : DeviceSettingRange
    {
        bool _isHVHXRangeApplicable;
        public bool IsHVHXRangeApplicable { get { return _isHVHXRangeApplicable; } set { _isHVHXRangeApplicable = value; } }
        private double hvXvValue;

        public double HvXvValue
        {
            get { return hvXvValue; }
            set { hvXvValue = value; RaisePropertyChanged("HvXvValue"); }
        }
    }

    [Serializable]    
    public class DeviceSettingRange:PropertyChangedBase
    {

        double maxValue;
        double minValue;

       [System.Xml.Serialization.XmlAttribute]
        public double Max
        {
            get { return maxValue; }
            set { maxValue = value;
            RaisePropertyChanged("Max");
            }
        }
        [System.Xml.Serialization.XmlAttribute]

        public double Min
        {
            get { return minValue; }
            set { minValue = value;
            RaisePropertyChanged("Min");
            }
        }
       /// <summary>
       /// These three members are excluded from XML. A deserialized range therefore has the default
       /// Target and a null ID and Setting.
       /// </summary>
       [System.Xml.Serialization.XmlIgnore]
        public PowerSeries.Common.Enums.SteadyStateEnums Target
        {
            get;
            set;
        }
      [System.Xml.Serialization.XmlIgnore]
        public string ID
        {
            get;
            set;
        }

      [System.Xml.Serialization.XmlIgnore]
        public DeviceSetting Setting
        {
            get;
            set;
        }
    }
}
