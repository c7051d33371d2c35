/*
 * Holds one row of three-phase measurement data for display: a number for each of phases A, B and
 * C, plus a text form of each. Setting a phase number also sets its text from the attached
 * MeasurementType. The text is "NA" when that item is unchecked, and otherwise the number written
 * in invariant culture. The row also carries visibility flags, a SCPI command string and the
 * voltage modes it applies to. Most properties report changes through RaisePropertyChanged.
 */
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm;
using System.Collections.Generic;
using System.Globalization;

namespace NorveRex.Views
{
    public class Measurement : PropertyChangedBase
    {
        /// <summary>
        /// Starts with an unchecked MeasurementType, so any phase value set before it is checked
        /// yields "NA". The row starts visible and communicable, and the voltage-mode list starts
        /// empty rather than null.
        /// </summary>
        public Measurement()
        {
            measurementItem = new MeasurementType();
            IsCommunicable = true;
            IsVisible = true;
            ApplicableVoltageMode = new List<VoltageMode>();
        }

        private MeasurementType measurementItem;
        public MeasurementType MeasurementItem
        {
            get { return measurementItem; }
            set
            {
                // Replacing the item leaves the existing phase texts as they are; they are
                // recomputed only when a phase value is next set. With a null item, the phase
                // setters leave the texts unchanged.
                measurementItem = value;
                RaisePropertyChanged("MeasurementItem");
            }
        }
        private double phaseA;
        public double PhaseA
        {
            get { return phaseA; }
            set
            {
                phaseA = value;
                // The text is fixed at set time. For example, with IsChecked true, 230.5 becomes
                // "230.5" even under a culture that uses a comma as decimal separator; with
                // IsChecked false it becomes "NA". Toggling IsChecked later does not update it.
                if (measurementItem != null)
                {
                    if (!measurementItem.IsChecked)
                    {
                        PhaseAText = "NA";

                    }
                    else
                    {
                        PhaseAText = phaseA.ToString(CultureInfo.InvariantCulture);
                    }
                }
                RaisePropertyChanged("PhaseA");
            }
        }

        private string _phaseAText;

        /// <summary>
        /// Can also be assigned directly; such a value stays until PhaseA is next set.
        /// </summary>
        public string PhaseAText
        {
            get { return _phaseAText; }
            set { _phaseAText = value;
            RaisePropertyChanged("PhaseAText");
            }
        }
        private double phaseB;
        public double PhaseB
        {
            get { return phaseB; }
            set
            {
                phaseB = value;
                // Same derivation as PhaseA, applied to phase B.
                if (measurementItem != null)
                {
                    if (!measurementItem.IsChecked)
                    {
                        PhaseBText = "NA";

                    }
                    else
                    {
                        PhaseBText = phaseB.ToString(CultureInfo.InvariantCulture);
                    }
                }
                RaisePropertyChanged("PhaseB");
            }
        }
        private string _phaseBText;

        public string PhaseBText
        {
            get { return _phaseBText; }
            set
            {
                _phaseBText = value;
                RaisePropertyChanged("PhaseBText");
            }
        }

        private double phaseC;
        public double PhaseC
        {
            get { return phaseC; }
            set
            {
                phaseC = value;
                // Same derivation as PhaseA, applied to phase C.
                if (measurementItem != null)
                {
                    if (!measurementItem.IsChecked)
                    {
                        PhaseCText = "NA";

                    }
                    else
                    {
                        PhaseCText = phaseC.ToString(CultureInfo.InvariantCulture);
                    }
                }
                RaisePropertyChanged("PhaseC");
            }
        }

        private string _phaseCText;

        public string PhaseCText
        {
            get { return _phaseCText; }
            set
            {
                _phaseCText = value;
                RaisePropertyChanged("PhaseCText");
            }
        }

         

       

        /// <summary>
        /// Plain auto-properties, so IsCommunicable and ScpiCommand raise no change when set.
        /// </summary>
        public bool IsCommunicable { get; set; }

        public string ScpiCommand { get; set; }

        private bool isVisible;
        public bool IsVisible
        {
            get { return isVisible; }

            set
            {
                isVisible = value;
                RaisePropertyChanged("IsVisible");
            }
        }

        private bool isClearButtonVisible;
        public bool IsClearButtonVisible
        {
            get { return isClearButtonVisible; }

            set
            {
                isClearButtonVisible = value;
                RaisePropertyChanged("IsClearButtonVisible");

            }
        }


        /// <summary>
        /// Replacing the list raises no change.
        /// </summary>
        public List<VoltageMode> ApplicableVoltageMode { get; set; }
    }
}
