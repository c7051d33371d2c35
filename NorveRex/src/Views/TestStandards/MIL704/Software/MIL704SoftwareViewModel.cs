/*
 * Builds the view model behind the MIL704 software test screen on top of
 * TestStandardBaseViewModel. Construction runs four steps in order. It creates an empty
 * measurements holder and fills the selectable test frequencies from the device's steady-state
 * settings on the UI thread. It then clears the base-class EUT parameter table and refills it with
 * seven rows built from per-phase arrays that the base class holds. Callers add measurement rows
 * one frequency at a time through LoadEUTParamMeasurement. WaveformImage pairs a phase number with
 * a captured picture.
 */
namespace NorveRex.Views.TestStandards.MIL704.Software
{
    using NorveRex.PresentationEntities;
    using NorveRex.Views.TestStandards.Core;
    using NorveRex.Views.TestStandards.Entities;
    using PowerSeries.Common;
    using PowerSeries.Common.Enums;
    using PowerSeries.Common.Logging;
    using PowerSeries.Core.Mvvm;
    using PowerSeries.DeviceDescription;
    using Telerik.Reporting;
    using Telerik.Windows.Controls;
    using System;
    using System.Drawing;
    using System.Runtime.Serialization.Json;
    using System.Threading;
    using System.Windows;
    using Timer = System.Timers.Timer;

    public class MIL704SoftwareViewModel : TestStandardBaseViewModel
    {
        /// <summary>
        /// The base collection is cleared before LoadEUTParametrs runs, so a new instance holds
        /// exactly the seven rows that method adds, not those rows on top of whatever was already
        /// there. The run button starts enabled.
        /// </summary>
        public MIL704SoftwareViewModel()
        {
            TestStandardSoftwareMeasurementsData = new TestStandardSoftwareMeasurementsData();
            LoadFrequencies();
            EUTParametersCollections.Clear();
            LoadEUTParametrs();
            IsRunBtnEnable = true;
        }

        #region Proeprties

        /// <summary>
        /// Measurement data for the software test. It is created once in the constructor, and the
        /// public setter lets callers replace it.
        /// </summary>
        public TestStandardSoftwareMeasurementsData TestStandardSoftwareMeasurementsData { get; set; }

        #endregion
        #region Methods
        /// <summary>
        /// Appends one row per EUT quantity. Each row takes indexes 0, 1 and 2 of a base-class
        /// array as phases A, B and C, so every array needs at least three entries or an
        /// IndexOutOfRangeException is thrown. The method does not clear the collection first, so
        /// calling it twice gives fourteen rows.
        /// </summary>
        public void LoadEUTParametrs()
        {
            EUTParametersCollections.Add(new EUTParameters { EUTParameterType = new EUTParameterType { Name = "Volt RMS (V)", Type = EUTParamType.VoltRMS }, PhaseA = voltRMS[0], PhaseB = voltRMS[1], PhaseC = voltRMS[2], IsVisible = false });
            EUTParametersCollections.Add(new EUTParameters { EUTParameterType = new EUTParameterType { Name = "Curr RMS (A)", Type = EUTParamType.CurrRMS }, PhaseA = currRMS[0], PhaseB = currRMS[1], PhaseC = currRMS[2], IsVisible = false });
            EUTParametersCollections.Add(new EUTParameters { EUTParameterType = new EUTParameterType { Name = "App. Power (VA)", Type = EUTParamType.AppPower }, PhaseA = appPower[0], PhaseB = appPower[1], PhaseC = appPower[2], IsVisible = false });
            // Inrush Current is the only row that starts visible; the other six start hidden.
            EUTParametersCollections.Add(new EUTParameters { EUTParameterType = new EUTParameterType { Name = "Inrush Current", Type = EUTParamType.InrushCurr }, PhaseA = inRushCurrent[0], PhaseB = inRushCurrent[1], PhaseC = inRushCurrent[2], IsVisible = true });
            EUTParametersCollections.Add(new EUTParameters { EUTParameterType = new EUTParameterType { Name = "Power Factor", Type = EUTParamType.Powerfactor }, PhaseA = powerFactor[0], PhaseB = powerFactor[1], PhaseC = powerFactor[2], IsVisible = false });
            EUTParametersCollections.Add(new EUTParameters { EUTParameterType = new EUTParameterType { Name = "Current Distortion (%)", Type = EUTParamType.CurrDist }, PhaseA = currentDistortion[0], PhaseB = currentDistortion[1], PhaseC = currentDistortion[2], IsVisible = false });
            EUTParametersCollections.Add(new EUTParameters { EUTParameterType = new EUTParameterType { Name = "Voltage Distortion(%)", Type = EUTParamType.VoltDist }, PhaseA = voltageDistoration[0], PhaseB = voltageDistoration[1], PhaseC = voltageDistoration[2], IsVisible = false });

        }
        /// <summary>
        /// Adds a row that carries only the given frequency; every other field keeps its default.
        /// Nothing stops the same frequency from being added twice.
        /// </summary>
        public void LoadEUTParamMeasurement(double freq)
        {
            EUTParamMeasurent sample = new EUTParamMeasurent
            {
                Frequency = freq
            };
            EUTParamMeasurements.Add(sample);
        }
        /// <summary>
        /// The body runs synchronously through the application dispatcher, so the collection
        /// changes happen on the UI thread even when this is called from a worker thread. An
        /// exception thrown inside the delegate comes back out of Invoke and is logged by the catch
        /// below, not rethrown.
        /// </summary>
        public void LoadFrequencies()
        {
            try
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    TestFrequencies.Clear();
                    // Twelve values, from 40 × 9 = 360 up to 40 × 20 = 800 in steps of 40.
                    for (int i = 9; i <= 20; i++)
                    {
                            TestFrequencies.Add(40 * i);
                    }
                    // When the device is in DC mode, Frequency and the selected entry are left
                    // unchanged. The list itself is still rebuilt.
                    if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
                    {
                        // Frequency copies the device's current steady-state frequency. The
                        // selected list entry is set separately below and does not depend on it.
                        Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
                        int test = 0;
                       
                        if (test < 0)
                        {
                            test = 0;
                        }
                        if (test > TestFrequencies.Count - 1)
                        {
                            test = TestFrequencies.Count - 1;
                        }
                        // The index used is 1, so the selected test frequency becomes the second
                        // list entry, 40 × 10 = 400.
                        test = 1;
                        SelectedtestFrequency = TestFrequencies[test];
                    }

                });
            }
            catch (Exception ex)
            {

                Logger.Log(ex, ex.Message);
            }
        }
        #endregion
    }
    /// <summary>
    /// Pairs a phase number with a System.Drawing image, giving one picture per phase.
    /// </summary>
    public class WaveformImage
    {
        public int PhaseNo { get; set; }
        public Image Image { get; set; }
    }
}
