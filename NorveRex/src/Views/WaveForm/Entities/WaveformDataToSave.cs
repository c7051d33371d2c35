/*
 * Holds one saved waveform capture as an XML-serializable record: its title, save time, phase,
 * graph type, acquisition trigger option and chart data.
 */
using NorveRex.PresentationEntities;
using NorveRex.Views.TestStandards.Entities;
using System;
using System.Xml.Serialization;

namespace NorveRex.Views.WaveForm.Entities
{
    [Serializable]
    public class WaveformDataToSave
    {
        public WaveformDataToSave()
        {
            // Sets WaveFormData to a new instance, so it is not null before a value is assigned.
            WaveFormData = new PhaseSpecificChartData();
        }

        [XmlElement("Title")]
        public string Title { get; set; }

        [XmlElement("SavedOn")]
        public DateTime SavedOn { get; set; }

        [XmlElement("Phase")]
        public Phase Phase { get; set; }

        /// <summary>
        /// Serialized under the element name WaveformParameter rather than GraphType, so saved XML
        /// and any reader must use that name.
        /// </summary>
        [XmlElement("WaveformParameter")]
        public GraphType GraphType { get; set; }

        [XmlElement("AcquistionOptions")]
        public MeasTriggerOption AcquistionOptions { get; set; }

        [XmlElement("WaveFormData")]
        public PhaseSpecificChartData WaveFormData { get; set; }
    }
}
