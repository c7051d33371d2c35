using System;
using System.Xml.Serialization;

namespace NorveRex.PresentationEntities
{
    /// <summary>
    /// One dip row of an F47 test file. The phase and method selections are stored as their names.
    /// </summary>
    [Serializable]
    public class TestDataF47File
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

        /// <summary>
        /// Gets or sets the name of the selected phase.
        /// </summary>
        [XmlElement]
        public string SelectedPhaseTransientList { get; set; }

        /// <summary>
        /// Gets or sets the name of the selected method (method 5 only).
        /// </summary>
        [XmlElement]
        public string SelectedMethodList { get; set; }
    }
}
