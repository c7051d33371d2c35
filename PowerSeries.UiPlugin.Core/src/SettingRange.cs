/*
 * Holds a numeric lower and upper bound, each serialized as an XML attribute. Every set raises a
 * change notice, even when the value does not change.
 */
using PowerSeries.Core.Mvvm;
using System;
using System.Xml.Serialization;

namespace PowerSeries.UiPlugin.Core
{
    [Serializable]
    public class SettingRange : PropertyChangedBase
    {
        private double maxValue;

        [XmlAttribute]
        public double Max
        {
            get { return maxValue; }
            set
            {
                maxValue = value;
                // The string must match the property name, or bindings to Max are not refreshed.
                RaisePropertyChanged("Max");
            }
        }

        private double minValue;

        [XmlAttribute]
        public double Min
        {
            get { return minValue; }
            set
            {
                minValue = value;
                RaisePropertyChanged("Min");
            }
        }
    }
}
