/*
 * Holds one phase's harmonic results in two forms: observable collections of HarmonicDeviceData,
 * which XmlSerializer skips, and plain lists of doubles, which it writes, along with Phase,
 * GraphType and the two THD values as attributes. Nothing here copies between the two forms, so
 * they stay in step only if the code that fills them keeps them so. The constructor creates all
 * six collections, so none is null on a new instance.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;

namespace NorveRex.Views.Harmonics.Analysis.Entities
{
    public class PhaseSpecificHarmonics : PropertyChangedBase
    {
        #region Fields

        private double voltageTHD;
        private double currentTHD;

        #endregion Fields

        #region .ctor

        public PhaseSpecificHarmonics()
        {
            this.VoltageHarmonics = new ObservableCollection<HarmonicDeviceData>();
            this.CurrentHarmonics = new ObservableCollection<HarmonicDeviceData>();

            this.VoltageHarmonicDeviceResponse = new List<double>();
            this.CurrentHarmonicDeviceResponse = new List<double>();

            this.VoltagePhaseHarmonicDeviceResponse = new List<double>();
            this.CurrentPhaseHarmonicDeviceResponse = new List <double>();
        }

        #endregion .ctor

        #region Properties

        [XmlAttribute("Phase")]
        public Phase Phase { get; set; }

        [XmlAttribute("GraphType")]
        public GraphType GraphType { get; set; }

        /// <summary>
        /// Excluded from XML, so its contents survive a save and load only through the double lists
        /// below.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<HarmonicDeviceData> VoltageHarmonics { get; set; }

        [XmlIgnore]
        public ObservableCollection<HarmonicDeviceData> CurrentHarmonics { get; set; }

        /// <summary>
        /// XmlSerializer writes each list as a wrapper element named by XmlArray, holding one child
        /// element per double named by XmlArrayItem.
        /// </summary>
        [XmlArray("VoltageHarmonicsCollection"), XmlArrayItem("VoltageHarmonics", typeof(double))]
        public List<double> VoltageHarmonicDeviceResponse { get; set; }

        [XmlArray("VoltageHarmonicsPhaseCollection"), XmlArrayItem("VoltagePhaseHarmonics", typeof(double))]
        public List<double> VoltagePhaseHarmonicDeviceResponse { get; set; }

        [XmlArray("CurrentHarmonicsCollection"), XmlArrayItem("CurrentHarmonics", typeof(double))]
        public List<double> CurrentHarmonicDeviceResponse { get; set; }

        [XmlArray("CurrentHarmonicsPhaseCollection"), XmlArrayItem("CurrentPhaseHarmonics", typeof(double))]
        public List<double> CurrentPhaseHarmonicDeviceResponse { get; set; }

        /// <summary>
        /// Only the two THD setters raise change notices. Phase, GraphType and the collection
        /// properties are auto-properties, so replacing them is not announced.
        /// </summary>
        [XmlAttribute("VoltageTHD")]
        public double VoltageTHD
        {
            get
            {
                return this.voltageTHD;
            }

            set
            {
                this.voltageTHD = value;
                this.RaisePropertyChanged("VoltageTHD");
            }
        }

        [XmlAttribute("CurrentTHD")]
        public double CurrentTHD
        {
            get
            {
                return this.currentTHD;
            }

            set
            {
                this.currentTHD = value;
                this.RaisePropertyChanged("CurrentTHD");
            }
        }

        #endregion Properties
    }
}
