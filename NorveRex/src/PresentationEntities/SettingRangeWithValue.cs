using PowerSeries.UiPlugin.Core;
using System;
using System.Xml.Serialization;

namespace NorveRex.PresentationEntities
{
    /// <summary>
    /// A value with the Min/Max range it may take, e.g. an acquisition offset or a calibration
    /// setting. CurrentValue notifies only when it changes.
    /// </summary>
    [Serializable]
    public class SettingRangeWithValue : SettingRange
    {
        private double currentValue;

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [XmlAttribute]
        public double CurrentValue
        {
            get { return currentValue; }
            set
            {
                if (currentValue != value)
                {
                    currentValue = value;
                    RaisePropertyChanged("CurrentValue");
                }
            }
        }
    }
}
