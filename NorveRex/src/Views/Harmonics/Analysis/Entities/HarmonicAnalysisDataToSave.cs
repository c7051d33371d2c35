using NorveRex.PresentationEntities;
using System;
using System.Xml.Serialization;

namespace NorveRex.Views.Harmonics.Analysis.Entities
{
    /// <summary>
    /// Data for Harmonics Analysis Master Control
    /// </summary>
    [Serializable]
    public class HarmonicAnalysisDataToSave
    {
        /// <summary>
        /// Creates HarmonicsData up front, so a new instance never holds a null harmonics block
        /// before it is filled or saved.
        /// </summary>
        public HarmonicAnalysisDataToSave()
        {
            this.HarmonicsData = new PhaseSpecificHarmonics();
        }

        /// <summary>
        /// Title of the Test
        /// </summary>
        [XmlElement("Title")]
        public string Title { get; set; }

        /// <summary>
        /// timestamp when data was saved
        /// </summary>
        [XmlElement("SavedOn")]
        public DateTime SavedOn { get; set; }

        /// <summary>
        /// Selected Phase
        /// </summary>
        [XmlElement("Phase")]
        public Phase Phase { get; set; }

        /// <summary>
        /// Selected Graph Type
        /// </summary>
        [XmlElement("GraphType")]
        public GraphType GraphType { get; set; }

        /// <summary>
        /// Graph Parameter
        /// </summary>
        [XmlElement("GraphParameter")]
        public GraphType GraphParameter { get; set; }

        /// <summary>
        /// Harmonics Data
        /// </summary>
        [XmlElement("HarmonicsData")]
        public PhaseSpecificHarmonics HarmonicsData { get; set; }
    }
}
