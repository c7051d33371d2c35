/*
 * Runs the SEMI F47 voltage-dip and voltage-variation test screen. A singleton controller owns one
 * static F47Control view and its F47ViewModel, wires option-list events, grid validation and
 * commands in its constructor, and keeps the option lists in line with the steady-state phase
 * mode. Starting a test checks prerequisites on the UI thread, then runs OnStartCommand on a
 * worker task. That task sends SCPI strings through ApplicationController and
 * DeviceCommunicationService, can measure peak inrush current, checks output regulation, and plays
 * the selected grid rows as dips or variations with repeat, delay and gap waits. A static
 * ManualResetEvent is checked at the worker's wait points to pause and resume it, IsTestRunning
 * serves as both the abort and finish flag, and the CancellationTokenSource ends a run by
 * exception. Settings are saved and loaded as XML through DeviceContext.Instance.F47Mode, and a
 * Telerik report is built from the view model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Unity;
using NorveRex.Controller;
using PowerSeries.Common.Enums;
using PowerSeries.Common.Logging;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm.Helpers;
using PowerSeries.Core.Mvvm.Messanger;
using NorveRex.PresentationEntities;
using NorveRex.Views;
using PowerSeries.Core.Mvvm;
using PowerSeries.PresentationEntities;
using PowerSeries.Services;
using PowerSeries.Core.Mvvm.Extensions;

using Telerik.Windows.Controls;

namespace NorveRex.View
{
    /// <summary>
    /// Singleton controller. The static constructor builds the shared view, view model and
    /// communication service before it creates Instance, so the instance constructor can subscribe
    /// to objects that already exist.
    /// </summary>
    public class F47ViewController
    {
        #region Private Variables

        /// <summary>
        /// Static, so all controller instances share this one view; the static constructor creates
        /// it before any instance exists.
        /// </summary>
        private static F47Control view;
        /// <summary>
        /// Shared view model, set as the view's DataContext. Handlers and the worker thread read
        /// and write it directly.
        /// </summary>
        private static F47ViewModel viewModel;
        /// <summary>
        /// Replaced at each StartCommandHandler run. MeasPeakCurrent cancels it when the user
        /// declines the inrush warning, and the worker's ThrowIfCancellationRequested calls then
        /// end the run with OperationCanceledException.
        /// </summary>
        private CancellationTokenSource cancelTokenSource;
        /// <summary>
        /// Rebuilt by each PrintReport call and handed to the report viewer through an
        /// InstanceReportSource.
        /// </summary>
        private F47Report F47Report;
        /// <summary>
        /// Resolved once by registration name in the static constructor. The 'as' cast yields null
        /// if the resolved object is not a DeviceCommunicationService.
        /// </summary>
        private static readonly DeviceCommunicationService communicationService;
        /// <summary>
        /// Resolved per instance in the constructor. It sends SCPI commands, switches the output
        /// relay, posts status-bar text and exposes the voltage range values.
        /// </summary>
        private readonly ApplicationController controller;

        #endregion

        #region Public Properties

        /// <summary>
        /// Singpelton instance of ViewController
        /// </summary>
        public static readonly F47ViewController Instance;

        
        /// <summary>
        /// Number of one-second discharge ticks that MeasPeakCurrent waits before configuring
        /// inrush attempts 0 and 1.
        /// </summary>
        private const int DISCHARGE_DELAY_5MIN = 300; // seconds
        /// <summary>
        /// Number of discharge ticks before the last inrush attempt (attempt 2).
        /// </summary>
        private const int DISCHARGE_DELAY_5SEC = 5; // seconds
        /// <summary>
        /// Used twice in MeasPeakCurrent: sent as the LIST:DWELL value, and used as the count of
        /// one-second waits between inrush attempts.
        /// </summary>
        private const int INTERVAL_DELAY = 60; // seconds
        /// <summary>
        /// Multiplied by the integration time reported by the device to size the sampling wait in
        /// MeasPeakCurrent.
        /// </summary>
        private const int IX_ACQ_BUFFER_SIZE = 4096;
        private Task runTask;
        /// <summary>
        /// Holds TextProgress as it was when the test was paused or completed, before the text is
        /// replaced with a status line.
        /// </summary>
        private string progressMessage = string.Empty;
        /// <summary>
        /// Set by OnConfirmationWindowClosedforOutPut. True means the user answered Yes to the
        /// phase-rotation prompt, and SetIEC427PhaseRotation then cycles the relay and clears the
        /// flag again.
        /// </summary>
        private bool bDontSwitchOnRelay;
        /// <summary>
        /// Set from the inrush-warning dialog. True lets MeasPeakCurrent continue after a peak
        /// above the limit; false makes it cancel the run.
        /// </summary>
        private bool bPickCurrentTest;
        /// <summary>
        /// Set from the regulation dialog. True lets OnStartCommand continue with voltage out of
        /// the 2 % band; each branch clears it after use.
        /// </summary>
        private bool bRegCheck;
        /// <summary>
        /// Pause gate for the worker thread. It is created unsignaled and set by
        /// StartCommandHandler. Pause resets it, so the next WaitOne blocks; Resume sets it again.
        /// Because it is static, all instances share it.
        /// </summary>
        static ManualResetEvent manualResetEvent = new ManualResetEvent(false);

        /// <summary>
        /// Gets the name of the controller
        /// </summary>
        public string Name
        {
            get { return typeof (F47ViewController).Name; }
        }

        /// <summary>
        /// Gets the name of the view
        /// </summary>
        public string ViewName
        {
            get { return "SEMI F47"; }
        }

        /// <summary>
        /// Gets the view model
        /// </summary>
        public F47ViewModel ViewModel 
        {
            get { return viewModel; }
            private set { viewModel = value; }
        }

        /// <summary>
        /// Gets the view
        /// </summary>
        public F47Control View
        {
            get { return view; }
            private set { view = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Static constructor
        /// </summary>
        static F47ViewController()
        {
            // The order matters: view and viewModel must exist before Instance is created on the
            // last line, because the instance constructor subscribes to their events.
            view = new F47Control();
            viewModel = new F47ViewModel();

            // Looked up by the registration name "DeviceCommunicationService" in the shared Unity
            // container held by DeviceContext.
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof (DeviceCommunicationService),
                                                                                 "DeviceCommunicationService") as
                                   DeviceCommunicationService;

            // Binds the view to the shared view model so the grid, option lists and commands bind
            // to it.
            view.DataContext = viewModel;

            // Created last, once all static fields it depends on are set.
            Instance = new F47ViewController();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public F47ViewController()
        {
            // Resolved by registration name; a missing registration surfaces as an exception from
            // Resolve during type initialisation.
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof (ApplicationController), "ApplicationController") as ApplicationController;

            // On each Loaded event the frequency and nominal bounds are reset from the
            // steady-state settings.
            view.Loaded += new RoutedEventHandler(view_Loaded);
            // Each option list reports property changes of its items. The handlers below get the
            // changed option as sender and act only when it is checked, so unchecks do nothing.
            viewModel.TestMode.ItemPropertyChanged += new PropertyChangedEventHandler(TestMode_ItemPropertyChanged);
            viewModel.StandardRevision.ItemPropertyChanged += new PropertyChangedEventHandler(StandardRevision_ItemPropertyChanged);
            viewModel.TestMethodSelection.ItemPropertyChanged += new PropertyChangedEventHandler(TestMethodSelection_ItemPropertyChanged);
            // Per-cell range checks on the test grid; the limits depend on the dips/variations
            // mode.
            view.testF47Grid.CellValidating += new EventHandler<GridViewCellValidatingEventArgs>(testF47Grid_CellValidating);
            viewModel.FreqSelection.ItemPropertyChanged += new PropertyChangedEventHandler(FreqSelection_ItemPropertyChanged);
            viewModel.M1PhasesTestSelection.ItemPropertyChanged += new PropertyChangedEventHandler(M1PhasesTestSelection_ItemPropertyChanged);
            viewModel.M2PhasesTestSelection.ItemPropertyChanged += new PropertyChangedEventHandler(M2PhasesTestSelection_ItemPropertyChanged);

            // Every CanExecute callback wired here returns true, so these predicates never disable
            // a button; the view-model flags such as EnableStart are the ones the handlers change.
            viewModel.PrintReportCommand = new RelayCommand<string>(CommandArgument => PrintReportCommandHandler(), CommandArgument => CanExecutePrintReportCommand());
            viewModel.AbortTestCommand = new RelayCommand<string>(param => AbortCommandHandler(), param => CanExecuteAbortCommand());
            viewModel.StartTestCommand = new RelayCommand<string>(param => StartCommandHandler(), param => CanExecuteStartCommand());
            viewModel.OpenTestFileCommand = new RelayCommand<string>(param => OpenTestCommandHandler(), param => CanExecuteOpenTestCommand());
            viewModel.SaveTestFileCommand = new RelayCommand<string>(param => SaveCommandTestHandler(), param => CanExecuteSaveTestCommand());
            // The command argument is passed through, but InsertBelowCommandHandler only reads the
            // view model, and it appends the new row at the end of the collection.
            viewModel.InsertBelowCommand = new RelayCommand<TestDataF47>(commandArgument => InsertBelowCommandHandler(commandArgument),
                                                                            commandArgument => CanInsertBelowCommandHandler(commandArgument));
            // DeleteCommandHandler removes the grid's current row, not the command argument.
            viewModel.DeleteCommand = new RelayCommand<TestDataF47>(commandArgument => DeleteCommandHandler(commandArgument),
                                                                      commandArgument => CanDeleteCommandHandler(commandArgument));
            viewModel.ClearTestDataCommand = new RelayCommand<string>(commandArgument => ClearCommandHandler(commandArgument), commandArgument => CanClearCommandHandler(commandArgument));

            // One command serves Pause, Resume and Finish; OnPauseResumeCommand tells them apart
            // by the button text.
            viewModel.PauseResumeTestCommand = new RelayCommand<string>(param => PauseResumeTestCommandHandler(), param => CanExecutePauseResumeTestCommand());

            // Phase-mode changes published through the messenger re-run the enable and default
            // rules in OnPhaseSelection.
            Messenger.Default.Register<PhaseModeMessage>(this, phaseModes_Selected);
            // Abort and pause start enabled. A completed run sets IsAbortAvailable false, and
            // pressing Finish sets it back to true.
            viewModel.IsPauseAvailable = true;
            viewModel.IsAbortAvailable = true;
        }

        

        private void M2PhasesTestSelection_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The handler ignores e.PropertyName and reacts to any property change of a Method 2
            // option; the IsChecked test below filters out unchecks and enable/disable updates.
            if (sender is OptionItem<Method2PhaseSelection>)
            {
                // The type test above ensures the cast succeeds, so selectedPhase is not null
                // here.
                var selectedPhase = sender as OptionItem<Method2PhaseSelection>;

                // A fixed pair (AB, BC or AC) trims the grid and stamps that pair on the remaining
                // rows; Custom keeps all rows and only switches the view into custom mode.
                if (selectedPhase.IsChecked && selectedPhase.Value != Method2PhaseSelection.Custom)
                {
                    // Remove all 
                    for (int i = viewModel.TestDataCollections.Count - 1; i >= 3; i--)
                    {
                        // Walking from the last index down to 3 removes each row past the third
                        // without shifting indexes still to visit. With five rows, indexes 4 and 3
                        // go and rows 0 to 2 stay; with three or fewer, nothing is removed.
                        viewModel.TestDataCollections.RemoveAt(i);
                    }
                    // The pairing with the Method 1 list sits inside this loop, so with an empty
                    // grid the Method 1 list is not changed.
                    foreach (TestDataF47 obj in viewModel.TestDataCollections)
                    {
                    // Each remaining row gets the newly checked Method 2 pair as its phase.
                    obj.M2SelectedPhaseTransientList = selectedPhase.Value;
                    // Pairs each Method 2 selection with a Method 1 phase: AB goes with A, BC with
                    // B and AC with C.
                    switch (selectedPhase.Value)
                    {
                        case Method2PhaseSelection.AB:
                            // Assumes one Method 1 option is checked; with none, FirstOrDefault
                            // returns null and .Value throws. The comparison writes only when the
                            // lists disagree, so the two handlers stop driving each other once
                            // both match.
                            if (viewModel.M1PhasesTestSelection.FirstOrDefault(x => x.IsChecked).Value != Method1PhaseSelection.A)
                            {
                                // Checks A and unchecks the other Method 1 options, which can
                                // raise the Method 1 handler in turn.
                                viewModel.M1PhasesTestSelection.ForEach(x => x.IsChecked = x.Value == Method1PhaseSelection.A);
                            } 
                            break;
                        case Method2PhaseSelection.BC:

                            if (viewModel.M1PhasesTestSelection.FirstOrDefault(x => x.IsChecked).Value != Method1PhaseSelection.B)
                            {
                                viewModel.M1PhasesTestSelection.ForEach(x => x.IsChecked = x.Value == Method1PhaseSelection.B);
                            }
                            break;
                        case Method2PhaseSelection.AC:
                            if (viewModel.M1PhasesTestSelection.FirstOrDefault(x => x.IsChecked).Value != Method1PhaseSelection.C)
                            {
                                viewModel.M1PhasesTestSelection.ForEach(x => x.IsChecked = x.Value == Method1PhaseSelection.C);
                            }
                            break;
                    }
                    }
                    // A fixed pair was chosen, so the custom editing mode for Method 2 is turned
                    // off.
                    viewModel.IsM2PhaseSelectionCustom = false;
                }
                else
                {
                    // Only a checked Custom option gets here with an effect; a plain uncheck falls
                    // through and does nothing.
                    if (selectedPhase.IsChecked && selectedPhase.Value == Method2PhaseSelection.Custom)
                    {
                        // In custom mode rows keep their own phases and no rows are removed.
                        viewModel.IsM2PhaseSelectionCustom = true;
                        // Custom on Method 2 forces Custom on Method 1 as well, so both lists stay
                        // in the same mode.
                        if (viewModel.M1PhasesTestSelection.FirstOrDefault(x => x.IsChecked).Value != Method1PhaseSelection.Custom)
                        {
                            viewModel.M1PhasesTestSelection.ForEach(x => x.IsChecked = x.Value == Method1PhaseSelection.Custom);
                        }
                    }
                }
            }
        }

        private void M1PhasesTestSelection_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Mirror of the Method 2 handler. It reacts only to Method 1 options and only when one
            // becomes checked.
            if (sender is OptionItem<Method1PhaseSelection>)
            {
                var selectedPhase = sender as OptionItem<Method1PhaseSelection>;

                // A fixed phase (A, B or C) trims the grid to three rows and stamps that phase on
                // them; Custom leaves the rows alone.
                if (selectedPhase.IsChecked && selectedPhase.Value != Method1PhaseSelection.Custom)
                {
                    // Remove all 
                    for (int i = viewModel.TestDataCollections.Count - 1 ; i >= 3; i--)
                    {
                        // Removes rows from the end down to index 3. A grid of four rows loses
                        // only index 3; the first three rows survive for the phase update below.
                        viewModel.TestDataCollections.RemoveAt(i);
                    }
                    // The Method 2 sync runs once per remaining row; with no rows it does not run
                    // at all.
                    foreach (TestDataF47 item in viewModel.TestDataCollections)
                    {
                        // Each surviving row's Method 1 phase becomes the checked value.
                        item.M1SelectedPhaseTransientList = selectedPhase.Value;
                        // Maps A to AB, B to BC and C to AC, the reverse of the pairing in the
                        // Method 2 handler.
                        switch (selectedPhase.Value)
                        {
                            case Method1PhaseSelection.A:
                                
                                    // Throws if no Method 2 option is checked. The inequality
                                    // guard avoids re-checking the same pair and stops the
                                    // handlers from bouncing between the lists.
                                    if (viewModel.M2PhasesTestSelection.FirstOrDefault(x => x.IsChecked).Value !=
                                            Method2PhaseSelection.AB)
                                    {
                                        viewModel.M2PhasesTestSelection.ForEach(
                                            x => x.IsChecked = x.Value == Method2PhaseSelection.AB);
                                    }
                                
                                break;
                            case Method1PhaseSelection.B:
                              
                                    if (viewModel.M2PhasesTestSelection.FirstOrDefault(x => x.IsChecked).Value !=
                                        Method2PhaseSelection.BC)
                                    {
                                        viewModel.M2PhasesTestSelection.ForEach(
                                            x => x.IsChecked = x.Value == Method2PhaseSelection.BC);
                                    }
                                
                                break;
                            case Method1PhaseSelection.C:

                                if (viewModel.M2PhasesTestSelection.FirstOrDefault(x => x.IsChecked).Value !=
                                    Method2PhaseSelection.AC)
                                {
                                    viewModel.M2PhasesTestSelection.ForEach(
                                        x => x.IsChecked = x.Value == Method2PhaseSelection.AC);
                                }

                                break;
                        }
                    }
                    // Leaving custom mode for Method 1 once a fixed phase is chosen.
                    viewModel.IsM1PhaseSelectionCustom = false;
                }
                else
                {
                    // Checked Custom: rows keep their own Method 1 phases.
                    if (selectedPhase.IsChecked && selectedPhase.Value == Method1PhaseSelection.Custom)
                    {
                        viewModel.IsM1PhaseSelectionCustom = true;
                        // Keeps Method 2 in Custom too, so both lists stay in the same mode;
                        // assumes one Method 2 option is checked.
                        if (viewModel.M2PhasesTestSelection.FirstOrDefault(x => x.IsChecked).Value != Method2PhaseSelection.Custom)
                        {
                            viewModel.M2PhasesTestSelection.ForEach(x => x.IsChecked = x.Value == Method2PhaseSelection.Custom);
                        }
                    }
                }
            }
        }

        private void TestMethodSelection_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts to test-method options; the three IsMethod flags pick which phase panel the
            // view shows.
            if (sender is OptionItem<F47TestMethodSelection>)
            {
                var item = sender as OptionItem<F47TestMethodSelection>;

                // Unchecking a method does nothing; the newly checked option sets all three flags.
                if (item.IsChecked)
                {
                    // Method 1 works on single phases, so its Ed2 default is phase A.
                    if (item.Value == F47TestMethodSelection.Method1)
                    {
                        viewModel.IsMethod1 = true;
                        viewModel.IsMethod2 = false;
                        viewModel.IsMethod5 = false;
                        // All Ed2 phases are unchecked before one is checked, so exactly one
                        // remains selected; the lookup below throws if the list has no A entry.
                        viewModel.Ed2Phases.ForEach(x => x.IsChecked = false);
                        viewModel.Ed2Phases.FirstOrDefault(x => x.Phase == F47PhaseSelection.A).IsChecked = true;
                    }
                    else if(item.Value == F47TestMethodSelection.Method2 || item.Value == F47TestMethodSelection.Method3 || item.Value == F47TestMethodSelection.Method4)
                    {
                        // Methods 2, 3 and 4 share the Method 2 panel and its two-phase options.
                        viewModel.IsMethod1 = false;
                        viewModel.IsMethod2 = true;
                        viewModel.IsMethod5 = false;

                        // Same clear-then-check pattern as Method 1, with AB as the Ed2 default.
                        viewModel.Ed2Phases.ForEach(x => x.IsChecked = false);
                        viewModel.Ed2Phases.FirstOrDefault(x => x.Phase == F47PhaseSelection.AB).IsChecked = true;
                        // These two passes run in order, and the second one sets the final state:
                        // only the AB option ends checked.
                        viewModel.M2PhasesTestSelection.ForEach(x=>
                                                                    {
                                                                        if (x.Value == Method2PhaseSelection.BC)
                                                                        {
                                                                            x.IsChecked = true;
                                                                        }
                                                                        else
                                                                        {
                                                                            x.IsChecked = false;
                                                                        }
                                                                    });
                        viewModel.M2PhasesTestSelection.ForEach(x =>
                                                                    {
                                                                        if (x.Value == Method2PhaseSelection.AB)
                                                                        {
                                                                            x.IsChecked = true;
                                                                        }
                                                                        else
                                                                        {
                                                                            x.IsChecked = false;
                                                                        }
                                                                    });
                    }
                    else if(item.Value == F47TestMethodSelection.Method5)
                    {
                        // Method 5 uses its own fixed plan rather than the Method 1 or Method 2
                        // phase lists.
                        viewModel.IsMethod1 = false;
                        viewModel.IsMethod2 = false;
                        viewModel.IsMethod5 = true;

                        // Replaces the grid with nine rows: rows 1 to 3 use Method 1 on phase A,
                        // rows 4 to 6 Method 2 on AB, rows 7 to 9 Method 3 on BC. Each group runs
                        // 50, 70 and 80 % at 10, 25 and 50 cycles, with gap 10, one repeat and
                        // delay 1.
                        viewModel.TestDataCollections.Clear();
                        // Set to 50 so that the cycle counts in the rows below match the 50 Hz
                        // entries of the table used in FreqSelection_ItemPropertyChanged.
                        viewModel.Frequency = 50;
                        // M1 Phase selection A
                        viewModel.TestDataCollections.Add(new TestDataF47
                                                              {
                                                                  M5SelectedMethodList =
                                                                      Method5Selection.Method1,
                                                                  M5SelectedPhaseTransientList =
                                                                      Method5PhaseSelection.A,
                                                                  DipToUnom = 50,
                                                                  Cycle = 10,
                                                                  StartPhase = 0,
                                                                  Gap = 10,
                                                                  Repeat = 1,
                                                                  Delay = 1
                                                              });
                        viewModel.TestDataCollections.Add(new TestDataF47
                                                              {
                                                                  M5SelectedMethodList =
                                                                      Method5Selection.Method1,
                                                                  M5SelectedPhaseTransientList =
                                                                      Method5PhaseSelection.A,
                                                                  DipToUnom = 70,
                                                                  Cycle = 25,
                                                                  StartPhase = 0,
                                                                  Gap = 10,
                                                                  Repeat = 1,
                                                                  Delay = 1
                                                              });
                        viewModel.TestDataCollections.Add(new TestDataF47
                                                              {
                                                                  M5SelectedMethodList =
                                                                      Method5Selection.Method1,
                                                                  M5SelectedPhaseTransientList =
                                                                      Method5PhaseSelection.A,
                                                                  DipToUnom = 80,
                                                                  Cycle = 50,
                                                                  StartPhase = 0,
                                                                  Gap = 10,
                                                                  Repeat = 1,
                                                                  Delay = 1
                                                              });

                        // M2 Phase selection AB
                        viewModel.TestDataCollections.Add(new TestDataF47
                        {
                            M5SelectedMethodList =
                                Method5Selection.Method2,
                            M5SelectedPhaseTransientList =
                                Method5PhaseSelection.AB,
                            DipToUnom = 50,
                            Cycle = 10,
                            StartPhase =
                                0,
                            Gap = 10,
                            Repeat = 1,
                            Delay = 1
                        });
                        viewModel.TestDataCollections.Add(new TestDataF47
                        {
                            M5SelectedMethodList =
                                Method5Selection.Method2,
                            M5SelectedPhaseTransientList =
                                Method5PhaseSelection.AB,
                            DipToUnom = 70,
                            Cycle =
                                25,
                            StartPhase =
                                0,
                            Gap = 10,
                            Repeat = 1,
                            Delay = 1
                        });
                        viewModel.TestDataCollections.Add(new TestDataF47
                        {
                            M5SelectedMethodList =
                                Method5Selection.Method2,
                            M5SelectedPhaseTransientList =
                                Method5PhaseSelection.AB,
                            DipToUnom = 80,
                            Cycle =
                                50,
                            StartPhase =
                                0,
                            Gap = 10,
                            Repeat = 1,
                            Delay = 1
                        });

                        // M2 Phase selection  BC 
                        viewModel.TestDataCollections.Add(new TestDataF47
                        {
                            M5SelectedMethodList =
                                Method5Selection.Method3,
                            M5SelectedPhaseTransientList =
                                Method5PhaseSelection.BC,
                            DipToUnom = 50,
                            Cycle = 10,
                            StartPhase =
                                0,
                            Gap = 10,
                            Repeat = 1,
                            Delay = 1
                        });
                        viewModel.TestDataCollections.Add(new TestDataF47
                        {
                            M5SelectedMethodList =
                                Method5Selection.Method3,
                            M5SelectedPhaseTransientList =
                                Method5PhaseSelection.BC,
                            DipToUnom = 70,
                            Cycle =
                                25,
                            StartPhase =
                                0,
                            Gap = 10,
                            Repeat = 1,
                            Delay = 1
                        });
                        viewModel.TestDataCollections.Add(new TestDataF47
                        {
                            M5SelectedMethodList =
                                Method5Selection.Method3,
                            M5SelectedPhaseTransientList =
                                Method5PhaseSelection.BC,
                            DipToUnom = 80,
                            Cycle =
                                50,
                            StartPhase =
                                0,
                            Gap = 10,
                            Repeat = 1,
                            Delay = 1
                        });
                    }
                }
            }
        }

        private void FreqSelection_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only to frequency options, and only to the one that becomes checked.
            if (sender is OptionItem<F47FreqSelection>)
            {
                var item = sender as OptionItem<F47FreqSelection>;

                if (item.IsChecked)
                {
                    // F60 selects 60 Hz; any other checked option gives 50 Hz.
                    if (item.Value == F47FreqSelection.F60)
                    {
                        viewModel.Frequency = 60;
                    }
                    else
                    {
                        viewModel.Frequency = 50;
                    }

                    // Need to caluculate the Cycle Values
                    foreach (TestDataF47 item1 in viewModel.TestDataCollections)
                    {
                        // Only rows at exactly 50, 70 or 80 % get new cycle counts, and other rows
                        // keep what the user typed. The table keeps the duration fixed: 10 cycles
                        // at 50 Hz and 12 at 60 Hz are both 0.2 s, 25 and 30 both 0.5 s, 50 and 60
                        // both 1 s.
                        if (viewModel.Frequency == 60)
                        {
                            // The three tests are separate ifs, but a row can match at most one
                            // percentage.
                            if (item1.DipToUnom == 50)
                            {
                                item1.Cycle = 12;
                            }
                            if (item1.DipToUnom == 70)
                            {
                                item1.Cycle = 30;
                            }
                            if (item1.DipToUnom == 80)
                            {
                                item1.Cycle = 60;
                            }
                        }
                        else if (viewModel.Frequency == 50)
                        {
                            if (item1.DipToUnom == 50)
                            {
                                item1.Cycle = 10;
                            }
                            if (item1.DipToUnom == 70)
                            {
                                item1.Cycle = 25;
                            }
                            if (item1.DipToUnom == 80)
                            {
                                item1.Cycle = 50;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Private members

    /// <summary>
    /// Render the UI based on selection of phaseMode
    /// </summary>
    /// <param name="message"></param>
    private void phaseModes_Selected(PhaseModeMessage message)
        {
            // A null message is ignored so the handler cannot throw on it.
            if (message == null) return;

            // Passes the option item; OnPhaseSelection reads its Value.
            OnPhaseSelection(message.PhaseMode);
        }

        private void OnPhaseSelection(OptionItem<PhaseMode> phaseMode)
        {
            // Retain the selected phase in the Test Phase Parameter.

            viewModel.StandardRevision.ToList().ForEach(x => x.IsEnabled = true);
            // All revision options are enabled first, then the checked one drives the panel rules.
            // If none is checked, testrevision is null and .Value throws.
            var testrevision = viewModel.StandardRevision.FirstOrDefault(x => x.IsChecked);

            // The same rules run when the revision changes, through
            // StandardRevision_ItemPropertyChanged.
            SetPhaseVisibility(testrevision.Value, phaseMode.Value);
        }

        private void SetPhaseVisibility(F47TestRevision testrevision, PhaseMode phaseMode)
        {
            // Only Ed1 and Ed2 change the panel visibility; any other revision leaves both flags
            // as they were.
            if (F47TestRevision.Ed1 == testrevision)
            {
                viewModel.IsEd1PhasesVisible = true;
                viewModel.IsEd2PhasesVisible = false;
            }
            else if (F47TestRevision.Ed2 == testrevision)
            {
                viewModel.IsEd1PhasesVisible = false;
                viewModel.IsEd2PhasesVisible = true;
            }

            // Set the Phases for Method 1 test
            viewModel.M1PhasesTestSelection.ToList().ForEach(x =>
                                                                 {
                                                                     // Three-phase: all Method 1 phases are enabled and
                                                                     // the current check is kept.
                                                                     if (phaseMode == PhaseMode.ThreePhase)
                                                                     {
                                                                         x.IsEnabled = true;
                                                                     }
                                                                     else if (phaseMode == PhaseMode.Split)
                                                                     {
                                                                         // Split phase: B is disabled and unchecked, leaving
                                                                         // A and C (and any other options) enabled.
                                                                         if (x.Value == Method1PhaseSelection.B)
                                                                         {
                                                                             x.IsEnabled = false;
                                                                             x.IsChecked = false;
                                                                         }
                                                                         else
                                                                         {
                                                                             x.IsEnabled = true;
                                                                         }
                                                                     }
                                                                     else if (phaseMode == PhaseMode.Single)
                                                                     {
                                                                         // Single phase: A is enabled and checked and the
                                                                         // rest are disabled, so Method 1 runs on A only.
                                                                         if (x.Value == Method1PhaseSelection.A)
                                                                         {
                                                                             x.IsEnabled = true;
                                                                             x.IsChecked = true;
                                                                         }
                                                                         else
                                                                         {
                                                                             x.IsChecked = false;
                                                                             x.IsEnabled = false;
                                                                         }
                                                                     }});
            
                
            // Set the Phases for Method 2 test
            viewModel.M2PhasesTestSelection.ToList().ForEach(x =>
                                                                 {
                                                                     // Method 2 options are pairs, so three-phase enables
                                                                     // them all.
                                                                     if (phaseMode == PhaseMode.ThreePhase)
                                                                     {
                                                                         x.IsEnabled = true;
                                                                     }
                                                                     else if (phaseMode == PhaseMode.Split)
                                                                     {
                                                                         // Split phase disables AB and BC and keeps AC and
                                                                         // any other option enabled, so only pairs across A
                                                                         // and C remain.
                                                                         if (x.Value == Method2PhaseSelection.AB || x.Value == Method2PhaseSelection.BC)
                                                                         {
                                                                             x.IsEnabled = false;
                                                                             x.IsChecked = false;
                                                                         }
                                                                         else
                                                                         {
                                                                             x.IsEnabled = true;
                                                                         }
                                                                     }
                                                                     else if (phaseMode == PhaseMode.Single)
                                                                     {
                                                                         // Single phase has no pairs, so all Method 2 options
                                                                         // are unchecked and disabled.
                                                                         x.IsChecked = false;
                                                                         x.IsEnabled = false;
                                                                     }});

            // Set the Phases for Method 5 test
            viewModel.TestMethodSelection.ToList().ForEach(x =>
                                                               {
                                                                   // Three-phase and split both allow every test
                                                                   // method.
                                                                   if (phaseMode == PhaseMode.ThreePhase)
                                                                   {
                                                                       x.IsEnabled = true;
                                                                   }
                                                                   else if (phaseMode == PhaseMode.Split)
                                                                   {
                                                                       x.IsEnabled = true;
                                                                   }
                                                                   else if (phaseMode == PhaseMode.Single)
                                                                   {
                                                                       // Single phase forces Method 1 checked and disables
                                                                       // the others, matching the Method 1-only phase rules
                                                                       // above.
                                                                       if (x.Value == F47TestMethodSelection.Method1)
                                                                       {
                                                                           x.IsEnabled = true;
                                                                           x.IsChecked = true;
                                                                       }
                                                                       else
                                                                       {
                                                                           x.IsChecked = false;
                                                                           x.IsEnabled = false;
                                                                       }
                                                                   }});

            // Set the Ed2 Phases 
            var ed1Phases =
                viewModel.Phases.Where(
                    x => x.TestRevision == F47TestRevision.Ed1);

            // Includes every Ed2 entry plus any entry for phase A, whatever its revision, so a
            // checked A entry counts as an Ed2 selection.
            var ed2Phases = viewModel.Phases.Where(
                x => x.TestRevision == F47TestRevision.Ed2 || x.Phase == F47PhaseSelection.A);

            // A default is chosen only when nothing in the revision's phase list is checked, so an
            // existing user choice is kept.
            if (F47TestRevision.Ed1 == testrevision)
            {
                // Falls back to phase A; throws if the Ed1 list has no A entry.
                if (ed1Phases.FirstOrDefault(x => x.IsChecked) == null)
                {
                    ed1Phases.FirstOrDefault(x => x.Phase == F47PhaseSelection.A).IsChecked = true;
                }
            }
            else if (F47TestRevision.Ed2 == testrevision)
            {
                if (ed2Phases.FirstOrDefault(x => x.IsChecked) == null)
                {
                    // The default depends on the phase mode: All for three-phase, AC for split, A
                    // for single.
                    if (phaseMode == PhaseMode.ThreePhase)
                    {
                        // The All entry may be missing from the list; then nothing is checked for
                        // three-phase.
                        var all = ed2Phases.FirstOrDefault(x => x.Phase == F47PhaseSelection.All);
                        if (all != null) all.IsChecked = true;
                    }
                    else if (phaseMode == PhaseMode.Split)
                    {
                        ed2Phases.FirstOrDefault(x => x.Phase == F47PhaseSelection.AC).IsChecked = true;
                    }
                    else if (phaseMode == PhaseMode.Single)
                    {
                        ed2Phases.FirstOrDefault(x => x.Phase == F47PhaseSelection.A).IsChecked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Validate the cell values based on the selected test mode
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void testF47Grid_CellValidating(object sender, GridViewCellValidatingEventArgs e)
        {
            // TestMode[0] is the option ChangeHeaderForGrid treats as the dips mode; the column
            // ranges differ between dips and variations.
            if (viewModel.TestMode[0].IsChecked)
            {
                // Column names come from the grid definition; only the names tested here are
                // validated, and other columns pass unchecked.
                if (e.Cell.Column.UniqueName == "secColmn")
                {
                    double dRetVar;
                    // A failed parse leaves dRetVar at 0. Parsing uses the invariant culture
                    // without thousands separators, so "1,5" fails and is checked as 0. A 0 passes
                    // ranges that include 0 (this one, 0 to 360, and the first column's 0 to 100)
                    // and fails ranges that start at 1 or 0.5.
                    Double.TryParse(e.NewValue.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dRetVar);

                    // Dips-mode second column: 0 to 2000 inclusive.
                    if (dRetVar < 0 || dRetVar > 2000)
                    {
                        e.IsValid = false;
                        e.ErrorMessage = "Value should  between 0 and 2000";
                    }
                }
                else if (e.Cell.Column.UniqueName == "trdColmn")
                {
                    double dRetVar;
                    Double.TryParse(e.NewValue.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dRetVar);
                    // Dips-mode third column: 0 to 360 inclusive.
                    if (dRetVar < 0 || dRetVar > 360)
                    {
                        e.IsValid = false;
                        e.ErrorMessage = "Value should be between 0 and 360";
                    }
                }
                else if (e.Cell.Column.UniqueName == "frthColmn")
                {
                    double dRetVar;
                    Double.TryParse(e.NewValue.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dRetVar);


                    // Dips-mode fourth column: 1 to 60; unparseable text becomes 0 and is
                    // rejected.
                    if (dRetVar < 1 || dRetVar > 60)
                    {
                        e.IsValid = false;
                        e.ErrorMessage = "Value should be between 1 and 60";
                    }
                }
                else if (e.Cell.Column.UniqueName == "fifthColmn")
                {
                    double dRetVar;
                    Double.TryParse(e.NewValue.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dRetVar);

                    // Dips-mode fifth column: 1 to 100 inclusive.
                    if (dRetVar < 1 || dRetVar > 100)
                    {
                        e.IsValid = false;
                        e.ErrorMessage = "Value should be between 1 and 100";
                    }
                }
            }
            else
            {
                // Variations mode uses different limits for the same columns.
                if (e.Cell.Column.UniqueName == "secColmn")
                {
                    double dRetVar;
                    Double.TryParse(e.NewValue.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dRetVar);

                    // Variations second column: 0 to 1000.
                    if (dRetVar < 0 || dRetVar > 1000)
                    {
                        e.IsValid = false;
                        e.ErrorMessage = "Value should be between 0 and 1000";
                    }
                }
                // In this branch the column tests are separate ifs, but a cell has one name, so at
                // most one of them applies.
                if (e.Cell.Column.UniqueName == "trdColmn")
                {
                    double dRetVar;
                    Double.TryParse(e.NewValue.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dRetVar);

                    // Variations third column: 0.5 to 1000, so 0 and unparseable text fail.
                    if (dRetVar < 0.5 || dRetVar > 1000)
                    {
                        e.IsValid = false;
                        e.ErrorMessage = "Value should be between 0.5 and 1000";
                    }
                }
                if (e.Cell.Column.UniqueName == "frthColmn")
                {
                    double dRetVar;
                    Double.TryParse(e.NewValue.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dRetVar);

                    // Variations fourth column: 0.5 to 1000.
                    if (dRetVar < 0.5 || dRetVar > 1000)
                    {
                        e.IsValid = false;
                        e.ErrorMessage = "Value should be between 0.5 and 1000";
                    }
                }
                else if (e.Cell.Column.UniqueName == "fifthColmn")
                {
                    double dRetVar;
                    Double.TryParse(e.NewValue.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dRetVar);

                    // Variations fifth column: 1 to 30.
                    if (dRetVar < 1 || dRetVar > 30)
                    {
                        e.IsValid = false;
                        e.ErrorMessage = "Value should be between 1 and 30";
                    }
                }
            }
            // The first and sixth columns are checked the same way in both modes.
            if (e.Cell.Column.UniqueName == "fstColmn")
            {
                double dRetVar;
                Double.TryParse(e.NewValue.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dRetVar);


                // First column: 0 to 100 inclusive.
                if (dRetVar < 0 || dRetVar > 100)
                {
                    e.IsValid = false;
                    e.ErrorMessage = "Value must be between 0 and 100";
                }

            }
            if (e.Cell.Column.UniqueName == "sixColmn")
            {
                double dRetVar;
                Double.TryParse(e.NewValue.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dRetVar);

                // The sixth column is the only one whose lower bound is negative: -1 to 60.
                if (dRetVar < -1 || dRetVar > 60)
                {
                    e.IsValid = false;
                    e.ErrorMessage = "Value should be be between -1 and 60";
                }
            }
        }

        /// <summary>
        /// On change of STandard Revision
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StandardRevision_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only to revision options, and only when one becomes checked.
            if (sender is OptionItem<F47TestRevision>)
            {
                var item = sender as OptionItem<F47TestRevision>;
                if (item.IsChecked)
                {
                    // Takes the phase mode from the steady-state settings, so a revision change
                    // applies the same enable and default rules as a phase-mode message.
                    SetPhaseVisibility(item.Value, DeviceContext.Instance.SteadyState.PhaseMode.Value);
                }
            }
        }

        /// <summary>
        /// Change the headers based on the selection of Test type radio button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TestMode_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The same columns hold different quantities in dips and variations, so the headers
            // change and existing rows are discarded.
            ChangeHeaderForGrid();
            viewModel.TestDataCollections.Clear();
        }

        /// <summary>
        /// Control UI levle changes on thye View Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void view_Loaded(object sender, RoutedEventArgs e)
        {
             // Each load resets the frequency to 50 Hz, but the frequency option lists are not
             // changed here.
             viewModel.Frequency = 50;

            // Nominal frequency and voltage bounds come from the steady-state limits at load time.
            viewModel.MinFreqNom = DeviceContext.Instance.SteadyState.Frequency.Min;
            viewModel.MaxFreqNom = DeviceContext.Instance.SteadyState.Frequency.Max;
            viewModel.MinVoltNom = DeviceContext.Instance.SteadyState.Voltage.Min;
            viewModel.MaxVoltNom = Convert.ToDouble(DeviceContext.Instance.SteadyState.VoltageRangeMode.Text, System.Globalization.CultureInfo.InvariantCulture);
        }

        private void OnConfirmationWindowClosed(object sender, WindowClosedEventArgs e)
        {
            // DialogResult is nullable; GetValueOrDefault treats a dialog closed without a choice
            // as No, giving FAIL.
            if (e.DialogResult.GetValueOrDefault())
            {
                ViewModel.TestStatus = "PASS";
            }
            else
            {
                ViewModel.TestStatus = "FAIL";
            }
        }

         private void OnConfirmationWindowClosedforOutPut(object sender, WindowClosedEventArgs e)
        {
            // Yes sets the flag that SetIEC427PhaseRotation reads before cycling the relay; No or
            // a closed dialog clears it.
            if (e.DialogResult.GetValueOrDefault())
            {
                bDontSwitchOnRelay=true;
            }
            else
            {
                bDontSwitchOnRelay=false;
            }
        }

         private void OnConfirmationWindowPickCurrentTest(object sender, WindowClosedEventArgs e)
         {
             // OK keeps the run going after a high inrush peak; anything else leads
             // MeasPeakCurrent to cancel the run.
             if (e.DialogResult.GetValueOrDefault())
             {
                 bPickCurrentTest = true;
             }
             else
             {
                 bPickCurrentTest = false;
             }
         }

         private void OnConfirmationWindowVoltRegCheck(object sender, WindowClosedEventArgs e)
         {
             // OK lets the run continue out of regulation; anything else makes OnStartCommand turn
             // F47 mode off and return.
             if (e.DialogResult.GetValueOrDefault())
             {
                 bRegCheck = true;
             }
             else
             {
                 bRegCheck = false;
             }
         }

         private void ClearCommandHandler(string commandArgument)
        {
            // An empty grid gives nothing to run, so Start is disabled along with the clear.
            viewModel.TestDataCollections.Clear();
            viewModel.EnableStart = false;
        }

        private bool CanExecutePrintReportCommand()
        {
            return true;
        }

        private async void PrintReportCommandHandler()
        {
            // PrintReport runs on a pool thread; its report and view-model work is marshalled back
            // to the UI thread inside it.
            await Task.Run(() => PrintReport());
        }

        private void InsertBelowCommandHandler(TestDataF47 commandArgument)
        {
            // User Selected
            if (view.testF47Grid.CurrentCellInfo != null && view.testF47Grid.CurrentCellInfo.Item != null)
            {
                viewModel.TestDataCollections.IndexOf(view.testF47Grid.CurrentCellInfo.Item as TestDataF47);
            }


            // Defaults used when the checked phase is Custom: A for Method 1 and AB for Method 2.
            Method1PhaseSelection methodM1 = Method1PhaseSelection.A;
            Method2PhaseSelection methodM2 = Method2PhaseSelection.AB; 
                
               
            // IsMethod1 false covers Methods 2 to 5 here, so they all take the Method 2 list;
            // assumes one option is checked in that list.
            if (viewModel.IsMethod1)
            {
                if (viewModel.M1PhasesTestSelection.FirstOrDefault(x => x.IsChecked).Value != Method1PhaseSelection.Custom)
                {
                    methodM1 = viewModel.M1PhasesTestSelection.FirstOrDefault(x => x.IsChecked).Value;
                }
            }
            else
            {
                if (viewModel.M2PhasesTestSelection.FirstOrDefault(x => x.IsChecked).Value != Method2PhaseSelection.Custom)
                {
                    methodM2 = viewModel.M2PhasesTestSelection.FirstOrDefault(x => x.IsChecked).Value;
                }
            }

            // The new row goes to the end of the collection. DipToUnom starts at 0 and the other
            // numeric fields at 1, and both phase fields are filled whichever method is active.
            viewModel.TestDataCollections.Add(new TestDataF47
                                                  {
                                                      M1SelectedPhaseTransientList = methodM1,
                                                      M2SelectedPhaseTransientList = methodM2,
                                                      DipToUnom = 0,
                                                      StartPhase = 1,
                                                      Cycle = 1,
                                                      Delay = 1,
                                                      Gap = 1,
                                                      Repeat = 1
                                                  });

            // A row now exists, so Start is enabled.
            viewModel.EnableStart = true;
        }

        private bool CanInsertBelowCommandHandler(TestDataF47 commandArgument)
        {
            return true;
        }

        private bool CanDeleteCommandHandler(TestDataF47 commandArgument)
        {
            return true;
        }

        private bool CanClearCommandHandler(string commandArgument)
        {
            return true;
        }

        private bool CanExecutePauseResumeTestCommand()
        {
            return true;
        }

        private void DeleteCommandHandler(TestDataF47 commandArgument)
        {
            // Deletes the row under the grid's current cell; the command argument is not used.
            if (view.testF47Grid.CurrentCellInfo != null && view.testF47Grid.CurrentCellInfo.Item != null)
            {
                // Contains guards against a current item that is not in the collection, such as a
                // cell left from cleared data.
                if (viewModel.TestDataCollections.Contains(view.testF47Grid.CurrentCellInfo.Item as TestDataF47))
                {
                    viewModel.TestDataCollections.Remove(view.testF47Grid.CurrentCellInfo.Item as TestDataF47);
                }
            }

            // Disables Start once the last row is gone.
            if (viewModel.TestDataCollections.Count == 0)
            {
                viewModel.EnableStart = false;
            }
        }

        private async void SaveCommandTestHandler()
        {
            // Field copying runs off the UI thread; OnSaveF47setting invokes the file dialog back
            // on the dispatcher.
            await Task.Run(() => OnSaveF47setting());
        }

        private async void OpenTestCommandHandler()
        {
            // OnOpenF47TestFile invokes all of its work on the dispatcher, so this background hop
            // only frees the command callback.
            await Task.Run(() => OnOpenF47TestFile());
        }

        private bool CanExecuteSaveTestCommand()
        {
            return true;
        }

        private bool CanExecuteAbortCommand()
        {
            return true;
        }

        private async void AbortCommandHandler()
        {
            // Runs OnAbortCommand on a pool thread so the device write does not block the UI.
            await Task.Run(() => OnAbortCommand());
        }

        private async void PauseResumeTestCommandHandler()
        {
            // The pause gate and Finish handling run off the UI thread; QueryTestResult is invoked
            // back on the dispatcher.
            await Task.Run(() => OnPauseResumeCommand());
        }

        public void OnAbortCommand()
        {
            // The device is told to abort at once. The worker sees IsTestRunning go false at its
            // next check, logs the remaining rows as aborted and leaves its loops.
            controller.SendScpiCommandToDevice("abort");
            ViewModel.TextProgress = "Test is Aborted";
            viewModel.TextProgress = "Test Execution is Aborted";
            // Status becomes ABORT; a later Finish dialog can overwrite it with PASS or FAIL.
            viewModel.TestStatus = "ABORT";
            ViewModel.ShowMsg = true;
            ViewModel.IsTestRunning = false;
            // Status bar message for the abort.
            controller.NotifyToStatusBar("F47 test aborted by user");

            // The document pane can be closed again after an abort.
            CloseButtonEnableDisable(true);
        }

        /// <summary>
        /// One button cycles through three states, and its text is the state.
        /// </summary>
        private void OnPauseResumeCommand()
        {
            // Finish is shown after a completed run. Clearing IsTestRunning ends the worker's wait
            // loop, which then turns F47 mode off; the button goes back to Pause for the next run.
            if (viewModel.PauseResumeText == "Finish")
            {
                ViewModel.IsTestRunning = false;
                viewModel.PauseResumeText = "Pause";
                viewModel.TestProgressHeading = "Test is in Progress";
                viewModel.TextProgress = viewModel.TextProgress;
                viewModel.IsAbortAvailable = true;

                // The pass/fail question must be shown on the UI thread; its answer sets
                // TestStatus to PASS or FAIL.
                Application.Current.Dispatcher.Invoke(() => QueryTestResult());
                return;
            }
            else if (viewModel.PauseResumeText == "Pause")
            {
                // Reset blocks the worker at its next WaitOne; a SCPI call or one-second sleep
                // already in progress finishes first.
                manualResetEvent.Reset();

                viewModel.PauseResumeText = "Resume";

                // The current progress text is kept before the Paused text replaces it.
                progressMessage = viewModel.TextProgress;
                viewModel.TextProgress = "Test Paused";
                viewModel.TestProgressHeading = "Test Paused";

            }
            else if (viewModel.PauseResumeText == "Resume")
            {
                // Set releases the worker at the WaitOne it is blocked on.
                manualResetEvent.Set();

                viewModel.PauseResumeText = "Pause";

                viewModel.TextProgress = viewModel.TextProgress;

                viewModel.TestProgressHeading = "Test is in Progress";

            }
        }

        private bool CanExecuteStartCommand()
        {
            return true;
        }

        private bool CanExecuteOpenTestCommand()
        {
            return true;
        }

        private async void StartCommandHandler()
        {
            try
            {
                // Sets the gate first so that a pause left from an earlier run cannot block the
                // WaitOne below.
                manualResetEvent.Set();

                var result = new SimpleOperationResult();
                bool simulationMode = false;
                // False is passed as takeActionAfterPrerequisitesCheck, so on success the
                // view-model reset inside CheckforTestPrerequisites is skipped; on failure the
                // criteria text goes to the status bar and the run stops here.
                result = CheckforTestPrerequisites(simulationMode);
                if (result.IsOperationSuccessful == false) return;

                // A new source per run, so a cancellation from the previous run does not carry
                // over.
                cancelTokenSource = new CancellationTokenSource();
                manualResetEvent.WaitOne();

                // With no rows there is nothing to play; the user is pointed to loading a test
                // file.
                if (viewModel.TestDataCollections.Count() == 0)
                {
                    controller.NotifyToStatusBar("F47: Provide test data by loading test library files");
                    return;
                }

                // Send priority with a synchronous Invoke marks the device busy before the worker
                // starts.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    DeviceContext.Instance.IsDeviceBusy = true;
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                }, DispatcherPriority.Send);
                try
                {
                    // StartNew runs OnStartCommand on a pool thread. The token only prevents a
                    // start that has not happened yet; later cancellation acts through the
                    // ThrowIfCancellationRequested calls inside.
                    await Task.Factory.StartNew(OnStartCommand, cancelTokenSource.Token);
                }
                finally
                {
                    // The busy flag is cleared whether OnStartCommand returns normally or throws.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        DeviceContext.Instance.IsDeviceBusy = false;
                        controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                    }, DispatcherPriority.Send);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, since this async void handler has no
                // caller to observe them.
                Logger.Log(ex, ex.Message);
            }
            finally
            {
                // Runs on every exit, including the early returns above, so the pane can close and
                // the running flag is cleared.
                CloseButtonEnableDisable(true);
                viewModel.IsTestRunning = false;
            }
        }
        private void OnStartCommand()
        {
            try
            {
                // The log collection is bound to the UI, so it is cleared through the dispatcher.
                Application.Current.Dispatcher.Invoke(() => { ViewModel.TestProgressMessageLogs.Clear(); });

                // Holds the last measurement reply; if left at its default, it parses to 0 V.
                string sRetVar = "0";
                string scpiCmd;
                // Prefix of the run command built per repeat, for example
                // "iec411:dips:run:sing;*opc 1".
                string sInnerCmd = "iec411";

                // Scalar view-model properties are set directly from this worker thread; only the
                // collections go through the dispatcher.
                ViewModel.TextProgress = "";
                ViewModel.ShowMsg = false;
                ViewModel.EnableDelete = false;
                ViewModel.EnableClear = false;
                viewModel.TestStatus = "BUSY";

                // A checked revision whose value is zero uses the Ed1 phase list, otherwise Ed2;
                // assumes a revision and a phase in that list are checked.
                var selectedStandardPhysicalPhases = viewModel.StandardRevision.FirstOrDefault(x => x.IsChecked).Value == 0
                                                         ? viewModel.Ed1Phases.FirstOrDefault(x => x.IsChecked)
                                                         : viewModel.Ed2Phases.FirstOrDefault(x => x.IsChecked);

                // Dips or variations; decides which iec411 sub-commands each row sends.
                var selectedTestMode = viewModel.TestMode.ToList().FirstOrDefault(x => x.IsChecked);
                // The start time uses the invariant culture so the report text does not depend on
                // the machine's locale.
                ViewModel.F47ReportModel.TestTimeStarted =
                    DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture);
                viewModel.IsTestRunning = true;
                AddTestprogressMessage("F47 test Started", TestProgressItemType.Message);
                AddTestprogressMessage("---------------------------------------", TestProgressItemType.Message);

                viewModel.TextProgress = "Test is in progress";

                // Existing traces on the device are deleted only when the advanced option feature
                // is enabled.
                if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
                {
                    controller.SendScpiCommandToDevice("trace:del:all");
                }

                // The optional peak inrush measurement runs before F47 mode is set up, with the
                // outputs first set to zero volts.
                if (viewModel.IncludePeakCurent)
                {
                    cancelTokenSource.Token.ThrowIfCancellationRequested();
                    manualResetEvent.WaitOne();
                    viewModel.CurrentText = "Testing";

                    // All coupled phases are zeroed in one command; otherwise channels 1, 2 and 3
                    // are zeroed one by one.
                    if (selectedStandardPhysicalPhases.Phase == F47PhaseSelection.All)
                    {
                        controller.SendScpiCommandToDevice("inst:coup all;:volt 0");
                    }
                    else
                    {
                        for (int i = 1; i <= 3; i++)
                        {
                            cancelTokenSource.Token.ThrowIfCancellationRequested();
                            manualResetEvent.WaitOne();
                            controller.SendScpiCommandToDevice("inst:nsel " + i + ";volt 0");
                        }
                    }

                    // F47 mode is turned off and the slew limit set to the largest Int32 value
                    // before the plain output measurement.
                    controller.SendScpiCommandToDevice("iec411:stat off");
                    controller.SendScpiCommandToDevice("iec411:f47 off");
                    controller.SendScpiCommandToDevice("volt:slew 2147483647");
                    // Short settle time before the measurement starts.
                    Thread.Sleep(500);
                    AddTestprogressMessage("Turned OFF F47 mode", TestProgressItemType.Message);
                    AddTestprogressMessage("Measuring peak current", TestProgressItemType.Message);
                    // MeasPeakCurrent returns the last attempt's peak; if the user declines its
                    // warning, it cancels the token and this run ends in the
                    // OperationCanceledException handler.
                    viewModel.CurrentText = MeasPeakCurrent().ToString(System.Globalization.CultureInfo.InvariantCulture);
                    // Stops any pending transient and sets trigger sync back to immediate for the
                    // F47 steps.
                    controller.SendScpiCommandToDevice("abort");
                    controller.SendScpiCommandToDevice("trig:sync:sour imm");
                }
                // The phase-rotation check runs only for dips on a two-phase selection (AB, BC or
                // AC).
                if (selectedTestMode.Value == F47TestMode.Dip)
                {
                    if (selectedStandardPhysicalPhases.Phase == F47PhaseSelection.AB || selectedStandardPhysicalPhases.Phase == F47PhaseSelection.BC || selectedStandardPhysicalPhases.Phase == F47PhaseSelection.AC)
                    {
                        AddTestprogressMessage("Checking Phase unbalance test", TestProgressItemType.Message);
                        // False means the output was on and the user declined to cycle it, so the
                        // test stops with status ABORT before F47 mode is turned on.
                        if (!SetIEC427PhaseRotation())
                        {
                            AddTestprogressMessage("F47 Test is aborted due to phases are unbalance", TestProgressItemType.Message);
                            ViewModel.TextProgress = "F47 Test is aborted due to phases are unbalance";
                            ViewModel.ShowMsg = true;
                            viewModel.TestStatus = "ABORT";
                            return;
                        }
                    }
                }
                // Phases are uncoupled and the iec411 state and F47 mode are switched on before
                // any step parameters are sent.
                controller.SendScpiCommandToDevice("inst:coup none;:iec411:stat on");
                controller.SendScpiCommandToDevice("iec411:f47 on");
                // Method 5 takes each row's method from the row; the other branch uses one method
                // for the whole run.
                if (viewModel.IsMethod5)
                {
                    // Slew rate used while F47 steps run; the shutdown code restores the maximum
                    // value.
                    controller.SendScpiCommandToDevice("volt:slew 115000");
                    AddTestprogressMessage("Turned ON F47 mode", TestProgressItemType.Message);

                    // Method 5 test
                    controller.SendScpiCommandToDevice(PhaseSelected(selectedStandardPhysicalPhases.Text)); 
                    // Frequency is sent with the invariant culture so the decimal point is a dot.
                    controller.SendScpiCommandToDevice("freq " + viewModel.Frequency.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    AddTestprogressMessage("Programmed Nominal frequency", TestProgressItemType.Message);

                    // PhaseSelected("All") gives "inst:coup all", so the nominal AC voltage goes
                    // to all channels at once, for example "inst:coup all;:volt:ac 120".
                    controller.SendScpiCommandToDevice(PhaseSelected("All") + ";:volt:ac " + viewModel.Voltage.ToString(System.Globalization.CultureInfo.InvariantCulture));

                    // A device error here is reported as the voltage exceeding the selected range;
                    // F47 mode is turned off again before returning.
                    if (communicationService.CheckforErrorsinPowerSource())
                    {
                        controller.NotifyToStatusBar("F47: Requested nominal voltage exceeds selected voltage range maximum. Change voltage range from steady state control screen. Test aborted.");
                        controller.SendScpiCommandToDevice("inst:coup none;:iec411:stat off");
                        controller.SendScpiCommandToDevice("iec411:f47 off");
                        controller.SendScpiCommandToDevice("volt:slew 2147483647");
                        return;
                    }

                    // The output relay is switched on so the voltage can be measured for the
                    // regulation check.
                    controller.MakeOutputRelayOnOff(true, true);
                    cancelTokenSource.Token.ThrowIfCancellationRequested();
                    manualResetEvent.WaitOne();
                    // For single-channel labels, that channel is measured after a one-second
                    // settle.
                    if ((selectedStandardPhysicalPhases.Text == "Amplitude") || (selectedStandardPhysicalPhases.Text == "B") || (selectedStandardPhysicalPhases.Text == "C"))
                    {
                        Thread.Sleep(1000);
                        sRetVar = controller.SendScpiCommandToDevice(PhaseSelected(selectedStandardPhysicalPhases.Text) + ";:meas:volt:ac?;*wai");
                    }
                    else
                    {
                        // Single-phase mode measures channel 1 only.
                        if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Single)
                        {
                            cancelTokenSource.Token.ThrowIfCancellationRequested();
                            manualResetEvent.WaitOne();
                            sRetVar = controller.SendScpiCommandToDevice("inst:nsel 1;:meas:volt:ac?;*wai");
                        }
                        else
                        {
                            // Three-phase mode queries channels 1 to 3 and split mode skips
                            // channel 2. sRetVar keeps only the reply of the last channel queried,
                            // channel 3 in both cases.
                            for (int i = 1; i <= 3; i++)
                            {
                                cancelTokenSource.Token.ThrowIfCancellationRequested();
                                manualResetEvent.WaitOne();
                                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Split &&
                                    i == 2) continue;
                                sRetVar = controller.SendScpiCommandToDevice("inst:nsel " + i + ";:meas:volt:ac?;*wai");
                            }
                        }

                    }

                    double dRetVar;
                    // A reply that does not parse leaves dRetVar at 0, which falls outside the
                    // band below.
                    double.TryParse(sRetVar, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dRetVar);
                    // Regulation band of ±2 % around nominal. For 100 V the limits are 98 and 102.
                    // The reading must lie strictly between them, so exactly 98.0 is out.
                    double Min98ScoreforRegultaion = viewModel.Voltage * (100 - 2) / 100;
                    double Max102ScoreforRegularion = viewModel.Voltage * (100 + 2) / 100;

                    if ((dRetVar <= Min98ScoreforRegultaion) || (dRetVar >= Max102ScoreforRegularion))
                    {
                        string strMessageforVoltReg = "Output voltage out of 2% regulation spec" + Environment.NewLine +
                                                      "Expected " + ViewModel.Voltage + "V, found " + dRetVar;

                        // Logged as an error before the user is asked whether to continue.
                        AddTestprogressMessage(strMessageforVoltReg, TestProgressItemType.Error);
                        ViewModel.TextProgress = strMessageforVoltReg;
                        ViewModel.ShowMsg = true;
                        string strMsg = "Output voltage out of 2% regulation spec" + Environment.NewLine + "Expected " +
                                        ViewModel.Voltage + "V, found " + dRetVar + Environment.NewLine +
                                        "Click OK to continue or Cancel to abort";
                        // The dialog must be created on the UI thread. Its Closed handler sets
                        // bRegCheck from the user's answer.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            DialogParameters dp = new DialogParameters
                            {
                                Content = strMsg,
                                OkButtonContent = "OK",
                                CancelButtonContent = "Cancel"
                            };
                            dp.Closed += OnConfirmationWindowVoltRegCheck;
                            dp.Owner = Application.Current.MainWindow;
                            RadWindow.Confirm(dp);
                        });

                        // OK continues with a warning; the flag is cleared so the next check
                        // starts from false.
                        if (bRegCheck)
                        {
                            viewModel.TextProgress = string.Format("Test continued even though Output voltage is out of 2% regulation spec");
                            AddTestprogressMessage(
                                string.Format("Test continued even though Output voltage is out of 2% regulation spec"),
                                TestProgressItemType.Warning);
                            bRegCheck = false;
                        }
                        else
                        {
                            // Cancel turns F47 mode off, restores the maximum slew rate and
                            // returns; the caller's finally clears the running state.
                            controller.SendScpiCommandToDevice("inst:coup none;:iec411:stat OFF");
                            controller.SendScpiCommandToDevice("iec411:f47 off");
                            controller.SendScpiCommandToDevice("volt:slew 2147483647");
                            AddTestprogressMessage("Turned OFF F47 mode", TestProgressItemType.Message);
                            viewModel.TextProgress = string.Format("Test is aborted.");
                            return;
                        }
                    }

                    // Last cancellation and pause checks before the rows are played.
                    cancelTokenSource.Token.ThrowIfCancellationRequested();
                    manualResetEvent.WaitOne();
                    AddTestprogressMessage("Turned ON F47 mode", TestProgressItemType.Message);

                    

                    // Rows are played in grid order. Pause, abort and stop are checked before each
                    // row, each repeat and each one-second wait tick.
                    foreach (var item in viewModel.TestDataCollections)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        manualResetEvent.WaitOne();
                        // A row that is not selected, and any row reached after IsTestRunning goes
                        // false, takes the else branch: it logs "F47 is Aborted", sets ABORT, and
                        // the loop moves on to the next row.
                        if ((viewModel.IsTestRunning) && (item.IsSelected))
                        {
                            // Row methods 1 to 4 map to the numbers sent with iec411:f47:method;
                            // any other value keeps 1.
                            int methodselection = 1;
                            if (item.M5SelectedMethodList == Method5Selection.Method1)
                            {
                                methodselection = 1;
                            }
                            else if (item.M5SelectedMethodList == Method5Selection.Method2)
                            {
                                methodselection = 2;
                            }
                            else if (item.M5SelectedMethodList == Method5Selection.Method3)
                            {
                                methodselection = 3;
                            }
                            else if (item.M5SelectedMethodList == Method5Selection.Method4)
                            {
                                methodselection = 4;
                            }
                            // The method is sent per row and followed by a two-second pause before
                            // that row's parameters are programmed.
                            controller.SendScpiCommandToDevice("iec411:f47:method " + methodselection);
                            System.Threading.Thread.Sleep(2000);
                            cancelTokenSource.Token.ThrowIfCancellationRequested();
                            manualResetEvent.WaitOne();
                            // One-based step number for progress messages; the first row shows as
                            // step 1.
                            var dipStepNoForDisplay = viewModel.TestDataCollections.IndexOf(item) + 1;
                            string selPhaseforTest = "A";
                            // The enum name, such as "A" or "AB", is what PhaseSelected maps to a
                            // channel command.
                            selPhaseforTest = item.M5SelectedPhaseTransientList.ToString();

                            scpiCmd = "";
                            estimateDuration(item);
                            // The coupling prefix follows the physical phase selection: All is
                            // coupled, anything else uncoupled.
                            scpiCmd = selectedStandardPhysicalPhases.Text == "All" ? "inst:coup all;:" : "inst:coup none;:";

                            int intAngle = 0;
                            // Method 1 rows use a start angle that depends on the phase; rows of
                            // other methods use 180.
                            if (methodselection == 1)
                            {
                                if (item.M5SelectedPhaseTransientList == Method5PhaseSelection.A)
                                {
                                    intAngle = 352;
                                }
                                else if (item.M5SelectedPhaseTransientList == Method5PhaseSelection.B)
                                {
                                    intAngle = 112;
                                }
                                else if (item.M5SelectedPhaseTransientList == Method5PhaseSelection.C)
                                {
                                    intAngle = 232;
                                }
                            }
                            else
                            {
                                intAngle = 180;
                            }

                            if (selectedTestMode.Value == F47TestMode.Dip)
                            {
                                // For a phase A row at 50 %, the command is "inst:coup
                                // none;:inst:nsel 1;:iec411:dips:volt 50".
                                controller.SendScpiCommandToDevice(scpiCmd + PhaseSelected(selPhaseforTest) + ";:iec411:dips:volt " + item.DipToUnom.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                var cycle = 0.00;
                                // For methods 2 and 3 the cycle count is reduced by half of
                                // 1/Frequency before it is sent; other methods send Cycle
                                // unchanged.
                                if (methodselection == 2 || methodselection == 3)
                                {
                                    cycle = item.Cycle - (0.5 * (1 / viewModel.Frequency));
                                }
                                else
                                {
                                    cycle = item.Cycle;
                                }
                                controller.SendScpiCommandToDevice(scpiCmd + PhaseSelected(selPhaseforTest) + ";:iec411:dips:cycl " + cycle.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                controller.SendScpiCommandToDevice(scpiCmd + PhaseSelected(selPhaseforTest) + ";:iec411:dips:angl " + intAngle.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            }
                            else
                            {
                                // In variations the grid fields take other roles: DipToUnom is the
                                // hold voltage, Cycle the fall time, StartPhase the hold time and
                                // Gap the rise time.
                                controller.SendScpiCommandToDevice(scpiCmd + PhaseSelected(selPhaseforTest) + ";:iec411:var:hold:volt " + item.DipToUnom.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                controller.SendScpiCommandToDevice(scpiCmd + PhaseSelected(selPhaseforTest) + ";:iec411:var:fall:time " + item.Cycle.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                controller.SendScpiCommandToDevice(scpiCmd + PhaseSelected(selPhaseforTest) + ";:iec411:var:hold:time " + item.StartPhase.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                controller.SendScpiCommandToDevice(scpiCmd + PhaseSelected(selPhaseforTest) + ";:iec411:var:rise:time " + item.Gap.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            }
                            
                            // Repeat sets the number of runs; a value of 0 or less skips the runs
                            // but still performs the inter-step gap below.
                            for (int j = 1; j <= item.Repeat; j++)
                            {
                                cancelTokenSource.Token.ThrowIfCancellationRequested();
                                manualResetEvent.WaitOne();
                                if ((viewModel.IsTestRunning) && (item.IsSelected))
                                {
                                    // Any previous transient is aborted before each single run.
                                    controller.SendScpiCommandToDevice("abort");
                                    // TestMode[0] picks dips, so a dips run sends
                                    // "iec411:dips:run:sing;*opc 1".
                                    controller.SendScpiCommandToDevice(sInnerCmd + (viewModel.TestMode[0].IsChecked ? ":dips:run" : ":var:run") + ":sing;*opc 1");
                                    // Blocks by polling *opc? until the device answers 1 or +1, or
                                    // until the test stops or is cancelled.
                                    bCheck_OPC_Complete();
                                    // If Delay holds a fraction, Convert.ToInt32 rounds it to the
                                    // nearest whole number, with halves going to the even number.
                                    int delayforStepinSeconds = Convert.ToInt32(item.Delay, System.Globalization.CultureInfo.InvariantCulture);
                                    AddTestprogressMessage(String.Format("Waiting for Delay of {0} Seconds after repeat# {1} at step# {2} ", delayforStepinSeconds, j, dipStepNoForDisplay), TestProgressItemType.Message);

                                    // The delay counts in one-second ticks. Delay 3 gives three
                                    // progress updates over about three seconds, and stopping the
                                    // test breaks out early.
                                    for (int intcounter = 1; intcounter <= delayforStepinSeconds; intcounter++)
                                    {
                                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                                        manualResetEvent.WaitOne();
                                        if (viewModel.IsTestRunning == false) { break; }
                                        viewModel.TextProgress = string.Format("Waiting for {0} of {1} seconds delay after repeat# {2} at step# {3} ", intcounter, delayforStepinSeconds, j, dipStepNoForDisplay);
                                        Thread.Sleep(1000);
                                    }
                                }
                                else
                                {
                                    AddTestprogressMessage("F47 is Aborted", TestProgressItemType.Message);
                                    ViewModel.TextProgress = "F47 is Aborted.";
                                    ViewModel.ShowMsg = true;
                                    viewModel.TestStatus = "ABORT";
                                }
                            }

                            // Gap also sets the number of inter-step waiting seconds after each
                            // row, including in variations mode, where it was sent as the rise
                            // time.
                            int gapTimeforStepinSeconds = Convert.ToInt32(item.Gap, System.Globalization.CultureInfo.InvariantCulture);



                            AddTestprogressMessage(String.Format("Waiting for inter step Delay of {0} Seconds after step# {1} ", gapTimeforStepinSeconds, dipStepNoForDisplay), TestProgressItemType.Message);
                            // Same tick loop as the repeat delay; a pause holds it at the WaitOne.
                            for (int intcounter = 1; intcounter <= gapTimeforStepinSeconds; intcounter++)
                            {
                                cancelTokenSource.Token.ThrowIfCancellationRequested();
                                manualResetEvent.WaitOne();
                                if (viewModel.IsTestRunning == false) { break; }
                                viewModel.TextProgress = string.Format("Waiting for {0} of {1} seconds inter step Delay after step# {2} ", intcounter, gapTimeforStepinSeconds, dipStepNoForDisplay);
                                Thread.Sleep(1000);
                            }
                        }
                        else
                        {
                            AddTestprogressMessage("F47 is Aborted", TestProgressItemType.Message);
                            ViewModel.TextProgress = "F47 is Aborted.";
                            ViewModel.ShowMsg = true;
                            viewModel.TestStatus = "ABORT";
                        }
                    }

                    // Still running after all rows means normal completion. IsTestRunning stays
                    // true and the button becomes Finish.
                    if (ViewModel.IsTestRunning)
                    {
                        ViewModel.IsTestRunning = true;
                        viewModel.PauseResumeText = "Finish";
                        // Abort is disabled while the completed test waits for Finish.
                        viewModel.IsAbortAvailable = false;
                        progressMessage = viewModel.TextProgress;
                        viewModel.TextProgress = "Test Completed";
                        viewModel.TestProgressHeading = "Test Completed";
                        AddTestprogressMessage(string.Format("Test Completed."),
                                               TestProgressItemType.Warning);
                        // Returns at once unless the test is paused.
                        manualResetEvent.WaitOne();
                        // Spins until the Finish press clears IsTestRunning; OnPauseResumeCommand
                        // then asks the pass/fail question.
                        while (ViewModel.IsTestRunning)
                        {
                            Thread.Sleep(1000);
                        }
                    }

                }
                else
                {
                    // Methods 1 to 4: one method number is sent for the whole run.
                    bool singlestep;
                    bool threePhase;

                    // The checked method's enum value cast to int is sent as the method number;
                    // assumes one method is checked.
                    int selectedMethod = (int)viewModel.TestMethodSelection.FirstOrDefault(x => x.IsChecked).Value;
                    controller.SendScpiCommandToDevice("iec411:f47:method " + selectedMethod);

                    // Method number 3 turns on the half-period cycle correction.
                    if (selectedMethod == 3)
                        threePhase = true;
                    else
                        threePhase = false;

                    // Method number 2 also turns on the cycle correction; no other use of these
                    // flags appears in the steps below.
                    if (selectedMethod == 2)
                        singlestep = true;
                    else
                        singlestep = false;
                    // The power-up, voltage programming, range-error check and regulation check
                    // below follow the same sequence as the Method 5 branch.
                    controller.SendScpiCommandToDevice("volt:slew 115000");
                    AddTestprogressMessage("Turned ON F47 mode", TestProgressItemType.Message);
                    controller.SendScpiCommandToDevice(PhaseSelected(selectedStandardPhysicalPhases.Text));
                    controller.SendScpiCommandToDevice("freq " + viewModel.Frequency.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    AddTestprogressMessage("Programmed Nominal frequency", TestProgressItemType.Message);

                    controller.SendScpiCommandToDevice(PhaseSelected("All") + ";:volt:ac " + viewModel.Voltage.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    // Turns F47 mode off and returns if the device reports an error after the
                    // voltage was programmed.
                    if (communicationService.CheckforErrorsinPowerSource())
                    {
                        controller.NotifyToStatusBar("F47: Requested nominal voltage exceeds selected voltage range maximum. Change voltage range from steady state control screen. Test aborted.");
                        controller.SendScpiCommandToDevice("inst:coup none;:iec411:stat off");
                        controller.SendScpiCommandToDevice("iec411:f47 off");
                        controller.SendScpiCommandToDevice("volt:slew 2147483647");
                        return;
                    }

                    // The output relay is switched on before measuring.
                    controller.MakeOutputRelayOnOff(true, true);
                    cancelTokenSource.Token.ThrowIfCancellationRequested();
                    manualResetEvent.WaitOne();
                    if ((selectedStandardPhysicalPhases.Text == "Amplitude") ||
                        (selectedStandardPhysicalPhases.Text == "B") ||
                        (selectedStandardPhysicalPhases.Text == "C"))
                    {
                        Thread.Sleep(1000);
                        sRetVar =
                            controller.SendScpiCommandToDevice(PhaseSelected(selectedStandardPhysicalPhases.Text) +
                                                               ";:meas:volt:ac?;*wai");
                    }
                    else
                    {
                        // Single-phase mode reads channel 1 only.
                        if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Single)
                        {
                            cancelTokenSource.Token.ThrowIfCancellationRequested();
                            manualResetEvent.WaitOne();
                            sRetVar = controller.SendScpiCommandToDevice("inst:nsel 1;:meas:volt:ac?;*wai");
                        }
                        else
                        {
                            // Channel 2 is skipped in split mode; only the last reply is kept for
                            // the check.
                            for (int i = 1; i <= 3; i++)
                            {
                                cancelTokenSource.Token.ThrowIfCancellationRequested();
                                manualResetEvent.WaitOne();
                                if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Split &&
                                    i == 2) continue;
                                sRetVar = controller.SendScpiCommandToDevice("inst:nsel " + i + ";:meas:volt:ac?;*wai");
                            }
                        }

                    }

                    double dRetVar;
                    double.TryParse(sRetVar, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dRetVar);
                    // The same ±2 % band: 100 V nominal gives 98 and 102, with both limits
                    // counting as out of band.
                    double Min98ScoreforRegultaion = viewModel.Voltage * (100 - 2) / 100;
                    double Max102ScoreforRegularion = viewModel.Voltage * (100 + 2) / 100;

                    if ((dRetVar <= Min98ScoreforRegultaion) || (dRetVar >= Max102ScoreforRegularion))
                    {
                        string strMessageforVoltReg = "Output voltage out of 2% regulation spec" + Environment.NewLine +
                                                      "Expected " + ViewModel.Voltage + "V, found " + dRetVar;

                        AddTestprogressMessage(strMessageforVoltReg, TestProgressItemType.Error);
                        ViewModel.TextProgress = strMessageforVoltReg;
                        ViewModel.ShowMsg = true;
                        string strMsg = "Output voltage out of 2% regulation spec" + Environment.NewLine + "Expected " +
                                        ViewModel.Voltage + "V, found " + dRetVar + Environment.NewLine +
                                        "Click OK to continue or Cancel to abort";

                        // The dialog is raised on the UI thread; OnConfirmationWindowVoltRegCheck
                        // records the answer in bRegCheck.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            DialogParameters dp = new DialogParameters
                            {
                                Content = strMsg,
                                OkButtonContent = "OK",
                                CancelButtonContent = "Cancel"
                            };
                            dp.Closed += OnConfirmationWindowVoltRegCheck;
                            dp.Owner = Application.Current.MainWindow;
                            RadWindow.Confirm(dp);
                        });

                        // OK continues with a warning in the log; the flag is then cleared.
                        if (bRegCheck)
                        {
                            viewModel.TextProgress = string.Format("Test continued even though Output voltage is out of 2% regulation spec");
                            AddTestprogressMessage(
                                string.Format("Test continued even though Output voltage is out of 2% regulation spec"),
                                TestProgressItemType.Warning);
                            bRegCheck = false;
                        }
                        else
                        {
                            // Cancel turns F47 mode off and ends the run without playing any rows.
                            controller.SendScpiCommandToDevice("inst:coup none;:iec411:stat OFF");
                            controller.SendScpiCommandToDevice("iec411:f47 off");
                            controller.SendScpiCommandToDevice("volt:slew 2147483647");
                            AddTestprogressMessage("Turned OFF F47 mode", TestProgressItemType.Message);
                            viewModel.TextProgress = string.Format("Test is aborted.");
                            return;
                        }
                    }

                    cancelTokenSource.Token.ThrowIfCancellationRequested();
                    manualResetEvent.WaitOne();

                    AddTestprogressMessage("Turned ON F47 mode", TestProgressItemType.Message);
                    // Rows are played in order, each with its own phase, parameters, repeats and
                    // gap.
                    foreach (var item in viewModel.TestDataCollections)
                    {
                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                        manualResetEvent.WaitOne();
                        // Unselected rows, and rows reached after a stop, are logged as aborted
                        // and skipped.
                        if ((viewModel.IsTestRunning) && (item.IsSelected))
                        {
                            
                            cancelTokenSource.Token.ThrowIfCancellationRequested();
                            manualResetEvent.WaitOne();
                            // One-based step number used in the wait messages.
                            var eutStepNoForDisplay = viewModel.TestDataCollections.IndexOf(item) + 1;
                            string selPhaseforTest = "A";
                            // The row's phase comes from the Method 1 field in Method 1, otherwise
                            // from the Method 2 field.
                            if (viewModel.IsMethod1)
                            {
                                selPhaseforTest = item.M1SelectedPhaseTransientList.ToString();
                            }
                            else
                            {
                                selPhaseforTest = item.M2SelectedPhaseTransientList.ToString();
                            }

                            scpiCmd = "";
                            estimateDuration(item);
                            // All couples the phases for the row's commands; any other selection
                            // sends them uncoupled.
                            scpiCmd = selectedStandardPhysicalPhases.Text == "All" ? "inst:coup all;:" : "inst:coup none;:";

                            int intAngle = 0;
                            // Method 1 uses a start angle chosen per phase; Methods 2 to 4 use
                            // 180.
                            if (viewModel.IsMethod1)
                            {
                                if (item.M1SelectedPhaseTransientList == Method1PhaseSelection.A)
                                {
                                    intAngle = 352;
                                }
                                else if (item.M1SelectedPhaseTransientList == Method1PhaseSelection.B)
                                {
                                    intAngle = 112;
                                }
                                else if (item.M1SelectedPhaseTransientList == Method1PhaseSelection.C)
                                {
                                    intAngle = 232;
                                }
                            }
                            else
                            {
                                intAngle = 180;
                            }

                            // Dips send level, cycles and angle; variations send the four timing
                            // and level values.
                            if (selectedTestMode.Value == F47TestMode.Dip)
                            {
                                controller.SendScpiCommandToDevice(scpiCmd + PhaseSelected(selPhaseforTest) + ";:iec411:dips:volt " + item.DipToUnom.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                var cycle = 0.00;
                                // Method numbers 2 and 3 subtract half of 1/Frequency from the
                                // cycle count; other methods send Cycle as entered.
                                if (singlestep || threePhase)
                                {
                                    cycle = item.Cycle - (0.5 * (1 / viewModel.Frequency));
                                }
                                else
                                {
                                    cycle = item.Cycle;
                                }
                                controller.SendScpiCommandToDevice(scpiCmd + PhaseSelected(selPhaseforTest) + ";:iec411:dips:cycl " + cycle.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                controller.SendScpiCommandToDevice(scpiCmd + PhaseSelected(selPhaseforTest) + ";:iec411:dips:angl " + intAngle.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            }
                            else
                            {
                                // Variations reuse the grid fields: DipToUnom as hold voltage,
                                // Cycle as fall time, StartPhase as hold time, Gap as rise time.
                                controller.SendScpiCommandToDevice(scpiCmd + PhaseSelected(selPhaseforTest) + ";:iec411:var:hold:volt " + item.DipToUnom.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                controller.SendScpiCommandToDevice(scpiCmd + PhaseSelected(selPhaseforTest) + ";:iec411:var:fall:time " + item.Cycle.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                controller.SendScpiCommandToDevice(scpiCmd + PhaseSelected(selPhaseforTest) + ";:iec411:var:hold:time " + item.StartPhase.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                controller.SendScpiCommandToDevice(scpiCmd + PhaseSelected(selPhaseforTest) + ";:iec411:var:rise:time " + item.Gap.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            }

                            // Each repeat aborts, starts one single run, waits for completion,
                            // then waits Delay seconds.
                            for (int j = 1; j <= item.Repeat; j++)
                            {
                                cancelTokenSource.Token.ThrowIfCancellationRequested();
                                manualResetEvent.WaitOne();
                                if ((viewModel.IsTestRunning) && (item.IsSelected))
                                {
                                    controller.SendScpiCommandToDevice("abort");
                                    controller.SendScpiCommandToDevice(sInnerCmd + (viewModel.TestMode[0].IsChecked ? ":dips:run" : ":var:run") + ":sing;*opc 1");
                                    // Waits for *opc? to report 1 or +1 before the delay starts.
                                    bCheck_OPC_Complete();
                                    int delayforStepinSeconds = Convert.ToInt32(item.Delay, System.Globalization.CultureInfo.InvariantCulture);
                                    AddTestprogressMessage(String.Format("Waiting for Delay of {0} Seconds after repeat# {1} at step# {2} ", delayforStepinSeconds, j, eutStepNoForDisplay), TestProgressItemType.Message);

                                    // One tick per second; clearing IsTestRunning ends the wait
                                    // early.
                                    for (int intcounter = 1; intcounter <= delayforStepinSeconds; intcounter++)
                                    {
                                        cancelTokenSource.Token.ThrowIfCancellationRequested();
                                        manualResetEvent.WaitOne();
                                        if (viewModel.IsTestRunning == false) { break; }
                                        viewModel.TextProgress = string.Format("Waiting for {0} of {1} seconds delay after repeat# {2} at step# {3} ", intcounter, delayforStepinSeconds, j, eutStepNoForDisplay);
                                        Thread.Sleep(1000);
                                    }
                                }
                                else
                                {
                                    AddTestprogressMessage("F47 is Aborted", TestProgressItemType.Message);
                                    ViewModel.TextProgress = "F47 is Aborted.";
                                    ViewModel.ShowMsg = true;
                                    viewModel.TestStatus = "ABORT";
                                }
                            }

                            // The row's Gap is also the number of seconds waited before the next
                            // row.
                            int gapTimeforStepinSeconds = Convert.ToInt32(item.Gap, System.Globalization.CultureInfo.InvariantCulture);



                            AddTestprogressMessage(String.Format("Waiting for inter step Delay of {0} Seconds after step# {1} ", gapTimeforStepinSeconds, eutStepNoForDisplay), TestProgressItemType.Message);
                            for (int intcounter = 1; intcounter <= gapTimeforStepinSeconds; intcounter++)
                            {
                                cancelTokenSource.Token.ThrowIfCancellationRequested();
                                manualResetEvent.WaitOne();
                                if (viewModel.IsTestRunning == false) { break; }
                                viewModel.TextProgress = string.Format("Waiting for {0} of {1} seconds inter step Delay after step# {2} ", intcounter, gapTimeforStepinSeconds, eutStepNoForDisplay);
                                Thread.Sleep(1000);
                            }
                        }
                        else
                        {
                            AddTestprogressMessage("F47 is Aborted", TestProgressItemType.Message);
                            ViewModel.TextProgress = "F47 is Aborted.";
                            ViewModel.ShowMsg = true;
                            viewModel.TestStatus = "ABORT";
                        }
                    }

                    // Normal completion waits here for Finish, as in the Method 5 branch.
                    if (ViewModel.IsTestRunning)
                    {
                        ViewModel.IsTestRunning = true;
                        viewModel.PauseResumeText = "Finish";
                        viewModel.IsAbortAvailable = false;
                        progressMessage = viewModel.TextProgress;
                        viewModel.TextProgress = "Test Completed";
                        viewModel.TestProgressHeading = "Test Completed";
                        AddTestprogressMessage(string.Format("Test Completed."),
                                               TestProgressItemType.Warning);
                        // Returns at once unless paused.
                        manualResetEvent.WaitOne();
                        while (ViewModel.IsTestRunning)
                        {
                            Thread.Sleep(1000);
                        }
                    }
                }
                // Shutdown after a completed or stopped run: the iec411 state and F47 mode are
                // turned off and the slew limit goes back to maximum. Early returns and exceptions
                // skip these lines.
                controller.SendScpiCommandToDevice("iec411:stat off");
                controller.SendScpiCommandToDevice("iec411:f47 off");
                controller.SendScpiCommandToDevice("volt:slew 2147483647");
                // Short settle time before the log entry.
                Thread.Sleep(500);
                AddTestprogressMessage("Turned OFF F47 mode", TestProgressItemType.Message);
                viewModel.IsTestRunning = false;

                ViewModel.EnableDelete = true;
                ViewModel.EnableClear = true;
                // Completion time for the report, in the invariant culture like the start time.
                ViewModel.F47ReportModel.TestTimeCompleted =
                        DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (OperationCanceledException)
            {
                AddTestprogressMessage("F47 Test is aborted", TestProgressItemType.Message);
                viewModel.TextProgress = "F47 Test is aborted";
                ViewModel.TestStatus = "ABORT";
                controller.NotifyToStatusBar("F47 Test is aborted");
            }
            finally
            {
                // Runs on every exit from the worker so the pane can close and the running flag is
                // cleared.
                viewModel.IsTestRunning = false;
                CloseButtonEnableDisable(true);
            }
        }

        public SimpleOperationResult CheckforTestPrerequisites(bool takeActionAfterPrerequisitesCheck = true)
        {
            // Starts as successful; the only failing condition checked below is DC voltage mode.
            SimpleOperationResult result = new SimpleOperationResult
            {
                IsOperationSuccessful = true
            };
            StringBuilder sb = new StringBuilder();

            VoltageMode voltageMode = DeviceContext.Instance.SteadyState.VoltageMode.Value;

            // The header lines are added whatever the outcome, so ErrorMessage is never empty.
            sb.AppendLine("F47 test should meet below criteria to run test");
            sb.AppendLine("=============================================");



            // F47 dips need an AC component, so pure DC mode blocks the test.
            if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC)
            {
                result.IsOperationSuccessful = false;
                sb.AppendLine("Switch to AC or AC+DC mode");
            }



            if (result.IsOperationSuccessful == false)
            {
                // On failure the whole criteria text, header included, goes to the status bar.
                controller.NotifyToStatusBar(sb.ToString());
            }
            else
            {
                // With the default true, success also shows the F47 panel and clears the message
                // fields.
                if (takeActionAfterPrerequisitesCheck)
                {
                    viewModel.ShowF47 = true;
                    viewModel.ShowMsg = false;
                    viewModel.TextProgress = "";
                }
            }

            // The caller gets the criteria text even on success.
            result.ErrorMessage = sb.ToString();
            return result;
        }

        public void Initialize()
        {
            // Applies the grid headers for the current test mode and the phase rules for the
            // steady-state phase mode.
            ChangeHeaderForGrid();
            OnPhaseSelection(DeviceContext.Instance.SteadyState.PhaseMode);
        }

        private void PrintReport()
        {
            // Each row gets a readable phase string for the report from the field of the active
            // method.
            foreach (TestDataF47 TestDataobj in viewModel.TestDataCollections)
            {
                if (viewModel.IsMethod1)
                {
                    TestDataobj.SelectedPhaseforReport = TestDataobj.M1SelectedPhaseTransientList.ToString();
                }
                else if (viewModel.IsMethod5)
                {
                    TestDataobj.SelectedPhaseforReport = TestDataobj.M5SelectedPhaseTransientList.ToString();
                }
                else
                {
                    TestDataobj.SelectedPhaseforReport = TestDataobj.M2SelectedPhaseTransientList.ToString();
                }
            }
            // Report model and viewer belong to the UI thread, so the rest of the work is invoked
            // there.
            Application.Current.Dispatcher.Invoke(() =>
            {
                ViewModel.F47ReportModel.ReportPrintedDate = DateTime.Now.ToShortDateString();
                ViewModel.F47ReportModel.Version = "AC Source: Virtual Panels";
                // The result is whatever TestStatus holds at print time: BUSY, ABORT, PASS or
                // FAIL.
                ViewModel.F47ReportModel.TestResult = ViewModel.TestStatus;

                // TestMode[0] is the dips mode, matching ChangeHeaderForGrid.
                if (viewModel.TestMode[0].IsChecked)
                {
                    viewModel.F47ReportModel.SelectedTestType = "Dip Test";
                }
                else
                {
                    viewModel.F47ReportModel.SelectedTestType = "Voltage Variations";
                }

                viewModel.F47ReportModel.TestOperator = viewModel.UserData.TestedBy;
                ViewModel.F47ReportModel.TestSite = ViewModel.UserData.TestSite;
                // The first revision option selects the first edition text; any other selection
                // prints "F47".
                if (viewModel.StandardRevision[0].IsChecked)
                {
                    viewModel.F47ReportModel.TestStdEdition = "IEC61000-4-11 Ed 1.0 1994";
                }
                else
                {
                    viewModel.F47ReportModel.TestStdEdition = "F47";
                }

                ViewModel.F47ReportModel.NominalVolt = viewModel.Voltage.ToString(System.Globalization.CultureInfo.InvariantCulture)+ " Vrms";
                viewModel.F47ReportModel.NominalFreq = viewModel.Frequency.ToString(System.Globalization.CultureInfo.InvariantCulture) + " Hz";
                viewModel.F47ReportModel.SelectedPhase = ViewModel.TestMethodSelection.FirstOrDefault(x => x.IsChecked).Text.ToString(System.Globalization.CultureInfo.InvariantCulture);
                ViewModel.F47ReportModel.Temprature = ViewModel.UserData.Temperature;
                ViewModel.F47ReportModel.Humidity = ViewModel.UserData.Humidity;
                ViewModel.F47ReportModel.Pressure = ViewModel.UserData.Pressure;
                ViewModel.F47ReportModel.Comments = ViewModel.UserData.Comment;
                ViewModel.F47ReportModel.Observations = ViewModel.OperatorObservations;
                // The report holds the live row collection, not a copy.
                viewModel.F47ReportModel.TestDataCollections411 = viewModel.TestDataCollections;
                ViewModel.F47ReportModel.Fstcolmn = viewModel.Fstcolmn;
                ViewModel.F47ReportModel.SecColmn = viewModel.SecColmn;
                ViewModel.F47ReportModel.TrdColmn = viewModel.TrdColmn;
                ViewModel.F47ReportModel.ForthColmn = viewModel.ForthColmn;
                ViewModel.F47ReportModel.TestMode = viewModel.TestMode[0].IsChecked;
                ViewModel.F47ReportModel.EUT = viewModel.UserData.EUT;
                // A new report object is built on each print, so settings from an earlier print do
                // not carry over.
                F47Report = new F47Report();
                var os = new Telerik.Reporting.ObjectDataSource();
                F47Report.PageSettings.Landscape = true;
                F47Report.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A4;
                // ObjectDataSource is given a one-element list holding the report model.
                os.DataSource = new List<F47ReportModel> { ViewModel.F47ReportModel };
                F47Report.DataSource = os;
                var source = new Telerik.Reporting.InstanceReportSource { ReportDocument = F47Report };
                view.IECTestStandardReport.iecReport.ReportSource = source;
                // Refresh makes the viewer render the new source.
                view.IECTestStandardReport.iecReport.RefreshReport();
            });
        }

        private void ChangeHeaderForGrid()
        {
            // TestMode[0] checked means dips headers; any other state gets the variation headers.
            if (viewModel.TestMode[0].IsChecked)
            {
                viewModel.TestName = "Voltage Dips, Interruptions Test";
                viewModel.Fstcolmn = "Dip to % Unom";
                viewModel.SecColmn = "Cycles";
                viewModel.TrdColmn = "Start Phase";
                viewModel.ForthColmn = "Gap(s)";

            }
            else
            {
                viewModel.TestName = "Voltage Variations Test";
                viewModel.Fstcolmn = "Var to % Unom";
                viewModel.SecColmn = "Fall Times-Td (s)";
                viewModel.TrdColmn = "Hold Time-Ts ";
                viewModel.ForthColmn = "Rise Time-Ti";
            }
        }

        private void OnSaveF47setting()
        {
            // Values are written into the shared DeviceContext F47Mode before the dialog appears,
            // so they stay there even if the save is cancelled.
            DeviceContext.Instance.F47Mode.NominalFreq = viewModel.Frequency;
            DeviceContext.Instance.F47Mode.NominalVoltage = viewModel.Voltage;
            // The user data collection holds one entry, the current UserData.
            DeviceContext.Instance.F47Mode.UserDataCollections.Clear();
            DeviceContext.Instance.F47Mode.UserDataCollections.Add(viewModel.UserData);

            // Assumes a checked method; the phase lookups below likewise assume a checked option
            // in the active list.
            DeviceContext.Instance.F47Mode.TestMethod = viewModel.TestMethodSelection.FirstOrDefault(x => x.IsChecked).Value;
            if (viewModel.IsMethod1)
            {
                DeviceContext.Instance.F47Mode.TestPhase = viewModel.M1PhasesTestSelection.FirstOrDefault(x => x.IsChecked).Value.ToString();
            }
            else if(viewModel.IsMethod5)
            {
                DeviceContext.Instance.F47Mode.TestPhase = viewModel.M5PhasesTestSelection.FirstOrDefault(x => x.IsChecked).Value.ToString();
            }
            else
            {
                DeviceContext.Instance.F47Mode.TestPhase = viewModel.M2PhasesTestSelection.FirstOrDefault(x => x.IsChecked).Value.ToString();
            }

            // A new collection of file rows is built; enum fields are stored as their names so the
            // XML holds readable text.
            DeviceContext.Instance.F47Mode.TestDataCollections = new ObservableCollectionEx<TestDataF47File>();
            foreach (var testDataF47 in viewModel.TestDataCollections)
            {
                var sf47Obj = new TestDataF47File();
                sf47Obj.StartPhase = testDataF47.StartPhase;
                sf47Obj.DipToUnom = testDataF47.DipToUnom;
                sf47Obj.IsSelected = testDataF47.IsSelected;
                sf47Obj.Cycle = testDataF47.Cycle;
                sf47Obj.Delay = testDataF47.Delay;
                sf47Obj.Gap = testDataF47.Gap;
                sf47Obj.Repeat = testDataF47.Repeat;
                if (ViewModel.IsMethod1)
                {
                    sf47Obj.SelectedPhaseTransientList = testDataF47.M1SelectedPhaseTransientList.ToString();
                }
                else if (viewModel.IsMethod5)
                {
                    // Method 5 rows also keep their method, which UpdateUISettings parses back
                    // with Enum.Parse.
                    sf47Obj.SelectedMethodList = testDataF47.M5SelectedMethodList.ToString();
                    sf47Obj.SelectedPhaseTransientList = testDataF47.M5SelectedPhaseTransientList.ToString();
                }
                else
                {
                    sf47Obj.SelectedPhaseTransientList = testDataF47.M2SelectedPhaseTransientList.ToString();
                }
                DeviceContext.Instance.F47Mode.TestDataCollections.Add(sf47Obj);
            }

            // The file dialog must be shown on the UI thread.
            Application.Current.Dispatcher.Invoke(() =>
                                                      {
                                                          var dlg = new System.Windows.Forms.SaveFileDialog();
                                                          dlg.FileName = "F47Settings";
                                                          dlg.DefaultExt = ".704";
                                                          dlg.Filter = "IES Dips file|*.F47_Dips";
                                                          dlg.Title = "F47 Dips Test Files";
                                                          string strfilepath =
                                                              AppDomain.CurrentDomain.BaseDirectory +
                                                              "TestLibrary\\F47";

                                                          // Starts in the TestLibrary\F47 folder under the
                                                          // application directory; GetFullPath normalises the
                                                          // path.
                                                          dlg.InitialDirectory = System.IO.Path.GetFullPath(strfilepath);
                                                          dlg.RestoreDirectory = true;
                                                          // The file is written only when the user confirms.
                                                          if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                                                              saveF47Settings(dlg.FileName);
                                                      });
        }

        private void saveF47Settings(string xmlFileName)
        {
            try
            {
                // Serializes the whole F47Mode object, including values set elsewhere in
                // DeviceContext.
                ObjectXMLSerializer<F47Model>.Save(DeviceContext.Instance.F47Mode, xmlFileName);
            }
            catch (Exception ex)
            {
                // Save errors are shown in the progress text and logged; they are not rethrown to
                // the caller.
                string strErrMsg = "Unable to save IEC-61000-4-11 settings!" + Environment.NewLine + Environment.NewLine + ex.Message;
                viewModel.TextProgress = strErrMsg;
                Logger.Log(ex, ex.Message);
            }
        }

        private void SetCorrectVoltRange()
        {

            // Switches range only when the 600 V range mode is active and the nominal voltage
            // exceeds the low range value.
            if ((DeviceContext.Instance.SteadyState.VoltageRangeMode.Value == VoltageRangeMode.SixHundred) &&
                (viewModel.Voltage > Convert.ToDouble(controller.LowVoltageRange, System.Globalization.CultureInfo.InvariantCulture)))
            {
                // The output is switched off while the range changes and switched back on
                // afterwards.
                controller.MakeOutputRelayOnOff(false, true);
                communicationService.Write("volt:rang " + (controller.HighVoltageRange));
                controller.MakeOutputRelayOnOff(true, true);
            }
        }

        private void QueryTestResult()
        {
            // Yes leads to PASS and No to FAIL through OnConfirmationWindowClosed.
            string question = "Is the equipment under test still functional?";
            DialogParameters parameters = new DialogParameters
            {
                Content = question,
                OkButtonContent = "Yes",
                CancelButtonContent = "No",
            };

            // The answer is handled when the dialog closes, not when this method returns.
            parameters.Closed += OnConfirmationWindowClosed;
            parameters.Owner = Application.Current.MainWindow;
            RadWindow.Confirm(parameters);
        }

        private double MeasPeakCurrent()
        {
            ReadOperationResult result;
            string cmd;


            // Reassigned on each attempt, so the method returns the peak of the last attempt.
            double maxCurrent = 0.0;
            cancelTokenSource.Token.ThrowIfCancellationRequested();
            manualResetEvent.WaitOne();
            // Phases are coupled so the inrush commands act on all outputs together.
            communicationService.Write("inst:coup all");
            controller.MakeOutputRelayOnOff(true, true);
            Thread.Sleep(500);
            // Three attempts, numbered 0, 1 and 2. They differ in discharge time and in sync phase
            // angle.
            for (int attempt = 0; attempt < 3; attempt++)
            {
                cancelTokenSource.Token.ThrowIfCancellationRequested();
                manualResetEvent.WaitOne();
                AddTestprogressMessage(String.Format("Measuring Peak current for attemp# {0} ", attempt), TestProgressItemType.Message);
                AddTestprogressMessage("----------------------------------", TestProgressItemType.Message);
                viewModel.TextProgress = string.Format("Measuring Peak current for attemp# {0} ", attempt);

                // configure for current measurement
                cancelTokenSource.Token.ThrowIfCancellationRequested();
                manualResetEvent.WaitOne();
                // Resets the current amplitude measurement before each attempt.
                communicationService.Write("MEAS:CURR:AMPL:RES");
                Thread.Sleep(500);

                // wait....until complete
                do
                {
                    cancelTokenSource.Token.ThrowIfCancellationRequested();
                    manualResetEvent.WaitOne();
                    // Polls once per second until the trigger state starts with IDLE or the test
                    // stops; a pause holds the loop at WaitOne.
                    result = communicationService.Read("TRIG:STAT?");
                    Thread.Sleep(1000);
                }
                while (!result.DeviceValue.StartsWith("IDLE") && viewModel.IsTestRunning);
                // Abort, trigger the acquisition from TTLT, set zero volts and switch the relay
                // on, so the inrush run starts from 0 V.
                communicationService.Write("abort");
                Thread.Sleep(500);
                communicationService.Write("TRIG:ACQ:SOUR TTLT");
                Thread.Sleep(500);
                communicationService.Write("VOLT 0");
                controller.MakeOutputRelayOnOff(true, true);
                Thread.Sleep(500);

                // discharge Vin ------------------
                int delay;
                // wait....for discharge to complete
                if (attempt < 2)
                {
                    delay = DISCHARGE_DELAY_5MIN;
                }
                else
                {
                    delay = DISCHARGE_DELAY_5SEC;
                }
                AddTestprogressMessage(String.Format("Waiting for Delay of {0} Seconds for peak current measurement ", delay), TestProgressItemType.Message);
                // One-second ticks with progress text; clearing IsTestRunning cuts the wait short.
                for (int intcounter = 1; intcounter <= delay; intcounter++)
                {
                    cancelTokenSource.Token.ThrowIfCancellationRequested();
                    manualResetEvent.WaitOne();
                    if (viewModel.IsTestRunning == false) { break; }
                    viewModel.TextProgress = string.Format("Waiting for {0} of {1} seconds for peak current measurement ", intcounter, delay);
                    Thread.Sleep(1000);
                }

                // configure for INRUSH
                communicationService.Write("VOLT:MODE LIST;:LIST:VOLT " + viewModel.Voltage);
                // A one-step list at nominal voltage held for 60 seconds forms the inrush
                // transient.
                communicationService.Write("LIST:DWELL " + INTERVAL_DELAY);
                if (DeviceContext.Instance.SteadyState.IsAdvOptFeatEnabled)
                {
                    // The TTLT list setting is sent only when the advanced option feature is
                    // enabled.
                    communicationService.Write("LIST:TTLT 1");
                }
                // Immediate transient source, automatic steps, one pass, synchronised to a phase
                // angle given by the suffix below.
                cmd = "TRIG:TRAN:SOURCE IMM;:LIST:STEP AUTO;:LIST:COUN 1;:TRIG:SYNC:SOUR PHAS;:TRIG:SYNC";

                // Attempts 0 and 2 start at 90 degrees and attempt 1 at 270, so the first attempt
                // sends "...;:TRIG:SYNC:PHAS 90".
                if (attempt == 0 || attempt == 2)
                {
                    cmd += ":PHAS 90";
                }
                else
                {
                    cmd += ":PHAS 270";
                }
                communicationService.Write(cmd);
                // TTLT output is driven by the list so it can trigger the acquisition set up
                // above.
                communicationService.Write("OUTP:TTLT ON;:OUTP:TTLT:SOUR LIST");
                communicationService.Write("abort");
                Thread.Sleep(500);
                // Starts the acquisition and the transient together after a clean abort.
                communicationService.Write("INIT:ACQ;:INIT");
                AddTestprogressMessage("Waiting for Trigger state...", TestProgressItemType.Message);
                viewModel.TextProgress = "Waiting for Trigger state...";

                //wait....until complete
                do
                {
                    cancelTokenSource.Token.ThrowIfCancellationRequested();
                    manualResetEvent.WaitOne();
                    // Waits for the transient to finish in the same way as the first poll.
                    result = communicationService.Read("TRIG:STAT?");
                    Thread.Sleep(1000);
                }
                while (!result.DeviceValue.StartsWith("IDLE") && viewModel.IsTestRunning);

                // calculate wait time for sampling to complete
                result = communicationService.Read("sens:swe:tint?"); // integration time in milliseconds
                // Sampling wait in whole seconds: (tint × 4096 / 1000 + 10) / 1000, truncated. A
                // tint of 500 gives 2048 + 10 = 2058, then 2.058, so 2 s; small tints give 0 and
                // no wait.
                delay = (int)((Convert.ToDouble(result.DeviceValue, System.Globalization.CultureInfo.InvariantCulture) * IX_ACQ_BUFFER_SIZE / 1000 + 10) / 1000);
                AddTestprogressMessage(String.Format("Waiting for Delay of {0} Seconds for Sampling Rate ", delay), TestProgressItemType.Message);
                for (int intcounter = 1; intcounter <= delay; intcounter++)
                {
                    cancelTokenSource.Token.ThrowIfCancellationRequested();
                    manualResetEvent.WaitOne();
                    if (viewModel.IsTestRunning == false) { break; }
                    viewModel.TextProgress = string.Format("Waiting for {0} of {1} seconds for Sampling Rate ", intcounter, delay);
                    Thread.Sleep(1000);
                }
                result = communicationService.Read("FETC:CURR:AMPL:MAX?");
                maxCurrent = Convert.ToDouble(result.DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
                AddTestprogressMessage("Waiting for 1 minute delay between inrush tests...", TestProgressItemType.Message);
                // Fixed 60-second pause between attempts. If not cut short, the counted waits
                // alone total 300 + 300 + 5 + 3 × 60 = 785 s across the three attempts.
                for (int intcounter = 1; intcounter <= INTERVAL_DELAY; intcounter++)
                {
                    cancelTokenSource.Token.ThrowIfCancellationRequested();
                    manualResetEvent.WaitOne();
                    if (viewModel.IsTestRunning == false) { break; }
                    viewModel.TextProgress = string.Format("Waiting for {0} of {1} seconds between inrush tests ", intcounter, INTERVAL_DELAY);
                    Thread.Sleep(1000);
                }
                int rangeFactor = 1;
                cancelTokenSource.Token.ThrowIfCancellationRequested();
                manualResetEvent.WaitOne();

                // The allowed peak is the hardware current maximum times 3 on the 600 V range,
                // otherwise times 5.
                rangeFactor = DeviceContext.Instance.SteadyState.VoltageRangeMode.Value == VoltageRangeMode.SixHundred ? 3 : 5;

                // inspect max current against TEO source capability
                if (maxCurrent > DeviceContext.Instance.HardwareLimit.Current.Max * rangeFactor)
                {
                    // Above the limit the user chooses whether to continue with a possibly invalid
                    // test.
                    string strMsg = "The source can not handle the peak inrush" + Environment.NewLine +
                                    "current of the UUT. This test may be invalid!" +
                                    Environment.NewLine + "The peak current is = " +
                                    maxCurrent + " Amps." + Environment.NewLine +
                                    "Click OK to continue or Cancel to abort";

                    // The dialog runs on the UI thread; OnConfirmationWindowPickCurrentTest stores
                    // the answer in bPickCurrentTest.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        DialogParameters dp = new DialogParameters
                        {
                            Content = strMsg,
                            OkButtonContent = "OK",
                            CancelButtonContent = "Cancel"
                        };
                        dp.Closed += OnConfirmationWindowPickCurrentTest;
                        dp.Owner = Application.Current.MainWindow;
                        RadWindow.Confirm(dp);
                    });


                    // OK logs the high peak as an error, clears the flag and moves on to the next
                    // attempt.
                    if (bPickCurrentTest)
                    {
                        viewModel.TextProgress = string.Format("Peak inrush current is TOO HIGH, {0} Amps.",
                                                               maxCurrent);
                        AddTestprogressMessage(string.Format("Peak inrush current is TOO HIGH, {0} Amps.",
                                                             maxCurrent),

                                               TestProgressItemType.Error);
                        bPickCurrentTest = false;
                    }
                    else
                    {

                        // Cancel requests cancellation; the next ThrowIfCancellationRequested, in
                        // this method or in OnStartCommand, raises OperationCanceledException.
                        cancelTokenSource.Cancel(true);
                    }
                }
                else
                {
                    // Within the limit, the peak is reported and the next attempt starts.
                    viewModel.TextProgress = string.Format("Peak inrush current is OK, {0} Amps.", maxCurrent);
                    AddTestprogressMessage(string.Format("Peak inrush current is OK, {0} Amps.", maxCurrent),
                                           TestProgressItemType.Message);
                }
            }
            // After all three attempts, this waits once more until the trigger system is idle.
            // Then the TTLT output is restored to end-of-transient and switched off.
            viewModel.TextProgress = "Waiting for Trigger state...";
            //wait....until complete
            do
            {
                cancelTokenSource.Token.ThrowIfCancellationRequested();
                manualResetEvent.WaitOne();
                result = communicationService.Read("TRIG:STAT?");
                Thread.Sleep(1000);

            }
            while (!result.DeviceValue.StartsWith("IDLE") && viewModel.IsTestRunning);

            // Switches the TTLT output source back to end-of-transient and turns it off.
            communicationService.Write("OUTP:TTLT:SOUR EOT;:OUTP:TTLT 0");
            // Reads the device error state after the measurement; its result is not used here.
            communicationService.CheckforErrorsinPowerSource();
            return maxCurrent;
        }

        private double estimateDuration(TestDataF47 item)
        {
            double duration;
            // Dips: (Cycle + 1) / Frequency seconds. With floating-point values, 10 cycles at 50
            // Hz give 11 / 50 = 0.22 s.
            if (viewModel.TestMode[0].IsChecked)
            {
                duration = (item.Cycle + 1) / viewModel.Frequency;
            }
            else
            {
                // Variations with the first revision add the three times as seconds; otherwise
                // each is divided by Frequency as a cycle count.
                if (viewModel.StandardRevision[0].IsChecked)
                {
                    duration = item.Cycle + item.StartPhase + item.Gap;
                }
                else
                {
                    duration = ((item.Cycle / viewModel.Frequency) + (item.StartPhase / viewModel.Frequency) + (item.Gap / viewModel.Frequency));
                }
            }
            return duration;
        }

        //Check device is on IDLE state-OperationComplete?
        private bool bCheck_OPC_Complete()
        {
            // Stays true if the test is no longer running, so a stopped test does not poll.
            bool bRetVar = true;
            // *opc? queries whether pending device operations are complete.
            string strRes = controller.SendScpiCommandToDevice("*opc?");

            if (ViewModel.IsTestRunning)
            {
                // "1" or "+1" means complete, depending on how the device formats the reply.
                if ((strRes == "1") || (strRes == "+1"))
                {
                    bRetVar = true;
                }
                else
                {
                    bRetVar = false;
                    // Any other reply polls again by recursion, with no pause between queries,
                    // until completion, a stop or cancellation.
                    if (!cancelTokenSource.IsCancellationRequested)
                    {
                        bCheck_OPC_Complete();
                    }
                }
            }
            return bRetVar;
        }

        //Set phases based on the selection of user
        private string PhaseSelected(string phaseselected)
       {
            string retVal = "";

            // Maps UI labels and enum names to channel commands: "Amplitude" and "A" select
            // channel 1, pairs such as "AB" or "A + B Vector" select "inst:nsel 12", and "All"
            // couples all outputs.
            switch (phaseselected)
            {
                case "Amplitude":
                    retVal = "inst:nsel 1";
                    break;
                case "A":
                    retVal = "inst:nsel 1";
                    break;
                case "B":
                    retVal = "inst:nsel 2";
                    break;
                case "C":
                    retVal = "inst:nsel 3";
                    break;
                case "AB":
                case "A + B Vector":
                    retVal = "inst:nsel 12";
                    break;
                case "AC":
                case "A + C Vector":
                    retVal = "inst:nsel 13";
                    break;
                case "BC":
                case "B + C Vector":
                    retVal = "inst:nsel 23";
                    break;
                // Any label not listed returns an empty string, so callers then send only their
                // suffix.
                case "All":
                    retVal = "inst:coup all";
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Action to open and load  F47 test settings
        /// </summary>
        private void OnOpenF47TestFile()
        {
            // The dialog, the file checks and the loading all run on the UI thread.
            Application.Current.Dispatcher.Invoke(() =>
                                                      {
                                                          var dialog = new System.Windows.Forms.OpenFileDialog
                                                                           {
                                                                               RestoreDirectory = true,
                                                                               Filter =
                                                                                   "IES Dips file|*.F47_Dips",
                                                                               Title = "F47 Dips Test Files"
                                                                           };

                                                          string strfilepath = AppDomain.CurrentDomain.BaseDirectory +
                                                                               "TestLibrary\\F47";

                                                          dialog.InitialDirectory = System.IO.Path.GetFullPath(strfilepath);
                                                          dialog.RestoreDirectory = true;
                                                          // The dialog result is not read; the FileName checks
                                                          // below handle a cancelled dialog.
                                                          dialog.ShowDialog();

                                                          // Cancel leaves FileName empty, and a missing file
                                                          // also stops here without loading.
                                                          if (string.IsNullOrEmpty(dialog.FileName)) return;
                                                          if (!File.Exists(dialog.FileName)) return;


                                                          // The full path goes to the report, while only the
                                                          // file name is shown in the view.
                                                          ViewModel.F47ReportModel.SelectedTestFile = dialog.FileName;
                                                          viewModel.TestFileName = Path.GetFileName(dialog.FileName);


                                                          LoadSettings(dialog.FileName);
                                                      });
        }

        private void LoadSettings(string strFileName)
        {
            try
            {
                // Replaces the shared F47Mode with the file's content before the UI is rebuilt
                // from it.
                DeviceContext.Instance.F47Mode = ObjectXMLSerializer<F47Model>.Load(strFileName,
                                                                                    SerializedFormat.Document);
                UpdateUISettings();
            }
            catch(Exception ex)
            {
                // Load or parse errors are logged and shown in the progress text; the UI keeps its
                // previous rows when loading fails.
                Logger.Log(ex, ex.Message);
                string strErrMsg = "Unable to Open IEC61000-4-11 Settings!" + Environment.NewLine + Environment.NewLine + ex.Message;
                viewModel.TextProgress = strErrMsg;
            }
        }

        private void UpdateUISettings()
        {
            bool isCustomPhaseSelection = false;
            // Custom mode is read from the current UI selection, not from the file; assumes a
            // checked method and phase.
            if (viewModel.TestMethodSelection.FirstOrDefault(x => x.IsChecked).Value == F47TestMethodSelection.Method1)
            {
                if (viewModel.M1PhasesTestSelection.FirstOrDefault(x => x.IsChecked).Value == Method1PhaseSelection.Custom)
                {
                    isCustomPhaseSelection = true;
                }
            }
            else
            {
                if (viewModel.M2PhasesTestSelection.FirstOrDefault(x => x.IsChecked).Value == Method2PhaseSelection.Custom)
                {
                    isCustomPhaseSelection = true;
                }
            }
            viewModel.OperatorObservations = DeviceContext.Instance.F47Mode.OperatorObservations;


            // The rows are rebuilt from the file's rows.
            viewModel.TestDataCollections.Clear();
            foreach (TestDataF47File testDataF47 in DeviceContext.Instance.F47Mode.TestDataCollections)
            {
                var f47Obj = new TestDataF47();
                // StartPhase is read from the file.
                f47Obj.StartPhase = testDataF47.StartPhase;
                f47Obj.Cycle = testDataF47.Cycle;
                f47Obj.Delay = testDataF47.Delay;
                f47Obj.Gap = testDataF47.Gap;
                f47Obj.DipToUnom = testDataF47.DipToUnom;
                f47Obj.IsSelected = testDataF47.IsSelected;
                f47Obj.Repeat = testDataF47.Repeat;

                // In custom mode only the Method 1 phase is taken from the file, and only for the
                // letters a, b or c in any case; other text leaves the default.
                if (isCustomPhaseSelection)
                {
                    // ToLower and ToUpper make the match case-insensitive; "b" parses as
                    // Method1PhaseSelection.B.
                    if (testDataF47.SelectedPhaseTransientList.ToLower() == "a")
                    {
                        f47Obj.M1SelectedPhaseTransientList =
                            (Method1PhaseSelection)
                            Enum.Parse(typeof(Method1PhaseSelection), testDataF47.SelectedPhaseTransientList.ToUpper());
                    }
                    else if (testDataF47.SelectedPhaseTransientList.ToLower() == "b")
                    {
                        f47Obj.M1SelectedPhaseTransientList =
                            (Method1PhaseSelection)
                            Enum.Parse(typeof(Method1PhaseSelection), testDataF47.SelectedPhaseTransientList.ToUpper());
                    }
                    else if (testDataF47.SelectedPhaseTransientList.ToLower() == "c")
                    {
                        f47Obj.M1SelectedPhaseTransientList =
                            (Method1PhaseSelection)
                            Enum.Parse(typeof(Method1PhaseSelection), testDataF47.SelectedPhaseTransientList.ToUpper());
                    }
                }
                else
                {
                    // Outside custom mode, Methods 1 to 4 ignore the file's per-row phase and
                    // stamp the currently checked UI phase on every row.
                    if (viewModel.IsMethod1)
                    {
                        Method1PhaseSelection selectedPhase =
                        viewModel.M1PhasesTestSelection.FirstOrDefault(x => x.IsChecked).Value;

                        if (selectedPhase == Method1PhaseSelection.A)
                        {
                            f47Obj.M1SelectedPhaseTransientList = Method1PhaseSelection.A;
                        }
                        else if (selectedPhase == Method1PhaseSelection.B)
                        {
                            f47Obj.M1SelectedPhaseTransientList = Method1PhaseSelection.B;
                        }
                        else if (selectedPhase == Method1PhaseSelection.C)
                        {
                            f47Obj.M1SelectedPhaseTransientList = Method1PhaseSelection.C;
                        }
                    }
                    else if (viewModel.IsMethod5)
                    {
                        // Method 5 rows take their method and phase from the file; an unknown name
                        // makes Enum.Parse throw, which LoadSettings catches.
                        f47Obj.M5SelectedMethodList = (Method5Selection)
                            Enum.Parse(typeof(Method5Selection), testDataF47.SelectedMethodList);
                        f47Obj.M5SelectedPhaseTransientList = (Method5PhaseSelection)
                            Enum.Parse(typeof(Method5PhaseSelection), testDataF47.SelectedPhaseTransientList.ToUpper());
                    }
                    else
                    {
                        // Method 2 panel: the row gets the checked pair, if it is AB, BC or AC.
                        Method2PhaseSelection selectedPhase =
                        viewModel.M2PhasesTestSelection.FirstOrDefault(x => x.IsChecked).Value;

                        if (selectedPhase == Method2PhaseSelection.AB)
                        {
                            f47Obj.M2SelectedPhaseTransientList = Method2PhaseSelection.AB;
                        }
                        else if (selectedPhase == Method2PhaseSelection.BC)
                        {
                            f47Obj.M2SelectedPhaseTransientList = Method2PhaseSelection.BC;
                        }
                        else if (selectedPhase == Method2PhaseSelection.AC)
                        {
                            f47Obj.M2SelectedPhaseTransientList = Method2PhaseSelection.AC;
                        }
                    }
                    
                }

                viewModel.TestDataCollections.Add(f47Obj);
            }

            // Need to caluculate the Cycle Values
            foreach (TestDataF47 item in viewModel.TestDataCollections)
            {
                // Uses the same cycle table as the frequency handler: 50, 70 and 80 % become 12,
                // 30 and 60 cycles at 60 Hz, or 10, 25 and 50 at 50 Hz. Other levels keep the
                // file's value.
                if (viewModel.Frequency == 60)
                {
                    if (item.DipToUnom == 50)
                    {
                        item.Cycle = 12;
                    }
                    if (item.DipToUnom == 70)
                    {
                        item.Cycle = 30;
                    }
                    if (item.DipToUnom == 80)
                    {
                        item.Cycle = 60;
                    }
                }
                else if (viewModel.Frequency == 50)
                {
                    if (item.DipToUnom == 50)
                    {
                        item.Cycle = 10;
                    }
                    if (item.DipToUnom == 70)
                    {
                        item.Cycle = 25;
                    }
                    if (item.DipToUnom == 80)
                    {
                        item.Cycle = 50;
                    }
                }
            }



            // The user data is restored only if the file holds at least one entry.
            if ((DeviceContext.Instance.F47Mode.UserDataCollections != null) && 
                (DeviceContext.Instance.F47Mode.UserDataCollections.Count > 0))
                viewModel.UserData = DeviceContext.Instance.F47Mode.UserDataCollections[0];

            // Start is enabled only when the file produced rows.
            if (viewModel.TestDataCollections.Count > 0)
            {
                viewModel.EnableStart = true;
            }
        }

        private string revisionToString(bool ischecked)
        {
            string retval;
            // True gives "*ED20*", false gives "*".
            if (ischecked)
            {
                retval = "*ED20*";
            }
            else
            {
                retval = "*";
            }
            return retval;
        }

        private void AddTestprogressMessage(string message, TestProgressItemType type)
        {
            // Synchronous Invoke, so messages reach the bound log in the order the worker adds
            // them.
            Application.Current.Dispatcher.Invoke(
            () =>
            {
                ViewModel.TestProgressMessageLogs.Add(new TestProgressItem { Message = message, ItemType = type });
            });
        }

        /// <summary>
        /// Returns true when phase B already sits at 120° or after B and C are reprogrammed to 120°
        /// and 240°. It returns false only if the output is on and the user declines the relay
        /// cycle.
        /// </summary>
        private bool SetIEC427PhaseRotation()
        {
            bool retVal = false;
            double aPhase = (DeviceContext.Instance.SteadyState.Phases.FirstOrDefault(x => x.Phase == Phase.A)).PhaseAngle;
            double bPhase = (DeviceContext.Instance.SteadyState.Phases.FirstOrDefault(x => x.Phase == Phase.B)).PhaseAngle;

            // Compares B's stored phase angle with exactly 120; any other value leads to
            // reprogramming B and C.
            bool bphase =
                (DeviceContext.Instance.SteadyState.Phases.FirstOrDefault(x => x.Phase == Phase.B).PhaseAngle == 120);
            if (!bphase)
            {
                // With the output off the angles can be changed without asking the user.
                if (DeviceContext.Instance.SteadyState.OutputRelayState == OutputRelayState.Off)
                {
                    // Sets B to 120 and C to 240 degrees on the device.
                    communicationService.Write("inst:nsel 2;:phase 120;:inst:nsel 3;:phase 240");
                    Thread.Sleep(500);
                    // Keeps the cached steady-state angles in line with what was sent to the
                    // device.
                    DeviceContext.Instance.SteadyState.Phases.FirstOrDefault(x => x.Phase == Phase.B).PhaseAngle = 120;
                    DeviceContext.Instance.SteadyState.Phases.FirstOrDefault(x => x.Phase == Phase.C).PhaseAngle = 240;
                    retVal = true;
                }
                else
                {
                    string strMsg = "WARNING: To run the F47 test, the phase" + Environment.NewLine +
                                            "rotation of the power source has to be changed to" + Environment.NewLine +
                                            "A = 0°, B = 120° and C = 240°. This requires the" + Environment.NewLine +
                                            "output to be turned off momentarily. Do you wish" + Environment.NewLine +
                                            "to proceed, Yes or No?";
                    // With the output on, the user must agree to the output being switched off
                    // briefly.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        DialogParameters dp = new DialogParameters
                        {
                            Content = strMsg,
                            OkButtonContent = "Yes",
                            CancelButtonContent = "No"
                        };
                        dp.Closed += OnConfirmationWindowClosedforOutPut;
                        dp.Owner = Application.Current.MainWindow;
                        RadWindow.Confirm(dp);
                    });

                    // Yes: relay off, reprogram the angles, relay on; No leaves retVal false so
                    // the caller aborts.
                    if (bDontSwitchOnRelay)
                    {
                        // The relay switch runs on the UI thread, with pauses on the worker
                        // between steps.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            controller.MakeOutputRelayOnOff(false, true);
                        });

                        Thread.Sleep(500);

                        communicationService.Write("inst:nsel 2;:phase 120;:inst:nsel 3;:phase 240");
                        Thread.Sleep(1000);
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            controller.MakeOutputRelayOnOff(true, true);
                        });

                        Thread.Sleep(1000);
                        // Cleared so the next call waits for a fresh answer.
                        bDontSwitchOnRelay = false;
                        retVal = true;
                    }
                }
            }
            else
            {
                retVal = true;
            }
            return retVal;
        }

        private void CloseButtonEnableDisable(bool IsClosable)
        {
            // The view's parent is only adjusted when it is a RadDocumentPane; otherwise nothing
            // changes.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var docpane = view.Parent;
                if (docpane != null)
                {
                    RadDocumentPane pane = docpane as RadDocumentPane;
                    if (pane != null) 
                        pane.CanUserClose = IsClosable;
                }
            });
        }

        private void ClearLogMessages()
        {
            // The log collection is bound to the UI, so it is cleared on the dispatcher.
            Application.Current.Dispatcher.Invoke(
            () =>
            {
                ViewModel.TestProgressMessageLogs.Clear(); 
            });
        }
       #endregion Private members
    }
}
