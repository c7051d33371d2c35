using PowerSeries.Core.Mvvm.Extensions;
using NorveRex.PresentationEntities;
using System;

namespace NorveRex.Views.TestStandards.DO160.Firmware.FirmwareModeD
{
    /// <summary>
    /// Plain data holder for one printed report. Setters raise no change notification, so fill
    /// every value before the report reads them; later changes are not pushed to a bound view.
    /// </summary>
    public class DO160FirmwareReport
    {
        /// <summary>
        /// The three step lists are not created here, so each stays null until a caller assigns it.
        /// A report source that enumerates them must guard against null or get lists from the
        /// caller.
        /// </summary>
        public ObservableCollectionEx<FirmwareType> NormalCollection { get; set; }
        /// <summary>
        /// Kept apart from the normal list so each step group can be printed in its own section;
        /// order within a list is the order the caller added the steps.
        /// </summary>
        public ObservableCollectionEx<FirmwareType> EmergencyCollection { get; set; }
        /// <summary>
        /// Same rules as the other two lists: assigned from outside, null until then, and an empty
        /// list prints an empty section.
        /// </summary>
        public ObservableCollectionEx<FirmwareType> AbnormalCollection { get; set; }

        /// <summary>
        /// Every report field is a string so values reach the report already formatted; nothing
        /// here parses or checks them, and any field may be null.
        /// </summary>
        private string reportName;
        /// <summary>
        /// Held as text, not a date, so its format is whatever the caller chose when filling it.
        /// </summary>
        private string reportPrintedDate;
        private string version;
        private string sourceInfo;
        private string testResult;
        /// <summary>
        /// Start and end times are text too, so no duration or ordering check between them is made
        /// here.
        /// </summary>
        private string startTime;
        private string endTime;
        private string testType;
        private string testSite;
        private string testOperator;
        private string eutDesc;
        private string userComments;
        /// <summary>
        /// Measured and set values such as voltage, frequency, temperature, humidity and pressure
        /// carry no unit or range check; any units must be part of the text the caller supplies.
        /// </summary>
        private string voltage;
        private string frequency;
        private string temp;
        private string humidity;
        /// <summary>
        /// Field name keeps a lowercase "p" and matches the property Selectedphase; a report
        /// binding by name must use this exact spelling.
        /// </summary>
        private string selectedphase;
        private string standard;
        private string pressure;
        private string group;
        private string observations;
        private string category;


        /// <summary>
        /// which stores the property_ Name
        /// </summary>
        public string ReportName
        {
            get { return reportName; }
            set { reportName = value; }
        }
        /// <summary>
        /// which stores the property_ ReportPrintedDate
        /// </summary>
        public string ReportPrintedDate
        {
            get { return reportPrintedDate; }
            set { reportPrintedDate = value; }
        }
        /// <summary>
        /// which stores the property_ Version
        /// </summary>
        public string Version
        {
            get { return version; }
            set { version = value; }
        }
        /// <summary>
        /// which stores the property_ SourceInfo
        /// </summary>
        public string SourceInfo
        {
            get { return sourceInfo; }
            set { sourceInfo = value; }
        }
        /// <summary>
        /// which stores the property_ TestResult
        /// </summary>
        public string TestResult
        {
            get { return testResult; }
            set { testResult = value; }
        }
        /// <summary>
        /// which stores the property_ StartTime
        /// </summary>
        public string StartTime
        {
            get { return startTime; }
            set { startTime = value; }
        }
        /// <summary>
        /// which stores the property_ EndTime
        /// </summary>
        public string EndTime
        {
            get { return endTime; }
            set { endTime = value; }
        }
        /// <summary>
        /// which stores the property_ TestSite
        /// </summary>
        public string TestSite
        {
            get { return testSite; }
            set { testSite = value; }
        }
        /// <summary>
        /// which stores the property_ TestType
        /// </summary>
        public string TestType
        {
            get { return testType; }
            set { testType = value; }
        }
        /// <summary>
        /// which stores the property_ TestOperator
        /// </summary>
        public string TestOperator
        {
            get { return testOperator; }
            set { testOperator = value; }
        }
        /// <summary>
        /// which stores the property_ EUTDesc
        /// </summary>
        public string EUTDesc
        {
            get { return eutDesc; }
            set { eutDesc = value; }
        }
        /// <summary>
        /// which stores the property_ UserComments
        /// </summary>
        public string UserComments
        {
            get { return userComments; }
            set { userComments = value; }
        }
        /// <summary>
        /// which stores the property_ Voltage
        /// </summary>
        public string Voltage
        {
            get { return voltage; }
            set { voltage = value; }
        }
        /// <summary>
        /// which stores the property_ Frequency
        /// </summary>
        public string Frequency
        {
            get { return frequency; }
            set { frequency = value; }
        }
        /// <summary>
        /// which stores the property_ Temp
        /// </summary>
        public string Temp
        {
            get { return temp; }
            set { temp = value; }
        }
        /// <summary>
        /// which stores the property_ Humidity
        /// </summary>
        public string Humidity
        {
            get { return humidity; }
            set { humidity = value; }
        }
        /// <summary>
        /// which stores the property_ Selectedphase
        /// </summary>
        public string Selectedphase
        {
            get { return selectedphase; }
            set { selectedphase = value; }
        }
        /// <summary>
        /// which stores the property_ Standard
        /// </summary>
        public string Standard
        {
            get { return standard; }
            set { standard = value; }
        }
        /// <summary>
        /// which stores the property_ Pressure
        /// </summary>
        public string Pressure
        {
            get { return pressure; }
            set { pressure = value; }
        }
        /// <summary>
        /// which stores the property_ Group
        /// </summary>
        public string Group
        {
            get { return group; }
            set { group = value; }
        }
        /// <summary>
        /// which stores the property_ Observations
        /// </summary>
        public string Observations
        {
            get { return observations; }
            set { observations = value; }
        }
        /// <summary>
        /// which stores the property_ Category
        /// </summary>
        public string Category
        {
            get { return category; }
            set { category = value; }
        }
    }
}
