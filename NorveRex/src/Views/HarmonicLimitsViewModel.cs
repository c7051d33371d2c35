/*
 * Holds the bindable state of a harmonic-limits screen: readings and harmonic tables in three
 * parallel sets suffixed A, B and C, a test status, Class D wattage bounds, and a list of limit
 * files to pick from. Every observable property stores its value and then calls
 * RaisePropertyChanged with its own name, so a bound view refreshes when the property is replaced.
 * The constructor is the only code here with logic. It seeds the display options, scans a folder
 * beside the running assembly for limit files, and creates the empty limit and harmonics lists.
 */
using NorveRex.PresentationEntities;
using NorveRex.Views.TestStandards.Entities;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace NorveRex.Views
{
    public class HarmonicLimitsViewModel : ViewModelBase
    {

        /// <summary>
        /// Plain auto-property: replacing it does not notify bound views. The constructor creates
        /// the initial instance.
        /// </summary>
        public HarmLmtReportModel HarmLmtReportModel { get; set; }

        private ObservableCollectionEx<OptionItem> displayFunctions;
        public ObservableCollectionEx<OptionItem> DisplayFunctions
        {
            get { return displayFunctions; }
            set
            {
                displayFunctions = value;
                // The string passed to RaisePropertyChanged in each setter must match the property
                // name exactly, because bindings are notified by that name; a renamed property
                // with a stale string stops updating its view.
                RaisePropertyChanged("DisplayFunctions");
            }
        }

        /// <summary>
        /// Filled once in the constructor with the .hlm files found in the TestLibrary\IEC32
        /// folder. Each item's Text and Value are both the bare file name, without its directory.
        /// </summary>
        private ObservableCollectionEx<OptionItem> _testlimitcollectionfile;
        public ObservableCollectionEx<OptionItem> TestLimitCollectionFile
        {
            get { return _testlimitcollectionfile; }
            set
            {
                _testlimitcollectionfile = value;
                RaisePropertyChanged("TestLimitCollectionFile");
            }
        }

        private OptionItem _selectedtestfile;
        /// <summary>
        /// The setter only stores and notifies; setting a file here loads nothing.
        /// </summary>
        public OptionItem SelectedTestFile
        {
            get { return _selectedtestfile; }
            set
            {
                _selectedtestfile = value;
                RaisePropertyChanged("SelectedTestFile");
            }
        }

        private bool _shwmsg;
        public bool ShowMsg
        {
            get { return _shwmsg; }
            set
            {
                _shwmsg = value;
                RaisePropertyChanged("ShowMsg");
            }
        }

        private string _hntmsg;
        public string HintMsg
        {
            get { return _hntmsg; }
            set
            {
                _hntmsg = value;
                RaisePropertyChanged("HintMsg");
            }
        }

        private double _powerA;
        public double PowerA
        {
            get { return _powerA; }
            set
            {
                _powerA = value;
                RaisePropertyChanged("PowerA");
            }
        }

        private double _powerformA;
        public double PowerFormA
        {
            get { return _powerformA; }
            set
            {
                _powerformA = value;
                RaisePropertyChanged("PowerFormA");
            }
        }

        private double _powerB;
        public double PowerB
        {
            get { return _powerB; }
            set
            {
                _powerB = value;
                RaisePropertyChanged("PowerB");
            }
        }

        private double _powerformB;
        public double PowerFormB
        {
            get { return _powerformB; }
            set
            {
                _powerformB = value;
                RaisePropertyChanged("PowerFormB");
            }
        }

        private double _powerC;
        public double PowerC
        {
            get { return _powerC; }
            set
            {
                _powerC = value;
                RaisePropertyChanged("PowerC");
            }
        }

        private double _powerformC;
        public double PowerFormC
        {
            get { return _powerformC; }
            set
            {
                _powerformC = value;
                RaisePropertyChanged("PowerFormC");
            }
        }

        private string _teststatus;
        public string TestStatus
        {
            get { return _teststatus; }
            set
            {
                _teststatus = value;
                RaisePropertyChanged("TestStatus");
            }
        }

        /// <summary>
        /// ClassDMinWatt and ClassDMaxWatt default to 75 and 600. Neither setter checks the other,
        /// so keeping the minimum below the maximum is up to the caller.
        /// </summary>
        private double _classDMinWatt = 75;
        public double ClassDMinWatt
        {
            get { return _classDMinWatt; }
            set
            {
                _classDMinWatt = value;
                RaisePropertyChanged("ClassDMinWatt");
            }
        }

        private double _classDMaxWatt = 600;
        public double ClassDMaxWatt
        {
            get { return _classDMaxWatt; }
            set
            {
                _classDMaxWatt = value;
                RaisePropertyChanged("ClassDMaxWatt");
            }
        }

        private bool _classDvisibile;
        public bool ClassDVisible
        {
            get { return _classDvisibile; }
            set
            {
                _classDvisibile = value;
                RaisePropertyChanged("ClassDVisible");
            }
        }


        /// <summary>
        /// The constructor does not create the A, B and C harmonics collections, so each is null
        /// until assigned. Assigning a new collection raises the change for the whole table.
        /// </summary>
        private ObservableCollectionEx<HarmonicsData> _harmonicsdatacollectionA;
        public ObservableCollectionEx<HarmonicsData> HarmonicsDataCollectionA
        {
            get { return _harmonicsdatacollectionA; }
            set
            {
                _harmonicsdatacollectionA = value;
                RaisePropertyChanged("HarmonicsDataCollectionA");
            }
        }

        private ObservableCollectionEx<HarmonicsData> _harmonicsdatacollectionB;
        public ObservableCollectionEx<HarmonicsData> HarmonicsDataCollectionB
        {
            get { return _harmonicsdatacollectionB; }
            set
            {
                _harmonicsdatacollectionB = value;
                RaisePropertyChanged("HarmonicsDataCollectionB");
            }
        }

        private ObservableCollectionEx<HarmonicsData> _harmonicsdatacollectionC;
        public ObservableCollectionEx<HarmonicsData> HarmonicsDataCollectionC
        {
            get { return _harmonicsdatacollectionC; }
            set
            {
                _harmonicsdatacollectionC = value;
                RaisePropertyChanged("HarmonicsDataCollectionC");
            }
        }

        private bool _isenableA;
        public bool IsEnableA
        {
            get { return _isenableA; }
            set
            {
                _isenableA = value;
                RaisePropertyChanged("IsEnableA");
            }
        }
        private bool _isenableB;
        public bool IsEnableB
        {
            get { return _isenableB; }
            set
            {
                _isenableB = value;
                RaisePropertyChanged("IsEnableB");
            }
        }

        private bool _isEnableC;
        public bool IsEnableC
        {
            get { return _isEnableC; }
            set
            {
                _isEnableC = value;
                RaisePropertyChanged("IsEnableC");
            }
        }

        private ObservableCollectionEx<HlmDataoptions> _harmlimitCollection;
        public ObservableCollectionEx<HlmDataoptions> HarmLimitCollection
        {
            get { return _harmlimitCollection; }
            set
            {
                _harmlimitCollection = value;
                RaisePropertyChanged("HarmLimitCollection");
            }
        }

        /// <summary>
        /// Plain List auto-properties: unlike the ObservableCollectionEx properties above, adding
        /// to or replacing these sends no notification to the view. Both start empty in the
        /// constructor. HarmnicsData is a separate type from HarmonicsData.
        /// </summary>
        public List<HarmnicsData> CurrentHarmnicsData { get; set; }
        public List<HarmnicsData> VoltageHarmnicsData { get; set; }

        public RelayCommand<string> AcquireCommand { get; set; }
        public RelayCommand<string> OpenTestFileCommand { get; set; }
        public RelayCommand<string> SaveTestFileCommand { get; set; }
        public RelayCommand<object> PrintCommand { get; set; }
        public HarmonicLimitsViewModel()
        {
            HarmLmtReportModel = new HarmLmtReportModel();
            DisplayFunctions = new ObservableCollectionEx<OptionItem>();
            // Voltage is checked and Current is not, so Voltage starts as the selected display
            // function.
            DisplayFunctions.Add(new OptionItem() { Text = "Voltage", IsChecked = true });
            DisplayFunctions.Add(new OptionItem() { Text = "Current" });

            TestLimitCollectionFile = new ObservableCollectionEx<OptionItem>();

            // The folder is resolved from the directory of the executing assembly, so the result
            // does not depend on the current working directory. The parts are joined with
            // backslashes, giving <assembly directory>\TestLibrary\IEC32.
            var executableLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            var repostsfolderName = executableLocation + "\\TestLibrary\\IEC32";
            DirectoryInfo Reportdirectory = new DirectoryInfo(repostsfolderName);

            FileInfo[] fi = null;
            // GetFiles lists only this folder, not its subfolders. It throws
            // DirectoryNotFoundException if the folder is missing, which makes construction fail.
            // An existing but empty folder leaves the list empty. No sorting is applied, so items
            // appear in the order the file system returns them.
            fi = Reportdirectory.GetFiles("*.hlm");

            foreach (FileInfo file in fi)
            {
                TestLimitCollectionFile.Add(new OptionItem() { Text = file.Name, Value = file.Name });
            }
            // These three collections are created empty, so callers can add to them without first
            // checking for null.
            HarmLimitCollection = new ObservableCollectionEx<HlmDataoptions>();
            CurrentHarmnicsData = new List<HarmnicsData>();
            VoltageHarmnicsData = new List<HarmnicsData>();
        }
    }
}
