/*
 * Backs the Airbus AMD24 software test view. On construction it creates an empty measurements
 * container, fills the test-frequency list and the equipment-under-test parameter table, then
 * enables the run button. The frequency list and its selection are rebuilt on the UI thread
 * through the application dispatcher. The current frequency is read from the shared device context
 * only when the source is not in DC mode. The parameter table maps per-phase arrays from the base
 * view model into seven named rows, and only the inrush current row is visible.
 */
using NorveRex.PresentationEntities;
using NorveRex.Views.TestStandards.Core;
using NorveRex.Views.TestStandards.Entities;
using PowerSeries.Common.Logging;
using System;
using System.Windows;

namespace NorveRex.Views.TestStandards.AirbusAMD24.Software
{
    public class AirbusAMD24SoftwareViewModel : TestStandardBaseViewModel
    {
        public AirbusAMD24SoftwareViewModel()
        {
            TestStandardSoftwareMeasurementsData = new TestStandardSoftwareMeasurementsData();
            // Frequencies are loaded before the parameter table. Both methods clear their
            // collections first, so calling either one again rebuilds its list instead of
            // appending to it.
            LoadFrequencies();
            LoadEUTParametrs();
            IsRunBtnEnable = true;
        }

        public TestStandardSoftwareMeasurementsData TestStandardSoftwareMeasurementsData { get; set; }

        public void LoadEUTParametrs()
        {
            // Clearing first means the seven rows below replace any earlier ones instead of being
            // added a second time.
            EUTParametersCollections.Clear();

            // Each row takes elements 0, 1 and 2 of a per-phase array from the base class as
            // phases A, B and C, so each of those arrays needs at least three elements.
            EUTParametersCollections.Add(new EUTParameters()
            {
                EUTParameterType = new EUTParameterType() { Name = "Volt RMS (V)" },
                PhaseA = voltRMS[0],
                PhaseB = voltRMS[1],
                PhaseC = voltRMS[2],
                IsVisible = false
            });

            EUTParametersCollections.Add(new EUTParameters()
            {
                EUTParameterType = new EUTParameterType() { Name = "Curr RMS (A)" },
                PhaseA = currRMS[0],
                PhaseB = currRMS[1],
                PhaseC = currRMS[2],
                IsVisible = false
            });

            EUTParametersCollections.Add(new EUTParameters()
            {
                EUTParameterType = new EUTParameterType() { Name = "App. Power (VA)" },
                PhaseA = appPower[0],
                PhaseB = appPower[1],
                PhaseC = appPower[2],
                IsVisible = false
            });

            // Inrush current is the only row shown; the other rows are built but hidden.
            EUTParametersCollections.Add(new EUTParameters()
            {
                EUTParameterType = new EUTParameterType() { Name = "Inrush Current" },
                PhaseA = inRushCurrent[0],
                PhaseB = inRushCurrent[1],
                PhaseC = inRushCurrent[2],
                IsVisible = true
            });

            EUTParametersCollections.Add(new EUTParameters()
            {
                EUTParameterType = new EUTParameterType() { Name = "Power Factor" },
                PhaseA = powerFactor[0],
                PhaseB = powerFactor[1],
                PhaseC = powerFactor[2],
                IsVisible = false
            });

            EUTParametersCollections.Add(new EUTParameters()
            {
                EUTParameterType = new EUTParameterType() { Name = "Current Distortion (%)" },
                PhaseA = currentDistortion[0],
                PhaseB = currentDistortion[1],
                PhaseC = currentDistortion[2],
                IsVisible = false
            });

            EUTParametersCollections.Add(new EUTParameters()
            {
                EUTParameterType = new EUTParameterType() { Name = "Voltage Distortion(%)" },
                PhaseA = voltageDistoration[0],
                PhaseB = voltageDistoration[1],
                PhaseC = voltageDistoration[2],
                IsVisible = false
            });
        }

        public void LoadFrequencies()
        {
            try
            {
                // Invoke runs the lambda synchronously on the UI thread, so bound collections are
                // changed on the thread that owns them; exceptions thrown inside it reach the
                // catch below.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    TestFrequencies.Clear();

                    int testFrquencyIndex = 0;
              
                    // The finished list is 390, 400, 440, 480, 520, 560, 600 and 620 Hz, eight
                    // entries in all.
                    TestFrequencies.Add(390.0D);
                    

                    for (int i = 10; i <= 15; i++)
                       TestFrequencies.Add((double)(i * 40)); //400 -600 Hz

                    //620 Hz
                    TestFrequencies.Add(620.0D);

                
                    // In DC mode neither Frequency nor the selected test frequency is updated, so
                    // both keep their earlier values.
                    if (DeviceContext.Instance.SteadyState.VoltageMode.Value != PowerSeries.Common.Enums.VoltageMode.Dc)
                    {
                        Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;

                        if (testFrquencyIndex < 0)
                            testFrquencyIndex = 0;

                        if (testFrquencyIndex > TestFrequencies.Count - 1)
                            testFrquencyIndex = TestFrequencies.Count - 1;

                        // Whatever the bounds checks above produce, the index ends at 1, so the
                        // selection is the second entry, 400 Hz.
                        testFrquencyIndex = 1;

                        SelectedtestFrequency = TestFrequencies[testFrquencyIndex];
                    }
                });
            }
            catch (Exception ex)
            { 
                // The exception is logged and not rethrown, so the caller continues with whatever
                // part of the list was built.
                Logger.Log(ex, ex.Message);
            }
        }
    }
}
