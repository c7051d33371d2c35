/*
 * Gathers one set of measurement results: frequency, total VA, a distortion limit, a result
 * string, three PhaseData records, and lists of current harmonics, voltage harmonics and per-phase
 * waveforms. The constructor fills the three phases and both harmonic lists, but WaveFormData
 * stays null until a caller assigns it. Every member maps to a named XML element or wrapped array,
 * so those element names are the stored format.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using NorveRex.PresentationEntities;

namespace NorveRex.Views.TestStandards.Entities
{
    [Serializable]
    public class TestStandardSoftwareMeasurementsData
    {
        private double _Frequency;

        private double _TotalVA;

        private double _DistLimit;

        private string _Result;

        private PhaseData _PhaseA;

        private PhaseData _PhaseB;

        private PhaseData _PhaseC;

        /// <summary>
        /// One flat list for all phases; each HarmnicsData item carries its own Phase and Type, so
        /// readers pick entries by those values rather than by list position.
        /// </summary>
        [XmlArray("CurrentHarmnicsDataCollection")]
        [XmlArrayItem("CurrentHarmnicsData", typeof(HarmnicsData))]
        public List<HarmnicsData> CurrentHarmnicsData { get; set; }

        [XmlArray("VoltageHarmnicsDataCollection")]
        [XmlArrayItem("VoltageHarmnicsData", typeof(HarmnicsData))]
        public List<HarmnicsData> VoltageHarmnicsData { get; set; }

        /// <summary>
        /// Each entry is a PhaseSpecificChartData, which records its own Phase; this list gets no
        /// constructor default.
        /// </summary>
        [XmlArray("WaveFormDataCollection")]
        [XmlArrayItem("WaveFormData", typeof(PhaseSpecificChartData))]
        public List<PhaseSpecificChartData> WaveFormData { get; set; }

        public TestStandardSoftwareMeasurementsData()
        {

            PhaseA = new PhaseData();
            PhaseB = new PhaseData();
            PhaseC = new PhaseData();
            CurrentHarmnicsData = new List<HarmnicsData>();
            VoltageHarmnicsData = new List<HarmnicsData>();
        }

        /// <summary>
        /// Scalars here are XML elements, unlike PhaseData, whose values are attributes.
        /// </summary>
        [XmlElement("Frequency")]
        public double Frequency
        {
            get
            {
                return this._Frequency;
            }
            set
            {
                this._Frequency = value;
            }
        }

        [XmlElement("TotalVA")]
        public double TotalVA
        {
            get
            {
                return this._TotalVA;
            }
            set
            {
                this._TotalVA = value;
            }
        }

        [XmlElement("DistLimit")]
        public double DistLimit
        {
            get
            {
                return this._DistLimit;
            }
            set
            {
                this._DistLimit = value;
            }
        }

        /// <summary>
        /// Stored as free text; nothing here checks its content.
        /// </summary>
        [XmlElement("Result")]
        public string Result
        {
            get
            {
                return this._Result;
            }
            set
            {
                this._Result = value;
            }
        }

        [XmlElement("PhaseA")]
        public PhaseData PhaseA
        {
            get
            {
                return this._PhaseA;
            }
            set
            {
                this._PhaseA = value;
            }
        }

        [XmlElement("PhaseB")]
        public PhaseData PhaseB
        {
            get
            {
                return this._PhaseB;
            }
            set
            {
                this._PhaseB = value;
            }
        }

        [XmlElement("PhaseC")]
        public PhaseData PhaseC
        {
            get
            {
                return this._PhaseC;
            }
            set
            {
                this._PhaseC = value;
            }
        }
    }
}
