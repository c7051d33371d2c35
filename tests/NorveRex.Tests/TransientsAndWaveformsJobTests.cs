/*
 * Round-trips transient lists through TransientListFile, builds and analyses waveforms with
 * WaveformMath, and checks the commands WaveformMemory sends to load a waveform. Files go into a
 * per-instance temporary folder named with a Guid, and Dispose deletes it with its contents. The
 * transfer test records every request the simulated service sends through OnRequestToDevice, so
 * both the commands and their order are compared exactly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NorveRex.PresentationEntities.Enums;
using NorveRex.Views;
using PowerSeries.Services;
using PowerSeries.Services.DeviceConfigurationService;
using Xunit;
using TransientListItem = NorveRex.PresentationEntities.TransientListItem.TransientListItem;

namespace NorveRex.Tests
{
    /// <summary>
    /// Transients and waveforms: the transient list file the editor, the switching screen and the converter share,
    /// the harmonics and arbitrary waveforms and their transfer to the source's waveform memory. The screens'
    /// controllers hold WPF views and don't load under Mono; these tests go through the classes they call.
    /// </summary>
    [Collection("DeviceDescriptionController")]
    public class TransientsAndWaveformsJobTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "NorveRexTransients" + Guid.NewGuid().ToString("N"));

        public TransientsAndWaveformsJobTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TransientListSavedToFileOpensWithItsOptionsAndRows()
        {
            string file = Path.Combine(folder, "list.trl");
            var items = new List<TransientListItem>
            {
                new TransientListItem { TransientType = TransientType.VoltageStep, DwellTime = 0.5, VoltageA = 90, VoltageB = 100.5, FunctionA = "SINE", Repeat = 2, IsTriggerPulseApplicable = true },
                new TransientListItem { TransientType = TransientType.FrequencySweep, DwellTime = 1, DelayTime = 0.25, Frequency = 400, FrequencySlew = 10, StartPhase = 90 },
            };

            // Save takes the repeat count, three phase flags, two start-angle mode flags and the
            // start angle ahead of the rows, and Load hands the same four back through out
            // parameters.
            TransientListFile.Save(file, 3, new[] { true, false, true }, new[] { false, true }, 45, items);
            List<TransientListItem> read = TransientListFile.Load(file, out int repeatCount, out bool[] phases, out bool[] startPhaseAngleModes, out double startingPhaseAngle);

            Assert.Equal(3, repeatCount);
            Assert.Equal(new[] { true, false, true }, phases);
            Assert.Equal(new[] { false, true }, startPhaseAngleModes);
            Assert.Equal(45, startingPhaseAngle);
            Assert.Equal(TransientType.VoltageStep, read[0].TransientType);
            Assert.Equal(TransientType.FrequencySweep, read[1].TransientType);
            // Fields a row never set come back null, not zero: VoltageA of the sweep row, and
            // VoltageC and FunctionB of the step row.
            Assert.Equal(new double?[] { 90, null }, read.Select(x => x.VoltageA));
            Assert.Equal(100.5, read[0].VoltageB);
            Assert.Null(read[0].VoltageC);
            Assert.Equal("SINE", read[0].FunctionA);
            Assert.Null(read[0].FunctionB);
            // Unset Repeat and trigger values come back as 0 and false, unlike the nullable
            // voltages.
            Assert.Equal(new[] { 2, 0 }, read.Select(x => x.Repeat));
            Assert.Equal(new[] { true, false }, read.Select(x => x.IsTriggerPulseApplicable));
            Assert.Equal(new[] { 0.25, 10, 400 }, new[] { read[1].DelayTime, read[1].FrequencySlew, read[1].Frequency.Value });
            // StartPhase is kept per row: it is null where it was never set and 90 where it was.
            Assert.Equal(new double?[] { null, 90 }, read.Select(x => x.StartPhase));
        }

        /// <summary>
        /// A file of 16 fields a row (MX/RS, CSW, iX) opens in the editor without start phases, and one whose
        /// starting-phase-angle line is empty (LX/LS, Compact iX, 17 fields a row) opens with the angle 0.
        /// </summary>
        [Fact]
        public void SixteenFieldRowsAndAnEmptyStartAngleLineOpenInTheEditor()
        {
            string mx = Path.Combine(folder, "mx.trl");
            // Each row has 16 quoted fields and no start-phase field.
            File.WriteAllLines(mx, new[]
            {
                "mx.trl", "0,1,1,0,0,-1,0", "0", string.Empty,
                "\"VoltageDrop\",\"0.001\",\"0.02\",\"60\",\"0.001\",\"0\",\"0.001\",\"SQUARE\",\"0\",\"0.001\",\"SQUARE\",\"0\",\"0.001\",\"SQUARE\",\"0\",\"0\"",
                "\"FrequencySweep\",\"0.5\",\"0.001\",\"400\",\"0.001\",\"115\",\"0.001\",\"SINE\",\"115\",\"0.001\",\"SINE\",\"115\",\"0.001\",\"SINE\",\"0\",\"0\"",
            });
            string lx = Path.Combine(folder, "lx.trl");
            // This row has 17 fields. Its frequency field is empty and its 17th field is an empty
            // quoted string.
            File.WriteAllLines(lx, new[]
            {
                "lx.trl", "0,1,1,0,,-1,0", string.Empty, string.Empty,
                "\"VoltageStep\",\"0.001\",\"0.1\",,\"0.001\",\"120\",\"0.001\",\"SINE\",\"120\",\"0.001\",\"SINE\",\"120\",\"0.001\",\"SINE\",\"0\",\"0\",\"\"",
            });

            List<TransientListItem> mxItems = TransientListFile.Load(mx, out _, out bool[] mxPhases, out bool[] mxModes, out double mxAngle);
            List<TransientListItem> lxItems = TransientListFile.Load(lx, out _, out _, out bool[] lxModes, out double lxAngle);

            // The option line's flags come back as three phase flags and two mode flags.
            Assert.Equal(new[] { true, false, false }, mxPhases);
            Assert.Equal(new[] { true, false }, mxModes);
            Assert.Equal(0, mxAngle);
            Assert.Equal(TransientType.VoltageDrop, mxItems[0].TransientType);
            Assert.Equal(TransientType.FrequencySweep, mxItems[1].TransientType);
            Assert.Equal(new[] { "SQUARE", "SINE" }, mxItems.Select(x => x.FunctionC));
            Assert.Equal(115, mxItems[1].VoltageB);
            // Without a 17th field no row gets a start phase.
            Assert.All(mxItems, x => Assert.Null(x.StartPhase));
            Assert.Equal(0, lxAngle);
            Assert.Equal(new[] { true, false }, lxModes);
            Assert.Equal(TransientType.VoltageStep, lxItems.Single().TransientType);
            // An empty frequency field reads as null, and an empty 17th field gives no start
            // phase.
            Assert.Null(lxItems.Single().Frequency);
            Assert.Null(lxItems.Single().StartPhase);
        }

        [Fact]
        public void HarmonicsBuildTheWaveformTheyDescribe()
        {
            var rows = new List<HarmonicType>
            {
                new HarmonicType { OddHSno = "1", OddHAmpl = "100", OddHPhase = "0", EvenHSno = "2", EvenHAmpl = "0", EvenHPhase = "0" },
                new HarmonicType { OddHSno = "3", OddHAmpl = "20", OddHPhase = "90", EvenHSno = "4", EvenHAmpl = "5", EvenHPhase = "0" },
            };

            // Row one gives orders 1 and 2 and row two gives orders 3 and 4, sampled 1024 times
            // over the cycle that Harmonics analyses.
            double[] samples = WaveformMath.BuildWaveform(rows, 1024);
            List<Tuple<double, double>> harmonics = WaveformMath.Harmonics(samples, 5);

            Assert.Equal(1024, samples.Length);
            // Harmonics returns amplitude and phase pairs for orders 1 to 5. The amplitudes come
            // back as built, 100, 0, 20 and 5, with order 5 at 0, and order 3 keeps its 90 phase.
            Assert.Equal(new[] { 100.0, 0, 20, 5, 0 }, harmonics.Select(x => Math.Round(x.Item1, 6)));
            Assert.Equal(90, harmonics[2].Item2, 6);
        }

        [Fact]
        public void ArbitraryFunctionsShapeTheCycleTheyName()
        {
            // Each call gets the same seed, so any random part repeats from run to run.
            double[] crest = WaveformMath.BuildFunction("Crest Factor", 1024, 100, 2.0, new Random(1));
            double[] clipped = WaveformMath.BuildFunction("Clipped Sine", 1024, 20, 0, new Random(1));
            double[] sine = WaveformMath.BuildFunction("Sine", 1024, 50, 0, new Random(1));

            // The crest factor is the peak divided by the RMS, so the Crest Factor shape at 2.0
            // peaks at twice its RMS.
            Assert.Equal(2.0, crest.Max() / Math.Sqrt(crest.Average(x => x * x)), 3);
            // For these shapes the third argument acts as a percentage: Clipped Sine at 20 cuts a
            // unit sine at 1 − 0.20 = 0.8, and Sine at 50 peaks at 0.5.
            Assert.Equal(0.8, clipped.Max(), 6);
            Assert.Equal(-0.8, clipped.Min(), 6);
            Assert.Equal(0.5, sine.Max(), 6);
        }

        [Fact]
        public void WaveformTransferDeletesDefinesAndFillsTheTraceScaledToPeakOne()
        {
            DeviceDescriptionController.SetDeviceModelByModelName(DeviceDescriptionProvider.GetsDeviceCore().DeviceProductRanges.SelectMany(x => x.SupportedDeviceModels).First().Name);
            var service = new DeviceCommunicationService();
            var requests = new List<string>();
            // The handler is attached before SetToSimulation, yet only the three transfer requests
            // end up recorded.
            service.OnRequestToDevice += request => requests.Add(request);
            service.SetToSimulation();

            // The name is trimmed and upper-cased to HARM3. The samples are divided by their
            // largest magnitude, 200, giving 0.25, 0.5 and −1, and 0.0004 / 200 = 0.000002 is
            // written as 0.
            WaveformMemory.Transfer(service, " harm3 ", new[] { 0, 50, 100, -200, 0.0004 });

            // Delete, define and data go out in that order, one request each.
            Assert.Equal(new[] { "trace:del HARM3", "trac:def HARM3", "trac:data HARM3,0,0.25,0.5,-1,0" }, requests);
            // DataCommand builds only the data line, and an all-zero trace comes out as zeros.
            Assert.Equal("trac:data FLAT,0,0", WaveformMemory.DataCommand("flat", new double[] { 0, 0 }));
        }
    }
}
