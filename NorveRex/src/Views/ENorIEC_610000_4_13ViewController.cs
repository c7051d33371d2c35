/*
 * Runs the EN/IEC 61000-4-13 harmonics screen through one controller, which the static constructor
 * builds once. It binds commands and change handlers to a single shared view model and fills that
 * view model's parameter and level tables from the checked EUT class and the nominal frequency.
 * Start runs on a worker task: a prerequisite check, the pre-test on the source, then each checked
 * test in a fixed order. Each test sends text commands to the source, waits through dwell and
 * pause times, and calls CheckAbortOrPause between steps. Pause and abort work through the shared
 * pauseEvent and cancelTokenSource that the worker consults. Test files save and restore the
 * tables through DeviceContext, and the report reads the view model and the per-test results of
 * the last run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using NorveRex.PresentationEntities;
using NorveRex.Views.Arbitrary;
using NorveRex.Views.IecTestStandards;
using NorveRex.Views.TestStandards.Entities;
using PowerSeries.Common.Enums;
using PowerSeries.Common.Logging;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.PresentationEntities;

namespace NorveRex.Views
{
    /// <summary>
    /// EN/IEC 61000-4-13 screen: harmonics and interharmonics immunity of an AC supply. The checked tests
    /// run in this order: flat top curve and overswing curve (a waveform loaded as trace "IEC413FLAT" /
    /// "IEC413OSW" and applied for the dwell time), frequency sweep, individual harmonics and
    /// interharmonics, and the Meister curve (one interharmonic added with "ihar:freq", "ihar:volt" in %
    /// of the nominal voltage and "ihar:stat"). The levels come from the EUT class; the pre-test checks
    /// the source regulation and the voltage distortion (VTHD) and the sweep records the current to find
    /// resonances.
    /// </summary>
    public class ENorIEC_610000_4_13ViewController : IecTestControllerBase
    {
        /// <summary>
        /// Trace names for the two curve waveforms. RunCurve deletes the trace under this name,
        /// defines it again, fills it and then selects it as the output function for all phases.
        /// </summary>
        private const string FlatCurveTrace = "IEC413FLAT";
        private const string OverSwingTrace = "IEC413OSW";
        /// <summary>
        /// Number of samples in one period of both curves. The same count drives the trace data
        /// sent to the source and the preview, which plots every 8th sample and so shows 128
        /// points.
        /// </summary>
        private const int TracePoints = 1024;

        /// <summary>
        /// The one instance; the main window shows its view.
        /// </summary>
        public static readonly ENorIEC_610000_4_13ViewController Instance;
        /// <summary>
        /// Static, so one view and one view model exist for the whole process and every call of
        /// Instance works on the same bound data.
        /// </summary>
        private static readonly ENorIEC_610000_4_13Control view;
        private static readonly ENorIEC_610000_4_13ViewModel viewModel;

        /// <summary>
        /// Result of each test of the last run, for the report: "PASS", "FAIL" (EUT status the operator
        /// gave, or the source failed) or "ABORT".
        /// </summary>
        private readonly Dictionary<IEC413TestType, string> testResults = new Dictionary<IEC413TestType, string>();

        /// <summary>
        /// The view and the view model must exist before Instance is created, because the instance
        /// constructor attaches commands and change handlers to viewModel. Setting DataContext
        /// binds the view to that same view model.
        /// </summary>
        static ENorIEC_610000_4_13ViewController()
        {
            view = new ENorIEC_610000_4_13Control();
            viewModel = new ENorIEC_610000_4_13ViewModel();
            view.DataContext = viewModel;
            Instance = new ENorIEC_610000_4_13ViewController();
        }

        /// <summary>
        /// Long-running commands are wrapped in Task.Run, so the dialogue with the source and the
        /// dwell waits stay off the UI thread. Pause and resume run directly, because they only
        /// toggle the pause event and write one command.
        /// </summary>
        private ENorIEC_610000_4_13ViewController()
        {
            viewModel.StartTestCommand = new RelayCommand<string>(param => Task.Run(() => OnStartCommand()));
            viewModel.AbortTestCommand = new RelayCommand<string>(param => Task.Run(() => OnAbortCommand()));
            viewModel.PauseResumeTestCommand = new RelayCommand<string>(param => OnPauseResume());
            viewModel.OpenTestFileCommand = new RelayCommand<string>(param => Task.Run(() => OnOpenTestFile()));
            viewModel.SaveTestFileCommand = new RelayCommand<string>(param => Task.Run(() => OnSaveTestFile()));
            viewModel.PrintReportCommand = new RelayCommand<string>(param => Task.Run(() => OnPrintReport()));
            // A change of EUT class reloads the levels only when IsUserActionForEUTEMCClass says
            // it came from the UI. OnOpenTestFile marks its own changes FromCode, so the tables it
            // restores are not replaced by the class defaults.
            viewModel.EutEmc.ItemPropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "IsChecked" && viewModel.IsUserActionForEUTEMCClass == UserActionValue.FromUI)
                {
                    LoadTestLevels();
                }
            };
            // Checking or unchecking a harmonics table reloads the levels, so HarmonicLevels can
            // apply the new table filter. For User(X), Fill still keeps rows that are already
            // present.
            viewModel.HarmonicsTables.ItemPropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "IsChecked")
                {
                    LoadTestLevels();
                }
            };
            // Any edit to a flat top or overswing parameter redraws both previews, so the
            // Waveforms tab matches what RunCurve would load.
            viewModel.FlatCurveParam.ItemPropertyChanged += (sender, e) => ShowTestWaveforms();
            viewModel.OverSwingParam.ItemPropertyChanged += (sender, e) => ShowTestWaveforms();
        }

        /// <summary>
        /// The view this controller fills and drives.
        /// </summary>
        public ENorIEC_610000_4_13Control View
        {
            get { return view; }
        }

        /// <summary>
        /// Supplies the view model's progress log collection to the base class.
        /// </summary>
        protected override ObservableCollection<TestProgressItem> ProgressLogs
        {
            get { return viewModel.TestProgressMessageLogs; }
        }

        /// <summary>
        /// Harmonics are added to an AC voltage at 50 or 60 Hz.
        /// </summary>
        public SimpleOperationResult CheckforTestPrerequisites(bool takeActionAfterPrerequisitesCheck = true)
        {
            // The result starts as a success. Each failed check clears the flag and appends its
            // own line, so the message collects every failing reason, not just the first one.
            var result = new SimpleOperationResult { IsOperationSuccessful = true };
            var message = new StringBuilder();
            // The header is always appended, so ErrorMessage carries it even when every check
            // passes.
            message.AppendLine("EN/IEC 61000-4-13 test should meet below criteria to run test");
            message.AppendLine("=============================================");
            var steadyState = DeviceContext.Instance.SteadyState;
            // Only DC mode fails here. AC and AC+DC both pass this check.
            if (steadyState.VoltageMode.Value == VoltageMode.DC)
            {
                result.IsOperationSuccessful = false;
                message.AppendLine("Switch to AC or AC+DC mode");
            }
            double frequency = steadyState.Frequency.CurrentValue;
            // The frequency must be within ±0.5 Hz of 50 Hz or of 60 Hz. For example, 59.6 Hz
            // passes because it is 0.4 Hz from 60, while 55 Hz is 5 Hz from both and fails.
            if (Math.Abs(frequency - 50) > 0.5 && Math.Abs(frequency - 60) > 0.5)
            {
                result.IsOperationSuccessful = false;
                message.AppendLine("Set the frequency to 50 Hz or 60 Hz");
            }
            // On failure the status bar shows the whole message. On success, and only when the
            // caller asks for it, the test panel is shown and the message panel is hidden.
            // OnStartCommand passes false, so there the method only checks.
            if (!result.IsOperationSuccessful)
            {
                controller.NotifyToStatusBar(message.ToString());
            }
            else if (takeActionAfterPrerequisitesCheck)
            {
                viewModel.ShowIEC61000413 = true;
                viewModel.ShowMsg = false;
            }
            result.ErrorMessage = message.ToString();
            return result;
        }

        /// <summary>
        /// Takes the nominal voltage, frequency and phases from the steady state and lists the levels of
        /// the checked EUT class.
        /// </summary>
        public void Initialize()
        {
            var steadyState = DeviceContext.Instance.SteadyState;
            // The nominal voltage and its min and max limits come from the steady state.
            // ShowTestWaveforms scales the previews with this voltage, and the run restores the
            // source to it at the end.
            viewModel.Voltage = steadyState.Voltage.CurrentValue;
            viewModel.MinVoltNom = steadyState.Voltage.Min;
            viewModel.MaxVoltNom = steadyState.Voltage.Max;
            // Any frequency within 0.5 Hz of 60 maps to 60, and every other frequency maps to 50.
            // For example, 59.8 Hz gives 60 and 50.3 Hz gives 50. After that, the only frequency
            // option left checked is the one whose Value parses to that number.
            viewModel.SelectedFreq = Math.Abs(steadyState.Frequency.CurrentValue - 60) <= 0.5 ? 60 : 50;
            viewModel.Frequency.ToList().ForEach(x => x.IsChecked = Convert.ToDouble(x.Value, CultureInfo.InvariantCulture) == viewModel.SelectedFreq);
            // The phase mode value is cast to a phase count. Phase A is always used, phase C is
            // used with two or more phases, and phase B only with three, so a two-phase source
            // uses A and C. ApplicablePhases, the THD tables and the resonance tables all follow
            // these flags.
            int phaseCount = (int)steadyState.PhaseMode.Value;
            viewModel.IsPhaseAApplicable = true;
            viewModel.IsPhaseBApplicable = phaseCount == 3;
            viewModel.IsPhaseCApplicable = phaseCount >= 2;
            viewModel.IsHormonicsTableSelectionApplicable = true;
            viewModel.EnableStart = true;
            viewModel.PauseResumeText = "Pause";
            viewModel.TestStatus = string.Empty;
            // Called last, so the generated levels are scaled with the SelectedFreq set just
            // above.
            LoadTestLevels();
        }

        private EUTEMCClass SelectedClass()
        {
            // When no class is checked, the class 2 levels are used.
            var eutClass = viewModel.EutEmc.FirstOrDefault(x => x.IsChecked);
            return eutClass == null ? EUTEMCClass.Class2 : eutClass.Value;
        }

        private static double ParameterValue(IEnumerable<OptionList413> parameters, IEC413TestParameters type, double defaultValue)
        {
            // A missing entry, or text that is not a number in invariant culture, returns the
            // default instead. For example, "2.5" parses, while "2,5" does not and so yields the
            // default.
            var parameter = parameters.FirstOrDefault(x => x.TestParameterType == type);
            double value;
            return parameter != null && double.TryParse(parameter.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        private static void SetParameter(IEnumerable<OptionList413> parameters, IEC413TestParameters type, double value)
        {
            var parameter = parameters.FirstOrDefault(x => x.TestParameterType == type);
            // A parameter type that is not in the collection is skipped without an error.
            if (parameter != null)
            {
                // Written in invariant culture, so ParameterValue reads it back the same way
                // whatever the current culture is.
                parameter.Value = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Fills the parameters and level tables for the checked EUT class (class 1 uses the class 2
        /// levels; User(X) keeps what the operator entered, and gets the class 2 levels only where a
        /// table is empty).
        /// </summary>
        private void LoadTestLevels()
        {
            var eutClass = SelectedClass();
            bool userDefined = eutClass == EUTEMCClass.UserX;
            bool class3 = eutClass == EUTEMCClass.Class3;
            // A zero or negative SelectedFreq falls back to 50 Hz for scaling the generated
            // tables.
            double f = viewModel.SelectedFreq > 0 ? viewModel.SelectedFreq : 50;
            viewModel.IsUserDefinedEMCClass = userDefined;
            // Runs on the UI dispatcher because it changes bound collections. Invoke also works
            // when it is called from the UI-thread change handlers.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Standard classes always get these defaults, overwriting any edits. User(X) gets
                // them only when every flat curve value is empty, and that one check decides for
                // all five parameter groups at once.
                if (!userDefined || viewModel.FlatCurveParam.All(x => string.IsNullOrEmpty(x.Value)))
                {
                    SetParameter(viewModel.FlatCurveParam, IEC413TestParameters.DwellTime, 120);
                    SetParameter(viewModel.FlatCurveParam, IEC413TestParameters.PauseTime, 10);
                    // Class 3 uses a 90 % flat top and an overswing of 6 % third and 4 % fifth
                    // harmonic. Every other class uses 95 %, 4 % and 3 %.
                    SetParameter(viewModel.FlatCurveParam, IEC413TestParameters.Level, class3 ? 90 : 95);
                    SetParameter(viewModel.OverSwingParam, IEC413TestParameters.DwellTime, 120);
                    SetParameter(viewModel.OverSwingParam, IEC413TestParameters.PauseTime, 10);
                    SetParameter(viewModel.OverSwingParam, IEC413TestParameters.ThirdHarmonics, class3 ? 6 : 4);
                    SetParameter(viewModel.OverSwingParam, IEC413TestParameters.ThirdHarmonicsPhaseAngle, 180);
                    SetParameter(viewModel.OverSwingParam, IEC413TestParameters.FifthHarmonics, class3 ? 4 : 3);
                    SetParameter(viewModel.OverSwingParam, IEC413TestParameters.FifthHarmonicsPhaseAngle, 0);
                    SetParameter(viewModel.SweepFrq_Param, IEC413TestParameters.DwellTime, 300);
                    SetParameter(viewModel.Indivisual_Param, IEC413TestParameters.DwellTime, 5);
                    SetParameter(viewModel.Indivisual_Param, IEC413TestParameters.PauseTime, 1);
                    SetParameter(viewModel.InterHarm_param, IEC413TestParameters.DwellTime, 5);
                    SetParameter(viewModel.InterHarm_param, IEC413TestParameters.PauseTime, 1);
                    SetParameter(viewModel.Meister_Param, IEC413TestParameters.DwellTime, 5);
                    SetParameter(viewModel.Meister_Param, IEC413TestParameters.PauseTime, 1);
                }
                // Fill keeps the existing rows only for User(X). Every other class always rebuilds
                // all four tables from the generated levels.
                Fill(viewModel.SweepFreqCollection, SweepLevels(class3, f), userDefined);
                Fill(viewModel.IndivisualHarmonicsCollections, HarmonicLevels(class3, f), userDefined);
                Fill(viewModel.InterHarmonicsCollection, InterharmonicLevels(class3, f), userDefined);
                Fill(viewModel.MeisterCollection, MeisterLevels(class3, f), userDefined);
                // The sweep limits come from each row's "from - to" text. For example, "16.5 -
                // 100" gives a minimum of 16.5 and a maximum of 100.
                viewModel.MinSweep_List = viewModel.SweepFreqCollection.Select(x => Range(x.Frequency)[0]).ToList();
                viewModel.MaxSweep_List = viewModel.SweepFreqCollection.Select(x => Range(x.Frequency)[1]).ToList();
                // These limits are read by position: the first three entries of FlatCurveParam and
                // the third of OverSwingParam. Those collections must therefore hold at least
                // three items, in that order.
                viewModel._mindwell = viewModel.FlatCurveParam[0].MinValue;
                viewModel._maxdwell = viewModel.FlatCurveParam[0].MaxValue;
                viewModel._minpause = viewModel.FlatCurveParam[1].MinValue;
                viewModel._maxpause = viewModel.FlatCurveParam[1].MaxValue;
                viewModel._minfcur_level = viewModel.FlatCurveParam[2].MinValue;
                viewModel._maxfcur_level = viewModel.FlatCurveParam[2].MaxValue;
                viewModel._minosw_level = viewModel.OverSwingParam[2].MinValue;
                viewModel._maxosw_level = viewModel.OverSwingParam[2].MaxValue;
                // Redraws the previews, because the defaults written above may have changed the
                // curve parameters.
                ShowTestWaveforms();
            });
        }

        private static void Fill(ObservableCollectionEx<TestDataCollIEC413> rows, IEnumerable<TestDataCollIEC413> levels, bool keepRows)
        {
            // keepRows only preserves a non-empty list. An empty list is always refilled, so
            // User(X) still starts from the class 2 levels.
            if (keepRows && rows.Count > 0)
            {
                return;
            }
            rows.Clear();
            foreach (var level in levels)
            {
                rows.Add(level);
            }
        }

        private static TestDataCollIEC413 Row(double from, double to, double level, double step)
        {
            // Builds a range row with its bounds rounded to one decimal. For example, 0.33 × 60 =
            // 19.8 gives "19.8 - 120". The "from - to" text format must stay what Range splits on.
            return new TestDataCollIEC413
            {
                Frequency = string.Format(CultureInfo.InvariantCulture, "{0} - {1}", Math.Round(from, 1), Math.Round(to, 1)),
                Level = level,
                StepSize = step.ToString(CultureInfo.InvariantCulture)
            };
        }

        /// <summary>
        /// Sweep ranges in multiples of the fundamental with their levels in % of Unom.
        /// </summary>
        private static IEnumerable<TestDataCollIEC413> SweepLevels(bool class3, double f)
        {
            // With f = 50 the ranges are 16.5–100 Hz in 5 Hz steps, 100–500 Hz in 25 Hz steps,
            // 500–1000 Hz in 50 Hz steps and 1000–2000 Hz in 50 Hz steps. Each range carries the
            // class 2 or class 3 level.
            yield return Row(0.33 * f, 2 * f, class3 ? 3.5 : 2.5, f / 10);
            yield return Row(2 * f, 10 * f, class3 ? 8 : 5, f / 2);
            yield return Row(10 * f, 20 * f, class3 ? 5 : 3, f);
            yield return Row(20 * f, 40 * f, class3 ? 3 : 2, f);
        }

        /// <summary>
        /// Harmonic orders 2 to 40 of the checked tables (1: odd non-triplen, 2: odd triplen, 3: even)
        /// with their levels in % of Unom.
        /// </summary>
        private IEnumerable<TestDataCollIEC413> HarmonicLevels(bool class3, double f)
        {
            // The method is a lazy iterator, so the checked tables are read when Fill enumerates
            // it, not when it is called.
            var tables = viewModel.HarmonicsTables.Where(x => x.IsChecked).Select(x => x.Value).ToList();
            // When no table is checked, or the all-table entry is checked, every order from 2 to
            // 40 is included, which makes 39 rows.
            bool all = tables.Count == 0 || tables.Contains(HarmonicsTable.AllTable);
            for (int order = 2; order <= 40; order++)
            {
                // Even orders go to table 3, odd multiples of 3 to table 2, and the remaining odd
                // orders to table 1. For example, order 4 goes to table 3, order 9 to table 2 and
                // order 11 to table 1.
                HarmonicsTable table = order % 2 == 0 ? HarmonicsTable.Table3 : order % 3 == 0 ? HarmonicsTable.Table2 : HarmonicsTable.Table1;
                if (!all && !tables.Contains(table))
                {
                    continue;
                }
                double level;
                if (table == HarmonicsTable.Table3)
                {
                    // Even orders: the 2nd is 3 % (5 % for class 3), the 4th is 1.5 % (2 %), and
                    // all higher even orders are 1 % (1.5 %).
                    level = order == 2 ? (class3 ? 5 : 3) : order == 4 ? (class3 ? 2 : 1.5) : (class3 ? 1.5 : 1);
                }
                else if (table == HarmonicsTable.Table2)
                {
                    // Triplen orders: the 3rd is 8 % (9 % for class 3), the 9th is 2.5 % (4 %),
                    // and the 15th and up are 2 % (3 %).
                    level = order == 3 ? (class3 ? 9 : 8) : order == 9 ? (class3 ? 4 : 2.5) : (class3 ? 3 : 2);
                }
                else
                {
                    // Levels step down as the order rises. For class 2: the 5th is 9 %, the 7th
                    // 7.5 %, the 11th 5 %, the 17th 3 % and the 29th 2 %. Class 3 uses the higher
                    // value of each pair.
                    level = order <= 5 ? (class3 ? 12 : 9) : order <= 7 ? (class3 ? 10 : 7.5) : order <= 13 ? (class3 ? 7 : 5) : order <= 25 ? (class3 ? 5 : 3) : (class3 ? 3 : 2);
                }
                // Frequency holds a single value, order × f; for example, 5 × 50 gives 250.
                // StepSize holds the order itself, which the report shows in its Order column.
                // RunSingleFrequencies reads the frequency through Range.
                yield return new TestDataCollIEC413 { Frequency = (order * f).ToString(CultureInfo.InvariantCulture), Level = level, StepSize = order.ToString(CultureInfo.InvariantCulture) };
            }
        }

        /// <summary>
        /// Interharmonics halfway between harmonics, with levels falling with the frequency.
        /// </summary>
        private static IEnumerable<TestDataCollIEC413> InterharmonicLevels(bool class3, double f)
        {
            // The three arrays are parallel by index and must stay the same length. For example,
            // at 50 Hz index 1 gives 2.5 × 50 = 125 Hz, at 5 % for class 2 or 8 % for class 3.
            double[] orders = { 1.5, 2.5, 3.5, 4.5, 5.5, 7.5, 9.5, 12.5, 17.5, 22.5, 32.5, 39.5 };
            double[] levels2 = { 2.5, 5, 3.5, 3, 2.5, 2, 1.5, 1.5, 1, 1, 0.5, 0.5 };
            double[] levels3 = { 4, 8, 6, 5, 4, 3, 2.5, 2, 1.5, 1.5, 1, 1 };
            for (int i = 0; i < orders.Length; i++)
            {
                // StepSize stays empty because these rows are applied one frequency at a time and
                // have no steps.
                yield return new TestDataCollIEC413 { Frequency = (orders[i] * f).ToString(CultureInfo.InvariantCulture), Level = class3 ? levels3[i] : levels2[i], StepSize = string.Empty };
            }
        }

        /// <summary>
        /// Meister curve ranges: the level falls as the frequency rises.
        /// </summary>
        private static IEnumerable<TestDataCollIEC413> MeisterLevels(bool class3, double f)
        {
            // With f = 60 the ranges are 120–300 Hz in 30 Hz steps, 300–600 Hz in 30 Hz steps,
            // 600–1200 Hz in 60 Hz steps and 1200–2400 Hz in 60 Hz steps.
            yield return Row(2 * f, 5 * f, class3 ? 9 : 6, f / 2);
            yield return Row(5 * f, 10 * f, class3 ? 6 : 4, f / 2);
            yield return Row(10 * f, 20 * f, class3 ? 4 : 2.5, f);
            yield return Row(20 * f, 40 * f, class3 ? 2 : 1.5, f);
        }

        /// <summary>
        /// "from - to" (Hz) of a range row; a single frequency gives from = to.
        /// </summary>
        private static double[] Range(string text)
        {
            // Null becomes empty, and empty pieces are dropped. For example, "100 - 500" gives 100
            // and 500, and "250" gives 250 and 250.
            var parts = (text ?? string.Empty).Split('-').Select(x => x.Trim()).Where(x => x.Length > 0).ToList();
            double from = 0;
            double to;
            if (parts.Count > 0)
            {
                // If the first part does not parse, TryParse leaves from at 0.
                double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out from);
            }
            // A missing or unparsable second part makes the range a single point at from.
            if (parts.Count < 2 || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out to))
            {
                to = from;
            }
            return new[] { from, to };
        }

        /// <summary>
        /// One period of the flat top curve (sine clipped at Level % of its peak, scaled back to the
        /// full peak) and of the overswing curve (sine with the 3rd and 5th harmonics), as 1024
        /// values of -1..1.
        /// </summary>
        private static double[] FlatCurve(double level)
        {
            // A level of 0 or less is raised to 1 %, so the division never uses zero. For example,
            // at 95 the sine is clipped at ±0.95 and divided by 0.95, so the flat top sits at ±1.
            // Above 100 the sine never reaches the clip, and the result stays below 1 in
            // magnitude.
            double clip = Math.Max(0.01, level / 100);
            return Enumerable.Range(0, TracePoints).Select(i => Math.Max(-clip, Math.Min(clip, Math.Sin(2 * Math.PI * i / TracePoints))) / clip).ToArray();
        }

        private static double[] OverSwingCurve(double third, double thirdPhase, double fifth, double fifthPhase)
        {
            var points = Enumerable.Range(0, TracePoints).Select(i =>
            {
                double angle = 2 * Math.PI * i / TracePoints;
                // Harmonic amplitudes are in % of the fundamental, and phase angles are in
                // degrees. For example, with 4 % at 180° and 3 % at 0°, the sample at 90° is 1 +
                // 0.04 + 0.03 = 1.07.
                return Math.Sin(angle) + third / 100 * Math.Sin(3 * angle + thirdPhase * Math.PI / 180) + fifth / 100 * Math.Sin(5 * angle + fifthPhase * Math.PI / 180);
            }).ToArray();
            // Dividing by the largest magnitude makes the curve peak at exactly ±1, as the flat
            // curve does. With both harmonics at zero the peak is already 1.
            double peak = points.Max(x => Math.Abs(x));
            return points.Select(x => x / peak).ToArray();
        }

        private double[] FlatCurveFromParameters()
        {
            // The default matches the class 2 flat top level that LoadTestLevels writes.
            return FlatCurve(ParameterValue(viewModel.FlatCurveParam, IEC413TestParameters.Level, 95));
        }

        private double[] OverSwingFromParameters()
        {
            // The defaults match the class 2 overswing values that LoadTestLevels writes.
            return OverSwingCurve(
                ParameterValue(viewModel.OverSwingParam, IEC413TestParameters.ThirdHarmonics, 4),
                ParameterValue(viewModel.OverSwingParam, IEC413TestParameters.ThirdHarmonicsPhaseAngle, 180),
                ParameterValue(viewModel.OverSwingParam, IEC413TestParameters.FifthHarmonics, 3),
                ParameterValue(viewModel.OverSwingParam, IEC413TestParameters.FifthHarmonicsPhaseAngle, 0));
        }

        /// <summary>
        /// The Waveforms tab: the flat top and overswing curves over one period (every 8th point, in
        /// volts at the nominal voltage).
        /// </summary>
        private void ShowTestWaveforms()
        {
            // Peak of the nominal RMS voltage. For example, 230 V gives about 325.27 V.
            double peak = viewModel.Voltage * Math.Sqrt(2);
            var flat = FlatCurveFromParameters();
            var overswing = OverSwingFromParameters();
            viewModel.GraphParamsCollection.Clear();
            viewModel.GraphParamCollectionOSW.Clear();
            // Taking every 8th sample gives 128 points. The phase step is 360 × 8 / 1024 =
            // 2.8125°, shown rounded to 0.1°.
            for (int i = 0; i < TracePoints; i += 8)
            {
                double phase = Math.Round(360.0 * i / TracePoints, 1);
                viewModel.GraphParamsCollection.Add(new ArbitraryGraphParams { Phase = phase, Voltage = Math.Round(flat[i] * peak, 2) });
                viewModel.GraphParamCollectionOSW.Add(new ArbitraryGraphParams { Phase = phase, Voltage = Math.Round(overswing[i] * peak, 2) });
            }
            // Adds 10 % headroom and rounds up, with a symmetric axis. For example, 230 V gives
            // ceil(357.8) = 358.
            viewModel.GrphMaxYAxis = Math.Ceiling(peak * 1.1);
            viewModel.GrphMinYAxis = -viewModel.GrphMaxYAxis;
        }

        private bool IsOptionChecked(TestSetupOption option)
        {
            // An option that is not in the list counts as unchecked.
            var item = viewModel.TestSetupOption.FirstOrDefault(x => x.TestSetupOption == option);
            return item != null && item.IsChecked;
        }

        private List<int> ApplicablePhases()
        {
            // Phases are numbered 1 to 3, as "inst:nsel" expects. The per-phase arrays are indexed
            // with the phase number minus 1.
            var phases = new List<int>();
            if (viewModel.IsPhaseAApplicable)
            {
                phases.Add(1);
            }
            if (viewModel.IsPhaseBApplicable)
            {
                phases.Add(2);
            }
            if (viewModel.IsPhaseCApplicable)
            {
                phases.Add(3);
            }
            return phases;
        }

        private void OnStartCommand()
        {
            // Passes false, so the check leaves the panels unchanged. Any failure has already been
            // shown on the status bar.
            if (!CheckforTestPrerequisites(false).IsOperationSuccessful)
            {
                return;
            }
            // Checked tests are taken from TestSetpSelection. RunTest and AskEutStatus later look
            // up their text in the same list.
            var tests = viewModel.TestSetpSelection.Where(x => x.IsChecked).Select(x => x.TestType).ToList();
            if (tests.Count == 0)
            {
                controller.NotifyToStatusBar("EN/IEC 61000-4-13: select at least one test");
                return;
            }
            // A new token source for each run means an earlier abort cannot cancel this run.
            // Setting pauseEvent makes the run start unpaused.
            cancelTokenSource = new CancellationTokenSource();
            pauseEvent.Set();
            // Cleared, so the report shows only the results of this run.
            testResults.Clear();
            viewModel.IsTestRunning = true;
            viewModel.IsPauseAvailable = true;
            viewModel.PauseResumeText = "Pause";
            viewModel.EnableStart = false;
            viewModel.TestStatus = "BUSY";
            viewModel.TestProgressHeading = "Test is in Progress";
            viewModel.IEC413ReportModel.TestTimeStarted = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            SetDeviceBusy(true);
            ClearTestprogressMessages();
            try
            {
                RunPreTest();
                // The tests run in this fixed order, whatever their order in the list, and Where
                // keeps only the checked ones. Each result is stored right after its test, so a
                // test not reached after an abort or an error has no entry and Result gives an
                // empty string.
                foreach (var test in new[] { IEC413TestType.FlatCurve, IEC413TestType.OverSwing, IEC413TestType.FrequencySweep, IEC413TestType.HarmonicsInterHarmonics, IEC413TestType.MeisterCurve }.Where(tests.Contains))
                {
                    // Abort and pause are taken between tests as well as inside them.
                    CheckAbortOrPause();
                    RunTest(test);
                    testResults[test] = AskEutStatus(test);
                }
                // A single FAIL from any test makes the overall status FAIL.
                viewModel.TestStatus = testResults.Values.Any(x => x == "FAIL") ? "FAIL" : "PASS";
                viewModel.TextProgress = "Test is completed";
                AddTestprogressMessage("EN/IEC 61000-4-13 test completed", TestProgressItemType.Message);
            }
            catch (OperationCanceledException)
            {
                // OperationCanceledException marks an abort. OnAbortCommand also writes ABORT, so
                // both paths show the same status.
                viewModel.TestStatus = "ABORT";
                AddTestprogressMessage("EN/IEC 61000-4-13 test aborted", TestProgressItemType.Warning);
            }
            catch (Exception ex)
            {
                // Any other exception ends the run with FAIL and puts the message in the progress
                // log. This includes the source regulation failure thrown by RunPreTest.
                Logger.Log(ex, ex.Message);
                viewModel.TestStatus = "FAIL";
                AddTestprogressMessage(ex.Message, TestProgressItemType.Error);
            }
            finally
            {
                // Always switches the interharmonic off and restores a coupled sine at the nominal
                // voltage, however the run ended. The output relay is not switched here.
                communicationService.Write("ihar:stat 0");
                communicationService.Write("inst:coup all;:func sin;:volt:ac " + viewModel.Voltage.ToString(CultureInfo.InvariantCulture));
                viewModel.IEC413ReportModel.TestTimeCompleted = DateTime.Now.ToString(CultureInfo.InvariantCulture);
                viewModel.TestProgressHeading = "Test Completed";
                viewModel.IsTestRunning = false;
                viewModel.IsPauseAvailable = false;
                viewModel.EnableStart = true;
                // The device busy state is released last, after the controls have been enabled
                // again.
                SetDeviceBusy(false);
            }
        }

        /// <summary>
        /// Sets the nominal supply, turns the output on, waits the pre-test delay and checks the source
        /// regulation and the voltage distortion when those options are checked.
        /// </summary>
        private void RunPreTest()
        {
            AddTestprogressMessage("EN/IEC 61000-4-13 test started", TestProgressItemType.Message);
            // Stops whatever is running and switches the interharmonic off before the nominal
            // sine, voltage and frequency are set on all coupled phases.
            communicationService.Write("abort");
            communicationService.Write("ihar:stat 0");
            communicationService.Write(string.Format(CultureInfo.InvariantCulture, "inst:coup all;:func sin;:volt:ac {0};:freq {1}", viewModel.Voltage, viewModel.SelectedFreq));
            // The output relay is switched through the UI dispatcher.
            Application.Current.Dispatcher.Invoke(() => controller.MakeOutputRelayOnOff(true, true));
            // Waits the pre-test delay and shows a per-second count in TextProgress.
            WaitSeconds(viewModel.PreTestDelay, (second, total) => viewModel.TextProgress = string.Format(CultureInfo.InvariantCulture, "Pre-test delay {0} of {1} s", second, total));
            // The reference impedance option only adds an operator message. Nothing is sent to the
            // source for it.
            if (IsOptionChecked(TestSetupOption.IEC725ReferenceImpedence))
            {
                AddTestprogressMessage("IEC 725 reference impedance: connect the EUT through the reference impedance", TestProgressItemType.Message);
            }
            if (IsOptionChecked(TestSetupOption.SourceRegulation))
            {
                double measured;
                // The measured voltage goes into the log whether the check passes or fails.
                bool regulated = IsOutputRegulated(viewModel.Voltage, out measured);
                viewModel.OptionTestStatus = regulated ? "PASS" : "FAIL";
                AddTestprogressMessage(string.Format(CultureInfo.InvariantCulture, "Source regulation: {0} V measured, {1}", measured, viewModel.OptionTestStatus), regulated ? TestProgressItemType.Message : TestProgressItemType.Error);
                if (!regulated)
                {
                    // OnStartCommand catches this exception and reports FAIL, so none of the tests
                    // run.
                    throw new InvalidOperationException("Source regulation check failed: the output is not within 2 % of the nominal voltage");
                }
            }
            // The distortion check only records PASS or FAIL and logs a warning. A failure there
            // does not stop the run.
            if (IsOptionChecked(TestSetupOption.VoltageDistortionPretestVTHD))
            {
                MeasureVoltageDistortion();
            }
        }

        /// <summary>
        /// Reads the voltage harmonics of each phase ("fetc:arr:volt:harm?": fundamental first) into the
        /// THD tables: the absolute value, the value in % of the fundamental and PASS/FAIL against the
        /// IEC limit of each order; VTDHarmValues shows the total distortion.
        /// </summary>
        private void MeasureVoltageDistortion()
        {
            // Indexed by phase minus 1, matching the numbers from ApplicablePhases.
            var tables = new[] { viewModel.THDCollectionA, viewModel.THDCollectionB, viewModel.THDCollectionC };
            bool pass = true;
            foreach (int phase in ApplicablePhases())
            {
                CheckAbortOrPause();
                // The phase is selected before the fetch, so the array belongs to that phase.
                communicationService.Write("inst:nsel " + phase.ToString(CultureInfo.InvariantCulture));
                var amplitudes = ReadArray("fetc:arr:volt:harm?");
                var table = tables[phase - 1];
                // An empty reply gives a fundamental of 0, which makes every relative value 0.
                double fundamental = amplitudes.Count > 0 ? amplitudes[0] : 0;
                double sumOfSquares = 0;
                // Runs on the UI dispatcher because the table rows are bound. Invoke is
                // synchronous, so the VTHD text is written before the next phase is selected.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // The number of orders checked is the table's row count. Rows beyond the end
                    // of the reply get 0.
                    for (int i = 0; i < table.Count; i++)
                    {
                        double absolute = i < amplitudes.Count ? amplitudes[i] : 0;
                        // The relative value is in % of the fundamental. For example, a
                        // fundamental of 230 V and a 5th harmonic of 4.6 V give 2 %.
                        double relative = fundamental > 0 ? Math.Round(absolute / fundamental * 100, 3) : 0;
                        table[i].Absolue = Math.Round(absolute, 3);
                        table[i].Relative = i == 0 ? 100 : relative;
                        table[i].Limit = table[i].IEC;
                        // Each order passes when its % is at or below its IEC value. Row 0 is the
                        // fundamental, shown as 100 % with no status.
                        table[i].Status = i == 0 ? string.Empty : relative <= table[i].IEC ? "PASS" : "FAIL";
                        if (i > 0)
                        {
                            // VTHD is the square root of the sum of squared percentages; for
                            // example, orders at 3 % and 4 % give 5 %. pass is combined over every
                            // order of every phase.
                            sumOfSquares += relative * relative;
                            pass &= relative <= table[i].IEC;
                        }
                    }
                    viewModel.VTDHarmValues[phase - 1].Value = Math.Round(Math.Sqrt(sumOfSquares), 3).ToString(CultureInfo.InvariantCulture) + " %";
                });
            }
            // One status covers all phases together.
            viewModel.THDTestStatus = pass ? "PASS" : "FAIL";
            AddTestprogressMessage("Voltage distortion pre-test: " + viewModel.THDTestStatus, pass ? TestProgressItemType.Message : TestProgressItemType.Warning);
        }

        private void RunTest(IEC413TestType test)
        {
            // First throws if the test type has no entry, so every test that runs must appear in
            // TestSetpSelection, where OnStartCommand took it from.
            var option = viewModel.TestSetpSelection.First(x => x.TestType == test);
            AddTestprogressMessage(option.Text + " started", TestProgressItemType.Message);
            switch (test)
            {
                case IEC413TestType.FlatCurve:
                    RunCurve(FlatCurveTrace, FlatCurveFromParameters(), viewModel.FlatCurveParam);
                    break;
                case IEC413TestType.OverSwing:
                    RunCurve(OverSwingTrace, OverSwingFromParameters(), viewModel.OverSwingParam);
                    break;
                case IEC413TestType.FrequencySweep:
                    RunSweep();
                    break;
                case IEC413TestType.HarmonicsInterHarmonics:
                    // Individual harmonics and interharmonics run back to back and share one EUT
                    // status.
                    RunSingleFrequencies(viewModel.IndivisualHarmonicsCollections, viewModel.Indivisual_Param, "Harmonic");
                    RunSingleFrequencies(viewModel.InterHarmonicsCollection, viewModel.InterHarm_param, "Interharmonic");
                    break;
                case IEC413TestType.MeisterCurve:
                    RunMeister();
                    break;
            }
            AddTestprogressMessage(option.Text + " completed", TestProgressItemType.Message);
        }

        /// <summary>
        /// Loads the curve as a trace, applies it for the dwell time and returns to the sine for the
        /// pause time.
        /// </summary>
        private void RunCurve(string traceName, double[] points, ObservableCollectionEx<OptionList413> parameters)
        {
            // Samples are rounded to 4 decimals and joined with commas after the trace name in one
            // "trac:data" command.
            string data = string.Join(",", points.Select(x => Math.Round(x, 4).ToString(CultureInfo.InvariantCulture)));
            // The old trace is deleted before it is defined again, so a rerun with changed
            // parameters replaces its data.
            communicationService.Write("trace:del " + traceName);
            communicationService.Write("trac:def " + traceName);
            communicationService.Write("trac:data " + traceName + "," + data);
            // All phases are coupled and switched to the trace as their function.
            communicationService.Write("inst:coup all;:func " + traceName);
            // The voltage is captured while the curve is applied, so the Waveform tab shows the
            // distorted supply.
            CaptureVoltage();
            WaitSeconds(ParameterValue(parameters, IEC413TestParameters.DwellTime, 120), (second, total) => viewModel.TextProgress = string.Format(CultureInfo.InvariantCulture, "{0}: {1} of {2} s", traceName, second, total));
            // The output returns to the sine before the pause time, so the pause is a clean
            // supply.
            communicationService.Write("func sin");
            WaitSeconds(ParameterValue(parameters, IEC413TestParameters.PauseTime, 10), (second, total) => viewModel.TextProgress = string.Format(CultureInfo.InvariantCulture, "Pause {0} of {1} s", second, total));
        }

        /// <summary>
        /// Acquires the phase A voltage ("init:acq", "fetc:arr:volt?") for the Waveform tab.
        /// </summary>
        private void CaptureVoltage()
        {
            // Phase 1 is selected and the acquisition started in one line. The "*opc?" query waits
            // for the operation complete reply, so the fetch reads finished data.
            communicationService.Write("inst:nsel 1;:init:acq");
            communicationService.Read("*opc?");
            var samples = ReadArray("fetc:arr:volt?");
            Application.Current.Dispatcher.Invoke(() =>
            {
                var chartData = new ObservableCollection<ChartItem<double, float>>();
                for (int i = 0; i < samples.Count; i++)
                {
                    // Category is the sample index, not a time or angle.
                    chartData.Add(new ChartItem<double, float> { Category = i, Value = (float)samples[i] });
                }
                viewModel.ChartVoltData = chartData;
            });
        }

        private void ApplyInterharmonic(double frequency, double level)
        {
            // The level is in % of the nominal voltage. Frequency, level and state go in one line
            // with coupling on all phases, so every phase gets the interharmonic at once.
            communicationService.Write(string.Format(CultureInfo.InvariantCulture, "inst:coup all;:ihar:freq {0};:ihar:volt {1};:ihar:stat 1", frequency, level));
        }

        /// <summary>
        /// Steps through each sweep range in StepSize steps, spreading the dwell time per range over
        /// the steps, and records the current of each phase to find the resonance points.
        /// </summary>
        private void RunSweep()
        {
            // This dwell time applies to a whole range, not to each step.
            double dwellPerRange = ParameterValue(viewModel.SweepFrq_Param, IEC413TestParameters.DwellTime, 300);
            var phases = ApplicablePhases();
            // One list per phase, filled in sweep order, so neighbours in a list are neighbouring
            // frequencies.
            var currents = phases.ToDictionary(x => x, x => new List<ResonanceDataIEC413>());
            // ToList takes a snapshot, so edits to the table during a run do not break the loop.
            foreach (var row in viewModel.SweepFreqCollection.ToList())
            {
                var range = Range(row.Frequency);
                var frequencies = Steps(range[0], range[1], row.StepSize);
                // The range dwell is spread over the steps, never less than 1 s per step. For
                // example, 300 s over the 17 steps from 16.5 to 96.5 Hz gives about 17.6 s each.
                double dwell = Math.Max(1, dwellPerRange / frequencies.Count);
                foreach (double frequency in frequencies)
                {
                    CheckAbortOrPause();
                    // The interharmonic stays on between steps and between ranges, and is switched
                    // off only after the last range.
                    ApplyInterharmonic(frequency, row.Level);
                    WaitSeconds(dwell, (second, total) => viewModel.TextProgress = string.Format(CultureInfo.InvariantCulture, "Sweep {0} Hz at {1} %: {2} of {3} s", frequency, row.Level, second, total));
                    foreach (int phase in phases)
                    {
                        communicationService.Write("inst:nsel " + phase.ToString(CultureInfo.InvariantCulture));
                        // The current is measured after the dwell, once for each phase, at the
                        // frequency just applied.
                        currents[phase].Add(new ResonanceDataIEC413 { Frequency = frequency, Current = ReadDouble("meas:curr:ac?") });
                    }
                }
            }
            communicationService.Write("ihar:stat 0");
            Application.Current.Dispatcher.Invoke(() =>
            {
                var all = new[] { viewModel.FreqcurrentrescollectionA, viewModel.FreqcurrentrescollectionB, viewModel.FreqcurrentrescollectionC };
                var resonances = new[] { viewModel.ResCollectionA, viewModel.ResCollectionB, viewModel.ResCollectionC };
                foreach (int phase in phases)
                {
                    all[phase - 1].Clear();
                    resonances[phase - 1].Clear();
                    var points = currents[phase];
                    points.ForEach(x => all[phase - 1].Add(x));
                    // A resonance is a local peak, with the current more than 10 % above both
                    // neighbours. For example, 1.0, 1.2 and 1.0 A marks the middle point, since
                    // 1.2 > 1.1. The first and last points never qualify, and because one list
                    // spans all ranges, points at range boundaries are compared across them.
                    for (int i = 1; i < points.Count - 1; i++)
                    {
                        if (points[i].Current > points[i - 1].Current * 1.1 && points[i].Current > points[i + 1].Current * 1.1)
                        {
                            resonances[phase - 1].Add(points[i]);
                        }
                    }
                }
                viewModel.NoOfResonancePointsA = viewModel.ResCollectionA.Count;
                viewModel.NoOfResonancePointsB = viewModel.ResCollectionB.Count;
                viewModel.NoOfResonancePointsC = viewModel.ResCollectionC.Count;
            });
            // Logged after the synchronous Invoke, so the counts are already updated.
            AddTestprogressMessage(string.Format(CultureInfo.InvariantCulture, "Resonance points found: A {0}, B {1}, C {2}", viewModel.NoOfResonancePointsA, viewModel.NoOfResonancePointsB, viewModel.NoOfResonancePointsC), TestProgressItemType.Message);
        }

        private static List<double> Steps(double from, double to, string stepText)
        {
            double step;
            // A missing, unparsable, zero or negative step falls back to a tenth of the span, at
            // least 1 Hz. For example, 100 to 500 gives 40.
            if (!double.TryParse(stepText, NumberStyles.Float, CultureInfo.InvariantCulture, out step) || step <= 0)
            {
                step = Math.Max(1, (to - from) / 10);
            }
            var frequencies = new List<double>();
            // The step/1000 tolerance keeps the end point despite floating-point build-up. For
            // example, 100 to 500 in steps of 25 gives 17 values ending at 500. A start that is
            // not on the step grid stops short: 16.5 to 100 in steps of 5 ends at 96.5. If from is
            // greater than to, the list is empty.
            for (double frequency = from; frequency <= to + step / 1000; frequency += step)
            {
                // Rounded to 2 decimals for the commands and the display, while the loop keeps
                // adding to the unrounded value.
                frequencies.Add(Math.Round(frequency, 2));
            }
            return frequencies;
        }

        /// <summary>
        /// Applies each row's frequency at its level for the dwell time, then pauses without it.
        /// </summary>
        private void RunSingleFrequencies(ObservableCollectionEx<TestDataCollIEC413> rows, ObservableCollectionEx<OptionList413> parameters, string name)
        {
            // Defaults are 5 s of dwell and 1 s of pause when the parameters are missing.
            double dwell = ParameterValue(parameters, IEC413TestParameters.DwellTime, 5);
            double pause = ParameterValue(parameters, IEC413TestParameters.PauseTime, 1);
            foreach (var row in rows.ToList())
            {
                CheckAbortOrPause();
                // Only the first value of the frequency text is used. For harmonic and
                // interharmonic rows that is the single number they hold.
                double frequency = Range(row.Frequency)[0];
                ApplyInterharmonic(frequency, row.Level);
                WaitSeconds(dwell, (second, total) => viewModel.TextProgress = string.Format(CultureInfo.InvariantCulture, "{0} {1} Hz at {2} %: {3} of {4} s", name, frequency, row.Level, second, total));
                // Switched off before the pause, so each frequency is applied alone and the pause
                // is a plain sine.
                communicationService.Write("ihar:stat 0");
                WaitSeconds(pause, (second, total) => viewModel.TextProgress = string.Format(CultureInfo.InvariantCulture, "Pause {0} of {1} s", second, total));
            }
        }

        /// <summary>
        /// Steps through each Meister range at its level, dwell time per step, pause between ranges.
        /// </summary>
        private void RunMeister()
        {
            // Here the dwell time applies to each step, unlike the sweep, where it is spread over
            // a range.
            double dwell = ParameterValue(viewModel.Meister_Param, IEC413TestParameters.DwellTime, 5);
            double pause = ParameterValue(viewModel.Meister_Param, IEC413TestParameters.PauseTime, 1);
            foreach (var row in viewModel.MeisterCollection.ToList())
            {
                var range = Range(row.Frequency);
                // The interharmonic stays on while the steps of one range run.
                foreach (double frequency in Steps(range[0], range[1], row.StepSize))
                {
                    CheckAbortOrPause();
                    ApplyInterharmonic(frequency, row.Level);
                    WaitSeconds(dwell, (second, total) => viewModel.TextProgress = string.Format(CultureInfo.InvariantCulture, "Meister {0} Hz at {1} %: {2} of {3} s", frequency, row.Level, second, total));
                }
                // Switched off between ranges, so each pause is a plain sine.
                communicationService.Write("ihar:stat 0");
                WaitSeconds(pause, (second, total) => viewModel.TextProgress = string.Format(CultureInfo.InvariantCulture, "Pause {0} of {1} s", second, total));
            }
        }

        /// <summary>
        /// With "Prompt operator for EUT status" checked, asks whether the EUT kept working; else PASS.
        /// </summary>
        private string AskEutStatus(IEC413TestType test)
        {
            // With the option off, every test counts as passed without asking.
            if (!IsOptionChecked(TestSetupOption.PromptUserforEutStatus))
            {
                return "PASS";
            }
            string text = viewModel.TestSetpSelection.First(x => x.TestType == test).Text;
            // The dialog runs on the UI thread through Invoke, which blocks the worker until the
            // operator answers. Yes is only the starting value of answer.
            var answer = MessageBoxResult.Yes;
            Application.Current.Dispatcher.Invoke(() =>
                answer = MessageBox.Show("Did the EUT operate normally during the " + text + "?", "EN/IEC 61000-4-13", MessageBoxButton.YesNo, MessageBoxImage.Question));
            // Only Yes counts as a pass. Any other answer is FAIL.
            string status = answer == MessageBoxResult.Yes ? "PASS" : "FAIL";
            AddTestprogressMessage(text + ": EUT status " + status, status == "PASS" ? TestProgressItemType.Message : TestProgressItemType.Warning);
            return status;
        }

        private void OnPauseResume()
        {
            // Ignored when no test is running.
            if (!viewModel.IsTestRunning)
            {
                return;
            }
            // The button text doubles as the state: "Pause" means the test is running.
            if (viewModel.PauseResumeText == "Pause")
            {
                // The event is reset first, so the worker blocks at its next check. The
                // interharmonic is then switched off, so nothing extra is applied while paused.
                pauseEvent.Reset();
                communicationService.Write("ihar:stat 0");
                viewModel.PauseResumeText = "Resume";
                viewModel.TestProgressHeading = "Test is Paused";
                AddTestprogressMessage("Test paused", TestProgressItemType.Message);
            }
            else
            {
                viewModel.PauseResumeText = "Pause";
                viewModel.TestProgressHeading = "Test is in Progress";
                AddTestprogressMessage("Test resumed", TestProgressItemType.Message);
                // The event is set last, after the texts change, so the worker resumes only once
                // the UI shows the test as running.
                pauseEvent.Set();
            }
        }

        /// <summary>
        /// Stops a running test on the source; called by the Abort button.
        /// </summary>
        public void OnAbortCommand()
        {
            // Cancel comes first, then pauseEvent is set, so a paused worker wakes up and sees the
            // cancellation instead of waiting.
            cancelTokenSource.Cancel();
            pauseEvent.Set();
            // "abort" and interharmonic off are sent at once, without waiting for the worker to
            // reach a check. The finally block in OnStartCommand later restores the sine.
            communicationService.Write("abort");
            communicationService.Write("ihar:stat 0");
            viewModel.TextProgress = "Test Execution is Aborted";
            viewModel.TestStatus = "ABORT";
            // IsTestRunning is cleared at once, so pause and resume are ignored from here on.
            viewModel.IsTestRunning = false;
            controller.NotifyToStatusBar("EN/IEC 61000-4-13 test aborted by user");
        }

        private void OnSaveTestFile()
        {
            // A null file name means the dialog was cancelled.
            string fileName = ShowSaveFileDialog("IEC413", "IEC 61000-4-13 test file|*.IEC413");
            if (fileName == null)
            {
                return;
            }
            // Writes into the shared IEC61000413Mode object from DeviceContext, and then saves
            // that object.
            var settings = DeviceContext.Instance.IEC61000413Mode;
            var eutClass = viewModel.EutEmc.FirstOrDefault(x => x.IsChecked);
            settings.NominalFreq = viewModel.SelectedFreq;
            settings.NominalVoltage = viewModel.Voltage;
            // The class is stored by its display text. OnOpenTestFile matches it against Text
            // again.
            settings.EutEmcClass = eutClass == null ? null : eutClass.Text;
            settings.OperatorObservations = viewModel.OperatorObservations;
            // The single UserData is wrapped in a collection for the file.
            settings.UserDataCollections = new ObservableCollectionEx<UserData> { viewModel.UserData };
            // The test selection and level tables are put into new collections for the file.
            settings.TestSetpSelection = new ObservableCollectionEx<OptionList413>(viewModel.TestSetpSelection);
            settings.SweepFreqCollection = new ObservableCollectionEx<TestDataCollIEC413>(viewModel.SweepFreqCollection);
            settings.IndivisualHarmonicsCollections = new ObservableCollectionEx<TestDataCollIEC413>(viewModel.IndivisualHarmonicsCollections);
            settings.InterHarmonicsCollection = new ObservableCollectionEx<TestDataCollIEC413>(viewModel.InterHarmonicsCollection);
            settings.MeisterCollection = new ObservableCollectionEx<TestDataCollIEC413>(viewModel.MeisterCollection);
            SaveTestFile(settings, fileName);
        }

        private void OnOpenTestFile()
        {
            string fileName = ShowOpenFileDialog("IEC413", "IEC 61000-4-13 test file|*.IEC413");
            // A cancelled dialog or a failed load returns without changing anything.
            var settings = fileName == null ? null : OpenTestFile<IEC61000413Model>(fileName);
            if (settings == null)
            {
                return;
            }
            // The loaded settings replace the shared mode object, so a later save starts from
            // them.
            DeviceContext.Instance.IEC61000413Mode = settings;
            Application.Current.Dispatcher.Invoke(() =>
            {
                // FromCode while the saved class is checked keeps the handler from calling
                // LoadTestLevels, so the saved tables are not overwritten; FromUI is restored
                // right after. Class text that matches no option leaves none checked, which
                // selects the class 2 levels.
                viewModel.IsUserActionForEUTEMCClass = UserActionValue.FromCode;
                viewModel.EutEmc.ToList().ForEach(x => x.IsChecked = x.Text == settings.EutEmcClass);
                viewModel.IsUserActionForEUTEMCClass = UserActionValue.FromUI;
                viewModel.IsUserDefinedEMCClass = SelectedClass() == EUTEMCClass.UserX;
                // A saved voltage or frequency of 0 keeps the current value.
                viewModel.Voltage = settings.NominalVoltage > 0 ? settings.NominalVoltage : viewModel.Voltage;
                viewModel.SelectedFreq = settings.NominalFreq > 0 ? settings.NominalFreq : viewModel.SelectedFreq;
                viewModel.OperatorObservations = settings.OperatorObservations;
                // Missing user data gives a new, empty UserData.
                viewModel.UserData = settings.UserDataCollections.FirstOrDefault() ?? new UserData();
                // Options are matched by TestType. Saved entries with no matching option are
                // ignored, and options that were not saved keep their current state.
                foreach (var saved in settings.TestSetpSelection)
                {
                    var option = viewModel.TestSetpSelection.FirstOrDefault(x => x.TestType == saved.TestType);
                    if (option != null)
                    {
                        option.IsChecked = saved.IsChecked;
                    }
                }
                // Each table is replaced by the saved rows, even when the saved list is empty.
                Copy(settings.SweepFreqCollection, viewModel.SweepFreqCollection);
                Copy(settings.IndivisualHarmonicsCollections, viewModel.IndivisualHarmonicsCollections);
                Copy(settings.InterHarmonicsCollection, viewModel.InterHarmonicsCollection);
                Copy(settings.MeisterCollection, viewModel.MeisterCollection);
                // The file name is stored so the report shows which test file was used.
                viewModel.IEC413ReportModel.SelectedTestFile = fileName;
                // Redraws the previews with the restored nominal voltage.
                ShowTestWaveforms();
            });
        }

        private static void Copy(IEnumerable<TestDataCollIEC413> from, ObservableCollectionEx<TestDataCollIEC413> to)
        {
            // The collection is cleared and refilled in place, so bindings stay on the same
            // collection object.
            to.Clear();
            foreach (var row in from)
            {
                to.Add(row);
            }
        }

        private string Selected(IEC413TestType test)
        {
            // Gives "Yes" when the test is checked in the list now, even if it did not run.
            return viewModel.TestSetpSelection.Any(x => x.TestType == test && x.IsChecked) ? "Yes" : "No";
        }

        private string Result(IEC413TestType test)
        {
            string result;
            // Empty when the test did not run in the last run, or when no run has taken place yet.
            return testResults.TryGetValue(test, out result) ? result : string.Empty;
        }

        private void OnPrintReport()
        {
            var report = viewModel.IEC413ReportModel;
            var eutClass = viewModel.EutEmc.FirstOrDefault(x => x.IsChecked);
            // The shared fields come first: user data, operator observations and the overall
            // status.
            FillCommonReportFields(report, viewModel.UserData, viewModel.OperatorObservations, viewModel.TestStatus);
            report.SelectedTestType = "Harmonics and Interharmonics Test";
            report.TestStdEdition = "EN/IEC 61000-4-13";
            report.NominalVolt = viewModel.Voltage.ToString(CultureInfo.InvariantCulture) + " Vrms";
            report.NominalFreq = viewModel.SelectedFreq.ToString(CultureInfo.InvariantCulture) + " Hz";
            report.EUT = eutClass == null ? string.Empty : eutClass.Text;
            report.FcuvSelected = Selected(IEC413TestType.FlatCurve);
            report.FcuvStatus = Result(IEC413TestType.FlatCurve);
            report.OwsSelected = Selected(IEC413TestType.OverSwing);
            report.OwsStatus = Result(IEC413TestType.OverSwing);
            report.SweepSelected = Selected(IEC413TestType.FrequencySweep);
            report.SweepStatus = Result(IEC413TestType.FrequencySweep);
            report.HarmonicsSelected = Selected(IEC413TestType.HarmonicsInterHarmonics);
            report.HarmonicsStatus = Result(IEC413TestType.HarmonicsInterHarmonics);
            report.MeisterSelected = Selected(IEC413TestType.MeisterCurve);
            report.MeisterStatus = Result(IEC413TestType.MeisterCurve);
            report.PromptSelected = IsOptionChecked(TestSetupOption.PromptUserforEutStatus) ? "Yes" : "No";
            report.IEC725Selected = IsOptionChecked(TestSetupOption.IEC725ReferenceImpedence) ? "Yes" : "No";
            report.VoltageDisSelected = IsOptionChecked(TestSetupOption.VoltageDistortionPretestVTHD) ? "Yes" : "No";
            report.RegCheckSelected = IsOptionChecked(TestSetupOption.SourceRegulation) ? "Yes" : "No";
            // Uses a default of 0, so a missing or unparsable parameter is reported as 0 instead
            // of a class default.
            report.Fdwell = ParameterValue(viewModel.FlatCurveParam, IEC413TestParameters.DwellTime, 0).ToString(CultureInfo.InvariantCulture);
            report.Fpause = ParameterValue(viewModel.FlatCurveParam, IEC413TestParameters.PauseTime, 0).ToString(CultureInfo.InvariantCulture);
            report.Flevel = ParameterValue(viewModel.FlatCurveParam, IEC413TestParameters.Level, 0).ToString(CultureInfo.InvariantCulture);
            report.SDwell = ParameterValue(viewModel.OverSwingParam, IEC413TestParameters.DwellTime, 0).ToString(CultureInfo.InvariantCulture);
            report.Spause = ParameterValue(viewModel.OverSwingParam, IEC413TestParameters.PauseTime, 0).ToString(CultureInfo.InvariantCulture);
            report.Harm3 = ParameterValue(viewModel.OverSwingParam, IEC413TestParameters.ThirdHarmonics, 0).ToString(CultureInfo.InvariantCulture);
            report.Phase3 = ParameterValue(viewModel.OverSwingParam, IEC413TestParameters.ThirdHarmonicsPhaseAngle, 0).ToString(CultureInfo.InvariantCulture);
            report.Harm5 = ParameterValue(viewModel.OverSwingParam, IEC413TestParameters.FifthHarmonics, 0).ToString(CultureInfo.InvariantCulture);
            report.Phase5 = ParameterValue(viewModel.OverSwingParam, IEC413TestParameters.FifthHarmonicsPhaseAngle, 0).ToString(CultureInfo.InvariantCulture);
            report.Sweepfreqdwell = ParameterValue(viewModel.SweepFrq_Param, IEC413TestParameters.DwellTime, 0).ToString(CultureInfo.InvariantCulture);
            // Both sweep dwell fields carry the same value.
            report.sweepdwell = report.Sweepfreqdwell;
            report.Indidwell = ParameterValue(viewModel.Indivisual_Param, IEC413TestParameters.DwellTime, 0).ToString(CultureInfo.InvariantCulture);
            report.Indipause = ParameterValue(viewModel.Indivisual_Param, IEC413TestParameters.PauseTime, 0).ToString(CultureInfo.InvariantCulture);
            report.Interdwell = ParameterValue(viewModel.InterHarm_param, IEC413TestParameters.DwellTime, 0).ToString(CultureInfo.InvariantCulture);
            report.Interpause = ParameterValue(viewModel.InterHarm_param, IEC413TestParameters.PauseTime, 0).ToString(CultureInfo.InvariantCulture);
            report.Misterdwell = ParameterValue(viewModel.Meister_Param, IEC413TestParameters.DwellTime, 0).ToString(CultureInfo.InvariantCulture);
            report.Misterpause = ParameterValue(viewModel.Meister_Param, IEC413TestParameters.PauseTime, 0).ToString(CultureInfo.InvariantCulture);
            // A null VTHD value becomes an empty string. Otherwise this is the text
            // MeasureVoltageDistortion wrote, such as "2.345 %".
            report.VtdhA = viewModel.VTDHarmValues[0].Value == null ? string.Empty : viewModel.VTDHarmValues[0].Value.ToString();
            report.VtdhB = viewModel.VTDHarmValues[1].Value == null ? string.Empty : viewModel.VTDHarmValues[1].Value.ToString();
            report.VtdhC = viewModel.VTDHarmValues[2].Value == null ? string.Empty : viewModel.VTDHarmValues[2].Value.ToString();
            // The collections are handed to the report model as they are, so the report shows the
            // rows as they stand at print time.
            report.THDCollectionA = viewModel.THDCollectionA;
            report.THDCollectionB = viewModel.THDCollectionB;
            report.THDCollectionC = viewModel.THDCollectionC;
            report.SweepFreqCollection = viewModel.SweepFreqCollection;
            report.IndivisualHarmonicsCollections = viewModel.IndivisualHarmonicsCollections;
            report.InterHarmonicsCollection = viewModel.InterHarmonicsCollection;
            report.MeisterCollection = viewModel.MeisterCollection;
            report.ResCollectionA = viewModel.ResCollectionA;
            report.ResCollectionB = viewModel.ResCollectionB;
            report.ResCollectionC = viewModel.ResCollectionC;
            // The layout is built on the UI thread. Each field and table name string matches a
            // report model property set above, so renaming one side needs the other to change too.
            // Only the phase A resonance table is in the layout.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var iecReport = new IecTestReport("IEC413Report", "EN/IEC 61000-4-13 Harmonics and Interharmonics Test Report")
                    .WithField("Test Standard", "TestStdEdition")
                    .WithField("Nominal Voltage", "NominalVolt")
                    .WithField("Nominal Frequency", "NominalFreq")
                    .WithField("EUT Class", "EUT")
                    .WithField("Flat Top Curve (selected)", "FcuvSelected")
                    .WithField("Flat Top Curve Result", "FcuvStatus")
                    .WithField("Flat Top Level (%)", "Flevel")
                    .WithField("Overswing Curve (selected)", "OwsSelected")
                    .WithField("Overswing Curve Result", "OwsStatus")
                    .WithField("3rd Harmonic (%) / Phase", "Harm3")
                    .WithField("5th Harmonic (%) / Phase", "Harm5")
                    .WithField("Frequency Sweep (selected)", "SweepSelected")
                    .WithField("Frequency Sweep Result", "SweepStatus")
                    .WithField("Harmonics and Interharmonics (selected)", "HarmonicsSelected")
                    .WithField("Harmonics and Interharmonics Result", "HarmonicsStatus")
                    .WithField("Meister Curve (selected)", "MeisterSelected")
                    .WithField("Meister Curve Result", "MeisterStatus")
                    .WithField("VTHD Phase A", "VtdhA")
                    .WithField("VTHD Phase B", "VtdhB")
                    .WithField("VTHD Phase C", "VtdhC")
                    .WithTable("Frequency Sweep", "SweepFreqCollection", "Frequency (Hz)|=Fields.Frequency", "Level (%)|=Fields.Level", "Step (Hz)|=Fields.StepSize")
                    .WithTable("Individual Harmonics", "IndivisualHarmonicsCollections", "Frequency (Hz)|=Fields.Frequency", "Level (%)|=Fields.Level", "Order|=Fields.StepSize")
                    .WithTable("Interharmonics", "InterHarmonicsCollection", "Frequency (Hz)|=Fields.Frequency", "Level (%)|=Fields.Level")
                    .WithTable("Meister Curve", "MeisterCollection", "Frequency (Hz)|=Fields.Frequency", "Level (%)|=Fields.Level", "Step (Hz)|=Fields.StepSize")
                    .WithTable("Resonance Points Phase A", "ResCollectionA", "Frequency (Hz)|=Fields.Frequency", "Current (A)|=Fields.Current");
                // Hands the layout, the filled report model and the view's report control to
                // ShowReport.
                ShowReport(iecReport, report, view.IECTestStandardReport.iecReport);
            });
        }
    }
}
