/*
 * Converts a legacy transient file (.tls) chosen by the user into a .trl file, through one shared
 * controller whose static constructor builds the view and view model and connects the view model's
 * open and convert commands to this class. The open command only stores the chosen path in the
 * view model. The convert command asks for a target path, then reads the legacy file by line index
 * and appends the output text one field at a time. The selected product range, first set by
 * Initialize, decides which of the two input layouts is parsed; a range outside both branches
 * writes only the file-name line.
 */
using Unity;
using Microsoft.Win32;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Core.Mvvm;
using PowerSeries.Services;
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace NorveRex.Views
{
    /// <summary>
    /// All state lives in static fields, so Instance, View and ViewModel always reach the same view
    /// and view model, and the private constructor leaves Instance as the only object of this
    /// class.
    /// </summary>
    public class TransientFileConversionController
    {

        /// <summary>
        /// Created once in the static constructor and shared by the single instance; the view is
        /// bound to the view model through its DataContext.
        /// </summary>
        private static TransientFileConversionControl view;
        private static TransientFileConversionViewModel viewModel;
        private static DeviceCommunicationService communicationService;
        private static ApplicationController controller;
        public static readonly TransientFileConversionController Instance;

        /// <summary>
        /// Order matters: the view model must exist before Instance is created, because the
        /// instance constructor subscribes to its PropertyChanged and assigns its commands. The two
        /// services are looked up in the Unity container by registration name, and the as-casts
        /// leave a field null if the registered object is of another type.
        /// </summary>
        static TransientFileConversionController()
        {
            view = new TransientFileConversionControl();
            viewModel = new TransientFileConversionViewModel();
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService),
                 "DeviceCommunicationService") as DeviceCommunicationService;
            view.DataContext = viewModel;
            Instance = new TransientFileConversionController();
            // Replacing ProductRanges after the wiring raises a change notification that reaches
            // the instance's handler; the list itself is filled later by Initialize.
            viewModel.ProductRanges = new System.Collections.ObjectModel.ObservableCollection<string>();
        }

        private TransientFileConversionController()
        {
            // The shared steady-state object now holds a delegate to this instance, which keeps
            // the instance referenced for as long as that object lives.
            DeviceContext.Instance.SteadyState.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(SteadyState_PropertyChanged);
            viewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(viewModel_PropertyChanged);
            // Each RelayCommand hands the command parameter to the matching private handler below.
            viewModel.ConvertFileCommand = new RelayCommand<string>((commandParamter) =>
            {
                OnConvertFileCommand(commandParamter);
            });

            viewModel.OpenFileCommand = new RelayCommand<string>((commandParamter) =>
            {
                OnOpenFileCommand(commandParamter);
            });

        }
        /// <summary>
        /// The getter and the private setter both work on the static field, so a value set here is
        /// seen by every user of Instance.
        /// </summary>
        public TransientFileConversionViewModel ViewModel
        {
            get
            {
                return viewModel;
            }
            private set
            {
                viewModel = value;
            }
        }
        public TransientFileConversionControl View
        {
            get
            {
                return view;
            }
            private set
            {
                view = value;
            }
        }

        /// <summary>
        /// Yields the class name as text, "TransientFileConversionController", while ViewName is a
        /// fixed label.
        /// </summary>
        public string Name
        {
            get
            {
                return typeof(TransientFileConversionController).Name;
            }
        }
        public string ViewName
        {
            get
            {
                return "Converter";
            }
        }


        /// <summary>
        /// Fills the product-range list for the current application flavour, anew on every call.
        /// </summary>
        public void Initialize()
        {
            // Clearing first stops repeated calls from adding duplicates. If neither flavour flag
            // is set, the list stays empty and SelectedProductRange keeps its earlier value.
            viewModel.ProductRanges.Clear();
            if (DeviceContext.Instance.SteadyState.IsCyrivikApp)
            {
                viewModel.ProductRanges.Add("LX/LS");
                viewModel.ProductRanges.Add("MX/RS");
                viewModel.ProductRanges.Add("CSW");
                viewModel.ProductRanges.Add("iX");
                viewModel.ProductRanges.Add("Compact iX");

                // LX/LS is the default choice, so a conversion uses the 13-line header layout
                // unless the user picks another range.
                viewModel.SelectedProductRange = "LX/LS";
            }
            else if(DeviceContext.Instance.SteadyState.IsPrivonexApp)
            {
                viewModel.ProductRanges.Add("PRIVONEX");           
                viewModel.SelectedProductRange = "PRIVONEX";
            }

        }
        private void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }

        void SteadyState_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }

        private void OnOpenFileCommand(string commandParamter)
        {



            // A cancelled dialog is detected through an empty FileName rather than the ShowDialog
            // result. RestoreDirectory puts the process's current directory back after the dialog
            // closes.
            OpenFileDialog myDlg = new OpenFileDialog();
            myDlg.RestoreDirectory = true;
            myDlg.Filter = "Legacy Transient File|*.tls";
            myDlg.ShowDialog();

            if (string.IsNullOrEmpty(myDlg.FileName))
                return;

            // A path to a file that no longer exists leaves LegacyFile at its previous value.
            if (!File.Exists(myDlg.FileName))
                return;


            try
            {
                // Only the path is stored; the file is read when the convert command runs, so its
                // contents at that moment are what get converted.
                viewModel.LegacyFile = myDlg.FileName;
            }
            catch (Exception ex)
            {
                
            }

        }

        /// <summary>
        /// Writes the converted file. Line 1 is the saved file name. The remaining layout depends
        /// on the selected product range. Any exception during parsing removes the partially written
        /// output file and is reported to the user.
        /// </summary>
        private void OnConvertFileCommand(string commandParamter)
        {
            // The suggested name is the legacy file's name without its extension, and DefaultExt
            // appends .trl when the user types a name without one. A null LegacyFile gives no
            // suggested name.
            SaveFileDialog myDlg = new SaveFileDialog();
            myDlg.FileName = Path.GetFileNameWithoutExtension(viewModel.LegacyFile);
            myDlg.DefaultExt = ".trl";
            myDlg.Filter = "Virtual Panel Transient File|*.trl";

            // ShowDialog returns a nullable bool, so both Cancel (false) and null end the command
            // before any file is touched.
            if (myDlg.ShowDialog() != true)
                return;

            if (string.IsNullOrEmpty(myDlg.FileName))
                return;

            string PathofFile = myDlg.FileName;

            if (!File.Exists(PathofFile))
                File.Create(PathofFile).Close();

            FileInfo fi = new FileInfo(PathofFile);
            // WriteAllText replaces any earlier content, so the output always starts with the
            // chosen file's name without its folder, e.g. Test1.trl, on the first line. The output
            // exists from here on; later failures inside the try delete it again.
            File.WriteAllText(PathofFile, myDlg.SafeFileName + Environment.NewLine);

            try
            {
                if (viewModel.SelectedProductRange == "LX/LS" || viewModel.SelectedProductRange == "Compact iX")
                {
                    string[] Range = new string[3];
                    // File.ReadLines is lazy: Count() and every Skip(n).First() open and read the
                    // file from its start again, so each value below is fetched by line index.
                    // First() throws when the file has no line at that index, and a null
                    // LegacyFile makes ReadLines throw; both land in the catch.
                    var fileStream = File.ReadLines(viewModel.LegacyFile);
                    int count = fileStream.Count();
                    var test = fileStream.First(); ;

                    var range = fileStream.Skip(1).First();

                    if (range != null && range != "")
                    {
                        Range = range.Split(',');
                    }

                    string times = Range[0];
                    string Increment = Range[1];
                    string NoPhases = Range[2];

                    string FromConfig = fileStream.Skip(2).First(); ;

                    string FromTimeStampFlag = fileStream.Skip(3).First(); ;

                    string FromTimeMode = fileStream.Skip(4).First(); ;

                    string FromBehaviour = fileStream.Skip(5).First(); ;


                    string FromCurrentRange = fileStream.Skip(6).First();
                    string FromRange = fileStream.Skip(7).First();


                    string From50Hz = fileStream.Skip(8).First();
                    string From60Hz = fileStream.Skip(9).First();

                    string FromRepeatNo = fileStream.Skip(10).First();
                    string FromDwellTime = fileStream.Skip(11).First();
                    string FromDescription = fileStream.Skip(12).First();


                    // Output header line, in order: behaviour, a fixed 1, repeat count, dwell time
                    // and description, each followed by a comma. The line is only ended in the
                    // first step's block, so a legacy file with no step lines leaves it ending in
                    // a comma without a line break.
                    File.AppendAllText(PathofFile, FromBehaviour.ToString() + ",");
                    File.AppendAllText(PathofFile, "1,");
                    File.AppendAllText(PathofFile, FromRepeatNo.ToString() + ",");
                    File.AppendAllText(PathofFile, FromDwellTime.ToString() + ",");
                    File.AppendAllText(PathofFile, FromDescription.ToString() + ",");

                    // Step lines run from index 13 to the end of the file. An empty line leaves
                    // TransientParameter with null slots, so TransientParameter[0].ToString()
                    // throws, and a line with fewer than seven comma-separated fields throws on
                    // the index reads; either way the catch removes the output.
                    for (int i = 13; i < count; i++)
                    {
                        string[] TransientParameter = new string[7];


                        var Line = fileStream.Skip(i).First();

                        if (Line != null && Line != "")
                        {
                            TransientParameter = Line.Split(',');
                        }

                        string TransitionMode = TransientParameter[0].ToString();
                        string Time = TransientParameter[1];
                        string Frequency = TransientParameter[2];
                        string Voltage = TransientParameter[3];
                        string StartDelay = TransientParameter[4];
                        string DataIncluded = TransientParameter[5];
                        string Description = TransientParameter[6];

                        // Runs once, before the first step is written: that step's description
                        // field finishes the header line, and a blank separator line follows.
                        if (i == 13)
                        {
                            // An empty field and a quoted "" both count as no start phase, as in the
                            // MX/RS layout, so the list starts randomly.
                            if (Description == "" || Description == "\"\"")
                            {
                                File.AppendAllText(PathofFile, "-1,");
                                File.AppendAllText(PathofFile, "0" + Environment.NewLine);

                                // With no description, an empty line takes the place of the
                                // description line.
                                File.AppendAllText(PathofFile, Environment.NewLine);
                            }
                            else
                            {
                                File.AppendAllText(PathofFile, "0,");
                                File.AppendAllText(PathofFile, "-1" + Environment.NewLine);
                                // Backslashes are trimmed from both ends and every double quote is
                                // removed, so the field "Ramp up" with its quotes is written as
                                // Ramp up on its own line.
                                File.AppendAllText(PathofFile, Description.Trim('\\').Replace("\"", "") + Environment.NewLine);
                            }

                            File.AppendAllText(PathofFile, string.Empty + Environment.NewLine);
                        }

                        // Steps whose mode is "Empty" write nothing. Each quoted legacy mode name
                        // maps to a longer quoted name; Step, Drop and Delay modes write a fixed
                        // "0.001" before the time, while Sweep and Srg/Sag modes write the time
                        // first. A mode outside these ten writes no name or time, only the shared
                        // fields that follow.
                        if (TransitionMode != "\"Empty\"")
                        {
                            if (TransitionMode == "\"V Drop\"")
                            {
                                File.AppendAllText(PathofFile, "\"VoltageDrop\",");
                                File.AppendAllText(PathofFile, "\"0.001\",");
                                File.AppendAllText(PathofFile, Time + ",");

                            }
                            else if (TransitionMode == "\"V Step\"")
                            {
                                File.AppendAllText(PathofFile, "\"VoltageStep\",");
                                File.AppendAllText(PathofFile, "\"0.001\",");
                                File.AppendAllText(PathofFile, Time + ",");

                            }
                            else if (TransitionMode == "\"V Srg/Sag\"")
                            {
                                File.AppendAllText(PathofFile, "\"VoltageSurgeOrSag\",");
                                File.AppendAllText(PathofFile, Time + ",");
                                File.AppendAllText(PathofFile, "\"0.001\",");

                            }
                            else if (TransitionMode == "\"V Sweep\"")
                            {
                                File.AppendAllText(PathofFile, "\"VoltageSweep\",");
                                File.AppendAllText(PathofFile, Time + ",");
                                File.AppendAllText(PathofFile, "\"0.001\",");
                            }
                            else if (TransitionMode == "\"F Step\"")
                            {
                                File.AppendAllText(PathofFile, "\"FrequencyStep\",");
                                File.AppendAllText(PathofFile, "\"0.001\",");
                                File.AppendAllText(PathofFile, Time + ",");

                            }
                            else if (TransitionMode == "\"F Sweep\"")
                            {
                                File.AppendAllText(PathofFile, "\"FrequencySweep\",");
                                File.AppendAllText(PathofFile, Time + ",");
                                File.AppendAllText(PathofFile, "\"0.001\",");
                            }
                            else if (TransitionMode == "\"F Srg/Sag\"")
                            {
                                File.AppendAllText(PathofFile, "\"FrequencySurgeOrSag\",");
                                File.AppendAllText(PathofFile, Time + ",");
                                File.AppendAllText(PathofFile, "\"0.001\",");
                            }
                            else if (TransitionMode == "\"VF Step\"")
                            {
                                File.AppendAllText(PathofFile, "\"VoltageFrequencyStep\",");
                                File.AppendAllText(PathofFile, "\"0.001\",");
                                File.AppendAllText(PathofFile, Time + ",");

                            }
                            else if (TransitionMode == "\"VF Sweep\"")
                            {
                                File.AppendAllText(PathofFile, "\"VoltageFrequencySweep\",");
                                File.AppendAllText(PathofFile, Time + ",");
                                File.AppendAllText(PathofFile, "\"0.001\",");
                            }
                            else if (TransitionMode == "\"Delay\"")
                            {
                                File.AppendAllText(PathofFile, "\"Delay\",");
                                File.AppendAllText(PathofFile, "\"0.001\",");
                                File.AppendAllText(PathofFile, Time + ",");
                            }

                            // A quoted empty value "" becomes an empty field (just the comma); any
                            // other text is copied as read, since ToString on a string ignores the
                            // culture argument.
                            File.AppendAllText(PathofFile, Voltage == "\"\"" ? "," : Voltage.ToString(CultureInfo.InvariantCulture) + ",");
                            File.AppendAllText(PathofFile, "\"0.001\",");

                            // The frequency is then written in three blocks of frequency, "0.001"
                            // and waveform, and in this layout the waveform is always SINE.
                            File.AppendAllText(PathofFile, Frequency == "\"\"" ? "," : Frequency.ToString(CultureInfo.InvariantCulture) + ",");
                            File.AppendAllText(PathofFile, "\"0.001\",");
                            File.AppendAllText(PathofFile, "\"SINE\",");

                            File.AppendAllText(PathofFile, Frequency == "\"\"" ? "," : Frequency.ToString(CultureInfo.InvariantCulture) + ",");
                            File.AppendAllText(PathofFile, "\"0.001\",");

                            File.AppendAllText(PathofFile, "\"SINE\",");
                            File.AppendAllText(PathofFile, Frequency == "\"\"" ? "," : Frequency.ToString(CultureInfo.InvariantCulture) + ",");
                            File.AppendAllText(PathofFile, "\"0.001\",");
                            File.AppendAllText(PathofFile, "\"SINE\",");

                            // An empty start delay becomes "0". A fixed "0" field and then the
                            // description field as read close the line, so a quoted empty
                            // description stays as two quote characters.
                            File.AppendAllText(PathofFile, StartDelay == "\"\"" ? "\"0\"," : StartDelay.ToString(CultureInfo.InvariantCulture) + ",");
                            File.AppendAllText(PathofFile, "\"0\",");

                            File.AppendAllText(PathofFile, Description == "\"\"" ? "\"\"" + Environment.NewLine : Description.ToString(CultureInfo.InvariantCulture) + Environment.NewLine);

                        }
                    }
                }
                else if (viewModel.SelectedProductRange == "MX/RS" || viewModel.SelectedProductRange == "CSW"
                    || viewModel.SelectedProductRange == "iX" || viewModel.SelectedProductRange == "PRIVONEX")
                {


                    // In the MX/RS, CSW, iX and PRIVONEX layout, the header occupies lines 0 to 9
                    // and steps start at line 10. Line 6 holds the repeat count, and the 50/60 Hz
                    // values are at lines 8 and 7.
                    string[] Range = new string[3];
                    // Same lazy reads by line index as the branch above, with the ten-line header.
                    var fileStream = File.ReadLines(viewModel.LegacyFile); ;
                    int count = fileStream.Count();
                    var test = fileStream.First(); ;

                    var range = fileStream.Skip(1).First();

                    if (range != null && range != "")
                    {
                        Range = range.Split(',');
                    }

                    string times = Range[0];
                    string Increment = Range[1];
                    string NoPhases = Range[2];

                    string FromConfig = fileStream.Skip(2).First(); ;

                    string FromTimeStampFlag = fileStream.Skip(3).First(); ;

                    string FromTimeMode = fileStream.Skip(4).First(); ;

                    string FromBehaviour = fileStream.Skip(5).First(); ;


                    string From50Hz = fileStream.Skip(8).First();
                    string From60Hz = fileStream.Skip(7).First();

                    string FromRepeatNo = fileStream.Skip(6).First();
                    string FromDwellTime = fileStream.Skip(9).First();

                    // Header line here: behaviour followed by fixed 1, 1, 0 and 0, each with a
                    // trailing comma; as above, the first step's block finishes it.
                    File.AppendAllText(PathofFile, FromBehaviour.ToString() + ",");
                    File.AppendAllText(PathofFile, "1,");
                    File.AppendAllText(PathofFile, "1,");
                    File.AppendAllText(PathofFile, "0,");
                    File.AppendAllText(PathofFile, "0,");
                    // Step lines start at index 10, with the same failures on empty or short lines
                    // as in the LX/LS branch.
                    for (int i = 10; i < count; i++)
                    {
                        string[] TransientParameter = new string[7];


                        var Line = fileStream.Skip(i).First();

                        if (Line != null && Line != "")
                        {
                            TransientParameter = Line.Split(',');
                        }

                        string TransitionMode = TransientParameter[0].ToString();
                        string Time = TransientParameter[1];
                        string Frequency = TransientParameter[2];
                        string Voltage = TransientParameter[3];
                        string StartDelay = TransientParameter[4];
                        string DataIncluded = TransientParameter[5];
                        string Description = TransientParameter[6];

                        if (i == 10)
                        {
                            if (Description == "" || Description == "\"\"")
                            {
                                File.AppendAllText(PathofFile, "-1,");
                                File.AppendAllText(PathofFile, "0" + Environment.NewLine);
                                // Where the LX/LS layout writes an empty line for a missing
                                // description, this layout writes a line holding 0.
                                File.AppendAllText(PathofFile, "0" + Environment.NewLine);
                            }
                            else
                            {
                                File.AppendAllText(PathofFile, "0,");
                                File.AppendAllText(PathofFile, "-1" + Environment.NewLine);
                                File.AppendAllText(PathofFile, Description.Trim('\\').Replace("\"", "") + Environment.NewLine);
                            }

                            File.AppendAllText(PathofFile, string.Empty + Environment.NewLine);
                        }

                        if (TransitionMode != "\"Empty\"")
                        {
                            if (TransitionMode == "\"V Drop\"")
                            {
                                File.AppendAllText(PathofFile, "\"VoltageDrop\",");
                                File.AppendAllText(PathofFile, "\"0.001\",");
                                File.AppendAllText(PathofFile, Time + ",");

                            }
                            else if (TransitionMode == "\"V Step\"")
                            {
                                File.AppendAllText(PathofFile, "\"VoltageStep\",");
                                File.AppendAllText(PathofFile, "\"0.001\",");
                                File.AppendAllText(PathofFile, Time + ",");

                            }
                            else if (TransitionMode == "\"V Srg/Sag\"")
                            {
                                File.AppendAllText(PathofFile, "\"VoltageSurgeOrSag\",");
                                File.AppendAllText(PathofFile, Time + ",");
                                File.AppendAllText(PathofFile, "\"0.001\",");

                            }
                            else if (TransitionMode == "\"V Sweep\"")
                            {
                                File.AppendAllText(PathofFile, "\"VoltageSweep\",");
                                File.AppendAllText(PathofFile, Time + ",");
                                File.AppendAllText(PathofFile, "\"0.001\",");
                            }
                            else if (TransitionMode == "\"F Step\"")
                            {
                                File.AppendAllText(PathofFile, "\"FrequencyStep\",");
                                File.AppendAllText(PathofFile, "\"0.001\",");
                                File.AppendAllText(PathofFile, Time + ",");

                            }
                            else if (TransitionMode == "\"F Sweep\"")
                            {
                                File.AppendAllText(PathofFile, "\"FrequencySweep\",");
                                File.AppendAllText(PathofFile, Time + ",");
                                File.AppendAllText(PathofFile, "\"0.001\",");
                            }
                            else if (TransitionMode == "\"F Srg/Sag\"")
                            {
                                File.AppendAllText(PathofFile, "\"FrequencySurgeOrSag\",");
                                File.AppendAllText(PathofFile, Time + ",");
                                File.AppendAllText(PathofFile, "\"0.001\",");
                            }
                            else if (TransitionMode == "\"VF Step\"")
                            {
                                File.AppendAllText(PathofFile, "\"VoltageFrequencyStep\",");
                                File.AppendAllText(PathofFile, "\"0.001\",");
                                File.AppendAllText(PathofFile, Time + ",");

                            }
                            else if (TransitionMode == "\"VF Sweep\"")
                            {
                                File.AppendAllText(PathofFile, "\"VoltageFrequencySweep\",");
                                File.AppendAllText(PathofFile, Time + ",");
                                File.AppendAllText(PathofFile, "\"0.001\",");
                            }
                            else if (TransitionMode == "\"Delay\"")
                            {
                                File.AppendAllText(PathofFile, "\"Delay\",");
                                File.AppendAllText(PathofFile, "\"0.001\",");
                                File.AppendAllText(PathofFile, Time + ",");
                            }

                            // Voltage and frequency follow the same empty-value rule as the LX/LS
                            // branch.
                            File.AppendAllText(PathofFile, Voltage == "\"\"" ? "," : Voltage.ToString(CultureInfo.InvariantCulture) + ",");
                            File.AppendAllText(PathofFile, "\"0.001\",");

                            File.AppendAllText(PathofFile, Frequency == "\"\"" ? "," : Frequency.ToString(CultureInfo.InvariantCulture) + ",");
                            File.AppendAllText(PathofFile, "\"0.001\",");


                            // The sixth field picks the waveform for each of the three blocks: "0"
                            // gives SINE, "1" SQUARE, "2" CLIPPED, and anything else, including an
                            // unquoted digit, gives SINE. For example, the field "1" with its
                            // quotes writes "SQUARE" three times.
                            if (DataIncluded == "\"0\"")
                            {
                                File.AppendAllText(PathofFile, "\"SINE\",");
                            }
                            else if (DataIncluded == "\"1\"")
                            {
                                File.AppendAllText(PathofFile, "\"SQUARE\",");
                            }
                            else if (DataIncluded == "\"2\"")
                            {
                                File.AppendAllText(PathofFile, "\"CLIPPED\",");
                            }
                            else
                            {
                                File.AppendAllText(PathofFile, "\"SINE\",");
                            }

                            File.AppendAllText(PathofFile, Frequency == "\"\"" ? "," : Frequency.ToString(CultureInfo.InvariantCulture) + ",");
                            File.AppendAllText(PathofFile, "\"0.001\",");

                            if (DataIncluded == "\"0\"")
                            {
                                File.AppendAllText(PathofFile, "\"SINE\",");
                            }
                            else if (DataIncluded == "\"1\"")
                            {
                                File.AppendAllText(PathofFile, "\"SQUARE\",");
                            }
                            else if (DataIncluded == "\"2\"")
                            {
                                File.AppendAllText(PathofFile, "\"CLIPPED\",");
                            }
                            else
                            {
                                File.AppendAllText(PathofFile, "\"SINE\",");
                            }

                            File.AppendAllText(PathofFile, Frequency == "\"\"" ? "," : Frequency.ToString(CultureInfo.InvariantCulture) + ",");
                            File.AppendAllText(PathofFile, "\"0.001\",");
                            if (DataIncluded == "\"0\"")
                            {
                                File.AppendAllText(PathofFile, "\"SINE\",");
                            }
                            else if (DataIncluded == "\"1\"")
                            {
                                File.AppendAllText(PathofFile, "\"SQUARE\",");
                            }
                            else if (DataIncluded == "\"2\"")
                            {
                                File.AppendAllText(PathofFile, "\"CLIPPED\",");
                            }
                            else
                            {
                                File.AppendAllText(PathofFile, "\"SINE\",");
                            }

                            // Unlike the LX/LS branch, the line ends with a fixed "0" in place of
                            // the step description.
                            File.AppendAllText(PathofFile, StartDelay == "\"\"" ? "\"0\"," : StartDelay.ToString(CultureInfo.InvariantCulture) + ",");
                            File.AppendAllText(PathofFile, "\"0\"" + Environment.NewLine);


                        }
                    }
                }
            }
            catch (Exception ex)
            {
                File.Delete(PathofFile);
                MessageBox.Show(ex.Message);

            }
            
        }
    }
}
