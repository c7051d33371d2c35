/*
 * Holds trigger and sampling settings for a measurement. Only Offset, SamplingInterval (as the
 * attribute Sampling) and DataPoints reach XML; Mode, BufferSize and TriggerPoint are ignored and
 * take defaults after deserializing.
 */
using System;
using PowerSeries.Core.Mvvm;
using System.Xml.Serialization;

namespace NorveRex.Views.TestStandards.Entities
{
    [Serializable]
    public class MeasTriggerOption
    {
        [XmlIgnore]
        public TriggerMode Mode { get; set; }

        [XmlAttribute("Offset")]
        public double Offset { get; set; }

        [XmlAttribute("Sampling")]
        public double SamplingInterval { get; set; }

        [XmlIgnore]
        public double BufferSize { get; set; }

        [XmlAttribute("DataPoints")]
        public double DataPoints { get; set; }

        [XmlIgnore]
        public double TriggerPoint { get; set; }


    }
}
