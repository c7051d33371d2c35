/*
 * Two report types pair up: the non-generic item groups one calibration kind under a title, with
 * separate AC and DC lists of generic items. Each generic item carries one coefficient's label,
 * kind and query string, plus string slots for a read-back value overall and per phase A, B and C,
 * each phase with an availability flag. The generic item raises change notifications for its value
 * slots and flags, while its query string and the group's list properties do not.
 */
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;
using System;
using System.Collections.ObjectModel;

namespace NorveRex.Views.Calibration
{
    /// <summary>
    /// Not related to SQCalibrationReportItem&lt;T&gt; by inheritance; the two are separate types
    /// that share a name and differ only in generic arity.
    /// </summary>
    public class SQCalibrationReportItem
    {
        public SQCalibrationReportItem() 
        {
            // Both lists are created here, so a new group starts with empty lists, never null
            // ones; the list properties stay settable and raise no notification when replaced.
            AcCalibrationReportCoefficients = new ObservableCollection<SQCalibrationReportItem<SQCalibrationReportCoefficents>>();
            DcCalibrationReportCoefficients = new ObservableCollection<SQCalibrationReportItem<SQCalibrationReportCoefficents>>();
        }
        public string CalibrationTitle { get; set; }
        public SQCalibrationReportTypeEnum Type { get; set; }
        public ObservableCollection<SQCalibrationReportItem<SQCalibrationReportCoefficents>> AcCalibrationReportCoefficients { get; set; }
        public ObservableCollection<SQCalibrationReportItem<SQCalibrationReportCoefficents>> DcCalibrationReportCoefficients { get; set; }
    }

    /// <summary>
    /// For runtime binary serialization, OptionItem&lt;T&gt; and every base type above it must also
    /// be marked serializable, and each field's type must be serializable too.
    /// </summary>
    [Serializable]
    public class SQCalibrationReportItem<T> : OptionItem<T>
    {
        private string coEfficient;
        private string phaseACoEfficient;
        private string phaseBCoEfficient;
        private string phaseCCoEfficient;
        private bool isPhaseAAvailable;
        private bool isPhaseBAvailable;
        private bool isPhaseCAvailable;
        // this is for three phase only
        public SQCalibrationReportItem()
        {
            // Set through the properties, so construction raises three change notifications; all
            // phases start available until a caller clears a flag.
            IsPhaseAAvailable = true;
            IsPhaseBAvailable = true;
            IsPhaseCAvailable = true;
        }
        /// <summary>
        /// Plain auto-property with no notification; the catalogue sets it once in an object
        /// initializer.
        /// </summary>
        public string ScpiCommand { get; set; }

        public string CoEfficientValue
        {
            get { return coEfficient; }
            set
            {
                coEfficient = value;
                // Raises on every set, even when the string is unchanged; null and empty values
                // are stored as given, with no check.
                this.RaisePropertyChanged("CoEfficientValue");
            }
        }
        public string PhaseACoEfficient
        {
            get { return phaseACoEfficient; }
            set
            {
                phaseACoEfficient = value;
                // Each phase value has its own backing field and notification, so setting phase A
                // leaves CoEfficientValue and the other phases untouched.
                this.RaisePropertyChanged("PhaseACoEfficient");
            }
        }
        public string PhaseBCoEfficient
        {
            get { return phaseBCoEfficient; }
            set
            {
                phaseBCoEfficient = value;
                this.RaisePropertyChanged("PhaseBCoEfficient");
            }
        }
        public string PhaseCCoEfficient
        {
            get { return phaseCCoEfficient; }
            set
            {
                phaseCCoEfficient = value;
                this.RaisePropertyChanged("PhaseCCoEfficient");
            }
        }
        public bool IsPhaseAAvailable
        {
            get { return isPhaseAAvailable; }
            set
            {
                isPhaseAAvailable = value;
                // The flags are independent of the phase values: clearing one does not reset its
                // PhaseXCoEfficient string.
                this.RaisePropertyChanged("IsPhaseAAvailable");
            }
        }
        public bool IsPhaseBAvailable
        {
            get { return isPhaseBAvailable; }
            set
            {
                isPhaseBAvailable = value;
                this.RaisePropertyChanged("IsPhaseBAvailable");
            }
        }
        public bool IsPhaseCAvailable
        {
            get { return isPhaseCAvailable; }
            set
            {
                isPhaseCAvailable = value;
                this.RaisePropertyChanged("IsPhaseCAvailable");
            }
        }
    }
}
