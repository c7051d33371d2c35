/*
 * Backs the Boeing 787 software test view. On construction it creates an empty measurement data
 * object and fills TestFrequencies with a fixed 360 to 800 Hz list. It then preselects the list
 * entry matching the device's present frequency, fills EUTParametersCollections with seven
 * per-phase rows and enables the run button. Both loaders clear their list before refilling it, so
 * they can be called again to rebuild it.
 */
using NorveRex.Views.TestStandards.Core;
using NorveRex.Views.TestStandards.Entities;
using PowerSeries.Common;
using PowerSeries.Common.Enums;
using PowerSeries.Common.Logging;
using System;

namespace NorveRex.Views.TestStandards.Boeing787.Software
{
    public class Boeing787SoftwareViewModel : TestStandardBaseViewModel
    {
       
        public Boeing787SoftwareViewModel()
        {
            TestStandardSoftwareMeasurementsData = new TestStandardSoftwareMeasurementsData();
            LoadFrequencies();
            LoadEUTParametrs();
            IsRunBtnEnable = true;
        }

        public TestStandardSoftwareMeasurementsData TestStandardSoftwareMeasurementsData { get; set; }

        /// <summary>
        /// Each row takes elements 0, 1 and 2 of its source array as phases A, B and C, so every
        /// array needs at least three entries when this runs.
        /// </summary>
        public void LoadEUTParametrs()
        {
            EUTParametersCollections.Clear();          
            EUTParametersCollections.Add(new EUTParameters() { EUTParameterType = new EUTParameterType() { Name = "Volt RMS (V)" }, PhaseA = voltRMS[0], PhaseB = voltRMS[1], PhaseC = voltRMS[2], IsVisible = false });
            EUTParametersCollections.Add(new EUTParameters() { EUTParameterType = new EUTParameterType() { Name = "Curr RMS (A)" }, PhaseA = currRMS[0], PhaseB = currRMS[1], PhaseC = currRMS[2], IsVisible = false });
            EUTParametersCollections.Add(new EUTParameters() { EUTParameterType = new EUTParameterType() { Name = "App. Power (VA)" }, PhaseA = appPower[0], PhaseB = appPower[1], PhaseC = appPower[2], IsVisible = false });
            // Inrush Current is the only row created visible; the other six start hidden.
            EUTParametersCollections.Add(new EUTParameters() { EUTParameterType = new EUTParameterType() { Name = "Inrush Current" }, PhaseA = inRushCurrent[0], PhaseB = inRushCurrent[1], PhaseC = inRushCurrent[2], IsVisible = true });
            EUTParametersCollections.Add(new EUTParameters() { EUTParameterType = new EUTParameterType() { Name = "Power Factor" }, PhaseA = powerFactor[0], PhaseB = powerFactor[1], PhaseC = powerFactor[2], IsVisible = false });
            EUTParametersCollections.Add(new EUTParameters() { EUTParameterType = new EUTParameterType() { Name = "Current Distortion (%)" }, PhaseA = currentDistortion[0], PhaseB = currentDistortion[1], PhaseC = currentDistortion[2], IsVisible = false });
            EUTParametersCollections.Add(new EUTParameters() { EUTParameterType = new EUTParameterType() { Name = "Voltage Distortion(%)" }, PhaseA = voltageDistoration[0], PhaseB = voltageDistoration[1], PhaseC = voltageDistoration[2], IsVisible = false });
        }

        /// <summary>
        /// Any exception is logged and swallowed, including one thrown inside the dispatcher
        /// delegate, which Invoke passes back to this caller.
        /// </summary>
        public void LoadFrequencies()
        {
            try
            {
                // Invoke runs the delegate synchronously on the UI thread, so the collection and
                // properties change there and the method returns only after the list is rebuilt.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    TestFrequencies.Clear();
                    int m = 0;
                    // Twelve entries in 40 Hz steps: i from 9 to 20 gives 360, 400, ... 800.
                    for (int i = 9; i <= 20; i++)
                    {
                        TestFrequencies.Add((double)(i * 40)); //360 - 800 Hz
                    }
                    // In DC mode Frequency and SelectedtestFrequency keep their earlier values;
                    // only the list is rebuilt.
                    if (PresentationEntities.DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.Dc)
                    {
                        Frequency = PresentationEntities.DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
                        // Frequency gets the raw device value, while the selection snaps to the
                        // list by truncating division: 415 Hz gives (int)10.375 - 9 = 1, which
                        // selects 400 Hz.
                        m = (int)(PresentationEntities.DeviceContext.Instance.SteadyState.Frequency.CurrentValue / 40d) - 9;    //Find the frequency difference to minimum frequency 360 Hz                   
                        // Clamp to the list bounds: 60 Hz gives 1 - 9 = -8, clamped to index 0
                        // (360 Hz); 1000 Hz gives 25 - 9 = 16, clamped to index 11 (800 Hz).
                        if (m < 0) { m = 0; }
                        if (m > TestFrequencies.Count - 1) { m = TestFrequencies.Count - 1; }
                        SelectedtestFrequency = TestFrequencies[m];                        
                    }
                }));
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }       
    }
}
