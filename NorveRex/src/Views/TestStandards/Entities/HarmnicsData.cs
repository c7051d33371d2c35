/*
 * Holds one list of double values tagged with a HarmonicsType and a Phase. In XML, Type and Phase
 * become attributes and each value a Data element inside DataCollection; the constructor starts
 * Data empty.
 */
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;

namespace NorveRex.Views.TestStandards.Entities
{
    [System.Serializable]
    public class HarmnicsData : PropertyChangedBase
    {
        public HarmnicsData()
        {
            Data = new ObservableCollection<double>();
        }

        [XmlAttribute("Type")]
        public HarmonicsType Type { get; set; }

        [XmlArray("DataCollection")]
        [XmlArrayItem("Data", typeof(double))]
        public ObservableCollection<double> Data { get; set; }

        [XmlAttribute("Phase")]
        public Phase Phase { get; set; }

    }
}
