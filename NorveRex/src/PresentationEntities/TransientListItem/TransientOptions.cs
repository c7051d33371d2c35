using NorveRex.PresentationEntities.Enums;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm;
using System;

namespace NorveRex.PresentationEntities.TransientListItem
{
    /// <summary>
    /// How a transient list runs: trigger, repeat count, start phase angle and what happens when
    /// it ends.
    /// </summary>
    [Serializable]
    public class TransientOptions : PropertyChangedBase
    {
        private bool isRetrigger;
        private bool isReturnToSteadyState;
        private bool isAutoAcquireWaveform;
        private bool isFrequecySelected;
        private bool isShowPopUpWhenDone;
        private bool isTimeInCycles;
        private bool isDwellDisabled;
        private int repeatCount;
        private double startingphaseAngle;
        private TriggerSource triggerSource;
        private TestStandardTriggerOptions triggerOption;
        private StartPhaseAngleMode startPhaseAngleMode;

        /// <summary>
        /// Gets or sets whether the list may be triggered again after it has run.
        /// </summary>
        public bool IsRetrigger
        {
            get { return isRetrigger; }
            set { isRetrigger = value; RaisePropertyChanged("IsRetrigger"); }
        }

        /// <summary>
        /// Gets or sets whether the output returns to the steady state after the list.
        /// </summary>
        public bool IsReturnToSteadyState
        {
            get { return isReturnToSteadyState; }
            set { isReturnToSteadyState = value; RaisePropertyChanged("IsReturnToSteadyState"); }
        }

        /// <summary>
        /// Gets or sets whether a waveform is acquired while the list runs.
        /// </summary>
        public bool IsAutoAcquireWaveform
        {
            get { return isAutoAcquireWaveform; }
            set { isAutoAcquireWaveform = value; RaisePropertyChanged("IsAutoAcquireWaveform"); }
        }

        /// <summary>
        /// Gets or sets whether the frequency column is in use.
        /// </summary>
        public bool IsFrequecySelected
        {
            get { return isFrequecySelected; }
            set { isFrequecySelected = value; RaisePropertyChanged("IsFrequecySelected"); }
        }

        /// <summary>
        /// Gets or sets whether a message is shown when the list is done.
        /// </summary>
        public bool IsShowPopUpWhenDone
        {
            get { return isShowPopUpWhenDone; }
            set { isShowPopUpWhenDone = value; RaisePropertyChanged("IsShowPopUpWhenDone"); }
        }

        /// <summary>
        /// Gets or sets whether dwell times are given in cycles instead of seconds.
        /// </summary>
        public bool IsTimeInCycles
        {
            get { return isTimeInCycles; }
            set { isTimeInCycles = value; RaisePropertyChanged("IsTimeInCycles"); }
        }

        /// <summary>
        /// Gets or sets whether the dwell column is disabled.
        /// </summary>
        public bool IsDwellDisabled
        {
            get { return isDwellDisabled; }
            set { isDwellDisabled = value; RaisePropertyChanged("IsDwellDisabled"); }
        }

        /// <summary>
        /// Gets or sets how often the whole list repeats.
        /// </summary>
        public int RepeatCount
        {
            get { return repeatCount; }
            set { repeatCount = value; RaisePropertyChanged("RepeatCount"); }
        }

        /// <summary>
        /// Gets or sets the phase angle the list starts at.
        /// </summary>
        public double StartingphaseAngle
        {
            get { return startingphaseAngle; }
            set { startingphaseAngle = value; RaisePropertyChanged("StartingphaseAngle"); }
        }

        /// <summary>
        /// Gets or sets where the trigger comes from.
        /// </summary>
        public TriggerSource TriggerSource
        {
            get { return triggerSource; }
            set { triggerSource = value; RaisePropertyChanged("TriggerSource"); }
        }

        /// <summary>
        /// Gets or sets the trigger pulse mode of the test standards.
        /// </summary>
        public TestStandardTriggerOptions TriggerOption
        {
            get { return triggerOption; }
            set { triggerOption = value; RaisePropertyChanged("TriggerOption"); }
        }

        /// <summary>
        /// Gets or sets whether the list starts at a random or at a specific phase angle.
        /// </summary>
        public StartPhaseAngleMode StartPhaseAngleMode
        {
            get { return startPhaseAngleMode; }
            set { startPhaseAngleMode = value; RaisePropertyChanged("StartPhaseAngleMode"); }
        }
    }
}
