/*
 * Data holders for test reports. ChartSettings, PhaseSpecificCurrentSpectrum and
 * CurrentSpectrumData raise change notifications through PropertyChangedBase so bound views
 * refresh, while ReportGraph, TestReportDataSource and TestReportMetadata use plain
 * auto-properties. TestReportDataSource gathers the rest into one object: test sections, EUT
 * measurements, per-phase spectra, waveform and harmonic images, metadata and user data. Its
 * constructor creates only some of these members, and the others stay null until a caller assigns
 * them.
 */
using NorveRex.PresentationEntities;
using PowerSeries.Common.Entities;
using PowerSeries.Core.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media.Animation;

namespace NorveRex.Views.TestStandards.Entities
{
    #region ChartSettings
    /// <summary>
    /// Class to hold axis settings for a chart
    /// </summary>
    public class ChartSettings : PropertyChangedBase
    {
        /// <summary>
        /// Neither interval is validated, so zero or negative values reach whatever binds to them
        /// unchanged.
        /// </summary>
        private int xAxisMajorTickInterval;
        private int xAxisLabelInterval;

        public int XAxisLabelInterval
        {
            get { return xAxisLabelInterval; }
            // Each setter raises its notification even when the new value equals the old one.
            set
            {
                xAxisLabelInterval = value;
                RaisePropertyChanged(nameof(XAxisLabelInterval));
            }
        }
        public int XAxisMajorTickInterval
        {
            get { return xAxisMajorTickInterval; }
            set
            {
                xAxisMajorTickInterval = value;
                RaisePropertyChanged(nameof(XAxisMajorTickInterval));
            }
        }
    }
    #endregion
    #region ReportGraph
    /// <summary>
    /// Class to represent retained image from an analysis(voltage waveform, harmonics) on the device parameters
    /// </summary>
    public class ReportGraph
    {
        public string Title { get; set; }
        /// <summary>
        /// The image reference is stored as given, and this class never disposes it.
        /// </summary>
        public System.Drawing.Image GraphImage { get; set; }
    }
    #endregion
    #region PhaseSpecificCurrentSpectrum
    /// <summary>
    /// Class to represent visor input for current spectrum measurements
    /// </summary>
    public class PhaseSpecificCurrentSpectrum : PropertyChangedBase
    {
        private ObservableCollection<CurrentSpectrumData> currentSpectrumData;

        /// <summary>
        /// Starting with an empty collection lets callers add items without a null check. Additions
        /// are reported by the ObservableCollection itself.
        /// </summary>
        public PhaseSpecificCurrentSpectrum()
        {
            CurrentSpectrumData = new ObservableCollection<CurrentSpectrumData>();
        }
        /// <summary>
        /// Phase has no change notification, so a reassignment after binding is not pushed to
        /// views.
        /// </summary>
        public Phase Phase { get; set; }

        public ObservableCollection<CurrentSpectrumData> CurrentSpectrumData
        {
            get { return currentSpectrumData; }
            // Replacing the whole collection raises the notification so bindings switch to the new
            // instance.
            set
            {
                currentSpectrumData = value;
                RaisePropertyChanged(nameof(CurrentSpectrumData));
            }
        }
    }
    #endregion
    #region CurrentSpectrumData
    /// <summary>
    /// Class to represent current spectrum on specified phase
    /// </summary>
    public class CurrentSpectrumData : PropertyChangedBase
    {
        /// <summary>
        /// The numeric fields hold values already rounded by their setters, never the raw input.
        /// </summary>
        private double frequency;
        private double currentHarmonics;
        private double voltageHarmonics;
        private double currentPercentage;
        private double limit;
        private double revisedLimit;
        private string result;

