/*
 * Holds the bindable state of the measurement screen: the start/stop button text, the interval in
 * seconds, and a flag that is true while no measurement runs, each raising PropertyChanged on
 * assignment. The command is assigned by MeasurementsControlViewController, and the constructor
 * registers the instance with the shared ApplicationController.
 */
using NorveRex.Controller;
using NorveRex.Controls;
using PowerSeries.Core.Mvvm;
using NorveRex.PresentationEntities;
using PowerSeries.UiPlugin.Core;
using System.Windows;
using System.Windows.Input;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Services;
using System.Timers;

namespace NorveRex.Views
{
    public class MeasurementsControlViewModel : ViewModelBase, IViewModel
    {

        private ApplicationController controller;

        #region Commands

        public ICommand StartStopMeasurementTimerCommand { get; set; }

        #endregion

        #region Properties

        public PresentationEntities.SteadyState SteadyState
        {
            get { return DeviceContext.Instance.SteadyState; }
        }

        /// <summary>
        /// Starts as "Stop Measurement", but the controller overwrites it with "Start Measurement"
        /// when the view loads or is initialized. The controller then compares this exact text to
        /// decide whether to start or stop.
        /// </summary>
        private string startStopMeasurementButtonText = "Stop Measurement";
        public string StartStopMeasurementButtonText
        {
            get { return startStopMeasurementButtonText; }
            set
            {
                startStopMeasurementButtonText = value;
                RaisePropertyChanged("StartStopMeasurementButtonText");
            }
        }

        /// <summary>
        /// Seconds between reads. It is read only when a timer starts, so a change takes effect on
        /// the next start.
        /// </summary>
        private int measurementInterval = 3;
        public int MeasurementInterval
        {
            get { return measurementInterval; }
            set
            {
                measurementInterval = value;
                RaisePropertyChanged("MeasurementInterval");
            }
        }

        private bool isMeasurementNotRunning = true;
        public bool IsMeasurementNotRunning
        {
            get { return isMeasurementNotRunning; }
            set
            {
                isMeasurementNotRunning = value;
                RaisePropertyChanged("IsMeasurementNotRunning");
            }
        }

        #endregion

        #region Constructor

        public MeasurementsControlViewModel()
        {
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            controller.RegisterViewModel(this);
        }
        #endregion
    }
}
