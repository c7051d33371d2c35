/*
 * Holds one harmonic order's reading: the order as text, magnitude, relative percentage, phase,
 * and a DC offset. Each property except DCOffset raises a change notice. Setting HarmonicNo also
 * classifies the order as odd or even, so HarmonicNoType has a private setter and outside code
 * changes it only through HarmonicNo. Clone copies every value into a new, independent instance.
 */
using System;
using System.Globalization;
using PowerSeries.Core.Mvvm;

namespace NorveRex.Views.Harmonics.Analysis.Entities
{
    /// <summary>
    /// Provides properties to store harmonic device response.
    /// </summary>
    public class HarmonicDeviceData : PropertyChangedBase
    {
        #region Fields

        private string _harmonicNo;
        private double _harmonicValue;
        private double _harmonicRelativeValueInPercentage;
        private double _phaseValue;
        private HarmonicNoType _harmonicNoType;

        #endregion Fields

        #region Properties

        public string HarmonicNo
        {
            get
            {
                return _harmonicNo;
            }

            set
            {
                _harmonicNo = value;
                this.RaisePropertyChanged("HarmonicNo");
                // "fund" in any letter case counts as Odd. Any other text must parse as an int,
                // for example "4" gives 4 % 2 = 0, so Even, and "-3" gives -1, which is not 0, so
                // Odd. Null throws NullReferenceException, and text such as "abc" or " fund"
                // throws FormatException. In both cases the field is already stored and HarmonicNo
                // already announced, so HarmonicNoType keeps its old value.
                if (_harmonicNo.ToString(System.Globalization.CultureInfo.InvariantCulture).ToLowerInvariant() == "fund")
                {
                    this.HarmonicNoType = (HarmonicNoType.Odd);
                }
                else
                {
                    this.HarmonicNoType = (int.Parse(_harmonicNo.ToString(System.Globalization.CultureInfo.InvariantCulture), CultureInfo.InvariantCulture) % 2 == 0) ? HarmonicNoType.Even : HarmonicNoType.Odd;
                }
            }
        }

        /// <summary>
        /// An auto-property, so unlike its neighbours it raises no change notice when set.
        /// </summary>
        public double DCOffset { get; set; }

        public double HarmonicValue
        {
            get
            {
                return _harmonicValue;
            }

            set
            {
                _harmonicValue = value;
                this.RaisePropertyChanged("HarmonicValue");
            }
        }

        public double HarmonicRelativeValueInPercentage
        {
            get
            {
                return _harmonicRelativeValueInPercentage;
            }
            set
            {
                _harmonicRelativeValueInPercentage = value;
                this.RaisePropertyChanged("HarmonicRelativeValueInPercentage");
            }
        }

        public double PhaseValue
        {
            get
            {
                return _phaseValue;
            }
            set
            {
                _phaseValue = value;
                this.RaisePropertyChanged("PhaseValue");
            }
        }

        /// <summary>
        /// Listeners see the HarmonicNo notice first and this one only afterwards, because the
        /// HarmonicNo setter raises its own notice before assigning here.
        /// </summary>
        public HarmonicNoType HarmonicNoType
        {
            get
            {
                return _harmonicNoType;
            }
            private set
            {
                _harmonicNoType = value;
                this.RaisePropertyChanged("HarmonicNoType");
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The initializer runs in written order: HarmonicNo recomputes the type first, then
        /// HarmonicNoType is copied explicitly, so the copy matches the source. If the source's
        /// HarmonicNo was never set, the copy's setter receives null and throws
        /// NullReferenceException.
        /// </summary>
        public HarmonicDeviceData Clone()
        {
            var temp = new HarmonicDeviceData
            {
                HarmonicNo = this.HarmonicNo,
                HarmonicValue = this.HarmonicValue,
                DCOffset = this.DCOffset,
                HarmonicNoType = this.HarmonicNoType,
                HarmonicRelativeValueInPercentage = this.HarmonicRelativeValueInPercentage,
                PhaseValue = this.PhaseValue
            };

            return temp;
        }

        #endregion Methods
    }
}
