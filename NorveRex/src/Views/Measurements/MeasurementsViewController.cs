/*
 * Runs the standard measurements screen for an instrument with an output relay. It builds the
 * measurement rows shown by the view model, queries the instrument with SCPI text commands for
 * each checked phase, and can log the readings to a CSV or text file. The static constructor
 * creates the shared view and view model and then the single instance, whose constructor wires
 * commands, property-change handlers and messenger subscriptions onto them. Initialize must run
 * before measuring, because it rebuilds the rows and creates the timer that the stop and cycle
 * paths use. Measuring runs on a background task, while the timer separately appends the current
 * row values to the log file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Unity;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;
using PowerSeries.Communication.Contracts.Notification;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Messanger;
using PowerSeries.Services;

using Telerik.Windows.Controls;

using Application = System.Windows.Application;



namespace NorveRex.Views.Measurements
{
    /// <summary>
    /// Only one object exists: the constructor is private and the static constructor assigns the
    /// only instance to Instance. The view and view model live in static fields, so every caller
    /// shares the same screen state.
    /// </summary>
    public class MeasurementsViewController
    {
        /// <summary>
        /// Shared view created once by the static constructor; the View property hands it to
        /// callers.
        /// </summary>
        private static MeasurementsControl view;

        /// <summary>
        /// Shared view model and the data context of the view. Every handler in this class reads
        /// and writes it, often through Application.Current.Dispatcher.Invoke when called off the
        /// UI thread.
        /// </summary>
        private static MeasurementsViewModel viewModel;

        /// <summary>
        /// MeasureCommandHandler replaces this with a new source for each run, and
        /// OnStopMeasureCommand cancels it. The token only reaches the Task constructor, so
        /// cancelling it does not end a task that is already running.
        /// </summary>
        private CancellationTokenSource runTestTaskCancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Set once in the static constructor, after view and viewModel exist.
        /// </summary>
        public static readonly MeasurementsViewController Instance;

        /// <summary>
        /// Resolved from the Unity container by type and registration name. It sends raw SCPI
        /// commands, switches the output relay and exposes the steady-state view model whose
        /// IsDeviceBusy notification this class raises.
        /// </summary>
        private ApplicationController controller;

        /// <summary>
        /// Used for direct reads such as the relay state, sync state and frequency queries. Its
        /// OnCommunicationLost event stops any running measurement.
        /// </summary>
        private readonly DeviceCommunicationService communicationService;

        private MeasurementType measureType;

        /// <summary>
        /// Set to true by OnConfirmationWindowClosed when the relay dialog is not confirmed.
        /// MeasureCommandHandler reads it right after the dialog, resets it and returns without
        /// starting a measurement.
        /// </summary>
        private bool bDontSwitchOnRelay = false;

        /// <summary>
        /// The order matters: the instance constructor dereferences viewModel to attach commands
        /// and handlers, so view and viewModel must be assigned before the constructor runs.
        /// </summary>
        static MeasurementsViewController()
        {
            view = new MeasurementsControl();
            viewModel = new MeasurementsViewModel();

            // Binding the view to the view model here means every later change to viewModel
            // properties reaches the single shared view.
            view.DataContext = viewModel;
            Instance = new MeasurementsViewController();
        }

        /// <summary>
        /// Null until Initialize creates it. OnStopMeasureCommand and the cycle path dereference
        /// it, so Initialize must have run before either is used.
        /// </summary>
        private System.Timers.Timer timer;
        /// <summary>
        /// Wires the instance onto the shared view model: device services from the container, the
        /// four button commands, change handlers on the view model and its item collections, and
        /// subscriptions to voltage-mode and phase-mode messages. It then sets a default log path
        /// and applies the current phase mode.
        /// </summary>
        private MeasurementsViewController()
        {
            // The `as` cast yields null if the container returns some other type, and the
            // subscription below would then throw.
            communicationService =

                       DeviceContext.Instance.UnityContainer.Resolve(
                           typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;

            // Each CanExecute callback returns true, so none of these commands disables itself.
            // Which buttons are usable is set by the IsMeasureEnabled and IsStopEnabled flags that
            // the measure and stop paths set.
            viewModel.MeasureCommand = new RelayCommand<object>(param => this.MeasureCommandHandler(), param => this.CanExecuteMeasureCommand());
            viewModel.StopCommand = new RelayCommand<string>(param => this.OnStopMeasureCommand(), param => this.CanExecuteStopMeasureCommand());
            viewModel.BrowseCommand = new RelayCommand<object>(commandArguement => this.OnBrowseCommand(), commandArguement => this.CanExecuteBrowseCommand());
            viewModel.ClearButtonCommand = new RelayCommand<object>(commandArguement => this.OnClearButtonCommand(), commandArguement => this.CanClearButtonCommand());

            controller =
           DeviceContext.Instance.UnityContainer.Resolve(
               typeof(ApplicationController),
               "ApplicationController") as ApplicationController;

            // A lost connection goes through the same stop path as the Stop button. That path sets
            // IsMeasureStopped, which ends the cycle loop.
            communicationService.OnCommunicationLost += new OnCommunicationLost(OnCommunicationLostHandler);
            controller.RegisterViewModel(ViewModel);
            measureType = new MeasurementType();
            view.Loaded += new RoutedEventHandler(view_Loaded);
            // Mode changes made elsewhere in the application arrive as messenger messages. They
            // change row visibility and the line-to-line voltage fields here.
            Messenger.Default.Register<SteadyStateVoltageModeMessage>(this, voltageModes_Selected);
            Messenger.Default.Register<PhaseModeMessage>(this, phaseModes_Selected);


            viewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(viewModel_PropertyChanged);
            // Phase checkbox changes turn the line-to-line voltage fields on or off. Format
            // changes switch the default log file extension.
            viewModel.Phases.ItemPropertyChanged += Phases_ItemPropertyChanged;
            viewModel.FileFormats.ItemPropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(FileFormats_ItemPropertyChanged);
            viewModel.MeasurementsCollection.ItemPropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(MeasurementsCollection_ItemPropertyChanged);
            // FileFormats[0] is the CSV choice: OnBrowseCommand and the writers treat it the same
            // way. The default log file sits in the process's current directory, with a .csv or
            // .txt extension to match.
            if (viewModel.FileFormats[0].IsChecked == true)
            {
                FileName = System.Environment.CurrentDirectory + "\\dummy1.csv";
                viewModel.Filepath = FileName;
            }
            else
            {
                FileName = System.Environment.CurrentDirectory + "\\dummy1.txt";
                viewModel.Filepath = FileName;
            }
            // Applies the phase mode current at construction. Initialize applies it again together
            // with the voltage mode.
            OnPhaseModeChanged(DeviceContext.Instance.SteadyState.PhaseMode.Value);
        }

        /// <summary>
        /// Handles the OnCommunicationLost event with the same steps as the Stop button.
        /// </summary>
        private void OnCommunicationLostHandler(string errorMessage)
        {
            // Dispatcher.Invoke runs the stop on the UI thread and waits for it, so the view-model
            // flags change on the thread that owns them.
            System.Windows.Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                OnStopMeasureCommand();
            }));
        }

        /// <summary>
        /// Resets the screen for a new session. It rebuilds the rows for the connected model,
        /// restores the idle button state and creates a new timer. It then reapplies the current
        /// voltage mode and phase mode so that visibility and phase checkboxes match the device
        /// state.
        /// </summary>
        public void Initialize()
        {
            PrepareUIMeasurementData();
            viewModel.IsStopEnabled = false;
            viewModel.IsMeasureEnabled = true;
            // Detaches timer_Tick from the previous timer before it is replaced, so repeated
            // Initialize calls leave no earlier timer calling timer_Tick.
            if (timer != null)
            {
                timer.Elapsed -= new System.Timers.ElapsedEventHandler(timer_Tick);
            }
            // System.Timers.Timer raises Elapsed on a thread-pool thread, which is why timer_Tick
            // reaches the UI only through LogDataToFile's dispatcher call. The real interval is
            // set in OnMeasureCommand before Start.
            timer = new System.Timers.Timer();
            timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Tick);

            SwitchDataBasedOnVoltageModeChanged(DeviceContext.Instance.SteadyState.VoltageMode.Value);
            OnPhaseModeChanged(DeviceContext.Instance.SteadyState.PhaseMode.Value);
        }

        /// <summary>
        /// Rebuilds MeasurementsCollection from scratch. Which rows exist depends on prefix tests
        /// on the lower-cased device model name. Each row carries its SCPI query, a display name
        /// with a checkbox, per-phase values starting at zero, and the voltage modes it belongs to.
        /// The row order is the order MeasureData queries them and the order WriteDataToTextFile
        /// prints them.
        /// </summary>
        public void PrepareUIMeasurementData()
        {
            System.Windows.Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                // Clearing first means repeated calls from Initialize do not duplicate rows.
                viewModel.MeasurementsCollection.Clear();

                var vrms = new Measurement
                {
                    ScpiCommand = "volt:ac?",
                    MeasurementItem = new MeasurementType()
                    {
                        Name = "Voltage (Vrms)",
                        IsChecked = true
                    },
                    PhaseA = 0,
                    PhaseB = 0,
                    PhaseC = 0
                };
                // ApplicableVoltageMode drives SwitchDataBasedOnVoltageModeChanged. A row listing
                // both AC modes counts as AC, a row listing DC3 counts as DC, and a row listing
                // all three counts as both.
                vrms.ApplicableVoltageMode.Add(VoltageMode.AC1);
                vrms.ApplicableVoltageMode.Add(VoltageMode.AC_DC2);
                viewModel.MeasurementsCollection.Add(vrms);

                var arms = new Measurement
                {
                    ScpiCommand = "curr:ac?",
                    MeasurementItem = new MeasurementType()
                    {
                        Name = "Current (Arms)",
                        IsChecked = true
                    },
                    PhaseA = 0,
                    PhaseB = 0,
                    PhaseC = 0
                };
                arms.ApplicableVoltageMode.Add(VoltageMode.AC1);
                arms.ApplicableVoltageMode.Add(VoltageMode.AC_DC2);
                viewModel.MeasurementsCollection.Add(arms);
                // Models whose name starts with this prefix get neither the DC current row nor the
                // phase-angle row. For them the collection ends up with only three rows: Vrms,
                // Arms and power.
                if (!DeviceContext.Instance.DeviceInfo.Model.ToLowerInvariant().StartsWith("bps"))
                {
                    var adc = new Measurement
                    {
                        ScpiCommand = "curr:dc?",
                        MeasurementItem = new MeasurementType()
                        {
                            Name = "Current (Adc)",
                            IsChecked = true
                        },
                        PhaseA = 0,
                        PhaseB = 0,
                        PhaseC = 0
                    };
                    adc.ApplicableVoltageMode.Add(VoltageMode.DC3);
                    viewModel.MeasurementsCollection.Add(adc);

                    var phase = new Measurement
                    {
                        ScpiCommand = "phas?",
                        MeasurementItem = new MeasurementType()
                        {
                            Name = "Phase (Φ)",
                            IsChecked = true
                        },
                        PhaseA = 0,
                        PhaseB = 0,
                        PhaseC = 0
                    };
                    phase.ApplicableVoltageMode.Add(VoltageMode.AC1);
                    phase.ApplicableVoltageMode.Add(VoltageMode.AC_DC2);
                    viewModel.MeasurementsCollection.Add(phase);
                }

                Measurement power;
                // Both branches query the same pow:ac? command; the prefix test only changes the
                // label shown to the user.
                if (DeviceContext.Instance.DeviceInfo.Model.ToLowerInvariant().StartsWith("sq"))
                {
                    power = new Measurement
                        {
                            ScpiCommand = "pow:ac?",
                            MeasurementItem = new MeasurementType()
                            {
                                Name = "Active power(kW)",
                                IsChecked = true
                            },
                            PhaseA = 0,
                            PhaseB = 0,
                            PhaseC = 0
                        };
                }
                else
                {
                    power = new Measurement
                        {
                            ScpiCommand = "pow:ac?",
                            MeasurementItem = new MeasurementType()
                            {
                                Name = "Power (kW)",
                                IsChecked = true
                            },
                            PhaseA = 0,
                            PhaseB = 0,
                            PhaseC = 0
                        };
                }
                power.ApplicableVoltageMode.Add(VoltageMode.AC1);
                power.ApplicableVoltageMode.Add(VoltageMode.AC_DC2);
                // Power is the only row shown in every voltage mode, because it lists AC1, AC_DC2
                // and DC3.
                power.ApplicableVoltageMode.Add(VoltageMode.DC3);
                viewModel.MeasurementsCollection.Add(power);

                // The reactive power row is added only for models with this prefix. The CSV
                // writers look it up only when controller.CheckModel matches, which is a separate
                // test.
                if (DeviceContext.Instance.DeviceInfo.Model.ToLowerInvariant().StartsWith("sq"))
                {
                    var reActivepower = new Measurement
                    {
                        ScpiCommand = "pow:reac?",
                        MeasurementItem = new MeasurementType()
                        {
                            Name = "Reactive Power(kVAR)",
                            IsChecked = true
                        }
                        ,
                        PhaseA = 0,
                        PhaseB = 0,
                        PhaseC = 0
                    };
                    reActivepower.ApplicableVoltageMode.Add(VoltageMode.AC1);
                    reActivepower.ApplicableVoltageMode.Add(VoltageMode.AC_DC2);
                    reActivepower.ApplicableVoltageMode.Add(VoltageMode.DC3);
                    viewModel.MeasurementsCollection.Add(reActivepower);
                }

                if (!DeviceContext.Instance.DeviceInfo.Model.ToLowerInvariant().StartsWith("bps"))
                {
                    Measurement appPower;
                    // For this prefix the instrument is asked for apparent power directly. For
                    // other models the row has no command and IsCommunicable is false, so
                    // MeasureData skips the query and computes the value from Vrms and Arms
                    // instead.
                    if (DeviceContext.Instance.DeviceInfo.Model.ToLowerInvariant().StartsWith("sq"))
                    {
                        appPower = new Measurement
                        {
                            ScpiCommand = "pow:app?",
                            IsCommunicable = true,
                            MeasurementItem = new MeasurementType() { Name = "Appt.Power (kVA)", IsChecked = true },
                            PhaseA = 0,
                            PhaseB = 0,
                            PhaseC = 0
                        };
                    }
                    else
                    {
                        appPower = new Measurement
                        {
                            ScpiCommand = string.Empty,
                            IsCommunicable = false,
                            MeasurementItem = new MeasurementType() { Name = "Appt.Power (kVA)", IsChecked = true },
                            PhaseA = 0,
                            PhaseB = 0,
                            PhaseC = 0
                        };
                    }

                    appPower.ApplicableVoltageMode.Add(VoltageMode.AC1);
                    appPower.ApplicableVoltageMode.Add(VoltageMode.AC_DC2);
                    viewModel.MeasurementsCollection.Add(appPower);

                    var powerFactor = new Measurement
                    {
                        ScpiCommand = "pow:ac:pfac?",
                        MeasurementItem = new MeasurementType() { Name = "Power Factor", IsChecked = true },
                        PhaseA = 0,
                        PhaseB = 0,
                        PhaseC = 0
                    };
                    powerFactor.ApplicableVoltageMode.Add(VoltageMode.AC1);
                    powerFactor.ApplicableVoltageMode.Add(VoltageMode.AC_DC2);
                    viewModel.MeasurementsCollection.Add(powerFactor);

                    // Peak current is the only row with a clear button; OnClearButtonCommand
                    // resets it both on the instrument and in the row.
                    var peakCurrent = new Measurement { ScpiCommand = "curr:ampl:max?", MeasurementItem = new MeasurementType() { Name = "Peak Current (A)", IsChecked = true }, PhaseA = 0, PhaseB = 0, PhaseC = 0 };
                    peakCurrent.ApplicableVoltageMode.Add(VoltageMode.AC1);
                    peakCurrent.ApplicableVoltageMode.Add(VoltageMode.AC_DC2);
                    peakCurrent.IsClearButtonVisible = true;
                    viewModel.MeasurementsCollection.Add(peakCurrent);

                    var crestFactor = new Measurement { ScpiCommand = "curr:cres?", MeasurementItem = new MeasurementType() { Name = "Crest Factor", IsChecked = true }, PhaseA = 0, PhaseB = 0, PhaseC = 0 };
                    crestFactor.ApplicableVoltageMode.Add(VoltageMode.AC1);
                    crestFactor.ApplicableVoltageMode.Add(VoltageMode.AC_DC2);
                    viewModel.MeasurementsCollection.Add(crestFactor);



                    // DC voltage belongs only to DC3, so it is visible only in DC mode. A model
                    // that passes neither prefix test gets ten rows, ending with this one.
                    var vdc = new Measurement
                    {
                        ScpiCommand = "volt:dc?",
                        MeasurementItem = new MeasurementType()
                        {
                            Name = "Voltage (Vdc)",
                            IsChecked = true
                        },
                        PhaseA = 0,
                        PhaseB = 0,
                        PhaseC = 0
                    };
                    vdc.ApplicableVoltageMode.Add(VoltageMode.DC3);

                    viewModel.MeasurementsCollection.Add(vdc);
                }

            }));
        }

        private void view_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Sets IsVisible on each row for the given voltage mode and sets the frequency text.
        /// acDcMeasurements and dcMeasurements are lazy queries over the same collection, and a row
        /// listing both kinds of mode (power) belongs to both. When a row of one kind is hidden,
        /// the name comparison keeps any row that also belongs to the other kind.
        /// </summary>
        private void SwitchDataBasedOnVoltageModeChanged(VoltageMode mode)
        {
            // A row is in this set if any of its modes is not DC3. For example, power (AC1,
            // AC_DC2, DC3) passes, but Vdc (DC3 only) does not.
            var acDcMeasurements = viewModel.MeasurementsCollection.Where(x => x.ApplicableVoltageMode.Any(y => y != VoltageMode.DC3));
            var dcMeasurements = viewModel.MeasurementsCollection.Where(x => x.ApplicableVoltageMode.Any(y => y == VoltageMode.DC3));
            // DC mode: every row listing DC3 is shown. An AC row stays visible only if a DC row
            // has the same name, so Vrms is hidden and power stays visible.
            if (mode == VoltageMode.DC3)
            {
                dcMeasurements.ToList().ForEach(x => { x.IsVisible = true; });

                acDcMeasurements.ToList().ForEach(x =>
                {
                    if (dcMeasurements.FirstOrDefault(y => y.MeasurementItem.Name == x.MeasurementItem.Name) == null)
                    {
                        x.IsVisible = false;
                    }
                });

                // In DC mode the frequency field shows the literal text "DC" instead of a number.
                viewModel.Frequency = "DC";
            }
            else if (mode == VoltageMode.AC1)
            {
                // AC1 mode: an AC row is shown only when both AC1 and AC_DC2 are among its modes.
                // For Vrms the count is 2, so it is visible; a row listing only AC1 would count 1
                // and be hidden.
                acDcMeasurements.ToList().ForEach(x =>
                {
                    if (x.ApplicableVoltageMode.Count(y => (y == VoltageMode.AC1 || y == VoltageMode.AC_DC2)) == 2)
                        x.IsVisible = true;
                    else
                        x.IsVisible = false;
                });

                // Rows that are DC-only (Vdc, Adc) have no same-named AC row, so they are hidden.
                // Power matches itself and keeps the visibility set above.
                dcMeasurements.ToList().ForEach(x =>
                {
                    if (acDcMeasurements.FirstOrDefault(y => y.MeasurementItem.Name == x.MeasurementItem.Name) == null)
                    {
                        x.IsVisible = false;
                    }
                });

                // In the AC modes the frequency field starts from the programmed frequency,
                // formatted with invariant culture, until MeasureData replaces it with a measured
                // value.
                viewModel.Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                // Any other mode, including AC_DC2, shows every AC row and hides the DC-only rows.
                acDcMeasurements.ToList().ForEach(x =>
                    {
                        x.IsVisible = true;
                    });

                dcMeasurements.ToList().ForEach(x =>
                {
                    if (acDcMeasurements.FirstOrDefault(y => y.MeasurementItem.Name == x.MeasurementItem.Name) == null)
                    {
                        x.IsVisible = false;
                    }
                });

                viewModel.Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue.ToString(CultureInfo.InvariantCulture);
            }
        }

        private void MeasurementsCollection_ItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Measurement item = sender as Measurement;
            if (item.MeasurementItem.Name == "")
            {
                var checkedstate = item.MeasurementItem.IsChecked;
            }
        }

        /// <summary>
        /// Whenever a file-format checkbox changes, the log path is reset to the default file in
        /// the current directory, with the extension of the chosen format. This also discards a
        /// path picked with Browse.
        /// </summary>
        private void FileFormats_ItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (viewModel.FileFormats[0].IsChecked == true)
            {
                FileName = System.Environment.CurrentDirectory + "\\dummy1.csv";
                viewModel.Filepath = FileName;
            }
            else
            {
                FileName = System.Environment.CurrentDirectory + "\\dummy1.txt";
                viewModel.Filepath = FileName;
            }
        }

        /// <summary>
        /// Keeps the three line-to-line voltage fields in step with the phase checkboxes; indexes
        /// 0, 1 and 2 are the phases the writers label A, B and C. A field is enabled only when
        /// both of its phases are checked. When it is disabled, its text is reset to "0" so no
        /// stale value stays on screen.
        /// </summary>
        private void Phases_ItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Runs on the UI thread even when the checkbox change comes from code on another
            // thread.
            System.Windows.Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                if (viewModel.Phases[0].IsChecked == true && viewModel.Phases[1].IsChecked == true)
                {
                    viewModel.IsVabEnabled = true;
                }
                else
                {
                    viewModel.IsVabEnabled = false;
                    viewModel.PhaseABVoltage = "0";
                }

                if (viewModel.Phases[0].IsChecked == true && viewModel.Phases[2].IsChecked)
                {
                    viewModel.IsVacEnabled = true;
                }
                else
                {
                    viewModel.PhaseACVoltage = "0";
                    viewModel.IsVacEnabled = false;
                }

                if (viewModel.Phases[1].IsChecked == true && viewModel.Phases[2].IsChecked)
                {
                    viewModel.IsVbcEnabled = true;
                }
                else
                {
                    viewModel.PhaseBCVoltage = "0";
                    viewModel.IsVbcEnabled = false;
                }
            }));
        }
        private void viewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var propertyName = e.PropertyName;
        }


        /// <summary>
        /// Messages without a payload are ignored.
        /// </summary>
        private void phaseModes_Selected(PhaseModeMessage message)
        {
            if (message != null)
            {
                OnPhaseModeChanged(message.PhaseMode.Value);
            }
        }

        /// <summary>
        /// Sets which line-to-line voltage fields are visible and enabled for the phase mode, then
        /// resets the phase checkboxes. Split 1P3W hides them all, Split 3P4W enables only A–C, and
        /// three-phase 3P4W enables all three. A mode matching none of these leaves the flags as
        /// they were.
        /// </summary>
        private void OnPhaseModeChanged(PhaseMode phaseMode)
        {
            if (phaseMode == PhaseMode.Split1P3W)
            {
                viewModel.IsLToLVoltagesVisible = false;
                viewModel.IsVabEnabled = false;
                viewModel.IsVacEnabled = false;
                viewModel.IsVbcEnabled = false;
            }
            if (phaseMode == PhaseMode.Split3P4W)
            {
                viewModel.IsLToLVoltagesVisible = true;
                viewModel.IsVabEnabled = false;
                viewModel.IsVacEnabled = true;
                viewModel.IsVbcEnabled = false;
            }
            if (phaseMode == PhaseMode.ThreePhase3P4W)
            {
                viewModel.IsLToLVoltagesVisible = true;
                viewModel.IsVabEnabled = true;
                viewModel.IsVacEnabled = true;
                viewModel.IsVbcEnabled = true;
            }
            // SetPhaseVisibility reads the phase mode from DeviceContext, not from the parameter,
            // so the checkboxes follow the device context's current value.
            SetPhaseVisibility();
        }


        /// <summary>
        /// On a voltage-mode change, the line-to-line voltage fields are reset to "0" before row
        /// visibility is switched, so readings taken in the old mode are not shown.
        /// </summary>
        private void voltageModes_Selected(SteadyStateVoltageModeMessage message)
        {
            if (message != null)
            {
                viewModel.PhaseACVoltage = "0";
                viewModel.PhaseABVoltage = "0";
                viewModel.PhaseBCVoltage = "0";
                SwitchDataBasedOnVoltageModeChanged(message.VoltageMode.Value);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread at the cycle interval. It appends one log entry while Cycle
        /// mode is checked and the run has not been stopped; otherwise it stops the timer itself,
        /// so a stopped run leaves no timer ticking.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (viewModel.MeasurementModes.Any(x => x.Text.Equals("Cycle") && x.IsChecked) && ViewModel.IsMeasureStopped == false)
            {
                LogDataToFile();
            }
            else { timer.Stop(); }
        }

        private bool CanExecuteMeasureCommand() { return true; }
        private bool CanExecuteStopMeasureCommand() { return true; }

        /// <summary>
        /// Target path for the log file. It is set by the constructor, by a file-format change and
        /// by Browse, and read by the logging methods.
        /// </summary>
        string FileName;

        /// <summary>
        /// Ends a run, whether started by the Stop button, a lost connection or any other caller.
        /// The order is: stop the timer, restore the button state, set IsMeasureStopped (which ends
        /// the cycle loop after its current pass), cancel the token, then clear the busy flag.
        /// </summary>
        public void OnStopMeasureCommand()
        {
            // timer is dereferenced without a null check, so this requires Initialize to have run
            // first.
            if (timer.Enabled)
            {
                timer.Stop();
            }

            System.Windows.Application.Current.Dispatcher.Invoke((System.Action)(() =>
            {
                viewModel.IsMeasureEnabled = true;
                viewModel.IsStopEnabled = false;
                viewModel.IsMeasureStopped = true;
                viewModel.IsGridEnabled = true;
            }));

            this.runTestTaskCancellationTokenSource.Cancel();

            // DispatcherPriority.Send runs this ahead of other queued UI work, so IsDeviceBusy is
            // cleared and announced to the steady-state view right away.
            System.Windows.Application.Current.Dispatcher.Invoke(
                (System.Action)(() =>
                {
                    DeviceContext.Instance.IsDeviceBusy = false; controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                })
                , System.Windows.Threading.DispatcherPriority.Send
                );
        }

        /// <summary>
        /// Starts a measurement run. If the relay query succeeds and reports the relay open, the
        /// run requires sync (when the sync button is visible) and a Yes in the confirmation
        /// dialog. If the query fails, or reports anything else, the run starts at once. The run
        /// itself is OnMeasureCommand on a new background task.
        /// </summary>
        private void MeasureCommandHandler()
        {
            var isOperationSuccessful = false;
            var response = this.communicationService.Read("outp?");
            isOperationSuccessful = response.IsOperationSuccessful;

            if (isOperationSuccessful)
            {
                // The relay counts as open when the reply, with newlines removed, is "0", or when
                // it is exactly the quoted no-error text. For example, "0\n" becomes "0" and takes
                // this branch, while "1\n" skips straight to starting the task.
                if (response.DeviceValue.Replace("\n", string.Empty) == "0" || response.DeviceValue == "0,\"No error\"")
                {
                    DialogParameters localParameters = new DialogParameters();
                    // Sync is only checked when the steady-state screen shows its sync button;
                    // without it, canExecute starts true.
                    var canExecute = !DeviceContext.Instance.SteadyState.IsSyncButtonVisible;
                    if (DeviceContext.Instance.SteadyState.IsSyncButtonVisible)
                    {
                        // Only the exact reply SYNCED lets the run continue; any other text,
                        // including one with a trailing newline, shows the alert and returns.
                        canExecute = (communicationService.Read("SOUR:SYNC:STAT?").DeviceValue == "SYNCED");
                    }

                    if (!canExecute)
                    {
                        localParameters = new DialogParameters();
                        localParameters.Content = "Device must be synced to perform this operation";
                        localParameters.Owner = Application.Current.MainWindow;
                        RadWindow.Alert(localParameters);
                        return;
                    }

                    var dialogContent = "Output relay is not closed. Running this test" + Environment.NewLine + "will cause the output relay to close and power will" +
                           Environment.NewLine + "be applied to the EUT. Do you wish to continue?";

                    localParameters.Content = dialogContent;
                    localParameters.OkButtonContent = "Yes";
                    localParameters.CancelButtonContent = "No";
                    // OnConfirmationWindowClosed closes the relay on Yes, or sets
                    // bDontSwitchOnRelay otherwise. The check right after Confirm reads that flag,
                    // so it depends on the handler having run by the time Confirm returns.
                    localParameters.Closed += OnConfirmationWindowClosed;
                    localParameters.Owner = Application.Current.MainWindow;
                    RadWindow.Confirm(localParameters);
                    // The flag is reset before returning, so the next press of Measure starts
                    // clean.
                    if (bDontSwitchOnRelay == true)
                    {
                        bDontSwitchOnRelay = false;
                        return;
                    }
                }
            }

            // A new source for every run, because a cancelled source cannot be reused.
            this.runTestTaskCancellationTokenSource = new CancellationTokenSource();
            // The task is created and started explicitly, so OnMeasureCommand runs on a
            // thread-pool thread and this handler returns to the UI immediately.
            var task = new Task(this.OnMeasureCommand, this.runTestTaskCancellationTokenSource.Token);
            task.Start();
        }

        /// <summary>
        /// Body of a measurement run on the background task. It swaps the buttons to the running
        /// state, truncates the log when overwrite is chosen, and then takes either the Once path
        /// or the Cycle path based on the checked measurement mode. If neither mode is checked,
        /// only the button swap and log setup happen.
        /// </summary>
        private void OnMeasureCommand()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(
                (System.Action)(() => { viewModel.IsStopEnabled = true; viewModel.IsMeasureEnabled = false; })
                , System.Windows.Threading.DispatcherPriority.Send
                );

            int timeInterval = 0;

            // Runs before any header or data is written, so an overwrite empties the file before
            // this run's output is added.
            InitializeLogDataToFile();
            // Once mode measures a single time and restores the idle buttons itself; nothing is
            // written to the log file on this path.
            if (viewModel.MeasurementModes.Any(x => x.Text.Equals("Once") && x.IsChecked))
            {

                System.Windows.Application.Current.Dispatcher.Invoke(
                    (System.Action)(() => { DeviceContext.Instance.IsDeviceBusy = true; controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy"); })
                    , System.Windows.Threading.DispatcherPriority.Send
                    );
                // MeasureData blocks this background thread on instrument I/O, while IsDeviceBusy
                // is set around it for the steady-state view.
                MeasureData();
                System.Windows.Application.Current.Dispatcher.Invoke(
                    (System.Action)(() =>
                    {
                        viewModel.IsStopEnabled = false;
                        viewModel.IsMeasureEnabled = true;
                        ViewModel.IsMeasureStopped = true;
                    })
                    , System.Windows.Threading.DispatcherPriority.Send
                    );

                System.Windows.Application.Current.Dispatcher.Invoke(
                    (System.Action)(() => { DeviceContext.Instance.IsDeviceBusy = false; controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy"); })
                    , System.Windows.Threading.DispatcherPriority.Send
                    );
            }
            else if (viewModel.MeasurementModes.Any(x => x.Text.Equals("Cycle") && x.IsChecked))
            {
                // TimeInterval is in seconds and both the timer and Thread.Sleep take
                // milliseconds; for example, 5 becomes 5000.
                timeInterval = viewModel.TimeInterval * 1000;
                ViewModel.IsMeasureStopped = false;
                // The header is written and the timer started only when data logging is checked. A
                // text log gets no separate header, because WriteDataToTextFile writes its own
                // headings with every entry.
                if (ViewModel.IsMeasureStopped == false && viewModel.IsDataLogChecked)
                {
                    if (viewModel.FileFormats[0].IsChecked == true)
                    {
                        WriteHeaderDataToCSVFile(FileName);
                    }

                    timer.Interval = timeInterval;
                    timer.Start();
                }

                System.Windows.Application.Current.Dispatcher.Invoke(
                    (System.Action)(() => { DeviceContext.Instance.IsDeviceBusy = true; controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy"); })
                    , System.Windows.Threading.DispatcherPriority.Send
                    );
                // Measurement and logging run on separate clocks: this loop refreshes the row
                // values every interval, and the timer writes whatever values the rows hold when
                // it ticks. The loop ends only when IsMeasureStopped becomes true, and may take up
                // to one more interval to notice it.
                while (ViewModel.IsMeasureStopped == false)
                {
                    MeasureData();
                    System.Threading.Thread.Sleep(timeInterval);

                }

                System.Windows.Application.Current.Dispatcher.Invoke(
                    (System.Action)(() => { DeviceContext.Instance.IsDeviceBusy = false; controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy"); })
                    , System.Windows.Threading.DispatcherPriority.Send
                    );
            }
        }

        /// <summary>
        /// Resets the phase checkboxes from the device context's phase mode. Split 1P3W allows only
        /// the first phase, Split 3P4W the first and third, and three-phase 3P4W all three. Each
        /// allowed phase is both enabled and checked, so the user's earlier phase choices are
        /// overwritten.
        /// </summary>
        private void SetPhaseVisibility()
        {

            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Split1P3W)
            {
                viewModel.Phases[0].IsEnabled = true;
                viewModel.Phases[0].IsChecked = true;
                viewModel.Phases[1].IsEnabled = false;
                viewModel.Phases[1].IsChecked = false;
                viewModel.Phases[2].IsEnabled = false;
                viewModel.Phases[2].IsChecked = false;
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Split3P4W)
            {
                viewModel.Phases[0].IsEnabled = true;
                viewModel.Phases[2].IsEnabled = true;
                viewModel.Phases[0].IsChecked = true;
                viewModel.Phases[2].IsChecked = true;
                viewModel.Phases[1].IsEnabled = false;
                viewModel.Phases[1].IsChecked = false;
            }
            else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase3P4W)
            {
                // In three-phase mode every phase is enabled first and then checked.
                viewModel.Phases.ToList().ForEach(x => { x.IsEnabled = true; });
                viewModel.Phases.ToList().ForEach(x => { x.IsChecked = true; });
            }
        }

        /// <summary>
        /// Appends one log entry on the UI thread when data logging is checked, as CSV when the
        /// first file format is checked and as text otherwise. A missing file is created and closed
        /// first, so the writers always append to an existing file.
        /// </summary>
        private void LogDataToFile()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(
                (System.Action)(() =>
                {
                    if (viewModel.IsDataLogChecked)
                    {
                        if (viewModel.FileFormats[0].IsChecked == true)
                        {
                            if (!File.Exists(FileName))
                            {
                                File.Create(FileName).Dispose();
                                WriteDataToCSVFile(FileName);
                            }
                            else
                            {
                                WriteDataToCSVFile(FileName);
                            }
                        }
                        else
                        {
                            if (!File.Exists(FileName))
                            {
                                File.Create(FileName).Dispose();
                                // The text writer opens its own StreamWriter in append mode, so
                                // entries pile up in the file one after another.
                                WriteDataToTextFile(FileName, true);
                            }
                            else
                            {
                                WriteDataToTextFile(FileName, true);
                            }
                        }
                    }
                })
                );
        }

        /// <summary>
        /// Empties an existing log file before a run when logging is on, the second measurement
        /// mode is checked and the OverWrite file mode is selected. Without OverWrite, new output
        /// is appended to what the file already holds.
        /// </summary>
        private void InitializeLogDataToFile()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(
                (System.Action)(() =>
                {
                    if (viewModel.IsDataLogChecked && viewModel.MeasurementModes[1].IsChecked)
                    {
                        if (viewModel.FileWritingModes.Any(x => x.Text.Equals("OverWrite") && x.IsChecked) && File.Exists(FileName))
                        {
                            File.WriteAllText(FileName, string.Empty);
                        }
                    }
                })
                );
        }

        /// <summary>
        /// Reads one set of values from the instrument. It updates the frequency field, starts an
        /// acquisition, selects each checked phase in turn and fetches every visible, queryable row
        /// whose checkbox is on. It then computes apparent power where needed and the line-to-line
        /// voltages, and finally aborts the acquisition. Row values are written on the UI thread,
        /// one dispatcher call per value.
        /// </summary>
        private void MeasureData()
        {
            string strResponse;

            var deviceModel = DeviceConfigurationService.DeviceDescriptionController.GetCurrentDeviceModel();

            // productRange picks the per-range scaling and rounding applied to power replies
            // below.
            string productRange = deviceModel.ProductRangeID;

            // Because this local is "fetc", every query below is sent as a fetch from the
            // acquisition that init:acq starts, for example "fetc:volt:ac?", and the acquisition
            // is aborted at the end.
            string strMeasOrFetc = "fetc";
            // A lazy query: it is re-evaluated on each ToList below, so it uses visibility as it
            // stands when each phase is processed. Rows with IsCommunicable false, such as
            // computed apparent power, are never sent.
            var setttingsToMeasure = viewModel.MeasurementsCollection.Where(x => x.IsVisible && x.IsCommunicable == true);
            // The frequency query runs inside this dispatcher call, so the UI thread waits for the
            // instrument's reply.
            System.Windows.Application.Current.Dispatcher.Invoke(
                (System.Action)
                 (() =>
                 {
                     if (viewModel.IsFrequencyChecked)
                     {
                         if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC1 || DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC_DC2)
                         {
                             var freqMeasurement = Convert.ToDouble(communicationService.Read("meas:freq?").DeviceValue, CultureInfo.InvariantCulture);
                             if (freqMeasurement != 0)
                             {
                                 viewModel.Frequency = freqMeasurement.ToString(CultureInfo.InvariantCulture);
                             }
                         }
                         else
                         {
                             viewModel.Frequency = "DC";
                             // In DC mode a DC voltage measurement is sent and its reply is not
                             // used.
                             communicationService.Read("meas:volt:dc?");
                         }
                     }
                     else
                     {
                         // With the frequency checkbox off, the field shows "NA" and no query is
                         // sent.
                         viewModel.Frequency = "NA";
                     }
                 })
             );


            if (strMeasOrFetc == "fetc")
            {
                strResponse = controller.SendScpiCommandToDevice("init:acq");
            }

            viewModel.Phases.Where(item => item.IsChecked == true).ToList().ForEach(phase =>
            {
                double Voltvrms = 0;
                double Currentarms = 0;

                // Every query after this applies to the phase just selected, so rows are read
                // phase by phase, not row by row. The enum value is sent as its integer.
                strResponse = controller.SendScpiCommandToDevice("inst:nsel " + ((int)phase.Value).ToString());

                // Looked up by display name, because on some models this row has no command to
                // match on.
                var appPower = viewModel.MeasurementsCollection.FirstOrDefault(x => x.MeasurementItem.Name == "Appt.Power (kVA)");



                setttingsToMeasure.ToList().ForEach(setting =>
                {
                    double deviceResponse;
                    if (setting.MeasurementItem.IsChecked)
                    {
                        strResponse = controller.SendScpiCommandToDevice(strMeasOrFetc + ":" + setting.ScpiCommand);
                        // A reply that does not parse leaves deviceResponse at 0, so a failed
                        // fetch shows as 0, not as an error.
                        double.TryParse(strResponse, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out deviceResponse);
                        System.Windows.Application.Current.Dispatcher.Invoke(
                       (System.Action)(() =>
                       {
                           switch (phase.Value)
                           {

                               case Phase.A:
                                   {
                                       // Vrms and Arms for the current phase are kept (rounded to
                                       // 2 and 3 places) for the apparent-power calculation after
                                       // the row loop. Because they are only set when those rows
                                       // are visible and checked, they stay 0 otherwise.
                                       if (setting.ScpiCommand == "volt:ac?")
                                       {
                                           Voltvrms = Math.Round(deviceResponse, 2);
                                       }
                                       if (setting.ScpiCommand == "curr:ac?")
                                       {
                                           Currentarms = Math.Round(deviceResponse, 3);
                                       }

                                       // Every value is first stored rounded to 5 places, for
                                       // example 230.123456 becomes 230.12346. The range-specific
                                       // checks below may then replace it.
                                       setting.PhaseA = Math.Round(deviceResponse, 5);
                                       // For this product range the power reply is divided by
                                       // 1000, so a reply of 1500 is shown as 1.5.
                                       if (setting.ScpiCommand.ToLowerInvariant() == "pow:ac?" && productRange.ToUpperInvariant() == "COMPACTIX")
                                       {
                                           setting.PhaseA = Math.Round(deviceResponse, 5) / 1000;
                                       }


                                       // For the product range named here, reactive power and
                                       // apparent power are stored with their own rounding.
                                       if (setting.ScpiCommand.ToLowerInvariant() == "pow:reac?" && productRange.ToUpperInvariant() == "SEQUOIA")
                                       {
                                           setting.PhaseA = Math.Round(deviceResponse, 5);
                                       }
                                       if (setting.ScpiCommand.ToLowerInvariant() == "pow:app?" && productRange.ToUpperInvariant() == "SEQUOIA")
                                       {
                                           setting.PhaseA = Math.Round(deviceResponse, 3);
                                       }
                                   }
                                   break;
                               case Phase.B:
                               {
                                   if (setting.ScpiCommand == "volt:ac?")
                                   {
                                       Voltvrms = Math.Round(deviceResponse, 2);
                                   }
                                   if (setting.ScpiCommand == "curr:ac?")
                                   {
                                       Currentarms = Math.Round(deviceResponse, 3);
                                   }
                                   setting.PhaseB = Math.Round(deviceResponse, 5);
                                   if (setting.ScpiCommand.ToLowerInvariant() == "pow:ac?" && productRange.ToUpperInvariant() == "COMPACTIX")
                                   {
                                       setting.PhaseB = Math.Round(deviceResponse, 3) / 1000;
                                   }

                                   if (setting.ScpiCommand.ToLowerInvariant() == "pow:reac?" && productRange.ToUpperInvariant() == "SEQUOIA")
                                   {
                                       setting.PhaseB = Math.Round(deviceResponse, 3);
                                   }

                                   if (setting.ScpiCommand.ToLowerInvariant() == "pow:app?" && productRange.ToUpperInvariant() == "SEQUOIA")
                                   {
                                       setting.PhaseB = Math.Round(deviceResponse, 3);
                                   }




                               }
                               break;

                               case Phase.C:
                               {
                                   if (setting.ScpiCommand == "volt:ac?")
                                   {
                                       Voltvrms = Math.Round(deviceResponse, 2);
                                   }
                                   if (setting.ScpiCommand == "curr:ac?")
                                   {
                                       Currentarms = Math.Round(deviceResponse, 3);
                                   }
                                   setting.PhaseC = Math.Round(deviceResponse, 5);
                                   if (setting.ScpiCommand.ToLowerInvariant() == "pow:ac?" && productRange.ToUpperInvariant() == "COMPACTIX")
                                   {
                                       setting.PhaseC = Math.Round(deviceResponse, 3) / 1000;
                                   }
                                   if (setting.ScpiCommand.ToLowerInvariant() == "pow:reac?" && productRange.ToUpperInvariant() == "SEQUOIA")
                                   {
                                       setting.PhaseC = Math.Round(deviceResponse, 3);
                                   }

                                   if (setting.ScpiCommand.ToLowerInvariant() == "pow:app?" && productRange.ToUpperInvariant() == "SEQUOIA")
                                   {
                                       setting.PhaseC = Math.Round(deviceResponse, 3);
                                   }




                               }
                               break;
                           }
                       }));
                    }
                    else
                    {
                        // Rows that are visible but unchecked get "NA" as their display text for
                        // all three phases, and are not sent to the instrument.
                        setting.PhaseAText = "NA";
                        setting.PhaseBText = "NA";
                        setting.PhaseCText = "NA";
                    }
                });

                // Apparent power is calculated, not queried, for product ranges other than the one
                // named below, as volts times amps scaled by 0.001. For example, 120 V and 5.25 A
                // give 630 × 0.001 = 0.63.
                if (appPower != null)
                {
                    if (productRange.ToUpperInvariant() != "SEQUOIA")
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(
                       (System.Action)(() =>
                       {
                           switch (phase.Value)
                           {

                               case Phase.A:

                                   appPower.PhaseA = Math.Round(Voltvrms * Currentarms * 0.001, 3);
                                   break;
                               case Phase.B:

                                   appPower.PhaseB = Math.Round(Voltvrms * Currentarms * 0.001, 3);
                                   break;

                               case Phase.C:

                                   appPower.PhaseC = Math.Round(Voltvrms * Currentarms * 0.001, 3);

                                   break;
                           }
                       }));
                    }
                }
            });

            // The line-to-line voltages are calculated from the Vrms values just read for each
            // phase and the programmed phase angles, using the law of cosines: each result is the
            // square root of Va² + Vc² + 2·Va·Vc·cos(180° − angle).
            var vrms = viewModel.MeasurementsCollection.FirstOrDefault(x => x.ScpiCommand == "volt:ac?");
            if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase3P4W || DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Split3P4W)
            {
                // Only phase modes with line-to-line fields, and only when those fields are
                // visible.
                if (viewModel.IsLToLVoltagesVisible)
                {
                    // 4·atan(1) is π, used to convert degrees to radians.
                    var pi = 4 * Math.Atan(1);
                    double Vac, Vab, Vbc;
                    // The A–C voltage uses the angle at SteadyState.Phases[2], and the A–B voltage
                    // uses the angle at SteadyState.Phases[1].
                    var phaseBAngle = DeviceContext.Instance.SteadyState.Phases[2].PhaseAngle;
                    var phaseCAngle = DeviceContext.Instance.SteadyState.Phases[1].PhaseAngle;
                    if (viewModel.Phases[0].IsChecked && viewModel.Phases[2].IsChecked)
                    {
                        // Example: Va = Vc = 120 and an angle of 120 give cos(60°) = 0.5, so the
                        // result is √(14400 + 14400 + 14400) ≈ 207.85.
                        Vac = Math.Sqrt(vrms.PhaseA * vrms.PhaseA + 2 * vrms.PhaseA * vrms.PhaseC * Math.Cos((180 - phaseBAngle) * pi / 180) + vrms.PhaseC * vrms.PhaseC);
                        // The format keeps up to two decimals and drops trailing zeros: 207.846
                        // becomes "207.85" and 208.0 becomes "208". The decimal separator follows
                        // the current culture.
                        viewModel.PhaseACVoltage = Vac.ToString("#########0.##");
                    }
                    if (viewModel.Phases[0].IsChecked && viewModel.Phases[1].IsChecked)
                    {
                        Vab = Math.Sqrt(vrms.PhaseA * vrms.PhaseA + 2 * vrms.PhaseA * vrms.PhaseB * Math.Cos((180 - phaseCAngle) * pi / 180) + vrms.PhaseB * vrms.PhaseB);
                        viewModel.PhaseABVoltage = Vab.ToString("#########0.##");
                    }
                    if (viewModel.Phases[1].IsChecked && viewModel.Phases[2].IsChecked)
                    {
                        // B–C uses the difference of the two programmed angles, so equal angles
                        // give 180 − 0 and a cosine of −1, which gives |Vb − Vc|.
                        Vbc = Math.Sqrt(vrms.PhaseB * vrms.PhaseB + 2 * vrms.PhaseB * vrms.PhaseC * Math.Cos((180 - (phaseBAngle - phaseCAngle)) * pi / 180) + vrms.PhaseC * vrms.PhaseC);
                        viewModel.PhaseBCVoltage = Vbc.ToString("#########0.##");
                    }
                }
            }


            if (strMeasOrFetc == "fetc")
            {
                // Ends the acquisition started by init:acq, so the next call begins a fresh one.
                strResponse = controller.SendScpiCommandToDevice("abort");
            }
        }

        /// <summary>
        /// Handles the Closed event of the relay confirmation dialog. Yes closes the output relay
        /// and waits one second on the calling thread before MeasureCommandHandler goes on to start
        /// the run. No, or closing the dialog without an answer (a null DialogResult), sets
        /// bDontSwitchOnRelay and re-enables Measure.
        /// </summary>
        private void OnConfirmationWindowClosed(object sender, WindowClosedEventArgs e)
        {
            if (e.DialogResult == true)
            {
                System.Windows.Application.Current.Dispatcher.Invoke((System.Action)(() =>
                {
                    controller.MakeOutputRelayOnOff(true, true);
                }));
                System.Threading.Thread.Sleep(1000);
            }
            else
            {
                bDontSwitchOnRelay = true;
                viewModel.IsMeasureEnabled = true;
                return;
            }
        }

        /// <summary>
        /// Appends one quoted, comma-separated row: the timestamp, the frequency text, then a fixed
        /// series of columns for each checked phase, then the line-to-line voltages for the phase
        /// mode. Its column order and conditions must stay identical to WriteHeaderDataToCSVFile,
        /// or values land under the wrong headings.
        /// </summary>
        public void WriteDataToCSVFile(string FileName)
        {
            List<string> lstmesdata = new List<string>();
            StringBuilder sb = new StringBuilder();
            Measurement vrms = viewModel.MeasurementsCollection.FirstOrDefault(x => x.ScpiCommand == "volt:ac?");
            Measurement vdc = viewModel.MeasurementsCollection.FirstOrDefault(x => x.ScpiCommand == "volt:dc?");
            Measurement Arms = viewModel.MeasurementsCollection.FirstOrDefault(x => x.ScpiCommand == "curr:ac?");
            Measurement currDc = viewModel.MeasurementsCollection.FirstOrDefault(x => x.ScpiCommand == "curr:dc?");
            Measurement phaseAngle = viewModel.MeasurementsCollection.FirstOrDefault(x => x.ScpiCommand == "phas?");
            Measurement power = viewModel.MeasurementsCollection.FirstOrDefault(x => x.ScpiCommand == "pow:ac?");
            Measurement appPower = viewModel.MeasurementsCollection.FirstOrDefault(x => x.MeasurementItem.Name == "Appt.Power (kVA)");
            Measurement powerFactor = viewModel.MeasurementsCollection.FirstOrDefault(x => x.ScpiCommand == "pow:ac:pfac?");
            Measurement peakCurrent = viewModel.MeasurementsCollection.FirstOrDefault(x => x.ScpiCommand == "curr:ampl:max?");
            Measurement crestFactor = viewModel.MeasurementsCollection.FirstOrDefault(x => x.ScpiCommand == "curr:cres?");
            // Declared dynamic so it stays null unless controller.CheckModel matches. For other
            // models its column is left out even if a reactive-power row exists.
            dynamic reActivepower = null;
            if (controller.CheckModel("SEQUOIA"))
            {
                reActivepower = viewModel.MeasurementsCollection.FirstOrDefault(x => x.ScpiCommand == "pow:reac?");
            }
            // PrepareUIMeasurementData adds no row with this command, so the DC-offset column
            // appears only if such a row is in the collection.
            Measurement dcOffset = viewModel.MeasurementsCollection.FirstOrDefault(x => x.ScpiCommand == "volt:offs?");
            System.Windows.Application.Current.Dispatcher.Invoke(
                (System.Action)(() =>
                {

                    // DateTime.Now with invariant culture gives a month/day/year time stamp, the
                    // same on every machine.
                    lstmesdata.Add(string.Format("\"{0}\"", DateTime.Now.ToString(CultureInfo.InvariantCulture)));
                    lstmesdata.Add(string.Format("\"{0}\"", viewModel.Frequency));
                    if (viewModel.Phases[0].IsChecked)
                    {
                        // In DC mode each phase gets Vdc and Adc columns instead of Vrms and Arms.
                        // The columns depend on row presence, not visibility, so other columns
                        // still hold the row's last stored value.
                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC3)
                        {
                            if (vdc != null)
                            {
                                // Unchecked rows write "NA"; a row that exists always gets a
                                // column, so the column count stays fixed for a given model and
                                // mode.
                                lstmesdata.Add(string.Format("\"{0}\"", vdc.MeasurementItem.IsChecked ? vdc.PhaseA.ToString(CultureInfo.InvariantCulture) : "NA"));

                            }
                            if (currDc != null)
                            {
                                lstmesdata.Add(string.Format("\"{0}\"", currDc.MeasurementItem.IsChecked ? currDc.PhaseA.ToString(CultureInfo.InvariantCulture) : "NA"));
                            }

                        }
                        else
                        {
                            if (vrms != null)
                            {
                                lstmesdata.Add(string.Format("\"{0}\"", vrms.MeasurementItem.IsChecked ? vrms.PhaseA.ToString(CultureInfo.InvariantCulture) : "NA"));
                            }
                            if (Arms != null)
                            {
                            lstmesdata.Add(string.Format("\"{0}\"", Arms.MeasurementItem.IsChecked ? Arms.PhaseA.ToString(CultureInfo.InvariantCulture) : "NA"));
                            }
                        }
                        if (phaseAngle != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", phaseAngle.MeasurementItem.IsChecked ? phaseAngle.PhaseA.ToString(CultureInfo.InvariantCulture) : "NA"));
                        }
                        if (power != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", power.MeasurementItem.IsChecked ? power.PhaseA.ToString(CultureInfo.InvariantCulture) : "NA"));
                        }
                        if (reActivepower != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", reActivepower.MeasurementItem.IsChecked ? reActivepower.PhaseA.ToString(CultureInfo.InvariantCulture) : "NA"));
                        }
                        if (appPower != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", appPower.MeasurementItem.IsChecked ? appPower.PhaseA.ToString(CultureInfo.InvariantCulture) : "NA"));
                        }
                        if (powerFactor != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", powerFactor.MeasurementItem.IsChecked ? powerFactor.PhaseA.ToString(CultureInfo.InvariantCulture) : "NA"));
                        }
                        if (peakCurrent != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", peakCurrent.MeasurementItem.IsChecked ? peakCurrent.PhaseA.ToString(CultureInfo.InvariantCulture) : "NA"));
                        }
                        if (crestFactor != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", crestFactor.MeasurementItem.IsChecked ? crestFactor.PhaseA.ToString(CultureInfo.InvariantCulture) : "NA"));
                        }

                        // The DC-offset column is written only in AC_DC2 mode.
                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC_DC2 && dcOffset != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", dcOffset.MeasurementItem.IsChecked ? dcOffset.PhaseA.ToString(CultureInfo.InvariantCulture) : "NA"));
                        }
                    }
                    if (viewModel.Phases[1].IsChecked)
                    {
                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC3)
                        {
                            if (vdc != null)
                            {
                                lstmesdata.Add(string.Format("\"{0}\"", vdc.MeasurementItem.IsChecked ? vdc.PhaseB.ToString(CultureInfo.InvariantCulture) : "NA"));

                            }
                            if (currDc != null)
                            {
                                lstmesdata.Add(string.Format("\"{0}\"", currDc.MeasurementItem.IsChecked ? currDc.PhaseB.ToString(CultureInfo.InvariantCulture) : "NA"));
                            }

                        }
                        else
                        {
                            if (vrms != null)
                            {
                                lstmesdata.Add(string.Format("\"{0}\"", vrms.MeasurementItem.IsChecked ? vrms.PhaseB.ToString(CultureInfo.InvariantCulture) : "NA"));
                            }
                            if (Arms != null)
                            {
                                lstmesdata.Add(string.Format("\"{0}\"", Arms.MeasurementItem.IsChecked ? Arms.PhaseB.ToString(CultureInfo.InvariantCulture) : "NA"));
                            }
                        }
                        if (phaseAngle != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", phaseAngle.MeasurementItem.IsChecked ? phaseAngle.PhaseB.ToString(CultureInfo.InvariantCulture) : "NA"));
                        }
                        if (power != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", power.MeasurementItem.IsChecked ? power.PhaseB.ToString(CultureInfo.InvariantCulture) : "NA"));
                        }

                        if (reActivepower != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", reActivepower.MeasurementItem.IsChecked ? reActivepower.PhaseB.ToString(CultureInfo.InvariantCulture) : "NA"));
                        }
                        if (appPower != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", appPower.MeasurementItem.IsChecked ? appPower.PhaseB.ToString(CultureInfo.InvariantCulture) : "NA"));
                        }
                        if (powerFactor != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", powerFactor.MeasurementItem.IsChecked ? powerFactor.PhaseB.ToString(CultureInfo.InvariantCulture) : "NA"));
                        }
                        if (peakCurrent != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", peakCurrent.MeasurementItem.IsChecked ? peakCurrent.PhaseB.ToString(CultureInfo.InvariantCulture) : "NA"));
                        }
                        if (crestFactor != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", crestFactor.MeasurementItem.IsChecked ? crestFactor.PhaseB.ToString(CultureInfo.InvariantCulture) : "NA"));
                        }
                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC_DC2 && dcOffset != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", dcOffset.MeasurementItem.IsChecked ? dcOffset.PhaseB.ToString(CultureInfo.InvariantCulture) : "NA"));
                        }
                    }

                    if (viewModel.Phases[2].IsChecked)
                    {
                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC3)
                        {
                            if (vdc != null)
                            {
                                lstmesdata.Add(string.Format("\"{0}\"", vdc.MeasurementItem.IsChecked ? vdc.PhaseC.ToString(CultureInfo.InvariantCulture) : "NA"));

                            }
                            if (currDc != null)
                            {
                                lstmesdata.Add(string.Format("\"{0}\"", currDc.MeasurementItem.IsChecked ? currDc.PhaseC.ToString(CultureInfo.InvariantCulture) : "NA"));
                            }

                        }
                        else
                        {
                            if (vrms != null)
                            {
                                lstmesdata.Add(string.Format("\"{0}\"", vrms.MeasurementItem.IsChecked ? vrms.PhaseC.ToString(CultureInfo.InvariantCulture) : "NA"));
                            }
                            if (Arms != null)
                            {
                                lstmesdata.Add(string.Format("\"{0}\"", Arms.MeasurementItem.IsChecked ? Arms.PhaseC.ToString(CultureInfo.InvariantCulture) : "NA"));
                            }
                        }
                        if (phaseAngle != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", phaseAngle.MeasurementItem.IsChecked ? phaseAngle.PhaseC.ToString(CultureInfo.InvariantCulture) : "NA"));
                        }
                        if (power != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", power.MeasurementItem.IsChecked ? power.PhaseC.ToString(CultureInfo.InvariantCulture) : "NA"));
                        }

                        if (reActivepower != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", reActivepower.MeasurementItem.IsChecked ? reActivepower.PhaseC.ToString(CultureInfo.InvariantCulture) : "NA"));
                        }
                        if (appPower != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", appPower.MeasurementItem.IsChecked ? appPower.PhaseC.ToString(CultureInfo.InvariantCulture) : "NA"));
                        }
                        if (powerFactor != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", powerFactor.MeasurementItem.IsChecked ? powerFactor.PhaseC.ToString(CultureInfo.InvariantCulture) : "NA"));
                        }
                        if (peakCurrent != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", peakCurrent.MeasurementItem.IsChecked ? peakCurrent.PhaseC.ToString(CultureInfo.InvariantCulture) : "NA"));
                        }
                        if (crestFactor != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", crestFactor.MeasurementItem.IsChecked ? crestFactor.PhaseC.ToString(CultureInfo.InvariantCulture) : "NA"));
                        }

                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC_DC2 && dcOffset != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", dcOffset.MeasurementItem.IsChecked ? dcOffset.PhaseC.ToString(CultureInfo.InvariantCulture) : "NA"));
                        }
                    }
                    // The line-to-line columns mirror the fields on screen: three for three-phase
                    // 3P4W, only A–C for Split 3P4W, none otherwise.
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase3P4W)
                    {
                        lstmesdata.Add(string.Format("\"{0}\"", viewModel.PhaseABVoltage));
                        lstmesdata.Add(string.Format("\"{0}\"", viewModel.PhaseACVoltage));
                        lstmesdata.Add(string.Format("\"{0}\"", viewModel.PhaseBCVoltage));
                    }
                    else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Split3P4W)
                    {

                        lstmesdata.Add(string.Format("\"{0}\"", viewModel.PhaseACVoltage));

                    }

                    sb.Clear();
                    // Joins the quoted fields with commas and no trailing comma; for example,
                    // "t","60","120" becomes one row.
                    for (int i = 0; i < lstmesdata.Count; i++)
                    {
                        sb.Append(lstmesdata[i]);
                        if (i < lstmesdata.Count - 1)
                        {
                            sb.Append(",");
                        }
                    }
                    // File.AppendAllText creates the file when it is missing and otherwise adds
                    // the row at the end.
                    File.AppendAllText(FileName, sb.ToString() + System.Environment.NewLine);
                }));
        }

        /// <summary>
        /// Appends the heading row for WriteDataToCSVFile, built with the same lookups and
        /// conditions so that each heading lines up with its value. It is written once at the start
        /// of each logged cycle run, so an appended file gets a new heading row per run.
        /// </summary>
        public void WriteHeaderDataToCSVFile(string FileName)
        {
            List<string> lstmesdata = new List<string>();
            StringBuilder sb = new StringBuilder();
            Measurement vrms = viewModel.MeasurementsCollection.FirstOrDefault(x => x.ScpiCommand == "volt:ac?");
            Measurement vdc = viewModel.MeasurementsCollection.FirstOrDefault(x => x.ScpiCommand == "volt:dc?");
            Measurement Arms = viewModel.MeasurementsCollection.FirstOrDefault(x => x.ScpiCommand == "curr:ac?");
            Measurement currDc = viewModel.MeasurementsCollection.FirstOrDefault(x => x.ScpiCommand == "curr:dc?");
            Measurement phaseAngle = viewModel.MeasurementsCollection.FirstOrDefault(x => x.ScpiCommand == "phas?");
            Measurement power = viewModel.MeasurementsCollection.FirstOrDefault(x => x.ScpiCommand == "pow:ac?");
            Measurement appPower = viewModel.MeasurementsCollection.FirstOrDefault(x => x.MeasurementItem.Name == "Appt.Power (kVA)");
            Measurement powerFactor = viewModel.MeasurementsCollection.FirstOrDefault(x => x.ScpiCommand == "pow:ac:pfac?");
            Measurement peakCurrent = viewModel.MeasurementsCollection.FirstOrDefault(x => x.ScpiCommand == "curr:ampl:max?");
            Measurement crestFactor = viewModel.MeasurementsCollection.FirstOrDefault(x => x.ScpiCommand == "curr:cres?");
            dynamic reActivepower = null;
            if (controller.CheckModel("SEQUOIA"))
            {
                reActivepower = viewModel.MeasurementsCollection.FirstOrDefault(x => x.ScpiCommand == "pow:reac?");
            }
            Measurement dcOffset = viewModel.MeasurementsCollection.FirstOrDefault(x => x.ScpiCommand == "volt:offs?");

            System.Windows.Application.Current.Dispatcher.Invoke(
                (System.Action)(() =>
                {

                    // The first two headings match the timestamp and frequency values that each
                    // data row starts with.
                    lstmesdata.Add(string.Format("\"{0}\"", "TimeStamp"));
                    lstmesdata.Add(string.Format("\"{0}\"", "Frequency"));
                    if (viewModel.Phases[0].IsChecked)
                    {
                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC3)
                        {
                            if (vdc != null)
                            {
                                lstmesdata.Add(string.Format("\"{0}\"", "Vdc(PhaseA)"));

                            }
                            if (currDc != null)
                            {
                                lstmesdata.Add(string.Format("\"{0}\"", "Adc(PhaseA)"));
                            }

                        }
                        else
                        {
                            if (vrms != null)
                            {
                                lstmesdata.Add(string.Format("\"{0}\"", "Vrms(PhaseA)"));
                            }
                            if (Arms != null)
                            {
                                lstmesdata.Add(string.Format("\"{0}\"", "Arms(PhaseA)"));
                            }
                        }
                        if (phaseAngle != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", "Phase Angle(PhaseA)"));
                        }
                        if (power != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", "Real Power(PhaseA)"));
                        }
                        if (reActivepower != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", "Reactive Power(PhaseA)"));
                        }
                        if (appPower != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", "Apparent Power(PhaseA)"));
                        }
                        if (powerFactor != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", "Power Factor(PhaseA)"));
                        }
                        if (peakCurrent != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", "Peak Current(PhaseA)"));
                        }
                        if (crestFactor != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", "Crest Factor(PhaseA)"));
                        }
                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC_DC2 && dcOffset != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"","DC Offset(PhaseA)"));
                        }
                    }
                    if (viewModel.Phases[1].IsChecked)
                    {
                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC3)
                        {
                            if (vdc != null)
                            {
                                lstmesdata.Add(string.Format("\"{0}\"", "Vdc(PhaseB)"));

                            }
                            if (currDc != null)
                            {
                                lstmesdata.Add(string.Format("\"{0}\"", "Adc(PhaseB)"));
                            }

                        }
                        else
                        {
                            if (vrms != null)
                            {
                                lstmesdata.Add(string.Format("\"{0}\"", "Vrms(PhaseB)"));
                            }
                            if (Arms != null)
                            {
                                lstmesdata.Add(string.Format("\"{0}\"", "Arms(PhaseB)"));
                            }
                        }
                        if (phaseAngle != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", "Phase Angle(PhaseB)"));
                        }
                        if (power != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", "Real Power(PhaseB)"));
                        }

                        if (reActivepower != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", "Reactive Power(PhaseB)"));
                        }
                        if (appPower != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", "Apparent Power(PhaseB)"));
                        }
                        if (powerFactor != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", "Power Factor(PhaseB)"));
                        }
                        if (peakCurrent != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", "Peak Current(PhaseB)"));
                        }
                        if (crestFactor != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", "Crest Factor(PhaseB)"));
                        }
                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC_DC2 && dcOffset != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", "DC Offset(PhaseB)"));
                        }
                    }

                    if (viewModel.Phases[2].IsChecked)
                    {
                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.DC3)
                        {
                            if (vdc != null)
                            {
                                lstmesdata.Add(string.Format("\"{0}\"", "Vdc(PhaseC)"));

                            }
                            if (currDc != null)
                            {
                                lstmesdata.Add(string.Format("\"{0}\"", "Adc(PhaseC)"));
                            }

                        }
                        else
                        {
                            if (vrms != null)
                            {
                                lstmesdata.Add(string.Format("\"{0}\"", "Vrms(PhaseC)"));
                            }
                            if (Arms != null)
                            {
                                lstmesdata.Add(string.Format("\"{0}\"", "Arms(PhaseC)"));
                            }
                        }
                        if (phaseAngle != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", "Phase Angle(PhaseC)"));
                        }
                        if (power != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", "Real Power Angle(PhaseC)"));
                        }

                        if (reActivepower != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", "Reactive Power(PhaseC)"));
                        }
                        if (appPower != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", "Apparent Power(PhaseC)"));
                        }
                        if (powerFactor != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", "Power Factor(PhaseC)"));
                        }
                        if (peakCurrent != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", "Peak Current(PhaseC)"));
                        }
                        if (crestFactor != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", "Crest Factor(PhaseC)"));
                        }

                        if (DeviceContext.Instance.SteadyState.VoltageMode.Value == VoltageMode.AC_DC2 && dcOffset != null)
                        {
                            lstmesdata.Add(string.Format("\"{0}\"", "DC Offset(PhaseC)"));
                        }
                    }
                    // Same phase-mode choice as the data row, so the line-to-line headings and
                    // values line up.
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase3P4W)
                    {
                        lstmesdata.Add(string.Format("\"{0}\"", "L-L(A-B)"));
                        lstmesdata.Add(string.Format("\"{0}\"", "L-L(A-C)"));
                        lstmesdata.Add(string.Format("\"{0}\"", "L-L(B-C)"));
                    }
                    else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Split3P4W)
                    {

                        lstmesdata.Add(string.Format("\"{0}\"", "L-L(A-C)"));

                    }

                    sb.Clear();
                    for (int i = 0; i < lstmesdata.Count; i++)
                    {
                        sb.Append(lstmesdata[i]);
                        if (i < lstmesdata.Count - 1)
                        {
                            sb.Append(",");
                        }
                    }
                    // The heading row is appended, not written over, so an existing file keeps its
                    // earlier contents unless InitializeLogDataToFile emptied it.
                    File.AppendAllText(FileName, sb.ToString() + System.Environment.NewLine);
                }));
        }

        /// <summary>
        /// Appends one readable block: a blank line, a date and frequency line, a tab-aligned
        /// heading and dash line for the checked phases, one line per row in collection order, then
        /// the line-to-line voltages for the phase mode. Every row is printed, including hidden
        /// ones, with "NA" for unchecked rows.
        /// </summary>
        public void WriteDataToTextFile(string FileName, bool bAppend)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(
                (System.Action)(() =>
                {
                    // With bAppend true the writer adds to the end of the file; false would
                    // replace the file's contents.
                    StreamWriter sw = new StreamWriter(FileName, bAppend);
                    sw.WriteLine();
                    sw.WriteLine("Date : " + DateTime.Now.ToString(CultureInfo.InvariantCulture) + " , Frequency(Hz) : " + viewModel.Frequency);

                    StringBuilder txtlst = new StringBuilder();
                    // The builder is still empty here, so this writes a blank line between the
                    // date line and the headings.
                    sw.WriteLine(txtlst.ToString());
                    txtlst.Append("\t");
                    txtlst.Append("Measurement Type");
                    txtlst.Append("\t");
                    if (viewModel.Phases[0].IsChecked)
                    {

                        txtlst.Append("ØA");
                        txtlst.Append("\t\t");
                    }
                    if (viewModel.Phases[1].IsChecked)
                    {
                        txtlst.Append("ØB");
                        txtlst.Append("\t\t");
                    }
                    if (viewModel.Phases[2].IsChecked)
                    {
                        txtlst.Append("ØC");
                    }

                    txtlst.AppendLine();

                    sw.WriteLine(txtlst.ToString());
                    txtlst.Clear();
                    txtlst.Append("\t");
                    txtlst.Append("-----------------");
                    if (viewModel.Phases[0].IsChecked)
                    {
                        txtlst.Append("\t");
                        txtlst.Append("----------");
                    }
                    if (viewModel.Phases[1].IsChecked)
                    {
                        txtlst.Append("\t");
                        txtlst.Append("----------");
                    }
                    if (viewModel.Phases[2].IsChecked)
                    {
                        txtlst.Append("\t");
                        txtlst.Append("----------");
                    }
                    txtlst.AppendLine();

                    sw.WriteLine(txtlst.ToString());

                    foreach (Measurement measurement in ViewModel.MeasurementsCollection)
                    {
                        txtlst.Clear();
                        txtlst.Append("\t");
                        txtlst.Append(measurement.MeasurementItem.Name.ToString(CultureInfo.InvariantCulture));
                        // These two names are longer, so one tab, not two, keeps their values
                        // under the phase headings.
                        if (measurement.MeasurementItem.Name.StartsWith("Appt.Power") || measurement.MeasurementItem.Name.StartsWith("Peak Current"))
                        {
                            txtlst.Append("\t");
                        }
                        else
                        {
                            txtlst.Append("\t\t");
                        }
                        if (viewModel.Phases[0].IsChecked)
                        {
                            txtlst.Append(measurement.MeasurementItem.IsChecked ? measurement.PhaseA.ToString(CultureInfo.InvariantCulture).Trim() : "NA");
                            txtlst.Append("\t\t");
                        }
                        if (viewModel.Phases[1].IsChecked)
                        {
                            txtlst.Append(measurement.MeasurementItem.IsChecked ? measurement.PhaseB.ToString(CultureInfo.InvariantCulture).Trim() : "NA");
                            txtlst.Append("\t\t");
                        }
                        // The line break is added only after the third phase. With all three
                        // checked, AppendLine plus WriteLine leaves a blank line after each row.
                        if (viewModel.Phases[2].IsChecked)
                        {
                            txtlst.Append(measurement.MeasurementItem.IsChecked ? measurement.PhaseC.ToString(CultureInfo.InvariantCulture).Trim() : "NA");
                            txtlst.AppendLine();
                        }
                        sw.WriteLine(txtlst.ToString());
                    }
                    sw.WriteLine();

                    txtlst.Clear();

                    // Same line-to-line choice as the CSV writer: three values for three-phase
                    // 3P4W, A–C only for Split 3P4W.
                    if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.ThreePhase3P4W)
                    {
                        txtlst.Append("\t");
                        txtlst.Append("Vac(L-L) : ");
                        txtlst.Append(viewModel.PhaseACVoltage);
                        txtlst.Append("\t");
                        txtlst.Append("Vab(L-L) : ");
                        txtlst.Append(viewModel.PhaseABVoltage);
                        txtlst.Append("\t");
                        txtlst.Append("Vbc(L-L) : ");
                        txtlst.Append(viewModel.PhaseBCVoltage);
                    }
                    else if (DeviceContext.Instance.SteadyState.PhaseMode.Value == PhaseMode.Split3P4W)
                    {
                        txtlst.Append("\t");
                        txtlst.Append("Vac(L-L) : ");
                        txtlst.Append(viewModel.PhaseACVoltage);

                    }

                    sw.WriteLine(txtlst.ToString());
                    sw.Close();
                }));
        }

        /// <summary>
        /// Lets the user pick the log file with a Windows Forms save dialog, filtered to the
        /// extension of the checked format. Cancelling leaves FileName empty, so the previous path
        /// is kept, and either way the path shown is refreshed from FileName.
        /// </summary>
        private void OnBrowseCommand()
        {
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            if (viewModel.FileFormats[0].IsChecked == true)
            {
                saveFileDialog.DefaultExt = ".csv";
                saveFileDialog.Filter = "(*.csv)|*.csv";
            }
            else
            {
                saveFileDialog.DefaultExt = ".txt";
                saveFileDialog.Filter = "(*.txt)|*.txt";
            }
            saveFileDialog.ShowDialog();
            if (!string.IsNullOrEmpty(saveFileDialog.FileName))
            {
                FileName = saveFileDialog.FileName;
            }
            viewModel.Filepath = FileName;
        }

        /// <summary>
        /// Resets the peak-current reading: for each checked phase it selects that phase and sends
        /// the reset command, then zeroes all three phase values of the peak-current row on screen.
        /// </summary>
        private void OnClearButtonCommand()
        {
            viewModel.Phases.Where(item => item.IsChecked == true).ToList().ForEach(phase =>
            {
                // The reset applies to the phase just selected, so the select command must come
                // before it for each phase.
                controller.SendScpiCommandToDevice("inst:nsel " + ((int)phase.Value).ToString());
                controller.SendScpiCommandToDevice("meas:curr:ampl:res");
            });
            var peakCurrent = viewModel.MeasurementsCollection.FirstOrDefault(x => x.ScpiCommand == "curr:ampl:max?");
            if (peakCurrent != null)
            {
                peakCurrent.PhaseA = 0;
                peakCurrent.PhaseB = 0;
                peakCurrent.PhaseC = 0;
            }
        }

        private bool CanExecuteBrowseCommand() { return true; }
        private bool CanClearButtonCommand() { return true; }

        /// <summary>
        /// Returns the shared static view; the private setter replaces it for every caller.
        /// </summary>
        public MeasurementsControl View
        {
            get
            {
                return view;
            }

            private set
            {
                view = value;
            }
        }

        /// <summary>
        /// The runtime type name of this controller.
        /// </summary>
        public string Name
        {
            get
            {
                return GetType().Name;
            }
        }

        /// <summary>
        /// Fixed display title for this screen.
        /// </summary>
        public string ViewName
        {
            get
            {
                return "Standard Measurements";
            }
        }

        /// <summary>
        /// The shared static view model that the view is bound to; the private setter replaces it
        /// for every caller.
        /// </summary>
        public MeasurementsViewModel ViewModel
        {
            get
            {
                return viewModel;
            }

            private set
            {
                viewModel = value;
            }
        }
    }
}
