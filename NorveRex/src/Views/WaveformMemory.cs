using PowerSeries.Services;
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace NorveRex.Views
{
    /// <summary>
    /// Writes a waveform that the harmonics and arbitrary generators built into the source's
    /// waveform memory, with the commands the disk library uses.
    /// </summary>
    public static class WaveformMemory
    {
        /// <summary>
        /// Deletes, defines and fills the named trace with the samples of one cycle scaled to a
        /// peak of 1.
        /// </summary>
        public static void Transfer(DeviceCommunicationService communicationService, string waveformName, double[] samples)
        {
            communicationService.Write("trace:del " + waveformName.Trim().ToUpperInvariant());
            communicationService.Write("trac:def " + waveformName.Trim().ToUpperInvariant());
            communicationService.Write(DataCommand(waveformName, samples));
        }

        /// <summary>
        /// The trac:data command of the samples, each scaled to a peak of 1 and rounded to three
        /// decimals.
        /// </summary>
        public static string DataCommand(string waveformName, double[] samples)
        {
            double peak = samples.Length == 0 ? 0 : samples.Max(x => Math.Abs(x));
            StringBuilder data = new StringBuilder("trac:data " + waveformName.Trim().ToUpperInvariant());
            foreach (double sample in samples)
            {
                data.Append(",");
                data.Append(Math.Round(peak > 0 ? sample / peak : 0, 3).ToString(CultureInfo.InvariantCulture));
            }

            return data.ToString();
        }
    }
}
