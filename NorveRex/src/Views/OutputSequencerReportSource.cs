/*
 * Plain data holder for report fields: output frequency, voltage range, identifying and
 * descriptive strings, and a step collection, all exposed through simple get/set properties.
 */
using PowerSeries.Core.Mvvm.Extensions;

namespace NorveRex.Views
{
    public class OutputSequencerReportSource
    {
        /// <summary>
        /// No property raises change notifications, and nothing here fills the fields. The doubles
        /// start at 0, and the strings and OutputSequencerReportCollection start at null until a
        /// caller assigns them.
        /// </summary>
        private double outputFreq;
        private double voltageRange;
        private string model;
        private string serialNo;
        private string voltMode;
        private string phase;
        private string testedBy;
        private string eut;
        private string comment;

        public OutputSequencerReportSource()
        {
        }

        public ObservableCollectionEx<OutputSequencerStep> OutputSequencerReportCollection { get; set; }

        public double OutputFreq { get => outputFreq; set => outputFreq = value; }

        public double VoltageRange { get => voltageRange; set => voltageRange = value; }

        public string Model { get => model; set => model = value; }

        public string SerialNo { get => serialNo; set => serialNo = value; }

        public string VoltMode { get => voltMode; set => voltMode = value; }

        public string Phase { get => phase; set => phase = value; }

        public string TestedBy { get => testedBy; set => testedBy = value; }

        public string EUT { get => eut; set => eut = value; }

        public string Comment { get => comment; set => comment = value; }
    }
}
