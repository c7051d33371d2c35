/*
 * Backs the arbitrary-waveform screen. It holds option lists for the graph view and the waveform
 * function, collections of graph parameters and harmonic data, numeric settings for sine shapes
 * and voltage stepping, file-name and dialog state, and command slots. Nearly every setter stores
 * its value and raises a notification under its own name without an equality check; GraphParamList
 * is the exception. It implements IDataErrorInfo so that a binding can validate FileName, the only
 * property the indexer checks. The constructor builds the option lists and empty collections, and
 * field initializers supply the starting numbers.
 */
using NorveRex.PresentationEntities;
using NorveRex.Views.TestStandards.Entities;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace NorveRex.Views.Arbitrary
{
    public class ArbitraryViewModel : ViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// Reads DeviceContext.Instance.SteadyState on every get, so it reflects the context's
        /// current object and never raises a notification of its own.
        /// </summary>
        public PresentationEntities.SteadyState SteadyState => DeviceContext.Instance.SteadyState;

        /// <summary>
        /// The constructor assigns this backing field directly, so that first assignment raises no
        /// notification; later assignments through the property do raise one.
        /// </summary>
        private ObservableCollectionEx<HarmonicType> arbitraryDataCollection;
        public ObservableCollectionEx<HarmonicType> ArbitraryDataCollection
        {
            get { return arbitraryDataCollection; }
            set
            {
                arbitraryDataCollection = value;
                RaisePropertyChanged("ArbitraryDataCollection");
            }
        }

        private bool isGridLinesVisible;

        public bool IsGridLinesVisible
        {
            get { return isGridLinesVisible; }
            set
            {
                isGridLinesVisible = value;
                RaisePropertyChanged("IsGridLinesVisible");
            }
        }

        /// <summary>
        /// The constructor does not derive these Is...OptionSelected flags from the checked
        /// OptionItem. IsSineOptionSelected therefore starts false even though Sine is checked in
        /// ArbitraryFunctions.
        /// </summary>
        private bool isSineOptionSelected;

        public bool IsSineOptionSelected
        {
            get { return isSineOptionSelected; }
            set
            {
                isSineOptionSelected = value;
                RaisePropertyChanged("IsSineOptionSelected");
            }
        }

        /// <summary>
        /// This is the only selection-related flag that starts true.
        /// </summary>
        private bool isFunctionModifierAvailable = true;

        public bool IsFunctionModifierAvailable
        {
            get { return isFunctionModifierAvailable; }
            set
            {
                isFunctionModifierAvailable = value;
                RaisePropertyChanged("IsFunctionModifierAvailable");
            }
        }

        private bool isNoisySineOptionSelected;

        public bool IsNoisySineOptionSelected
        {
            get { return isNoisySineOptionSelected; }
            set
            {
                isNoisySineOptionSelected = value;
                RaisePropertyChanged("IsNoisySineOptionSelected");
            }
        }

        private bool isClippedSineOptionSelected;

        public bool IsClippedSineOptionSelected
        {
            get { return isClippedSineOptionSelected; }
            set
            {
                isClippedSineOptionSelected = value;
                RaisePropertyChanged("IsClippedSineOptionSelected");
            }
        }

        private bool isGoToOptionSelected;

        public bool IsGoToOptionSelected
        {
            get { return isGoToOptionSelected; }
            set
            {
                isGoToOptionSelected = value;
                RaisePropertyChanged("IsGoToOptionSelected");
            }
        }


        private bool isCrestFactorOptionSelected;

        public bool IsCrestFactorOptionSelected
        {
            get { return isCrestFactorOptionSelected; }
            set
            {
                isCrestFactorOptionSelected = value;
                RaisePropertyChanged("IsCrestFactorOptionSelected");
            }
        }

        private ObservableCollectionEx<OptionItem> graphView;

        public ObservableCollectionEx<OptionItem> GraphView
        {
            get { return graphView; }
            set
            {
                graphView = value;
                RaisePropertyChanged("GraphView");
            }
        }

        private ObservableCollectionEx<OptionItem> arbitraryFunctions;

        public ObservableCollectionEx<OptionItem> ArbitraryFunctions
        {
            get { return arbitraryFunctions; }
            set
            {
                arbitraryFunctions = value;
                RaisePropertyChanged("ArbitraryFunctions");
            }
        }

        /// <summary>
        /// GraphParamsCollection and SelectedGraphParamsCollection are separate instances. Both
        /// start empty, and nothing in this class copies items between them.
        /// </summary>
        private ObservableCollectionEx<ArbitraryGraphParams> graphParamsCollection;

        public ObservableCollectionEx<ArbitraryGraphParams> GraphParamsCollection
        {
            get { return graphParamsCollection; }
            set
            {
                graphParamsCollection = value;
                RaisePropertyChanged("GraphParamsCollection");
            }
        }

        private ObservableCollectionEx<ArbitraryGraphParams> selectedGraphParamsCollection;

        public ObservableCollectionEx<ArbitraryGraphParams> SelectedGraphParamsCollection
        {
            get { return selectedGraphParamsCollection; }
            set
            {
                selectedGraphParamsCollection = value;
                RaisePropertyChanged("SelectedGraphParamsCollection");
            }
        }

        /// <summary>
        /// These auto-properties raise no notification. Replacing OddArbitraryData,
        /// EvenArbitraryData or WaveformList after a binding has read them leaves the binding on
        /// the old instance, so change the existing collection instead.
        /// </summary>
        public ObservableCollectionEx<HarmonicGraph> OddArbitraryData { get; set; }

        public ObservableCollectionEx<HarmonicGraph> EvenArbitraryData { get; set; }

        public ObservableCollection<string> WaveformList { get; set; }

        /// <summary>
        /// The constructor assigns none of the commands, so each stays null until a caller sets it,
        /// and that assignment raises no notification.
        /// </summary>
        public ICommand ZoomInCommand { get; set; }

        public ICommand ZoomOutCommand { get; set; }

        public RelayCommand<object> FileOpenCommand { get; set; }

        public RelayCommand<object> FileSaveCommand { get; set; }

        public RelayCommand<object> WaveformTransferCommand { get; set; }

        public RelayCommand<object> ClearCommand { get; set; }

        public RelayCommand<object> DeleteCommand { get; set; }

        public RelayCommand<object> SubmitCommand { get; set; }

        public RelayCommand<object> CancelCommand { get; set; }

        public ArbitraryViewModel()
        {
            arbitraryDataCollection = new ObservableCollectionEx<HarmonicType>();
            GraphView = new ObservableCollectionEx<OptionItem>();
            // V-T is added first and checked, which makes it the initial graph view. A bound list
            // shows the items in this insertion order.
            GraphView.Add(new OptionItem { Text = "V-T", IsChecked = true });
            GraphView.Add(new OptionItem { Text = "Hist" });
            ArbitraryFunctions = new ObservableCollectionEx<OptionItem>();
            // There are six function options, with Sine first and checked. Code that picks a
            // function by index depends on this order; for example, index 5 is "Go to:".
            ArbitraryFunctions.Add(new OptionItem { Text = "Sine", IsChecked = true });
            ArbitraryFunctions.Add(new OptionItem { Text = "Triangle" });
            ArbitraryFunctions.Add(new OptionItem { Text = "Twelve Step Sine" });
            ArbitraryFunctions.Add(new OptionItem { Text = "Noisy Sine" });
            ArbitraryFunctions.Add(new OptionItem { Text = "Clipped Sine" });
            ArbitraryFunctions.Add(new OptionItem { Text = "Go to:" });
            GraphParamList = new List<ArbitraryGraphParams>();
            GraphParamsCollection = new ObservableCollectionEx<ArbitraryGraphParams>();
            SelectedGraphParamsCollection = new ObservableCollectionEx<ArbitraryGraphParams>();
            OddArbitraryData = new ObservableCollectionEx<HarmonicGraph>();
            EvenArbitraryData = new ObservableCollectionEx<HarmonicGraph>();
            WaveformList = new ObservableCollection<string>();
            // These are set through their properties, so they notify even during construction.
            // IsNewWaveform keeps its default of false, so the existing-waveform mode is active at
            // the start.
            IsDialogShown = false;
            IsExistingWaveform = true;
        }


        /// <summary>
        /// Field initializers run before the constructor body, giving SinePercent 100,
        /// NoisySinePercent 1, ClippedSinePercent 1 and CrestFactorValue 1.0. No setter clamps, so
        /// 0, negative values or values above 100 are stored unchanged.
        /// </summary>
        private int sinePercent = 100;
        public int SinePercent
        {
            get { return sinePercent; }
            set
            {
                sinePercent = value;
                RaisePropertyChanged("SinePercent");
            }
        }

        private int noisySinePercent = 1;
        public int NoisySinePercent
        {
            get { return noisySinePercent; }
            set
            {
                noisySinePercent = value;
                RaisePropertyChanged("NoisySinePercent");
            }
        }


        private int clippedSinePercent = 1;
        public int ClippedSinePercent
        {
            get { return clippedSinePercent; }
            set
            {
                clippedSinePercent = value;
                RaisePropertyChanged("ClippedSinePercent");
            }

        }

        private double crestFactorValue = 1.0;
        public double CrestFactorValue
        {
            get { return crestFactorValue; }
            set
            {
                crestFactorValue = value;
                RaisePropertyChanged("CrestFactorValue");
            }
        }

        /// <summary>
        /// StepFactor, MaxAmplitude and VoltageAnnotationValue are doubles that start at 0.0 and
        /// have no range check.
        /// </summary>
        private double stepFactor;
        public double StepFactor
        {

            get { return stepFactor; }
            set
            {
                stepFactor = value;
                RaisePropertyChanged("StepFactor");
            }
        }

        private double maxAmplitude;

        public double MaxAmplitude
        {
            get { return maxAmplitude; }
            set
            {
                maxAmplitude = value;
                RaisePropertyChanged("MaxAmplitude");
            }
        }

        private double voltageAnnotations;


        public double VoltageAnnotationValue
        {
            get { return voltageAnnotations; }
            set
            {
                voltageAnnotations = value;
                RaisePropertyChanged("VoltageAnnotationValue");
            }
        }

        /// <summary>
        /// This is the only setter that compares before raising, so assigning the same List
        /// instance does nothing. A List&lt;T&gt; reports no collection changes, so items added to
        /// it stay invisible to bindings; assign a new List to refresh them.
        /// </summary>
        private List<ArbitraryGraphParams> graphParamList;
        public List<ArbitraryGraphParams> GraphParamList
        {
            get
            {
                return graphParamList;
            }
            set
            {
                if (graphParamList != value)
                {
                    graphParamList = value;
                    RaisePropertyChanged("GraphParamList");
                }
            }
        }

        /// <summary>
        /// StepVoltage, MaxVoltage and MinVoltage start at 0. Nothing enforces MinVoltage at or
        /// below MaxVoltage, or a positive step, so Min 10 with Max 5 is stored as given.
        /// </summary>
        private int stepVoltage;
        public int StepVoltage
        {
            get { return stepVoltage; }
            set
            {
                stepVoltage = value;
                RaisePropertyChanged("StepVoltage");
            }
        }

        private int maxVoltage;
        public int MaxVoltage
        {
            get { return maxVoltage; }
            set
            {
                maxVoltage = value;
                RaisePropertyChanged("MaxVoltage");
            }
        }


        private int minVoltage;
        public int MinVoltage
        {
            get { return minVoltage; }
            set
            {
                minVoltage = value;
                RaisePropertyChanged("MinVoltage");
            }
        }

        private string selectedWaveform;
        public string SelectedWaveform
        {
            get { return selectedWaveform; }
            set
            {
                selectedWaveform = value;
                RaisePropertyChanged("SelectedWaveform");
            }
        }
        /// <summary>
        /// Each set raises FileName, which lets a WPF binding with data-error validation query
        /// this["FileName"] again.
        /// </summary>
        private string filename;
        public string FileName
        {
            get { return filename; }
            set
            {
                filename = value;
                RaisePropertyChanged("FileName");
            }
        }


        /// <summary>
        /// The object-level error is always null, so only the per-property results of the indexer
        /// report problems.
        /// </summary>
        public string Error => null;

        /// <summary>
        /// Returns a message only for FileName when it is null or empty, and string.Empty tells WPF
        /// there is no error. For example, FileName "" gives "Please enter valid Name", FileName
        /// "wave1" gives string.Empty, and any other property name gives string.Empty whatever its
        /// value.
        /// </summary>
        public string this[string propName]
        {
            get
            {
                if (propName == "FileName")
                {
                    if (string.IsNullOrEmpty(FileName))
                    {
                        return "Please enter valid Name";
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// IsExistingWaveform and IsNewWaveform are independent fields, so setting one does not
        /// clear the other.
        /// </summary>
        private bool isDialogShown;
        public bool IsDialogShown
        {
            get { return isDialogShown; }
            set
            {
                isDialogShown = value;
                RaisePropertyChanged("IsDialogShown");
            }
        }

        private bool isExistingWaveform;
        public bool IsExistingWaveform
        {
            get { return isExistingWaveform; }
            set
            {
                isExistingWaveform = value;
                RaisePropertyChanged("IsExistingWaveform");
            }
        }
        private bool isNewWaveform;
        public bool IsNewWaveform
        {
            get { return isNewWaveform; }
            set
            {
                isNewWaveform = value;
                RaisePropertyChanged("IsNewWaveform");
            }
        }

        /// <summary>
        /// SineLevel starts at 0, SineWidth at 1 and SineAngle at 90. No setter validates these
        /// ints.
        /// </summary>
        private int sineLevel;

        public int SineLevel
        {
            get { return sineLevel; }
            set
            {
                sineLevel = value;
                RaisePropertyChanged("SineLevel");
            }
        }

        private int sineWidth=1;

        public int SineWidth
        {
            get { return sineWidth; }
            set
            {
                sineWidth = value;
                RaisePropertyChanged("SineWidth");
            }
        }

        private int sineAngle=90;

        public int SineAngle
        {
            get { return sineAngle; }
            set
            {
                sineAngle = value;
                RaisePropertyChanged("SineAngle");
            }
        }
    }
}
