/*
 * Holds seven measured values for one phase: RMS voltage and current, apparent power, inrush
 * current, power factor, and current and voltage distortion. Each is a double that starts at 0.0
 * and is written as an XML attribute, so one phase serializes as a single element with seven
 * attributes.
 */
using System.Xml.Serialization;

namespace NorveRex.Views.TestStandards.Entities
{
    [System.Serializable]
    public class PhaseData
    {
        #region Private Variables

        private double voltRMS;

        private double currRMS;

        private double appPower;

        private double inRushCurrent;

        private double powerFactor;

        private double currentDistortion;

        /// <summary>
        /// Backs VoltageDistortion; its name does not reach XML, which uses the attribute name
        /// given on the property.
        /// </summary>
        private double voltageDistoration;

        #endregion

        /// <summary>
        /// The attribute strings are the file format: XmlSerializer skips attributes it does not
        /// know, so renaming one makes older files load that value as 0.0 without an error.
        /// </summary>
        [XmlAttribute("VoltRMS")]
        public double VoltRMS
        {
            get
            {
                return this.voltRMS;
            }
            set
            {
                this.voltRMS = value;
            }
        }

        [XmlAttribute("CurrRMS")]
        public double CurrRMS
        {
            get
            {
                return this.currRMS;
            }
            set
            {
                this.currRMS = value;
            }
        }

        [XmlAttribute("AppPower")]
        public double AppPower
        {
            get
            {
                return this.appPower;
            }
            set
            {
                this.appPower = value;
            }
        }

        [XmlAttribute("InRushCurrent")]
        public double InRushCurrent
        {
            get
            {
                return this.inRushCurrent;
            }
            set
            {
                this.inRushCurrent = value;
            }
        }

        [XmlAttribute("PowerFactor")]
        public double PowerFactor
        {
            get
            {
                return this.powerFactor;
            }
            set
            {
                this.powerFactor = value;
            }
        }

        [XmlAttribute("CurrentDistortion")]
        public double CurrentDistortion
        {
            get
            {
                return this.currentDistortion;
            }
            set
            {
                this.currentDistortion = value;
            }
        }

        [XmlAttribute("VoltageDistortion")]
        public double VoltageDistortion
        {
            get
            {
                return this.voltageDistoration;
            }
            set
            {
                this.voltageDistoration = value;
            }
        }
    }
}
