/*
 * Holds the editable settings of one output phase as bindable values. Each setter stores the new
 * value first and then raises a change notification naming that property, so a handler that reads
 * the property back sees the new value. Setters raise the notification even when the value has not
 * changed.
 */
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;

namespace NorveRex.ModelView
{
    public class PhaseModelView : PropertyChangedBase
    {
        private double current;
        private double voltage;
        private Phase phase;
        private WaveformType waveformType;
        private double dcOffset;
        private double phaseAngle;
        private bool isChecked;

        /// <summary>
        /// Leaves every field at its default: zero for the numbers, false for IsChecked, and a null
        /// Phase until one is assigned.
        /// </summary>
        public PhaseModelView()
        {

        }
        public Phase Phase
        {
            get { return phase; }
            set { phase = value; RaisePropertyChanged("Phase"); }
        }
        /// <summary>
        /// The string passed to RaisePropertyChanged must match the property name exactly, or
        /// listeners watching that name miss the update.
        /// </summary>
        public double Voltage { get { return voltage; } set { voltage = value; RaisePropertyChanged("Voltage"); } }
        public double Current { get { return current; } set { current = value; RaisePropertyChanged("Current"); } }
        public WaveformType WaveformType
        {
            get { return waveformType; }
            set { waveformType = value; RaisePropertyChanged("WaveformType"); }
        }
        public double DcOffset
        {
            get { return dcOffset; }
            set { dcOffset = value; RaisePropertyChanged("DcOffset"); }
        }
        public double PhaseAngle
        {
            get { return phaseAngle; }
            set { phaseAngle = value; RaisePropertyChanged("PhaseAngle"); }
        }
        public bool IsChecked
        {
            get { return isChecked; }
            set { isChecked = value; RaisePropertyChanged("IsChecked"); }
        }
    }
}
