/*
 * Holds the data for a switching transients test report: descriptive and environmental values as
 * strings, and three observable collections for the permutations table, per-permutation graph data
 * and report graphs. Each string property only reads and writes its backing field, with no checks,
 * conversion or change notification, so callers fill the object before anything reads it.
 */
using System;
using System.Windows;
using PowerSeries.Core.Mvvm.Extensions;
using NorveRex.Views.TestStandards.Entities;

namespace NorveRex.Views.TestStandards.AirbusABD010018.Switching_Transients
{
    public class ABD010018SwitchingTransientsReport
    {
        /// <summary>
        /// Times, dates, voltage, frequency and environmental readings are all stored as text, so
        /// any units or formatting come from whoever sets them.
        /// </summary>
        private string reportName;
        private string reportPrintedDate;
        private string version;
        private string sourceInfo;
        private string testResult;
        private string startTime;
        private string endTime;
        private string selectedtestType;
        private string selectedtestTypeNumber;
        private string testSite;
        private string testOperator;
        private string eutDesc;
        private string userComments;
        private string nomonalvoltage;
        private string nominalfrequency;
        private string temp;
        private string humidity;
        private string selectedphase;
        private string standard;
        private string pressure;


        /// <summary>
        /// These auto-properties have no initializer, so they stay null on a new instance until a
        /// caller assigns a collection.
        /// </summary>
        public ObservableCollectionEx<TransientGridStruct> TestPermutationsTable { get; set; }
        public ObservableCollectionEx<PermutationsGraph> ReportGraphDataCollection { get; set; }
        public ObservableCollectionEx<ReportGraph> ReportGraphCollection { get; set; }
        public string ReportName { get => reportName; set => reportName = value; }
        public string ReportPrintedDate { get => reportPrintedDate; set => reportPrintedDate = value; }
        public string Version { get => version; set => version = value; }
        public string SourceInfo { get => sourceInfo; set => sourceInfo = value; }
        public string TestResult { get => testResult; set => testResult = value; }
        public string StartTime { get => startTime; set => startTime = value; }
        public string EndTime { get => endTime; set => endTime = value; }
        public string TestSite { get => testSite; set => testSite = value; }
        
        /// <summary>
        /// The type name and its number are stored separately, and nothing here keeps them
        /// consistent with each other.
        /// </summary>
        public string SelectedTestType { get => selectedtestType; set => selectedtestType = value; }
        public string SelectedTestTypeNumber { get => selectedtestTypeNumber; set => selectedtestTypeNumber = value; }
        public string TestOperator { get => testOperator; set => testOperator = value; }
        public string EUTDesc { get => eutDesc; set => eutDesc = value; }
        public string UserComments { get => userComments; set => userComments = value; }
        /// <summary>
        /// Some properties use backing fields with different spellings, such as nomonalvoltage here
        /// and temp for Temperature, so search by the field name when tracing them.
        /// </summary>
        public string NominalVoltage { get => nomonalvoltage; set => nomonalvoltage = value; }
        public string NominalFrequency { get => nominalfrequency; set => nominalfrequency = value; }
        public string Temperature { get => temp; set => temp = value; }
        public string Humidity { get => humidity; set => humidity = value; }
        public string SelectedPhase { get => selectedphase; set => selectedphase = value; }
        public string Pressure { get => pressure; set => pressure = value; }
    }
}
