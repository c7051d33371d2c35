/*
 * Sets up the view model for a software test screen. The constructor creates the measurements data
 * object, fills the list of selectable test frequencies, builds the table of parameter rows and
 * enables the run button. LoadFrequencies rebuilds the frequency list on the UI thread. Unless the
 * device is in DC voltage mode, it then copies the device's present frequency into Frequency and
 * selects the list entry closest to it. LoadEUTParametrs replaces the parameter rows with seven
 * fixed rows. Each loader clears its collection first, so either can be called again later.
 */
namespace NorveRex.Views.TestStandards.AirbusABDA350.Software
{
    using NorveRex.PresentationEntities;
    using NorveRex.Views.TestStandards.AirbusABDA350.Software.Revisions;
    using NorveRex.Views.TestStandards.Core;
    using NorveRex.Views.TestStandards.Entities;
    using PowerSeries.Common.Enums;
    using PowerSeries.Common.Logging;
    using System;
    using System.Windows;
    
    public class AirbusABDA350SoftwareViewModel : TestStandardBaseViewModel
    {
         #region Constructor

        /// <summary>
        /// Neither loader reads anything the other writes, so their order here does not matter.
        /// TestStandardSoftwareMeasurementsData is assigned first, so it is non-null once
        /// construction finishes.
        /// </summary>
        public AirbusABDA350SoftwareViewModel()
        {
            TestStandardSoftwareMeasurementsData = new TestStandardSoftwareMeasurementsData();
            LoadFrequencies();
            LoadEUTParametrs();
            IsRunBtnEnable = true;
        }

        #endregion
        
        public TestStandardSoftwareMeasurementsData TestStandardSoftwareMeasurementsData { get; set; }

        /// <summary>
        /// Adds seven rows in a fixed order, one per measured quantity. Each row takes elements 0,
        /// 1 and 2 of its array as phases A, B and C, so every source array needs at least three
        /// elements. Only the inrush current row starts with IsVisible true. The rows take the
        /// array values as they are when the method runs.
        /// </summary>
        public void LoadEUTParametrs()
        {
            EUTParametersCollections.Clear();

            EUTParametersCollections.Add(new EUTParameters { EUTParameterType = new EUTParameterType { Name = "Volt RMS (V)" }, PhaseA = voltRMS[0], PhaseB = voltRMS[1], PhaseC = voltRMS[2], IsVisible = false });
            EUTParametersCollections.Add(new EUTParameters { EUTParameterType = new EUTParameterType { Name = "Curr RMS (A)" }, PhaseA = currRMS[0], PhaseB = currRMS[1], PhaseC = currRMS[2], IsVisible = false });
            EUTParametersCollections.Add(new EUTParameters { EUTParameterType = new EUTParameterType { Name = "App. Power (VA)" }, PhaseA = appPower[0], PhaseB = appPower[1], PhaseC = appPower[2], IsVisible = false });
            EUTParametersCollections.Add(new EUTParameters { EUTParameterType = new EUTParameterType { Name = "Inrush Current" }, PhaseA = inRushCurrent[0], PhaseB = inRushCurrent[1], PhaseC = inRushCurrent[2], IsVisible = true });
            EUTParametersCollections.Add(new EUTParameters { EUTParameterType = new EUTParameterType { Name = "Power Factor" }, PhaseA = powerFactor[0], PhaseB = powerFactor[1], PhaseC = powerFactor[2], IsVisible = false });
            EUTParametersCollections.Add(new EUTParameters { EUTParameterType = new EUTParameterType { Name = "Current Distortion (%)" }, PhaseA = currentDistortion[0], PhaseB = currentDistortion[1], PhaseC = currentDistortion[2], IsVisible = false });
            EUTParametersCollections.Add(new EUTParameters { EUTParameterType = new EUTParameterType { Name = "Voltage Distortion(%)" }, PhaseA = voltageDistoration[0], PhaseB = voltageDistoration[1], PhaseC = voltageDistoration[2], IsVisible = false });
        }

        /// <summary>
        /// Dispatcher.Invoke blocks the caller until the UI thread has run the lambda, so
        /// TestFrequencies is changed on the thread that owns it. Any exception, whether from the
        /// dispatcher or from reading the device state, is logged and not rethrown. The list is
        /// then left as far as it had been built.
        /// </summary>
        public void LoadFrequencies()
        {
            
            try
            {
                Application.Current.Dispatcher.Invoke(() =>
                                     {
                                         TestFrequencies.Clear();
                                         int testFrequarray = 0;
                                         // i runs from 9 through 22, giving 14 entries from 360 Hz
                                         // to 880 Hz in 40 Hz steps (9 × 40 = 360, 22 × 40 = 880).
                                         // After 900 is added, the list holds 15 entries.
                                         for (int i = 9; i <= 22; i++)
                                         {
                                             TestFrequencies.Add(i * 40);
                                         }

                                         // 900 is appended after 880, so it is 20 Hz away from its
                                         // neighbour rather than 40.
                                         TestFrequencies.Add(900);
                                       
                                         {
                                             // In DC mode the list is still rebuilt, but Frequency
                                             // and SelectedtestFrequency keep their previous
                                             // values.
                                             if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
                                             {
                                                 Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;

                                                 // Picks the index of the list entry nearest the
                                                 // device frequency. For example, 430 Hz selects
                                                 // 440 and 900 Hz selects 900.
                                                 testFrequarray = 0;
                                                 // Index 0 starts as the best match and is replaced
                                                 // only on a strictly smaller distance, so a tie
                                                 // keeps the lower entry. For example, 420 Hz is 20
                                                 // Hz from both 400 and 440 and selects 400. Anything
                                                 // below 360 selects 360, and anything above 900
                                                 // selects 900.
                                                 for (int j = 1; j < TestFrequencies.Count; j++)
                                                 {
                                                     if (Math.Abs(TestFrequencies[j] - DeviceContext.Instance.SteadyState.Frequency.CurrentValue) < Math.Abs(TestFrequencies[testFrequarray] - DeviceContext.Instance.SteadyState.Frequency.CurrentValue))
                                                         testFrequarray = j;
                                                 }

                                                 // The index is kept at or above the first entry.
                                                 if (testFrequarray < 0)
                                                     testFrequarray = 0;

                                                 // The index is kept at or below the last entry.
                                                 if (testFrequarray > TestFrequencies.Count - 1)
                                                     testFrequarray = TestFrequencies.Count - 1;

                                                 // The selection always comes from the list, so it
                                                 // can differ from Frequency, which holds the raw
                                                 // device value.
                                                 SelectedtestFrequency = TestFrequencies[testFrequarray];
                                             }
                                         }
                                     });
            }
            catch (Exception ex)
            {
               Logger.Log(ex, ex.Message);
            }

        }
        
    }
}
