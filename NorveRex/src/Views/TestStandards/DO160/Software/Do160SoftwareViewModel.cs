/*
 * Prepares the data the DO-160 software test screen shows before a run. The constructor first
 * fills the selectable test frequency list, then rebuilds the table of per-phase equipment
 * readings, and only then enables the run button. The frequency list is rebuilt on the WPF
 * dispatcher. Outside DC voltage mode, the entry at or below the device's present frequency is
 * selected. Each readings row takes its phase A, B and C values from index 0, 1 and 2 of a
 * matching per-phase array.
 */
using Unity;
using NorveRex.PresentationEntities;
using NorveRex.Views.TestStandards.Core;
using NorveRex.Views.TestStandards.Entities;
using PowerSeries.Common;
using PowerSeries.Common.Enums;
using PowerSeries.Common.Logging;
using PowerSeries.Core.Mvvm;
using System;
using System.Linq;
using System.Windows;


namespace NorveRex.Views.TestStandards.DO160.Software
{
    public class Do160SoftwareViewModel : TestStandardBaseViewModel
    {
        public Do160SoftwareViewModel()
            : base()
        {
            new TestStandardSoftwareMeasurementsData();

            LoadFrequencies();
            LoadEUTParametrs();

            // Set after both load calls return, but LoadFrequencies catches and logs its own
            // failures, so the button is enabled even when the frequency list could not be built.
            IsRunBtnEnable = true;
        }

        public TestStandardSoftwareMeasurementsData TestStandardSoftwareMeasurementsData { get; set; }

        public void LoadEUTParametrs()
        {
            // Clearing first keeps repeated calls from stacking duplicate rows, so the table
            // always ends with the same seven rows in this order.
            EUTParametersCollections.Clear();
            EUTParametersCollections.Add(new EUTParameters() { EUTParameterType = new EUTParameterType() { Name = "Volt RMS (V)" },PhaseA=voltRMS[0],PhaseB=voltRMS[1],PhaseC=voltRMS[2], IsVisible= false});

            EUTParametersCollections.Add(new EUTParameters() { EUTParameterType = new EUTParameterType() { Name = "Curr RMS (A)" }, PhaseA = currRMS[0], PhaseB = currRMS[1], PhaseC = currRMS[2], IsVisible = false });
            EUTParametersCollections.Add(new EUTParameters() { EUTParameterType = new EUTParameterType() { Name = "App. Power (VA)" }, PhaseA = appPower[0], PhaseB = appPower[1], PhaseC = appPower[2], IsVisible = false });
            // Only the inrush current row is marked visible; the other six rows stay in the
            // collection with IsVisible false.
            EUTParametersCollections.Add(new EUTParameters() { EUTParameterType = new EUTParameterType() { Name = "Inrush Current" }, PhaseA = inRushCurrent[0], PhaseB = inRushCurrent[1], PhaseC = inRushCurrent[2], IsVisible = true });
            EUTParametersCollections.Add(new EUTParameters() { EUTParameterType = new EUTParameterType() { Name = "Power Factor" }, PhaseA = powerFactor[0], PhaseB = powerFactor[1], PhaseC = powerFactor[2], IsVisible = false });
            EUTParametersCollections.Add(new EUTParameters() { EUTParameterType = new EUTParameterType() { Name = "Current Distortion (%)" }, PhaseA = currentDistortion[0], PhaseB = currentDistortion[1], PhaseC = currentDistortion[2], IsVisible = false });
            EUTParametersCollections.Add(new EUTParameters() { EUTParameterType = new EUTParameterType() { Name = "Voltage Distortion(%)" }, PhaseA = voltageDistoration[0], PhaseB = voltageDistoration[1], PhaseC = voltageDistoration[2], IsVisible = false });
        }

        public void LoadFrequencies()
        {
            try
            {
                // Invoke runs the rebuild synchronously on the UI dispatcher, so the list and
                // selection are already updated when LoadFrequencies returns.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    TestFrequencies.Clear();

                    int selectFreqIndex = 0;

                    // 360 Hz
                    TestFrequencies.Add(360);
                    //populate the frequencies in a loop from 400Hz to 800Hz with a increment of 50Hz
                    for (int i = 8; i <= 16; i++)
                    {
                        // i runs from 8 to 16, giving 400, 450 ... 800 Hz. With 360 first, the
                        // list holds ten values, and index n (n ≥ 1) holds 350 + 50n.
                        double frequency = i * 50;
                        TestFrequencies.Add(frequency);
                    }
                    
                    // if AC Voltage Mode
                    if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
                    {
                        // get the current frequency in maint.
                        Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;

                        // determine what the selected frequency is
                        selectFreqIndex = (int)(DeviceContext.Instance.SteadyState.Frequency.CurrentValue / 50) - 7;
                        // The index truncates the device frequency divided by 50 and subtracts 7,
                        // matching the list layout. For example, 400 Hz gives 8 - 7 = 1 (400), 360
                        // Hz gives 0 (360), and 625 Hz gives 12 - 7 = 5 (600), so in-between
                        // values take the step below. Anything under 350 Hz goes negative and is
                        // clamped to 0.
                        if (selectFreqIndex < 0)
                        {
                            selectFreqIndex = 0;
                        }
                        // At 850 Hz and above the index passes 9 and is clamped to the last entry.
                        // For example, 1000 Hz gives 20 - 7 = 13, clamped to 9 (800 Hz).
                        if (selectFreqIndex > TestFrequencies.Count - 1)
                        {
                            selectFreqIndex = TestFrequencies.Count - 1;
                        }

                        // select this item
                        SelectedtestFrequency = TestFrequencies[selectFreqIndex];
                    }
                }));

            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the list can be left partly filled with no
                // selection made.
                Logger.Log(ex, ex.Message);
            }
        }


    }
}
