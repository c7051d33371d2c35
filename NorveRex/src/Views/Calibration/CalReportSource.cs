/*
 * Wraps one string of calibration report data in a plain get/set property that raises no change
 * notification when it is assigned.
 */
namespace NorveRex.Views.Calibration
{
    using PowerSeries.Core.Mvvm;
    public class CalReportSource
    {
        private string calReportData;

        public string CalReportData
        {
            get
            {
                return calReportData;
            }

            set
            {
                calReportData = value;
            }
        }
    }
}
