/*
 * A plain, non-notifying record that XmlSerializer writes as a WaveformName element and a
 * GraphParams array. The constructor starts it with an empty name and an empty list, so a new
 * instance has no null members.
 */
using PowerSeries.Core.Mvvm.Extensions;
using System.Xml.Serialization;

namespace NorveRex.Views.Arbitrary.Entities
{
    public class ArbitraryWaveformSimulationData
    {
        public ArbitraryWaveformSimulationData()
        {
            WaveformName = "";
            GraphParams = new ObservableCollectionEx<ArbitraryGraphParams>();
        }

        [XmlArray("GraphParams")]
        public ObservableCollectionEx<ArbitraryGraphParams> GraphParams { get; set; }

        [XmlElement("WaveformName")]
        public string WaveformName { get; set; }
    }
}
