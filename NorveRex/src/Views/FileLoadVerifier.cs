using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Services;

namespace NorveRex.Views
{
    /// <summary>
    /// Writes the waveforms of the waveform library (the *.abw files in "Waveform Library" beside the program) to the
    /// device one by one, so that steady states, transient lists and tests loaded from files find the waveforms they name.
    /// </summary>
    public class FileLoadVerifier
    {
        /// <summary>
        /// Writes every waveform of the library to the device under its file name ("trace:del", "trac:def", "trac:data"),
        /// with the points of the file scaled as the disk library does. With reloadWaveformList the device's waveform
        /// list is read again afterwards. A missing library writes nothing.
        /// </summary>
        public void WriteIndividualWaveformstoDevice(bool reloadWaveformList)
        {
            var controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            var communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            string libraryPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Waveform Library");
            if (!Directory.Exists(libraryPath))
            {
                return;
            }

            foreach (string file in Directory.GetFiles(libraryPath, "*.abw"))
            {
                string waveformName = Path.GetFileNameWithoutExtension(file).ToUpperInvariant();
                communicationService.Write("trace:del " + waveformName);
                communicationService.Write("trac:def " + waveformName);
                var points = new StringBuilder("trac:data " + waveformName);
                foreach (string line in File.ReadAllLines(file).Where(x => x.Contains(',')))
                {
                    double value;
                    if (double.TryParse(line.Split(',')[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                    {
                        points.Append(",").Append(Math.Round(value, 3).ToString(CultureInfo.InvariantCulture));
                    }
                }
                communicationService.Write(points.ToString());
                System.Threading.Thread.Sleep(100);
            }

            if (reloadWaveformList)
            {
                controller.LoadWaveformsFromDevice();
            }
        }
    }
}
