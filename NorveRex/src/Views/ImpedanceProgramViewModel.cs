/*
 * Bindable state for the output impedance control: resistive and inductive values with a minimum
 * and maximum for each, an enable flag, a status message and the flicker command slot. Each scalar
 * setter raises a change notification under its own name.
 */
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;

namespace NorveRex.Views
{
    public class ImpedanceProgramViewModel : BaseViewModel
    {
        bool _isenablecontrol;
        public bool IsEnableControl
        {
            get { return _isenablecontrol; }
            set
            {
                _isenablecontrol = value;
                RaisePropertyChanged("IsEnableControl");
            }
        }

        string _statusmsg;
        public string StatusMsg
        {
            get { return _statusmsg; }
            set
            {
                _statusmsg = value;
                RaisePropertyChanged("StatusMsg");
            }
        }

        /// <summary>
        /// Starts at 0, below ResistiveMin; the controller's write paths send ResistiveMin in place
        /// of an exact 0.
        /// </summary>
        double _resistive;
        public double Resistive
        {
            get { return _resistive; }
            set
            {
                _resistive = value;
                RaisePropertyChanged("Resistive");
            }
        }
        /// <summary>
        /// The controller switches this between 0.2 and 1 and uses it with ResistiveMin as an
        /// inclusive bound before writing.
        /// </summary>
        double _resistivemax;
        public double ResistiveMax
        {
            get { return _resistivemax; }
            set
            {
                _resistivemax = value;
                RaisePropertyChanged("ResistiveMax");
            }
        }

        /// <summary>
        /// Replaced by the calibration zero divided by 1000 when the control is enabled.
        /// </summary>
        double _resistivemin;
        public double ResistiveMin
        {
            get { return _resistivemin; }
            set
            {
                _resistivemin = value;
                RaisePropertyChanged("ResistiveMin");
            }
        }

        double _inductive;
        public double Inductive
        {
            get { return _inductive; }
            set
            {
                _inductive = value;
                RaisePropertyChanged("Inductive");
            }
        }
        double _inductivemin;
        public double InductiveMin
        {
            get { return _inductivemin; }
            set
            {
                _inductivemin = value;
                RaisePropertyChanged("InductiveMin");
            }
        }
        double _inductivemax;
        public double InductiveMax
        {
            get { return _inductivemax; }
            set
            {
                _inductivemax = value;
                RaisePropertyChanged("InductiveMax");
            }
        }
        /// <summary>
        /// Assigned by the controller's constructor.
        /// </summary>
        public RelayCommand<string> FlickerCommand { get; set; }

        /// <summary>
        /// These are the defaults before any device reading: resistive 0.001 to 0.2 and inductive
        /// 0.01 to 0.2. The setters do no range checks, so a minimum above its maximum is stored as
        /// given.
        /// </summary>
        public ImpedanceProgramViewModel()
        {
            ResistiveMax = 0.2;
            ResistiveMin = 0.001;
            InductiveMin = 0.01;
            InductiveMax = 0.2;
        }
    }
}
