/*
 * Sets up the Airbus ABD0100.1.8 software test screen when it is created. It fills the
 * test-frequency list and, outside DC mode, preselects an entry from the device's present
 * frequency. It then builds the EUT parameter rows from per-phase value arrays and enables the run
 * button. The frequency data comes from the shared DeviceContext steady state, and the list is
 * rebuilt on the UI dispatcher.
 */
namespace NorveRex.Views.TestStandards.AirbusABD010018.Software
{
    using NorveRex.PresentationEntities;
    using NorveRex.Views.TestStandards.Core;
    using NorveRex.Views.TestStandards.Entities;
    using PowerSeries.Common.Enums;
    using PowerSeries.Common.Logging;
    using System;
    using System.Windows;

    /// <summary>
    /// View model for the Airbus ABD0100.1.8 software test screen: the test frequencies of its 400 Hz
    /// and 360-800 Hz categories and the EUT parameter rows, on top of the shared test-standard base.
    /// </summary>
    public class AirbusABD010018SoftwareViewModel : TestStandardBaseViewModel
    {
        public AirbusABD010018SoftwareViewModel()
        {
            TestStandardSoftwareMeasurementsData = new TestStandardSoftwareMeasurementsData();
            // Frequencies are filled before the EUT rows, and both run during construction, so
            // building this view model needs a running WPF Application whose Dispatcher can be
            // invoked.
            LoadFrequencies();
            LoadEUTParametrs();
            IsRunBtnEnable = true;
        }

        /// <summary>
        /// The measurements of the test, for the report.
        /// </summary>
        public TestStandardSoftwareMeasurementsData TestStandardSoftwareMeasurementsData { get; set; }

        /// <summary>
        /// Rebuilds the seven EUT rows from the per-phase arrays; only the inrush row starts visible.
        /// </summary>
        public void LoadEUTParametrs()
        {
            // Clearing first lets the method be called again without doubling the rows. Indexes 0,
            // 1 and 2 of each array become phases A, B and C, so every array needs at least three
            // entries.
            EUTParametersCollections.Clear();
            EUTParametersCollections.Add(new EUTParameters { EUTParameterType = new EUTParameterType { Name = "Volt RMS (V)", Type = EUTParamType.VoltRMS }, PhaseA = voltRMS[0], PhaseB = voltRMS[1], PhaseC = voltRMS[2], IsVisible = false });
            EUTParametersCollections.Add(new EUTParameters { EUTParameterType = new EUTParameterType { Name = "Curr RMS (A)", Type = EUTParamType.CurrRMS }, PhaseA = currRMS[0], PhaseB = currRMS[1], PhaseC = currRMS[2], IsVisible = false });
            EUTParametersCollections.Add(new EUTParameters { EUTParameterType = new EUTParameterType { Name = "App. Power (VA)", Type = EUTParamType.AppPower }, PhaseA = appPower[0], PhaseB = appPower[1], PhaseC = appPower[2], IsVisible = false });
            EUTParametersCollections.Add(new EUTParameters { EUTParameterType = new EUTParameterType { Name = "Inrush Current", Type = EUTParamType.InrushCurr }, PhaseA = inRushCurrent[0], PhaseB = inRushCurrent[1], PhaseC = inRushCurrent[2], IsVisible = true });
            EUTParametersCollections.Add(new EUTParameters { EUTParameterType = new EUTParameterType { Name = "Power Factor", Type = EUTParamType.Powerfactor }, PhaseA = powerFactor[0], PhaseB = powerFactor[1], PhaseC = powerFactor[2], IsVisible = false });
            EUTParametersCollections.Add(new EUTParameters { EUTParameterType = new EUTParameterType { Name = "Current Distortion (%)", Type = EUTParamType.CurrDist }, PhaseA = currentDistortion[0], PhaseB = currentDistortion[1], PhaseC = currentDistortion[2], IsVisible = false });
            EUTParametersCollections.Add(new EUTParameters { EUTParameterType = new EUTParameterType { Name = "Voltage Distortion(%)", Type = EUTParamType.VoltDist }, PhaseA = voltageDistoration[0], PhaseB = voltageDistoration[1], PhaseC = voltageDistoration[2], IsVisible = false });
        }

        /// <summary>
        /// 360 to 800 Hz in 40 Hz steps; outside DC the entry nearest below the source frequency is
        /// selected.
        /// </summary>
        public void LoadFrequencies()
        {
            try
            {
                // Dispatcher.Invoke runs the refill synchronously on the UI thread, so the list
                // and selection are in place when the method returns.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    TestFrequencies.Clear();
                    // i runs from 9 to 20, giving 12 entries from 9*40 = 360 up to 20*40 = 800.
                    for (int i = 9; i <= 20; i++)
                    {
                        TestFrequencies.Add(i * 40);
                    }
                    // In DC mode neither Frequency nor the selected entry is changed.
                    if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
                    {
                        Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
                        // Dividing by 40 and subtracting 9 maps a frequency to its list index. 400
                        // Hz gives 10 - 9 = 1, which is 400, and 415 Hz truncates to 10 and also
                        // picks 400.
                        int selectFreqIndex = (int)(DeviceContext.Instance.SteadyState.Frequency.CurrentValue / 40) - 9;
                        // Clamping puts out-of-range frequencies on the ends of the list. 50 Hz
                        // gives 1 - 9 = -8 and selects 360, and 1000 Hz gives 16 and selects 800.
                        selectFreqIndex = Math.Max(0, Math.Min(selectFreqIndex, TestFrequencies.Count - 1));
                        SelectedtestFrequency = TestFrequencies[selectFreqIndex];
                    }
                });
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so construction still completes, possibly with
                // a partly filled list.
                Logger.Log(ex, ex.Message);
            }
        }
    }
}
