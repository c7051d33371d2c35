/*
 * Holds one phase's voltage and current chart series, each point a ChartItem with a double time
 * and a float value, plus voltage, current and power ranges. The constructor creates all five
 * members, so none is null on a new object.
 */
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using PowerSeries.UiPlugin.Core;

namespace NorveRex.Views.TestStandards.Entities
{
    [System.Serializable]
    public class PhaseSpecificChartData
    {
        public PhaseSpecificChartData()
        {
            ChartVoltData = new ObservableCollection<ChartItem<double,float>>();
            ChartCurrentData = new ObservableCollection<ChartItem<double,float>>();
           
            VoltageRange = new SettingRange();
            CurrentRange = new SettingRange();
            PowerRange = new SettingRange();
        }

        [XmlAttribute("Phase")]
        public Phase Phase { get; set; }

        [XmlArray("ChartVoltDataCollection")]
        [XmlArrayItem("ChartVoltData", typeof(ChartItem<double, float>))]
        public ObservableCollection<ChartItem<double, float>> ChartVoltData { get; set; }

        [XmlArray("ChartCurrentDataCollection")]
        [XmlArrayItem("ChartCurrentData", typeof(ChartItem<double, float>))]
        public ObservableCollection<ChartItem<double, float>> ChartCurrentData { get; set; }
        
        [XmlElement("VoltageRange")]
        public SettingRange VoltageRange { get; set; }
        
        [XmlElement("CurrentRange")]
        public SettingRange CurrentRange { get; set; }

        /// <summary>
        /// Not serialized; after deserializing, PowerRange holds the fresh SettingRange from the
        /// constructor, not a saved one.
        /// </summary>
        [XmlIgnore]
        public SettingRange PowerRange { get; set; }
    }
}
