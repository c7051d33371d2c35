/*
 * Holds the data for one firmware test report: four collections of FirmwareType entries, one per
 * group named by the property, plus header and test-condition text. The class does no work of its
 * own. A caller fills the properties, and whatever renders the report reads them back. Every
 * scalar value is kept as a string, so any number, date or unit formatting must already be done
 * when it is assigned.
 */
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm.Extensions;
using System;

namespace NorveRex.Views.TestStandards.MIL704.Firmware.FirmwareModeDE
{
    /// <summary>
    /// There is no base type or constructor, and each setter only stores its value, so changing a
    /// property after a view has read it raises no change notification from this class.
    /// </summary>
    public class MIL704FirmwareReport
    {
        /// <summary>
        /// None of the four collections is initialized here, so each stays null until a caller
        /// assigns it; readers must handle null, or the caller must set all four.
        /// </summary>
        public ObservableCollectionEx<FirmwareType> SteadyStateCollection { get; set; }
        public ObservableCollectionEx<FirmwareType> EmergencyCollection { get; set; }
        public ObservableCollectionEx<FirmwareType> AbnormalCollection { get; set; }
        public ObservableCollectionEx<FirmwareType> TransientCollection { get; set; }

        private string reportName;
        public string ReportName
        {
            get { return reportName; }
            set { reportName = value; }
        }

        /// <summary>
        /// Stored as text rather than a DateTime, so the date appears exactly as the caller
        /// formatted it.
        /// </summary>
        private string reportPrintedDate;
        public string ReportPrintedDate
        {
            get { return reportPrintedDate; }
            set { reportPrintedDate = value; }
        }

        private string version;
        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        private string sourceInfo;
        public string SourceInfo
        {
            get { return sourceInfo; }
            set { sourceInfo = value; }
        }

        private string testResult;
        public string TestResult
        {
            get { return testResult; }
            set { testResult = value; }
        }

        /// <summary>
        /// StartTime and EndTime are free strings; nothing here checks that the end follows the
        /// start or that both use one format.
        /// </summary>
        private string startTime;
        public string StartTime
        {
            get { return startTime; }
            set { startTime = value; }
        }

        private string endTime;
        public string EndTime
        {
            get { return endTime; }
            set { endTime = value; }
        }

        private string testSite;
        public string TestSite
        {
            get { return testSite; }
            set { testSite = value; }
        }

        private string testType;
        public string TestType
        {
            get { return testType; }
            set { testType = value; }
        }

        private string testOperator;
        public string TestOperator
        {
            get { return testOperator; }
            set { testOperator = value; }
        }

        private string eutDesc;
        public string EUTDesc
        {
            get { return eutDesc; }
            set { eutDesc = value; }
        }

        private string userComments;
        public string UserComments
        {
            get { return userComments; }
            set { userComments = value; }
        }

        /// <summary>
        /// Voltage, Frequency, Temp, Humidity and Pressure carry no unit and are never parsed, so
        /// any unit must be part of the string itself.
        /// </summary>
        private string voltage;

        public string Voltage
        {
            get { return voltage; }
            set { voltage = value; }
        }

        private string frequency;

        public string Frequency
        {
            get { return frequency; }
            set { frequency = value; }
        }

        private string temp;

        public string Temp
        {
            get { return temp; }
            set { temp = value; }
        }

        private string humidity;

        public string Humidity
        {
            get { return humidity; }
            set { humidity = value; }
        }

        private string selectedphase;

        public string Selectedphase
        {
            get { return selectedphase; }
            set { selectedphase = value; }
        }

        private string standard;

        public string Standard
        {
            get { return standard; }
            set { standard = value; }
        }

        private string pressure;

        public string Pressure
        {
            get { return pressure; }
            set { pressure = value; }
        }

        private string observations;

        public string Observations
        {
            get { return observations; }
            set { observations = value; }
        }

    }
}
