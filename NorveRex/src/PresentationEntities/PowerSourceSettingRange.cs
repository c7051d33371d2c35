using System;
using System.Xml.Serialization;

namespace NorveRex.PresentationEntities
{
    /// <summary>
    /// A source setting with its present value inside a Min/Max range, e.g. the output voltage or
    /// a user limit. RangeMode tells the low-range entry of a user limit from the high-range one.
    /// Every setter raises PropertyChanged on each assignment.
    /// </summary>
    [Serializable]
    public class PowerSourceSettingRange : DeviceSettingRange
    {
        private double currentValue;
        private RangeMode rangeMode;
        private bool isEnabled = true;
        private bool isValueEntered;

        /// <summary>
        /// Gets or sets the present value of the setting.
        /// </summary>
        [XmlAttribute]
        public double CurrentValue
        {
            get { return currentValue; }
            set { currentValue = value; RaisePropertyChanged("CurrentValue"); }
        }

        /// <summary>
        /// Gets or sets the voltage range this entry belongs to.
        /// </summary>
        [XmlAttribute]
        public RangeMode RangeMode
        {
            get { return rangeMode; }
            set { rangeMode = value; RaisePropertyChanged("RangeMode"); }
        }

        /// <summary>
        /// Gets or sets whether the user may edit the setting. A new setting is enabled.
        /// </summary>
        [XmlIgnore]
        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; RaisePropertyChanged("IsEnabled"); }
        }

        /// <summary>
        /// Gets or sets whether the value was just confirmed with Enter in its input box, so the
        /// change it causes counts as entered by the user.
        /// </summary>
        [XmlIgnore]
        public bool IsValueEntered
        {
            get { return isValueEntered; }
            set { isValueEntered = value; RaisePropertyChanged("IsValueEntered"); }
        }
    }
}
