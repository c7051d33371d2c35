/*
 * Holds the bindable state for a watt-hour measurement screen: energy totals for each phase and
 * their sum, elapsed time, graph axis settings, button enablement, visibility flags for four
 * graphs, and four collections of WattHourGraph points. Each settable property stores its value
 * and then raises a change notification by name so the view refreshes; PanOffset and Zoom notify
 * only when the value actually changes. TimeInterval is clamped to 1–168 in its setter and is also
 * checked through IDataErrorInfo validation. The start and abort commands are public settable
 * properties that this class never assigns itself.
 */
using System.ComponentModel;
using PowerSeries.Core.Mvvm;

using PowerSeries.Common;


using System.Xml.Serialization;

using PowerSeries.Core.Mvvm.Extensions;
using NorveRex.PresentationEntities;
using System.Drawing;

namespace NorveRex.Views
{
    public class WHMeasurementViewModel : BaseViewModel, IDataErrorInfo
    {
        #region Constructor
        /// <summary>
        /// Starts with four empty point collections, so a bound graph has a list to read before any
        /// data arrives, an interval of 1 (the lowest allowed value), and fixed initial Zoom and
        /// PanOffset values. Writing timeInterval directly bypasses the setter's clamp and its
        /// notification.
        /// </summary>
        public WHMeasurementViewModel()
        {
            PhaseAWHCollection = new ObservableCollectionEx<WattHourGraph>();
            PhaseBWHCollection = new ObservableCollectionEx<WattHourGraph>();
            PhaseCWHCollection = new ObservableCollectionEx<WattHourGraph>();
            PhaseSumWHCollection = new ObservableCollectionEx<WattHourGraph>();
            timeInterval = 1;
            Zoom = new System.Drawing.Size(3, 1);
            PanOffset = new Point(-10000, 0);
        }
        #endregion
        #region Properties

        /// <summary>
        /// Backing fields. Each public property below reads one of them and, on set, writes it and
        /// raises a notification under the property's own name, so a misspelled name string would
        /// leave the view showing an old value.
        /// </summary>
        string elapsedTime;
        double kwhSum;
        double kwhPhaseA;
        double kwhPhaseB;
        double kwhPhaseC;
        int timeInterval;
        bool isPhaseAGraphVisible;
        bool isPhaseBGraphVisible;
        bool isPhaseCGraphVisible;
        bool isPhaseSumGraphVisible;
        double majorStep;
        double step;
        double maxValue;
        bool isStartBtnEnable;
        bool isAbortBtnEnable;
        Point panOffset;
        Size zoom;

        public string ElapsedTime
        {
            get { return elapsedTime; }
            set { elapsedTime = value; RaisePropertyChanged("ElapsedTime"); }
        }

        public double KWHSum
        {
            get { return kwhSum; }
            set { kwhSum = value; RaisePropertyChanged("KWHSum"); }
        }

        public double KWHPhaseA
        {
            get { return kwhPhaseA; }
            set { kwhPhaseA = value; RaisePropertyChanged("KWHPhaseA"); }
        }

        public double KWHPhaseB
        {
            get { return kwhPhaseB; }
            set { kwhPhaseB = value; RaisePropertyChanged("KWHPhaseB"); }
        }

        public double KWHPhaseC
        {
            get { return kwhPhaseC; }
            set { kwhPhaseC = value; RaisePropertyChanged("KWHPhaseC"); }
        }


        /// <summary>
        /// The setter clamps to the range 1..168: 0 becomes 1, 200 becomes 168, and 24 stays 24. It
        /// notifies even when the value is clamped, so a bound field re-reads and shows the
        /// corrected number instead of the typed one.
        /// </summary>
        public int TimeInterval
        {
            get { return timeInterval; }
            set
            {
                if(value < 1)
                    {timeInterval = 1;}       
                else if(value > 168)
                    {timeInterval = 168;}
                else
                {timeInterval = value;}
                RaisePropertyChanged("TimeInterval");
            }
        }

        public bool IsPhaseAGraphVisible
        {
            get { return isPhaseAGraphVisible; }
            set { isPhaseAGraphVisible = value; RaisePropertyChanged("IsPhaseAGraphVisible"); }
        }

        public bool IsPhaseBGraphVisible
        {
            get { return isPhaseBGraphVisible; }
            set { isPhaseBGraphVisible = value; RaisePropertyChanged("IsPhaseBGraphVisible"); }
        }

        public bool IsPhaseCGraphVisible
        {
            get { return isPhaseCGraphVisible; }
            set { isPhaseCGraphVisible = value; RaisePropertyChanged("IsPhaseCGraphVisible"); }
        }

