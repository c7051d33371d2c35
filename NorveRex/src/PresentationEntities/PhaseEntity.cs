/*
 * Holds one output phase's settings and readings for binding and for XML serialization: voltage,
 * current, protection and regeneration limits, load, power, waveform and DC offset. Most
 * properties are written as XML attributes and notify only when the new value differs from the
 * stored one; Phase, WaveformType, IsChecked and ClippedSineTHD notify on every set. DisplayText
 * and ToString map the Phase value to the same label. A new phase starts checked, with every
 * number at zero and WaveformName null.
 */
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm;
using System;
using System.Xml.Serialization;

namespace NorveRex.PresentationEntities
{
    [Serializable]
    public class PhaseEntity : PropertyChangedBase
    {
        /// <summary>
        /// Starts true, so a new phase counts as selected until cleared; every other field takes
        /// its type's default.
        /// </summary>
        private bool isChecked = true;
        private double current;
        private double ovp;
        private double uvp;
        private double syncVolt;
        private double syncPhaseSeq;
        private double regenOVP;
        private double regenUVP;
        private double regenCurrent;
        private double resistiveLoad;
        private double capacitiveLoad;
        private double inductiveLoad;
        private double activePower;
        private double reactivePower;
        private double power;
        private double voltage;

        private Phase phase;
        private WaveformType waveformType;
        private double dcOffset;
        private double dcOffsetMin;
        private double dcOffsetMax;
        private double phaseAngle;
        private double phaseShift;
        private double powerFactor;
        private string waveformName;
        private int clippedSineTHD;

        /// <summary>
        /// Setting Phase raises only Phase; DisplayText is computed on each read and gets no
        /// notification of its own.
        /// </summary>
        [XmlAttribute]
        public Phase Phase
        {
            get { return phase; }
            set
            {
                phase = value;
                RaisePropertyChanged("Phase");
            }
        }
        /// <summary>
        /// Read-only and computed, so it is marked XmlIgnore to keep it out of the XML.
        /// </summary>
        [XmlIgnore]
        public string DisplayText
        {
            get
            {
                string phaseValue = "ØA";
                // Qualified with the namespace because inside this class the bare name Phase
                // refers to the property, not the enum. B maps to "ØB", C to "ØC", and any other
                // value, including A, keeps "ØA".
                if (Phase == PresentationEntities.Phase.B)
                {
                    phaseValue = "ØB";
                }
                else if (Phase == PresentationEntities.Phase.C)
                {
                    phaseValue = "ØC";
                }
                return phaseValue;
            }
        }

        [XmlAttribute]
        public double Voltage
        {
            get { return voltage; }
            // Doubles are compared with !=, so assigning the same value raises nothing. NaN never
            // equals itself, so assigning NaN raises every time.
            set { if (voltage != value) { voltage = value; RaisePropertyChanged("Voltage"); } }
        }
        [XmlAttribute]
        public double Current
        {
            get { return current; }
            set { if (current != value) { current = value; RaisePropertyChanged("Current"); } }
        }

        /// <summary>
        /// Gets or sets the measured output power of the phase, in kW.
        /// </summary>
        [XmlAttribute]
        public double Power
        {
            get { return power; }
            set { if (power != value) { power = value; RaisePropertyChanged("Power"); } }
        }

        [XmlAttribute]
        public double Ovp
        {
            get { return ovp; }
            set { if (ovp != value) { ovp = value; RaisePropertyChanged("Ovp"); } }
        }


        [XmlAttribute]
        public double CapacitiveLoad
        {
            get { return capacitiveLoad; }
            set { if (capacitiveLoad != value) { capacitiveLoad = value; RaisePropertyChanged("CapacitiveLoad"); } }
        }

        [XmlAttribute]
        public double ActivePower
        {
            get { return activePower; }
            set { if (activePower != value) { activePower = value; RaisePropertyChanged("ActivePower"); } }
        }
        [XmlAttribute]
        public double ReactivePower
        {
            get { return reactivePower; }
            set { if (reactivePower != value) { reactivePower = value; RaisePropertyChanged("ReactivePower"); } }
        }

        [XmlAttribute]
        public double InductiveLoad
        {
            get { return inductiveLoad; }
            set { if (inductiveLoad != value) { inductiveLoad = value; RaisePropertyChanged("InductiveLoad"); } }
        }
        [XmlAttribute]
        public double ResistiveLoad
        {
            get { return resistiveLoad; }
            set { if (resistiveLoad != value) { resistiveLoad = value; RaisePropertyChanged("ResistiveLoad"); } }
        }

