/*
 * Represents one row of a calibration report, pairing a parameter item with a value for each of
 * three phases. Each phase has its own applicability flag. Every setter raises a change
 * notification under its property's name, even when the new value equals the old one.
 */
namespace NorveRex.Views.Calibration
{
    using PowerSeries.Core.Mvvm;

    public class CalibrationReport : PropertyChangedBase
    {
        /// <summary>
        /// The phase values default to 0.0 until they are set.
        /// </summary>
        private double phaseA;
        private double phaseB;
        private double phaseC;
        private CalibrationReportType calibrationReportItem;

        public CalibrationReport()
        {
            // The item is created up front, so bindings to CalibrationReportItem.Name or IsChecked
            // work without any extra setup.
            calibrationReportItem = new CalibrationReportType();
            // All three phases start as applicable, so a row has to opt out of a phase explicitly.
            IsPhaseAApplicable = true;
            IsPhaseBApplicable = true;
            IsPhaseCApplicable = true;
        }

        /// <summary>
        /// Replacing the item raises a change only for this property; edits to the item's own Name
        /// or IsChecked are announced by the item itself.
        /// </summary>
        public CalibrationReportType CalibrationReportItem
        {
            get
            {
                return calibrationReportItem;
            }
            set
            {
                calibrationReportItem = value;
                RaisePropertyChanged("CalibrationReportItem");
            }
        }

        public double PhaseA
        {
            get
            {
                return phaseA;
            }
            set
            {
                phaseA = value;
                RaisePropertyChanged("PhaseA");
            }
        }

        public double PhaseB
        {
            get
            {
                return phaseB;
            }
            set
            {
                phaseB = value;
                RaisePropertyChanged("PhaseB");
            }
        }

        public double PhaseC
        {
            get
            {
                return phaseC;
            }
            set
            {
                phaseC = value;
                RaisePropertyChanged("PhaseC");
            }
        }

        /// <summary>
        /// These flags are independent of the phase values: setting one to false leaves the
        /// matching PhaseA, PhaseB or PhaseC value unchanged.
        /// </summary>
        private bool _isPhaseAApplicable;

        public bool IsPhaseAApplicable
        {
            get
            {
                return _isPhaseAApplicable;
            }
            set
            {
                _isPhaseAApplicable = value;
                RaisePropertyChanged("IsPhaseAApplicable");
            }
        }

        private bool _isPhaseBApplicable;

        public bool IsPhaseBApplicable
        {
            get
            {
                return _isPhaseBApplicable;
            }
            set
            {
                _isPhaseBApplicable = value;
                RaisePropertyChanged("IsPhaseBApplicable");
            }
        }

        private bool _isPhaseCApplicable;

        public bool IsPhaseCApplicable
        {
            get
            {
                return _isPhaseCApplicable;
            }
            set
            {
                _isPhaseCApplicable = value;
                RaisePropertyChanged("IsPhaseCApplicable");
            }
        }
    }
}
