/*
 * Collects the content of a waveform report: a title and subtitle, the buffer data and the graphs
 * to draw. The constructor creates both collections, so callers can add to them at once.
 */
using NorveRex.Views.TestStandards.Entities;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NorveRex.Views.WaveForm.Entities
{
    public class WaveformReportData
    {
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public List<WaveformBufferData> WaveFormData { get; set; }

        public ObservableCollection<ReportGraph> WaveformGraph { get; set; }

        public WaveformReportData()
        {
            WaveFormData = new List<WaveformBufferData>();
            WaveformGraph = new ObservableCollection<TestStandards.Entities.ReportGraph>();
        }
    }
}
