using PowerSeries.Common.Enums;
using System.Collections.Generic;
using System.Linq;

namespace NorveRex.PresentationEntities.TransientListItem
{
    /// <summary>
    /// The source settings and T1/T2/T3 timings of one switching-transient test case (a test
    /// number and an interrupt case).
    /// </summary>
    public class TestNumberDeviceSetting
    {
        /// <summary>
        /// Gets or sets the voltage mode the source must be in.
        /// </summary>
        public VoltageMode VoltageMode { get; set; }

        /// <summary>
        /// Gets or sets the frequency the source must be at.
        /// </summary>
        public double Frequency { get; set; }

        /// <summary>
        /// Gets or sets the AC voltage the source is set to for the case.
        /// </summary>
        public double ACVoltage { get; set; }

        /// <summary>
        /// Gets or sets the DC offset every phase must have.
        /// </summary>
        public double DCOffsetPhase { get; set; }

        /// <summary>
        /// Gets or sets the timings T1, T2 and T3 of the case.
        /// </summary>
        public Dictionary<T_Option, int> T_Lists { get; set; }

        /// <summary>
        /// Name of the case's waveform file, built from its timings in T order, e.g. "T1_2_T2_1_T3_1".
        /// </summary>
        public string GetWaveformFile()
        {
            return string.Join("_", T_Lists.OrderBy(x => x.Key).Select(x => x.Key + "_" + x.Value));
        }

        /// <summary>
        /// Text shown for the case in the test tree, its timings in T order, e.g. "T1=2, T2=1, T3=1".
        /// </summary>
        public string DisplayText()
        {
            return string.Join(", ", T_Lists.OrderBy(x => x.Key).Select(x => x.Key + "=" + x.Value));
        }
    }
}
