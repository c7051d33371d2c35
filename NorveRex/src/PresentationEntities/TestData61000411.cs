using System;
using System.Xml.Serialization;

namespace NorveRex.PresentationEntities
{
    /// <summary>
    /// One dip or interruption row of an EN/IEC 61000-4-11 test file.
    /// </summary>
    [Serializable]
    public class TestData61000411
    {
        /// <summary>
        /// Gets or sets whether the row runs.
        /// </summary>
        [XmlElement]
        public bool IsSelected { get; set; }

        /// <summary>
        /// Gets or sets the dip level in percent of the nominal voltage.
        /// </summary>
        [XmlElement]
        public double DipToUnom { get; set; }

        /// <summary>
        /// Gets or sets the dip duration in cycles.
        /// </summary>
        [XmlElement]
        public double Cycle { get; set; }

        /// <summary>
        /// Gets or sets the start phase angle of the dip.
        /// </summary>
        [XmlElement]
        public double StartPhase { get; set; }

        /// <summary>
        /// Gets or sets how often the dip repeats.
        /// </summary>
        [XmlElement]
        public int Repeat { get; set; }

        /// <summary>
        /// Gets or sets the gap between repeats.
        /// </summary>
        [XmlElement]
        public double Gap { get; set; }

        /// <summary>
        /// Gets or sets the delay before the dip.
        /// </summary>
        [XmlElement]
        public double Delay { get; set; }
    }
}