        public double Frequency
        {
            get { return frequency; }
            set
            {
                // Rounds to three decimals on every set, e.g. 400.12345 is stored as 400.123 and
                // 1.23456 as 1.235. Math.Round without a mode uses round-half-to-even for exact
                // midpoints.
                frequency = System.Math.Round(value, 3);
                RaisePropertyChanged(nameof(Frequency));
            }
        }
        public double CurrentHarmonics
        {
            get { return currentHarmonics; }
            set
            {
                // Rounded the same way as Frequency, so a reader gets back at most three decimals.
                currentHarmonics = System.Math.Round(value, 3);
                RaisePropertyChanged(nameof(CurrentHarmonics));
            }
        }
        public double VoltageHarmonics
        {
            get { return voltageHarmonics; }
            set
            {
                voltageHarmonics = System.Math.Round(value, 3);
                RaisePropertyChanged(nameof(VoltageHarmonics));

            }
        }
        public double CurrentPercentage
        {
            get { return currentPercentage; }
            set
            {
                // This value is only stored and rounded, never computed from CurrentHarmonics or
                // Limit here.
                currentPercentage = System.Math.Round(value, 3);
                RaisePropertyChanged(nameof(CurrentPercentage));
            }
        }
        public double Limit
        {
            get { return limit; }
            set
            {
                // Limit and RevisedLimit are set independently, and neither is derived from the
                // other in this class.
                limit = System.Math.Round(value, 3);
                RaisePropertyChanged(nameof(Limit));
            }
        }
        public double RevisedLimit
        {
            get { return revisedLimit; }
            set
            {
                revisedLimit = System.Math.Round(value, 3);
                RaisePropertyChanged(nameof(RevisedLimit));
            }
        }
        public string Result
        {
            get { return result; }
            set
            {
                // Result is free text and is stored unrounded and unchecked.
                result = value;
                RaisePropertyChanged(nameof(Result));
            }
        }
    }
    #endregion
    #region TestReportDataSource
    /// <summary>
    /// Class to represent entire MIL704 report data
    /// </summary>
    public class TestReportDataSource
    {
        /// <summary>
        /// Constructor to initialize new instances
        /// </summary>
        public TestReportDataSource()
        {
            // Only WaveformData, HarmonicData, TestReportMetadata, UserData and
            // EUTParamMeasurements are created here. SelectedTestSection, TestSections,
            // EUTParametersCollections, PhaseSpecificCurrentSpectrum and TestData stay null until
            // assigned, so readers must check them.
            WaveformData = new ObservableCollection<ReportGraph>();
            HarmonicData = new ObservableCollection<ReportGraph>();
            // The metadata object starts with every string property null.
            TestReportMetadata = new TestReportMetadata();
            UserData = new UserData();
            EUTParamMeasurements = new ObservableCollection<EUTParamMeasurent>();
        }
        /// <summary>
        /// Current selected test section
        /// </summary>
        public Mil704Do160AbdBoeing787TestSchema SelectedTestSection { get; set; }
        /// <summary>
        /// Collection of test sections
        /// </summary>
        public ObservableCollection<Mil704Do160AbdBoeing787TestSchema> TestSections { get; set; }
        /// <summary>
        /// EUT parameter collection
        /// </summary>
        public ObservableCollection<EUTParameters> EUTParametersCollections { get; set; }
        /// <summary>
        /// Summary of EUT parameter measurements
        /// </summary>
        public ObservableCollection<EUTParamMeasurent> EUTParamMeasurements { get; set; }
        /// <summary>
        /// Current spectrum data
        /// </summary>
        public ObservableCollection<PhaseSpecificCurrentSpectrum> PhaseSpecificCurrentSpectrum { get; set; }
        /// <summary>
        /// Test data schema collection
        /// </summary>
        public ObservableCollection<Mil704Do160AbdBoeing787TestDataSchema> TestData { get; set; }
        /// <summary>
        /// Waveform data
        /// </summary>
        public ObservableCollection<ReportGraph> WaveformData { get; set; }
        /// <summary>
        /// Harmonic data
        /// </summary>
        public ObservableCollection<ReportGraph> HarmonicData { get; set; }
        /// <summary>
        /// Report metadata
        /// </summary>
        public TestReportMetadata TestReportMetadata { get; set; }
        /// <summary>
        /// The constructor creates UserData, while EUTObservations stays null until a caller sets
        /// it.
        /// </summary>
        public UserData UserData { get; set; }
        public string EUTObservations { get; set; }
    }
    #endregion
    #region TestReportMetadata
    /// <summary>
    /// Class to hold metadata for a report
    /// </summary>
    public class TestReportMetadata
    {
        /// <summary>
        /// None of these strings has a default, so each is null until a caller fills it in.
        /// </summary>
        public string ReportName { get; set; }
        public string ReportTitle { get; set; }
        public string ApplicationVersion { get; set; }
        public string DeviceModel { get; set; }
        public string EquipmentCategory { get; set; }
        public string TestRevision { get; set; }
        public string TestStandard { get; set; }
        public string SectionName { get; set; }
    }
    #endregion
}
