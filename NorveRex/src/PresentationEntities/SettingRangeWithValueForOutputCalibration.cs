using PowerSeries.UiPlugin.Core;
using System;
using System.Xml.Serialization;

namespace NorveRex.PresentationEntities
{
    /// <summary>
    /// The adjustment value of an output calibration with its Min/Max range. Unlike
    /// SettingRangeWithValue, every assignment of CurrentValue notifies, also with an unchanged
    /// value, because each notification writes the adjustment to the device.
    /// </summary>
    [Serializable]
    public class SettingRangeWithValueForOutputCalibration : SettingRange
    {
        private double currentValue;

        /// <summary>
        /// Gets or sets the adjustment value.
        /// </summary>
        [XmlAttribute]
        public double CurrentValue
        {
            get { return currentValue; }
            set
            {
                currentValue = value;
                RaisePropertyChanged("CurrentValue");
            }
        }
    }
}
