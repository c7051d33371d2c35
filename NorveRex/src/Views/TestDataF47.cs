/*
 * Describes one editable row of F47 test settings for data binding: dip level, cycles, start
 * phase, repeat count, gap, delay, a selection flag and phase choices. Each row builds its own
 * option lists for the phase and method choices, and every setter raises PropertyChanged through
 * PropertyChangedBase so bound views refresh. The Method1 and Method2 phase selections are kept
 * paired, A with AB, B with BC and C with AC, by setters that update each other. A small option
 * type pairing a test revision with a phase closes the file.
 */
#region using
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using System.Collections.ObjectModel;
#endregion
namespace NorveRex.Views
{
    /// <summary>
    /// Rows held in F47ReportModel.TestDataCollections411 are of this type, and each row keeps its
    /// own selections separate from other rows.
    /// </summary>
    public class TestDataF47 : PropertyChangedBase
    {
        #region Privte Datamembers
        private ObservableCollection<Method1PhaseSelection> _m1PhasesTransientList;
        private ObservableCollection<Method2PhaseSelection> _m2PhasesTransientList;
        private ObservableCollection<Method5PhaseSelection> _m5PhasesTransientList;
        private ObservableCollection<Method5Selection> _m5MethodTransientList;

        /// <summary>
        /// The four selected-value fields start at each enum's default value. The constructor picks
        /// no selection, so the M1/M2 pairing is not applied until one of those setters runs.
        /// </summary>
        private Method1PhaseSelection _m1SelectedPhaseTransientList;
        private Method2PhaseSelection _m2SelectedPhaseTransientList;
        private Method5PhaseSelection _m5SelectedPhaseTransientList;
        private Method5Selection _m5SelectedMethodList;
        private string _selectedPhaseforReport;
        private double diptounom;
        private double _cycle;
        private double _startphase;
        private int _repeat;
        private double _gap;
        private double _delay;
        /// <summary>
        /// Starts true, so a newly created row is selected without any caller setting it.
        /// </summary>
        private bool _isselected = true;
        #endregion


        /// <summary>
        /// Fills each option list in the order a bound list shows it: three single phases for
        /// Method1, three phase pairs for Method2, all six for Method5, and four methods. The lists
        /// are new for each row, so editing one row's list leaves other rows untouched.
        /// </summary>
        public TestDataF47()
        {
            M1PhasesTransientList = new ObservableCollection<Method1PhaseSelection>();
            M1PhasesTransientList.Add(Method1PhaseSelection.A);
            M1PhasesTransientList.Add(Method1PhaseSelection.B);
            M1PhasesTransientList.Add(Method1PhaseSelection.C);

            M2PhasesTransientList = new ObservableCollection<Method2PhaseSelection>();
            M2PhasesTransientList.Add(Method2PhaseSelection.AB);
            M2PhasesTransientList.Add(Method2PhaseSelection.BC);
            M2PhasesTransientList.Add(Method2PhaseSelection.AC);

            M5PhasesTransientList = new ObservableCollection<Method5PhaseSelection>();
            M5PhasesTransientList.Add(Method5PhaseSelection.A);
            M5PhasesTransientList.Add(Method5PhaseSelection.B);
            M5PhasesTransientList.Add(Method5PhaseSelection.C);
            M5PhasesTransientList.Add(Method5PhaseSelection.AB);
            M5PhasesTransientList.Add(Method5PhaseSelection.BC);
            M5PhasesTransientList.Add(Method5PhaseSelection.AC);

            M5MethodTransientList = new ObservableCollection<Method5Selection>();
            M5MethodTransientList.Add(Method5Selection.Method1);
            M5MethodTransientList.Add(Method5Selection.Method2);
            M5MethodTransientList.Add(Method5Selection.Method3);
            M5MethodTransientList.Add(Method5Selection.Method4);
        }

        public ObservableCollection<Method1PhaseSelection> M1PhasesTransientList
        {
            get { return _m1PhasesTransientList; }
            set
            {
                _m1PhasesTransientList = value;
                RaisePropertyChanged("M1PhasesTransientList");
            }
        }

        public ObservableCollection<Method2PhaseSelection> M2PhasesTransientList
        {
            get { return _m2PhasesTransientList; }
            set
            {
                _m2PhasesTransientList = value;
                RaisePropertyChanged("M2PhasesTransientList");
            }
        }

        public ObservableCollection<Method5PhaseSelection> M5PhasesTransientList
        {
            get { return _m5PhasesTransientList; }
            set
            {
                _m5PhasesTransientList = value;
                RaisePropertyChanged("M5PhasesTransientList");
            }
        }

        public ObservableCollection<Method5Selection> M5MethodTransientList
        {
            get { return _m5MethodTransientList; }
            set
            {
                _m5MethodTransientList = value;
                RaisePropertyChanged("M5MethodTransientList");
            }
        }

