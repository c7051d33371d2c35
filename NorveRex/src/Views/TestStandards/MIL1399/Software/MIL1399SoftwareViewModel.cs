/*
 * Builds the view model for the MIL1399 software test screen. Construction fills the selectable
 * test-frequency list, rebuilds a table of seven per-phase EUT parameter rows and enables the run
 * button. LoadFrequencies runs on the application dispatcher. Outside DC mode it also copies the
 * device's present frequency and picks a default test frequency. Each parameter row binds phases
 * A, B and C to elements 0, 1 and 2 of one per-quantity array. LoadEUTParamMeasurement adds one
 * frequency entry to the measurement list per call.
 */
using PowerSeries.Common;
using PowerSeries.Common.Enums;
using PowerSeries.Common.Logging;
using System;
using System.Drawing;
using System.Linq;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using NorveRex.PresentationEntities;
using System.Timers;
using System.Windows.Threading;
using Microsoft.Win32;
using NorveRex.Views.TestStandards.Entities;
using NorveRex.Views.TestStandards.Core;
namespace NorveRex.Views.TestStandards.MIL1399.Software
{
    public class MIL1399SoftwareViewModel : TestStandardBaseViewModel
    {
        /// <summary>
        /// The collection is cleared between LoadFrequencies and LoadEUTParametrs because
        /// LoadEUTParametrs only appends. Without the clear, rows already present would stay beside
        /// the seven new ones.
        /// </summary>
        public MIL1399SoftwareViewModel()
        {
            TestStandardSoftwareMeasurementsData = new TestStandardSoftwareMeasurementsData();
            LoadFrequencies();
            EUTParametersCollections.Clear();
            LoadEUTParametrs();
            IsRunBtnEnable = true;
 
        }

        public TestStandardSoftwareMeasurementsData TestStandardSoftwareMeasurementsData { get; set; }

        
        /// <summary>
        /// Appends seven rows, one per quantity, each reading elements 0, 1 and 2 of its array, so
        /// every array needs at least three elements. Nothing is cleared first, so a second call
        /// doubles the rows. Only the Inrush Current row starts with IsVisible true.
        /// </summary>
        public void LoadEUTParametrs()
        {
            

            EUTParametersCollections.Add(new EUTParameters()
            {
                EUTParameterType = new EUTParameterType() { Name = "Volt RMS (V)", Type = EUTParamType.VoltRMS },
                PhaseA = voltRMS[0],
                PhaseB = voltRMS[1],
                PhaseC = voltRMS[2],
                IsVisible = false
            });


            EUTParametersCollections.Add(new EUTParameters()
            {
                EUTParameterType = new EUTParameterType() { Name = "Curr RMS (A)", Type = EUTParamType.CurrRMS },
                PhaseA = currRMS[0],
                PhaseB = currRMS[1],
                PhaseC = currRMS[2],
                IsVisible = false
            });
            EUTParametersCollections.Add(new EUTParameters()
            {
                EUTParameterType = new EUTParameterType() { Name = "App. Power (VA)", Type = EUTParamType.AppPower },
                PhaseA = appPower[0],
                PhaseB = appPower[1],
                PhaseC = appPower[2],
                IsVisible = false
            });
            EUTParametersCollections.Add(new EUTParameters()
            {
                EUTParameterType = new EUTParameterType() { Name = "Inrush Current", Type = EUTParamType.InrushCurr },
                PhaseA = inRushCurrent[0],
                PhaseB = inRushCurrent[1],
                PhaseC = inRushCurrent[2],
                IsVisible = true
            });
            EUTParametersCollections.Add(new EUTParameters()
            {
                EUTParameterType = new EUTParameterType() { Name = "Power Factor", Type = EUTParamType.Powerfactor },
                PhaseA = powerFactor[0],
                PhaseB = powerFactor[1],
                PhaseC = powerFactor[2],
                IsVisible = false
            });

            EUTParametersCollections.Add(new EUTParameters()
            {
                EUTParameterType = new EUTParameterType() { Name = "Current Distortion (%)", Type = EUTParamType.CurrDist },
                PhaseA = currentDistortion[0],
                PhaseB = currentDistortion[1],
                PhaseC = currentDistortion[2],
                IsVisible = false
            });

            EUTParametersCollections.Add(new EUTParameters()
            {
                EUTParameterType = new EUTParameterType() { Name = "Voltage Distortion(%)", Type = EUTParamType.VoltDist },
                PhaseA = voltageDistoration[0],
                PhaseB = voltageDistoration[1],
                PhaseC = voltageDistoration[2],
                IsVisible = false
            });

        }

        /// <summary>
        /// Appends an entry carrying only the given frequency, with no check for an existing one;
        /// two calls with 400 leave two 400 entries.
        /// </summary>
        public void LoadEUTParamMeasurement(Double freq)
        {
            EUTParamMeasurent eututnp = new EUTParamMeasurent() { Frequency = freq };
            EUTParamMeasurements.Add(eututnp);

        }
        /// <summary>
        /// Invoke runs the delegate on the UI thread and waits for it. An exception inside the
        /// delegate surfaces here, is logged, and leaves TestFrequencies filled only up to the
        /// failing step.
        /// </summary>
        public void LoadFrequencies()
        {
            try
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    TestFrequencies.Clear();
                    int extremeFreqindex = 0;
                    TestFrequencies.Add(60);
                    // Adds multiples of 40 from 9 × 40 = 360 up to 20 × 40 = 800, so with the
                    // leading 60 the list holds 13 values: 60, 360, 400, 440 … 800.
                    for (int i = 9; i <= 20; i++)
                    {
                        TestFrequencies.Add(i * 40);
                    }

                    // The current device frequency and the default selection are only set when the
                    // source is not in DC voltage mode. Otherwise the selection is left
                    // unchanged.
                    if (DeviceContext.Instance.SteadyState.VoltageMode.Value != VoltageMode.DC)
                    {
                        Frequency = DeviceContext.Instance.SteadyState.Frequency.CurrentValue;
                        if (extremeFreqindex < 0)
                        {
                            extremeFreqindex = 0;
                        }
                        if (extremeFreqindex > TestFrequencies.Count - 1)
                        {
                            extremeFreqindex = TestFrequencies.Count - 1;
                        }
                        extremeFreqindex = 0;
                        // The index is 0 here whatever the two range checks did, so the default
                        // selection is the first entry, 60.
                        SelectedtestFrequency = TestFrequencies[extremeFreqindex];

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