        public bool IsPhaseSumGraphVisible
        {
            get { return isPhaseSumGraphVisible; }
            set { isPhaseSumGraphVisible = value; RaisePropertyChanged("IsPhaseSumGraphVisible"); }
        }

        public double MajorStep
        {
            get { return majorStep; }
            set { majorStep = value; RaisePropertyChanged("MajorStep"); }
        }

        public double Step
        {
            get { return step; }
            set { step = value; RaisePropertyChanged("Step"); }
        }

        public double MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; RaisePropertyChanged("MaxValue"); }
        }

        public bool IsStartBtnEnable
        {
            get { return isStartBtnEnable; }
            set { isStartBtnEnable = value; RaisePropertyChanged("IsStartBtnEnable"); }
        }

        public bool IsAbortBtnEnable
        {
            get { return isAbortBtnEnable; }
            set { isAbortBtnEnable = value; RaisePropertyChanged("IsAbortBtnEnable"); }
        }

        /// <summary>
        /// Unlike the other setters, PanOffset and Zoom compare with the stored value first and
        /// raise no notification when the new value is equal, so assigning the same point or size
        /// again does not signal a change.
        /// </summary>
        public Point PanOffset
        {
            get { return panOffset; }
            set
            {
                if (panOffset != value)
                {
                    panOffset = value;
                    RaisePropertyChanged("PanOffset");
                }
            }
        }

        public Size Zoom
        {
            get { return zoom; }
            set
            {
                if (zoom != value)
                {
                    zoom = value;
                    RaisePropertyChanged("Zoom");
                }
            }
        }

        /// <summary>
        /// The object-level error for IDataErrorInfo; returning null reports no error for the
        /// object as a whole.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        /// <summary>
        /// Per-property validation for IDataErrorInfo: only "TimeInterval" is checked, and an empty
        /// string means the value is valid. Every other property name also yields an empty string.
        /// </summary>
        public string this[string propName]
        {
            get
            {
                if (propName == "TimeInterval")
                {
                    if(TimeInterval < 1 || TimeInterval >168)
                    {
                        return "Time Interval is between 1 and 168.";
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Plain auto-properties with no change notification. This class never assigns them, so a
        /// command set after the view has bound is not announced to it.
        /// </summary>
        public RelayCommand<object> StartCommand
        {
            get;
            set;
        }

        public RelayCommand<object> AbortCommand
        {
            get;
            set;
        }

        #endregion

        #region Graph Data
        ObservableCollectionEx<WattHourGraph> phaseAWHCollection;
        ObservableCollectionEx<WattHourGraph> phaseBWHCollection;
        ObservableCollectionEx<WattHourGraph> phaseCWHCollection;
        ObservableCollectionEx<WattHourGraph> phaseSumWHCollection;

        /// <summary>
        /// Replacing a whole collection through these setters raises a notification, so a bound
        /// graph switches to the new instance.
        /// </summary>
        public ObservableCollectionEx<WattHourGraph> PhaseAWHCollection
        {
            get { return phaseAWHCollection; }
            set { phaseAWHCollection = value; RaisePropertyChanged("PhaseAWHCollection"); }
        }

        public ObservableCollectionEx<WattHourGraph> PhaseBWHCollection
        {
            get { return phaseBWHCollection; }
            set { phaseBWHCollection = value; RaisePropertyChanged("PhaseBWHCollection"); }
        }

        public ObservableCollectionEx<WattHourGraph> PhaseCWHCollection
        {
            get { return phaseCWHCollection; }
            set { phaseCWHCollection = value; RaisePropertyChanged("PhaseCWHCollection"); }
        }

        public ObservableCollectionEx<WattHourGraph> PhaseSumWHCollection
        {
            get { return phaseSumWHCollection; }
            set { phaseSumWHCollection = value; RaisePropertyChanged("PhaseSumWHCollection"); }
        }
        #endregion
    }

    /// <summary>
    /// A single graph point: an elapsed-time label held as text and a watt-hour value. Both setters
    /// notify on every assignment, even when the value is unchanged.
    /// </summary>
    public class WattHourGraph : PropertyChangedBase
    {
        private string eTime;
        public string ETime
        {
            get { return eTime; }
            set
            {
                eTime = value;
                RaisePropertyChanged("ETime");
            }
        }

        private double wattHour;
        public double WattHour
        {
            get { return wattHour; }
            set
            {
                wattHour = value;
                RaisePropertyChanged("WattHour");
            }
        }
    }
}