        public Method1PhaseSelection M1SelectedPhaseTransientList
        {
            get { return _m1SelectedPhaseTransientList; }
            set
            {
                // The field is written before the paired Method2 value is pushed, which stops the
                // recursion. For example, setting B while Method2 is AB writes B, then sets
                // Method2 to BC, whose setter sees Method1 already B and does not call back.
                if (_m1SelectedPhaseTransientList != value)
                {
                    _m1SelectedPhaseTransientList = value;

                    // A value other than A, B or C leaves Method2 as it is.
                    if (value == Method1PhaseSelection.A && M2SelectedPhaseTransientList != Method2PhaseSelection.AB)
                    {
                        M2SelectedPhaseTransientList = Method2PhaseSelection.AB;
                    }

                    else if (value == Method1PhaseSelection.B && M2SelectedPhaseTransientList != Method2PhaseSelection.BC)
                    {
                        M2SelectedPhaseTransientList = Method2PhaseSelection.BC;
                    }

                    else if (value == Method1PhaseSelection.C && M2SelectedPhaseTransientList != Method2PhaseSelection.AC)
                    {
                        M2SelectedPhaseTransientList = Method2PhaseSelection.AC;
                    }


                    RaisePropertyChanged("M1SelectedPhaseTransientList");
                }
            }
        }

        public Method2PhaseSelection M2SelectedPhaseTransientList
        {
            get { return _m2SelectedPhaseTransientList; }
            set
            {
                // Here the paired Method1 value is set before this field is written. Setting AC
                // while Method1 is A sets Method1 to C, whose setter finds this field still
                // holding the old value and calls back with AC. That inner call writes AC and
                // raises its notification, and this outer call then writes the same value and
                // raises it again.
                if (_m2SelectedPhaseTransientList != value)
                {
                    if (value == Method2PhaseSelection.AB && M1SelectedPhaseTransientList != Method1PhaseSelection.A)
                    {
                        M1SelectedPhaseTransientList = Method1PhaseSelection.A;
                    }
                    else if (value == Method2PhaseSelection.BC && M1SelectedPhaseTransientList != Method1PhaseSelection.B)
                    {
                        M1SelectedPhaseTransientList = Method1PhaseSelection.B;
                    }
                    else if (value == Method2PhaseSelection.AC && M1SelectedPhaseTransientList != Method1PhaseSelection.C)
                    {
                        M1SelectedPhaseTransientList = Method1PhaseSelection.C;
                    }
                    _m2SelectedPhaseTransientList = value;
                    RaisePropertyChanged("M2SelectedPhaseTransientList");
                }
            }
        }

        public Method5PhaseSelection M5SelectedPhaseTransientList
        {
            get { return _m5SelectedPhaseTransientList; }
            set
            {
                // The Method5 phase and method choices have no pairing with the other selections;
                // they only change their own value and notify.
                if (_m5SelectedPhaseTransientList != value)
                {
                    _m5SelectedPhaseTransientList = value;
                    RaisePropertyChanged("M5SelectedPhaseTransientList");
                }
            }
        }

        public Method5Selection M5SelectedMethodList
        {
            get { return _m5SelectedMethodList; }
            set
            {
                if (_m5SelectedMethodList != value)
                {
                    _m5SelectedMethodList = value;
                    RaisePropertyChanged("M5SelectedMethodList");
                }
            }
        }


        public string SelectedPhaseforReport
        {
            get { return _selectedPhaseforReport; }
            set
            {
                // Raises only on an actual change, comparing strings by value, so setting the same
                // text again does nothing.
                if (_selectedPhaseforReport != value)
                {
                    _selectedPhaseforReport = value;
                    RaisePropertyChanged("SelectedPhaseforReport");
                }
            }
        }

        public double DipToUnom
        {
            get { return diptounom; }
            // Unlike the selection setters, this setter and the numeric setters below notify on
            // every assignment, even when the value is unchanged.
            set { diptounom = value; RaisePropertyChanged("DipToUnom"); }
        }

        public double Cycle
        {
            get { return _cycle; }
            set { _cycle = value; RaisePropertyChanged("Cycle"); }
        }

        public double StartPhase
        {
            get { return _startphase; }
            set { _startphase = value; RaisePropertyChanged("StartPhase"); }
        }

        public int Repeat
        {
            get { return _repeat; }
            set { _repeat = value; RaisePropertyChanged("Repeat"); }
        }

        public double Gap
        {
            get { return _gap; }
            set { _gap = value; RaisePropertyChanged("Gap"); }
        }

        public double Delay
        {
            get { return _delay; }
            set { _delay = value; RaisePropertyChanged("Delay"); }
        }

        public bool IsSelected
        {
            get { return _isselected; }
            set { _isselected = value; RaisePropertyChanged("IsSelected"); }
        }

    }

    /// <summary>
    /// An option entry tying one F47TestRevision to one F47PhaseSelection. Both are plain
    /// auto-properties with no change notification of their own, and anything else comes from
    /// OptionItem.
    /// </summary>
    public class F47PhaseSelectionPerRevision : OptionItem
    {
        public F47TestRevision TestRevision
        {
            get;
            set;
        }
        public F47PhaseSelection Phase
        {
            get;
            set;
        }
    }
}