        [XmlAttribute]
        public double Uvp
        {
            get { return uvp; }
            set { if (uvp != value) { uvp = value; RaisePropertyChanged("Uvp"); } }
        }

        [XmlAttribute]
        public double SyncVolt
        {
            get { return syncVolt; }
            set { if (syncVolt != value) { syncVolt = value; RaisePropertyChanged("SyncVolt"); } }
        }
        [XmlAttribute]
        public double SyncPhaseSeq
        {
            get { return syncPhaseSeq; }
            set { if (syncPhaseSeq != value) { syncPhaseSeq = value; RaisePropertyChanged("SyncPhaseSeq"); } }
        }

        [XmlAttribute]
        public double RegenOVP
        {
            get { return regenOVP; }
            set { if (regenOVP != value) { regenOVP = value; RaisePropertyChanged("RegenOVP"); } }
        }
        [XmlAttribute]
        public double RegenUVP
        {
            get { return regenUVP; }
            set { if (regenUVP != value) { regenUVP = value; RaisePropertyChanged("RegenUVP"); } }
        }

        [XmlAttribute]
        public double RegenCurrent
        {
            get { return regenCurrent; }
            set { if (regenCurrent != value) { regenCurrent = value; RaisePropertyChanged("RegenCurrent"); } }
        }

        /// <summary>
        /// Notifies on every set, with no change check.
        /// </summary>
        [XmlAttribute]
        public WaveformType WaveformType
        {
            get { return waveformType; }
            set
            {
                waveformType = value;
                RaisePropertyChanged("WaveformType");
            }
        }

        [XmlAttribute]
        public double DcOffset
        {
            get { return dcOffset; }
            set { if (dcOffset != value) { dcOffset = value; RaisePropertyChanged("DcOffset"); } }
        }


        /// <summary>
        /// DcOffsetMin and DcOffsetMax are stored independently of DcOffset; nothing here keeps
        /// DcOffset between them.
        /// </summary>
        [XmlAttribute]
        public double DcOffsetMin
        {
            get { return dcOffsetMin; }
            set { if (dcOffsetMin != value) { dcOffsetMin = value; RaisePropertyChanged("DcOffsetMin"); } }
        }

        [XmlAttribute]
        public double DcOffsetMax
        {
            get { return dcOffsetMax; }
            set { if (dcOffsetMax != value) { dcOffsetMax = value; RaisePropertyChanged("DcOffsetMax"); } }
        }

        [XmlAttribute]
        public double PhaseAngle
        {
            get { return phaseAngle; }
            set { if (phaseAngle != value) { phaseAngle = value; RaisePropertyChanged("PhaseAngle"); } }
        }


      
        /// <summary>
        /// The only settable value here without XmlAttribute; XmlSerializer writes a public
        /// read/write property like this as a child element instead of an attribute.
        /// </summary>
        public double PhaseShift
        {
            get { return phaseShift; }
            set { if (phaseShift != value) { phaseShift = value; RaisePropertyChanged("PhaseShift"); } }
        }
        [XmlAttribute]
        public double PowerFactor
        {
            get { return powerFactor; }
            set { if (powerFactor != value) { powerFactor = value; RaisePropertyChanged("PowerFactor"); } }
        }

        /// <summary>
        /// Unlike the numeric properties, this raises on every set, even when unchanged.
        /// </summary>
        [XmlAttribute]
        public bool IsChecked
        {
            get { return isChecked; }
            set { isChecked = value; RaisePropertyChanged("IsChecked"); }
        }

        [XmlAttribute]
        public string WaveformName
        {
            get { return waveformName; }
            // String != compares by value, so assigning an equal string, or null over null, raises
            // nothing.
            set { if (waveformName != value) { waveformName = value; RaisePropertyChanged("WaveformName"); } }
        }

        /// <summary>
        /// An int that notifies on every assignment without comparing.
        /// </summary>
        [XmlAttribute]
        public int ClippedSineTHD
        {
            get { return clippedSineTHD; }
            set { clippedSineTHD = value; RaisePropertyChanged("ClippedSineTHD"); }
        }

        /// <summary>
        /// Returns the same label as DisplayText, so controls that show an item by its ToString
        /// text display ØA, ØB or ØC.
        /// </summary>
        public override string ToString()
        {
            string phaseValue = "ØA";
            if (Phase == PresentationEntities.Phase.B)
            {
                phaseValue = "ØB";
            }
            else if (Phase == PresentationEntities.Phase.C)
            {
                phaseValue = "ØC";
            }
            return phaseValue;
        }


    }
}
