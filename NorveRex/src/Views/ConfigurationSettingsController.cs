/*
 * Runs a power-source configuration screen: it builds one view and view model, wires their
 * commands and events, fills value ranges and option lists, then reads settings from the device
 * with text queries and writes edited values back. Each query or command is built from a prefix,
 * the device channel and a path, and replies are parsed into the view model's CurrentValue fields.
 * All state is static and shared: the view, the view model, the application controller and the
 * communication service. Initialize must run before Run or any command, since it creates the range
 * objects and option lists the read and write methods use. Save, load and profile commands do
 * their device I/O on a thread-pool task.
 */
using System;
using System.Linq;
using Unity;
using System.Windows;
using System.Threading.Tasks;
//Power Series
using PowerSeries;
using PowerSeries.UiPlugin.Core;
using PowerSeries.Common.Enums;
using PowerSeries.Communication.Contracts;
using System.Globalization;
using PowerSeries.Core.Mvvm.Extensions;
using Telerik.Windows.Controls;
using System.ComponentModel;
using System.Windows.Controls;
using NorveRex.PresentationEntities;
using PowerSeries.Common;
using PowerSeries.DeviceDescription;
using System.Collections.ObjectModel;
using PowerSeries.Services;
using NorveRex.Controller;
using PowerSeries.Core.Mvvm;
using PowerSeries.Communication.Contracts.Exceptions;



namespace NorveRex.Views
{
    /// <summary>
    /// Exposes the configuration screen through IViewController. The static constructor creates the
    /// single Instance. The public constructor attaches handlers to the shared static view and view
    /// model, so every extra instance would add another set of handlers to the same objects.
    /// </summary>
    public class ConfigurationSettingsController : IViewController
    {
        /// <summary>
        /// Static, so this view, the view model and the two services below are shared by every
        /// instance and live for the whole process once the type is first used.
        /// </summary>
        static private ConfigurationSettingsControl view;
        static private ConfigurationSettingsViewModel viewModel;
        static ApplicationController controller;
        static DeviceCommunicationService communicationService;

        /// <summary>
        /// initialize the members of the class
        /// </summary>
        static ConfigurationSettingsController()
        {
            // The view is given its view model before the services are resolved, so bindings have
            // a data context from the start.
            view = new ConfigurationSettingsControl();
            viewModel = new ConfigurationSettingsViewModel();
            view.DataContext = viewModel;
            // Both services are resolved by named registration; because of the "as" cast, a
            // registration of another type leaves the field null.
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            
            // Created last, because the public constructor subscribes to events on view and
            // viewModel, which must already exist at this point.
            Instance = new ConfigurationSettingsController();
        }

        public ConfigurationSettingsController()
        {
            // The attached handler has an empty body, so property changes on the view model
            // currently cause no action here.
            viewModel.PropertyChanged += new PropertyChangedEventHandler(viewModel_PropertyChanged);

            // Each command forwards its string parameter to a handler; none of the handlers shown
            // use that parameter.
            viewModel.SaveSettingsCommand = new RelayCommand<string>((commandParamter) =>
            {
                OnSaveSettingsCommand(commandParamter);
            });

            // Only Checked is handled, so unchecking the default-current box sends nothing to the
            // device.
            view.chkBoxDefaultCurrent.Checked += new System.Windows.RoutedEventHandler(chkBoxDefaultCurrent_Checked);

            viewModel.SavePONSCommand = new RelayCommand<string>((commandParamter) =>
            {
                OnSavePONSCommand(commandParamter);
            });

            viewModel.SaveASTDCPONSCommand = new RelayCommand<string>((commandParamter) =>
            {
                OnASTDCSavePONSCommand(commandParamter);
            });

            viewModel.LoadFromDeviceCommand = new RelayCommand<string>((commandParamter) =>
            {
                OnLoadFromDeviceCommand(commandParamter);
            });

            viewModel.SaveProfileCommand = new RelayCommand<string>((commandParamter) =>
            {
                OnSaveProfileCommand(commandParamter);
            });

            viewModel.ApplyProfileCommand = new RelayCommand<string>((commandParamter) =>
            {
                OnApplyProfileCommand(commandParamter);
            });

            // A new profile selection sets ProfileName from the combo box text and, when profiles
            // are visible, reads that profile from the device.
            view.profilesComboBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(profilesComboBox_SelectionChanged);
            
        }

        public void Initialize()
        {
            var steadyStateControlViewModel = controller.ViewModels.FirstOrDefault(x => x is SteadyStateControlViewModel) as SteadyStateControlViewModel;

            // The model text is lowercased before the substring test, so "ASH", "Ash" and "ash"
            // all hide the power reference mode; a null ModelText would throw here.
            if(DeviceContext.Instance.DeviceInfo.ModelText.ToLower().Contains("ash"))
            {
                viewModel.IsPONSPOWRefModeVisible = false;
            }
            else
            {
                viewModel.IsPONSPOWRefModeVisible = true;
            }
            // Fresh range objects replace any from an earlier Initialize, so values entered before
            // are dropped until the device is read again by Run.
            viewModel.VoltageAvgSamples = new PowerSourceSettingRange();
            viewModel.CurrentAvgSamples = new PowerSourceSettingRange();
            viewModel.TotalSystemCurrent = new PowerSourceSettingRange();

            // The total current range runs from the hardware rating up to five times it; a rating
            // of 100 gives 100 to 500.
            viewModel.TotalSystemCurrent.Min = DeviceContext.Instance.DeviceInfo.HWCurrentRating;
            viewModel.TotalSystemCurrent.Max = DeviceContext.Instance.DeviceInfo.HWCurrentRating * 5;
            
            viewModel.VoltagePONS = new PowerSourceSettingRange();
            viewModel.CurrentPONS = new PowerSourceSettingRange();
            viewModel.OVPPONS = new PowerSourceSettingRange();

            // The maxima copy the steady-state limits in effect right now, so later limit changes
            // are not reflected until Initialize runs again; OVP uses OVP.Max instead of a current
            // value.
            viewModel.VoltagePONS.Max = DeviceContext.Instance.SteadyState.VoltageLimit.CurrentValue;
            viewModel.CurrentPONS.Max = DeviceContext.Instance.SteadyState.CurrentLimit.CurrentValue;
            viewModel.OVPPONS.Max = DeviceContext.Instance.SteadyState.OVP.Max;


            viewModel.ProfileList = new ObservableCollection<string>();
            // The list offers slots 1 to 9. Slot 0 is the slot SaveRalvaLixSetttingsFromDevice
            // writes on HV devices. Both name mappings still accept "Profile0".
            viewModel.ProfileList.Add("Profile1");
            // Each name must match a case in GetProfileFromDevice and
            // GetProfileNumberFromProfileName; a name matching neither falls back to slot 1.
            viewModel.ProfileList.Add("Profile2");
            viewModel.ProfileList.Add("Profile3");
            viewModel.ProfileList.Add("Profile4");
            viewModel.ProfileList.Add("Profile5");
            viewModel.ProfileList.Add("Profile6");
            viewModel.ProfileList.Add("Profile7");
            viewModel.ProfileList.Add("Profile8");
            viewModel.ProfileList.Add("Profile9");

            // Choosing the first entry can raise the combo box's SelectionChanged, whose handler
            // sets ProfileName and may read that profile from the device.
            view.profilesComboBox.SelectedItem = viewModel.ProfileList[0];
            viewModel.VoltageProfile = new PowerSourceSettingRange();
            viewModel.CurrentProfile = new PowerSourceSettingRange();
            viewModel.OVPProfile = new PowerSourceSettingRange();

            // Profile maxima follow the same steady-state limits as the standard power-on values
            // above.
            viewModel.VoltageProfile.Max = DeviceContext.Instance.SteadyState.VoltageLimit.CurrentValue;
            viewModel.CurrentProfile.Max = DeviceContext.Instance.SteadyState.CurrentLimit.CurrentValue;
            viewModel.OVPProfile.Max = DeviceContext.Instance.SteadyState.OVP.Max;

            viewModel.VoltagePONSASTDC = new PowerSourceSettingRange();
            viewModel.CurrentPONSASTDC = new PowerSourceSettingRange();
            viewModel.OvpPONSASTDC = new PowerSourceSettingRange();
            viewModel.PowerPONSASTDC = new PowerSourceSettingRange();
            viewModel.VoltageSoftLimPONSASTDC = new PowerSourceSettingRange();
            viewModel.CurrentSoftLimPONSASTDC = new PowerSourceSettingRange();
            viewModel.CurrMeasAvgPONSASTDC = new PowerSourceSettingRange();
            viewModel.VoltMeasAvgPONSASTDC = new PowerSourceSettingRange();

            viewModel.ASTDCPONSCurrRefFSCRanges = new PowerSourceSettingRange();
            viewModel.ASTDCPONSOVRefFSCRanges = new PowerSourceSettingRange();
            viewModel.ASTDCPONSVoltRefFSCRanges = new PowerSourceSettingRange();
            viewModel.ASTDCPONSPowRefFSCRanges = new PowerSourceSettingRange();

            // The ASTDC voltage, current and soft-limit maxima also copy the current steady-state
            // limits at this moment.
            viewModel.VoltagePONSASTDC.Max = DeviceContext.Instance.SteadyState.VoltageLimit.CurrentValue;
            viewModel.CurrentPONSASTDC.Max = DeviceContext.Instance.SteadyState.CurrentLimit.CurrentValue;
            viewModel.OvpPONSASTDC.Max = DeviceContext.Instance.SteadyState.OVP.Max;
            // Power is scaled by 1000, so a Power.Max of 5 allows values up to 5000 in this field.
            viewModel.PowerPONSASTDC.Max = DeviceContext.Instance.SteadyState.Power.Max * 1000;
            viewModel.VoltageSoftLimPONSASTDC.Max = DeviceContext.Instance.SteadyState.VoltageLimit.CurrentValue;
            viewModel.CurrentSoftLimPONSASTDC.Max = DeviceContext.Instance.SteadyState.CurrentLimit.CurrentValue;
            // Both averaging fields are capped at 10; their minimum stays at whatever
            // PowerSourceSettingRange sets by default.
            viewModel.CurrMeasAvgPONSASTDC.Max = 10;
            viewModel.VoltMeasAvgPONSASTDC.Max = 10;

            // All four external full-scale ranges accept values from 2 to 10.
            viewModel.ASTDCPONSCurrRefFSCRanges.Min = 2; viewModel.ASTDCPONSCurrRefFSCRanges.Max = 10;
            viewModel.ASTDCPONSOVRefFSCRanges.Min = 2; viewModel.ASTDCPONSOVRefFSCRanges.Max = 10;
            viewModel.ASTDCPONSVoltRefFSCRanges.Min = 2; viewModel.ASTDCPONSVoltRefFSCRanges.Max = 10;
            viewModel.ASTDCPONSPowRefFSCRanges.Min = 2; viewModel.ASTDCPONSPowRefFSCRanges.Max = 10;


            // The 4-20mA source is added only for models whose text lacks "ash". On those models a
            // device reply of "MA420" finds no item, and nothing gets checked.
            viewModel.ASTDCPONSExternalRefSources = new ObservableCollectionEx<OptionItem<ASTDCPONSExternalRefSource>>();
            viewModel.ASTDCPONSExternalRefSources.Add(new OptionItem<ASTDCPONSExternalRefSource>() { Text = "Voltage", Value = ASTDCPONSExternalRefSource.VOLT, IsEnabled = true });
            viewModel.ASTDCPONSExternalRefSources.Add(new OptionItem<ASTDCPONSExternalRefSource>() { Text = "Resistive", Value = ASTDCPONSExternalRefSource.RESISTIVE, IsEnabled = true });
            if (!DeviceContext.Instance.DeviceInfo.ModelText.ToLower().Contains("ash"))
            {
                viewModel.ASTDCPONSExternalRefSources.Add(new OptionItem<ASTDCPONSExternalRefSource>() { Text = "4-20mA", Value = ASTDCPONSExternalRefSource.FourToTwentyMilliAmpSource, IsEnabled = true });
            }

            // Removing before adding keeps a single subscription on this collection even if the
            // line runs twice for it.
            viewModel.ASTDCPONSExternalRefSources.ItemPropertyChanged -= ASTDCPONSExternalRefSources_ItemPropertyChanged;
            viewModel.ASTDCPONSExternalRefSources.ItemPropertyChanged += ASTDCPONSExternalRefSources_ItemPropertyChanged;


            // These defaults match the texts the item handler sets for the VOLT source.
            viewModel.VoltExtFSUnitText = "Ext. Volt. FS (in V)";
            viewModel.CurrExtFSUnitText = "Ext. Curr. FS (in V)";
            viewModel.OvpExtFSUnitText = "Ext. OV FS (in V)";
            viewModel.PowExtFSUnitText = "Ext. Pow. FS (in V)";

            viewModel.ASTDCPONSCurrRefModes = new ObservableCollectionEx<OptionItem<ASTDCPONSCurrRefMode>>();
            // Each reference mode list pairs a display text with an enum value; the read method
            // checks the item whose value matches the device's INT, EXT or ADD reply.
            viewModel.ASTDCPONSCurrRefModes.Add(new OptionItem<ASTDCPONSCurrRefMode>() { Text = "Internal", Value = ASTDCPONSCurrRefMode.INTERNAL, IsEnabled = true });
            viewModel.ASTDCPONSCurrRefModes.Add(new OptionItem<ASTDCPONSCurrRefMode>() { Text = "External", Value = ASTDCPONSCurrRefMode.EXTERNAL, IsEnabled = true });
            viewModel.ASTDCPONSCurrRefModes.Add(new OptionItem<ASTDCPONSCurrRefMode>() { Text = "Int + Ext", Value = ASTDCPONSCurrRefMode.INTEXT, IsEnabled = true });

            viewModel.ASTDCPONSRegulationModes = new ObservableCollectionEx<OptionItem<ASTDCPONSRegulationMode>>();
            // The order of the regulation modes matches the codes 0 to 3 used for the FOLD query
            // and command.
            viewModel.ASTDCPONSRegulationModes.Add(new OptionItem<ASTDCPONSRegulationMode>() { Text = "CC/CV/CP", Value = ASTDCPONSRegulationMode.CCCVCP, IsEnabled = true });
            viewModel.ASTDCPONSRegulationModes.Add(new OptionItem<ASTDCPONSRegulationMode>() { Text = "CC", Value = ASTDCPONSRegulationMode.CONSTANTCURRENT, IsEnabled = true });
            viewModel.ASTDCPONSRegulationModes.Add(new OptionItem<ASTDCPONSRegulationMode>() { Text = "CV", Value = ASTDCPONSRegulationMode.CONSTANTVOLTAGE, IsEnabled = true });
            viewModel.ASTDCPONSRegulationModes.Add(new OptionItem<ASTDCPONSRegulationMode>() { Text = "CP", Value = ASTDCPONSRegulationMode.CONSTANTPOWER, IsEnabled = true});

            viewModel.ASTDCPONSVoltRefModes = new ObservableCollectionEx<OptionItem<ASTDCPONSVoltRefMode>>();
            viewModel.ASTDCPONSVoltRefModes.Add(new OptionItem<ASTDCPONSVoltRefMode>() { Text = "Internal", Value = ASTDCPONSVoltRefMode.INTERNAL, IsEnabled = true });
            viewModel.ASTDCPONSVoltRefModes.Add(new OptionItem<ASTDCPONSVoltRefMode>() { Text = "External", Value = ASTDCPONSVoltRefMode.EXTERNAL, IsEnabled = true });
            viewModel.ASTDCPONSVoltRefModes.Add(new OptionItem<ASTDCPONSVoltRefMode>() { Text = "Int + Ext", Value = ASTDCPONSVoltRefMode.INTEXT, IsEnabled = true });

            viewModel.ASTDCPONSPowRefModes = new ObservableCollectionEx<OptionItem<ASTDCPONSPowRefMode>>();
            viewModel.ASTDCPONSPowRefModes.Add(new OptionItem<ASTDCPONSPowRefMode>() { Text = "Internal", Value = ASTDCPONSPowRefMode.INTERNAL, IsEnabled = true });
            viewModel.ASTDCPONSPowRefModes.Add(new OptionItem<ASTDCPONSPowRefMode>() { Text = "External", Value = ASTDCPONSPowRefMode.EXTERNAL, IsEnabled = true });
            viewModel.ASTDCPONSPowRefModes.Add(new OptionItem<ASTDCPONSPowRefMode>() { Text = "Int + Ext", Value = ASTDCPONSPowRefMode.INTEXT, IsEnabled = true });

            viewModel.ASTDCPONSOVPRefModes = new ObservableCollectionEx<OptionItem<ASTDCPONSOVPRefMode>>();
            viewModel.ASTDCPONSOVPRefModes.Add(new OptionItem<ASTDCPONSOVPRefMode>() { Text = "Internal", Value = ASTDCPONSOVPRefMode.INTERNAL, IsEnabled = true });
            viewModel.ASTDCPONSOVPRefModes.Add(new OptionItem<ASTDCPONSOVPRefMode>() { Text = "External", Value = ASTDCPONSOVPRefMode.EXTERNAL, IsEnabled = true });
            viewModel.ASTDCPONSOVPRefModes.Add(new OptionItem<ASTDCPONSOVPRefMode>() { Text = "Int + Ext", Value = ASTDCPONSOVPRefMode.INTEXT, IsEnabled = true });


            // Run is called last, once every range and option list exists, because the read
            // methods write into them.
            Run();
        }



        /// <summary>
        /// Empty handler; attached in the constructor but it does nothing.
        /// </summary>
        void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }
        /// <summary>
        /// Updates the four full-scale label texts when an external reference source becomes
        /// checked; unchecking an item leaves the texts as they are.
        /// </summary>
        void ASTDCPONSExternalRefSources_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            if (e.PropertyName == "IsChecked")
            {
                var optionItem = sender as OptionItem<ASTDCPONSExternalRefSource>;
                // Only a newly checked item changes the labels. Checking RESISTIVE switches
                // voltage, current and power to kΩ but keeps OV in V, and 4-20mA drops the unit
                // text.
                if (optionItem.IsChecked)
                {
                    if(optionItem.Value == ASTDCPONSExternalRefSource.VOLT)
                    {
                        viewModel.VoltExtFSUnitText = "Ext. Volt. FS (in V)";
                        viewModel.CurrExtFSUnitText = "Ext. Curr. FS (in V)";
                        viewModel.OvpExtFSUnitText = "Ext. OV FS (in V)";
                        viewModel.PowExtFSUnitText = "Ext. Pow. FS (in V)";
                    }
                    else if(optionItem.Value == ASTDCPONSExternalRefSource.RESISTIVE)
                    {
                        viewModel.VoltExtFSUnitText = "Ext. Volt. FS (in kΩ)";
                        viewModel.CurrExtFSUnitText = "Ext. Curr. FS (in kΩ)";
                        viewModel.OvpExtFSUnitText = "Ext. OV FS (in V)";
                        viewModel.PowExtFSUnitText = "Ext. Pow. FS (in kΩ)";
                    }
                    else if (optionItem.Value == ASTDCPONSExternalRefSource.FourToTwentyMilliAmpSource)
                    {
                        viewModel.VoltExtFSUnitText = "Ext. Volt. FS";
                        viewModel.CurrExtFSUnitText = "Ext. Curr. FS";
                        viewModel.OvpExtFSUnitText = "Ext. OV FS";
                        viewModel.PowExtFSUnitText = "Ext. Pow. FS";
                    }
                }
                
            }

        }

        

        /// <summary>
        /// Runs the writes on a thread-pool thread so the screen stays responsive; as async void,
        /// an exception from the writes is rethrown after the await with no caller to catch it.
        /// </summary>
        async void  OnSaveSettingsCommand(string commandParamter)
        {
            await Task.Run(() => SaveSettingsToDevice());
        }

        #region IViewController Members

        /// <summary>
        /// Returns the shared static view model; the private setter stores null when given a view
        /// model of another type, because of the "as" cast.
        /// </summary>
        public IViewModel ViewModel
        {
            get
            {
                return viewModel;
            }
            //private choose to set or not to set
            private set
            {
                viewModel = value as ConfigurationSettingsViewModel;
            }
        }


        /// <summary>
        /// Returns the shared static view; the private setter stores null for anything that is not
        /// a ConfigurationSettingsControl.
        /// </summary>
        public IView View
        {
            get
            {
                return view;
            }
            //private choose to set or not to set
            private set
            {
                view = value as ConfigurationSettingsControl;
            }
        }

        /// <summary>
        /// Assigned once by the static constructor and shared by all callers.
        /// </summary>
        public static readonly ConfigurationSettingsController Instance;




        /// <summary>
        /// The plain class name, which does not include the namespace.
        /// </summary>
        public string Name
        {
            get { return typeof(ConfigurationSettingsController).Name; }
        }

        public string ViewName
        {
            get { return "Configuration Settings"; }
        }

        /// <summary>
        /// No-op: neither ref argument is read or replaced.
        /// </summary>
        public void Init(ref IView view, ref IViewModel viewModel)
        {

        }


        /// <summary>
        /// Reads the general settings every time, then the standard power-on group, the selected
        /// profile and the ASTDC group, each only when the matching SteadyState flag on the view
        /// model is set. The profile read uses ProfileName as it stands; an unset name falls back
        /// to slot 1.
        /// </summary>
        public void Run()
        {
            GetSettingsFromDevice();
            if (viewModel.SteadyState.IsSGXPONSVisible)
            {
                GetRalvaLixSetttingsFromDevice();
            }
            if (viewModel.SteadyState.IsProfilesVisible)
            {
                GetProfileFromDevice(viewModel.ProfileName);
            }
            if(viewModel.SteadyState.IsASTDCPONSVisible)
            {
                GetASTDCRalvaLixSetttingsFromDevice();
            }
        }

        /// <summary>
        /// Fills the ASTDC power-on fields from the device with "CAL&lt;channel&gt;:INIT:..."
        /// queries. Numeric values come first, then the relay state and the option lists. Last come
        /// the full-scale values, whose commands depend on which external source the earlier reply
        /// checked.
        /// </summary>
        void GetASTDCRalvaLixSetttingsFromDevice()
        {
            ReadOperationResult readOperationResult;
            // Voltage
            readOperationResult = communicationService.Read("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:VOLTAGE?");
            // Each reply is used only when it is non-empty and does not contain "No Error";
            // otherwise the field keeps its previous value.
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
            {

                double tempVoltageRes = 0;
                // TryParse sets its output to 0 on failure, so a reply such as "abc" stores 0,
                // while "12.5" stores 12.5 whatever the PC's regional decimal separator is.
                double.TryParse(readOperationResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out tempVoltageRes);


                viewModel.VoltagePONSASTDC.CurrentValue = tempVoltageRes;
            }
            //Current
            readOperationResult = communicationService.Read("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:CURRENT?");
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
            {

                double currentRes = 0;
                double.TryParse(readOperationResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out currentRes);


                viewModel.CurrentPONSASTDC.CurrentValue = currentRes;
            }
            //OVP
            readOperationResult = communicationService.Read("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:VOLT:PROT?");
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
            {

                double tempOVP = 0;
                double.TryParse(readOperationResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out tempOVP);


                viewModel.OvpPONSASTDC.CurrentValue = tempOVP;
            }
            //Power
            if (viewModel.IsPONSPOWRefModeVisible)
            {
                // Power is queried only when the power reference mode is shown, which is false on
                // models whose text contains "ash".
                readOperationResult = communicationService.Read("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:POW?");
                if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
                {

                    double tempPower = 0;
                    double.TryParse(readOperationResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out tempPower);


                    viewModel.PowerPONSASTDC.CurrentValue = tempPower;
                }
            }
            // Voltage Soft Limit
            readOperationResult = communicationService.Read("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:VOLT:LIM?");
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
            {

                double tempVolSft = 0;
                double.TryParse(readOperationResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out tempVolSft);


                viewModel.VoltageSoftLimPONSASTDC.CurrentValue = tempVolSft;
            }
            //Current Soft Limit
            readOperationResult = communicationService.Read("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:CURR:LIM?");
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
            {

                double tempCurrLim = 0;
                double.TryParse(readOperationResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out tempCurrLim);


                viewModel.CurrentSoftLimPONSASTDC.CurrentValue = tempCurrLim;
            }
            //Current Average Power On
            readOperationResult = communicationService.Read("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:MEAS:CURR:AVERAGE?");
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
            {

                double tempCurrMeasAvgPON = 0;
                double.TryParse(readOperationResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out tempCurrMeasAvgPON);


                viewModel.CurrMeasAvgPONSASTDC.CurrentValue = tempCurrMeasAvgPON;
            }
            //Voltage Average Power On
            readOperationResult = communicationService.Read("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:MEAS:VOLT:AVERAGE?");
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
            {

                double tempVoltMeasAvgPON = 0;
                double.TryParse(readOperationResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out tempVoltMeasAvgPON);

                viewModel.VoltMeasAvgPONSASTDC.CurrentValue = tempVoltMeasAvgPON;
            }
            //Power ON Relay
            readOperationResult = communicationService.Read("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":MOD:RALVALIX?");
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
            {
                // The ASTDC relay reply must be exactly "ON"; any other accepted text, including
                // "ON,INIT", counts as off.
                if (readOperationResult.DeviceValue == "ON")
                    
                    viewModel.IsPONSASTDCRelayOn = true;
                else
                    viewModel.IsPONSASTDCRelayOn = false;
            }

            // System Config Page

            //ASTDC Extr Ref Source
            readOperationResult = communicationService.Read("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:VOLT:PROG:SOUR?");
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
            {
                // The device words map to sources as VOLT to VOLT, CURR to RESISTIVE and MA420 to
                // the 4-20mA item. Checking an item also raises the item handler, which updates
                // the unit labels.
                if (readOperationResult.DeviceValue == "VOLT")
                {
                    var item = viewModel.ASTDCPONSExternalRefSources.FirstOrDefault(x => x.Value == ASTDCPONSExternalRefSource.VOLT);
                    // Only the matching item is set to checked here; this code does not uncheck
                    // the others.
                    if (item != null) item.IsChecked = true;                    
                }
                else if (readOperationResult.DeviceValue == "CURR")
                {
                    var item = viewModel.ASTDCPONSExternalRefSources.FirstOrDefault(x => x.Value == ASTDCPONSExternalRefSource.RESISTIVE);
                    if (item != null) item.IsChecked = true;
                }
                else if (readOperationResult.DeviceValue == "MA420")
                {
                    var item = viewModel.ASTDCPONSExternalRefSources.FirstOrDefault(x => x.Value == ASTDCPONSExternalRefSource.FourToTwentyMilliAmpSource);
                    if (item != null) item.IsChecked = true;
                }
            }
            //ASTDC Current Ref Mode
            readOperationResult = communicationService.Read("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:CURR:PROG?");
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
            {
                if (readOperationResult.DeviceValue == "INT")
                {
                    var item = viewModel.ASTDCPONSCurrRefModes.FirstOrDefault(x => x.Value == ASTDCPONSCurrRefMode.INTERNAL);
                    if (item != null) item.IsChecked = true;                    
                }
                else if (readOperationResult.DeviceValue == "EXT")
                {
                    var item = viewModel.ASTDCPONSCurrRefModes.FirstOrDefault(x => x.Value == ASTDCPONSCurrRefMode.EXTERNAL);
                    if (item != null) item.IsChecked = true;
                }
                else if (readOperationResult.DeviceValue == "ADD")
                {
                    var item = viewModel.ASTDCPONSCurrRefModes.FirstOrDefault(x => x.Value == ASTDCPONSCurrRefMode.INTEXT);
                    if (item != null) item.IsChecked = true;
                }
            }
            //ASTDC CC/CV/CP Regulation mode
            readOperationResult = communicationService.Read("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:OUTP:PROT:FOLD?");
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
            {
                // The FOLD reply is a code: "0" selects CC/CV/CP, "1" CC, "2" CV and "3" CP; any
                // other text changes nothing.
                if (readOperationResult.DeviceValue == "0")
                {
                    var item = viewModel.ASTDCPONSRegulationModes.FirstOrDefault(x => x.Value == ASTDCPONSRegulationMode.CCCVCP);
                    if (item != null) item.IsChecked = true;                    
                }
                else if (readOperationResult.DeviceValue == "1")
                {
                    var item = viewModel.ASTDCPONSRegulationModes.FirstOrDefault(x => x.Value == ASTDCPONSRegulationMode.CONSTANTCURRENT);
                    if (item != null) item.IsChecked = true;
                }
                else if (readOperationResult.DeviceValue == "2")
                {
                    var item = viewModel.ASTDCPONSRegulationModes.FirstOrDefault(x => x.Value == ASTDCPONSRegulationMode.CONSTANTVOLTAGE);
                    if (item != null) item.IsChecked = true;
                }
                else if (readOperationResult.DeviceValue == "3")
                {
                    var item = viewModel.ASTDCPONSRegulationModes.FirstOrDefault(x => x.Value == ASTDCPONSRegulationMode.CONSTANTPOWER);
                    if (item != null) item.IsChecked = true;
                }
            }
            // ASTDC Volt Ref
            readOperationResult = communicationService.Read("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:VOLT:PROG?");
            // The voltage, power and OVP reference replies use the same INT, EXT and ADD words as
            // the current reference, with ADD meaning the "Int + Ext" item.
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
            {
                if (readOperationResult.DeviceValue == "INT")
                {
                    var item = viewModel.ASTDCPONSVoltRefModes.FirstOrDefault(x => x.Value == ASTDCPONSVoltRefMode.INTERNAL);
                    if (item != null) item.IsChecked = true;                    
                }
                else if (readOperationResult.DeviceValue == "EXT")
                {
                    var item = viewModel.ASTDCPONSVoltRefModes.FirstOrDefault(x => x.Value == ASTDCPONSVoltRefMode.EXTERNAL);
                    if (item != null) item.IsChecked = true;
                }
                else if (readOperationResult.DeviceValue == "ADD")
                {
                    var item = viewModel.ASTDCPONSVoltRefModes.FirstOrDefault(x => x.Value == ASTDCPONSVoltRefMode.INTEXT);
                    if (item != null) item.IsChecked = true;
                }
            }

            // ASTDC POW Ref
            if (viewModel.IsPONSPOWRefModeVisible)
            {
                // As with the power value, this query is skipped when the power reference mode is
                // hidden.
                readOperationResult = communicationService.Read("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:POW:PROG?");
                if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
                {
                    if (readOperationResult.DeviceValue == "INT")
                    {
                        var item = viewModel.ASTDCPONSPowRefModes.FirstOrDefault(x => x.Value == ASTDCPONSPowRefMode.INTERNAL);
                        if (item != null) item.IsChecked = true;                        
                    }
                    else if (readOperationResult.DeviceValue == "EXT")
                    {
                        var item = viewModel.ASTDCPONSPowRefModes.FirstOrDefault(x => x.Value == ASTDCPONSPowRefMode.EXTERNAL);
                        if (item != null) item.IsChecked = true;
                    }
                    else if (readOperationResult.DeviceValue == "ADD")
                    {
                        var item = viewModel.ASTDCPONSPowRefModes.FirstOrDefault(x => x.Value == ASTDCPONSPowRefMode.INTEXT);
                        if (item != null) item.IsChecked = true;
                    }
                }
            }
            //ASTDC OVP Ref
            readOperationResult = communicationService.Read("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:VOLT:PROT:PROG?");
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
            {
                if (readOperationResult.DeviceValue == "INT")
                {
                    var item = viewModel.ASTDCPONSOVPRefModes.FirstOrDefault(x => x.Value == ASTDCPONSOVPRefMode.INTERNAL);
                    if (item != null) item.IsChecked = true;                    
                }
                else if (readOperationResult.DeviceValue == "EXT")
                {
                    var item = viewModel.ASTDCPONSOVPRefModes.FirstOrDefault(x => x.Value == ASTDCPONSOVPRefMode.EXTERNAL);
                    if (item != null) item.IsChecked = true;
                }
                else if (readOperationResult.DeviceValue == "ADD")
                {
                    var item = viewModel.ASTDCPONSOVPRefModes.FirstOrDefault(x => x.Value == ASTDCPONSOVPRefMode.INTEXT);
                    if (item != null) item.IsChecked = true;
                }
            }

            // ASTDC Ext Ref FSC - Depends on RESISTIVE or VOLT external ref source

            var item1 = viewModel.ASTDCPONSExternalRefSources.FirstOrDefault(x => x.IsChecked);
            // The first checked source picks the commands: VOLT reads the FSC values, RESISTIVE
            // reads the FSCR values, and 4-20mA or no checked source reads none of them.
            if (item1 != null)
            {
                if (item1.Value == ASTDCPONSExternalRefSource.VOLT)
                {
                    // This depends on the source block above having checked an item; if the source
                    // query had no usable reply, the previous selection decides.
                    readOperationResult = communicationService.Read("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:CURR:PROG:FSC?");
                    if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
                    {
                        double valueRes = 0;
                        double.TryParse(readOperationResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out valueRes);
                        viewModel.ASTDCPONSCurrRefFSCRanges.CurrentValue = valueRes;
                    }
                    readOperationResult = communicationService.Read("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:VOLT:PROT:FSC?");
                    if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
                    {
                        double valueRes = 0;
                        double.TryParse(readOperationResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out valueRes);
                        viewModel.ASTDCPONSOVRefFSCRanges.CurrentValue = valueRes;
                    }
                    readOperationResult = communicationService.Read("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:VOLT:PROG:FSC?");
                    if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
                    {
                        double valueRes = 0;
                        double.TryParse(readOperationResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out valueRes);
                        viewModel.ASTDCPONSVoltRefFSCRanges.CurrentValue = valueRes;
                    }
                    if (viewModel.IsPONSPOWRefModeVisible)
                    {
                        readOperationResult = communicationService.Read("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:POW:PROG:FSC?");
                        if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
                        {
                            double valueRes = 0;
                            double.TryParse(readOperationResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out valueRes);
                            viewModel.ASTDCPONSPowRefFSCRanges.CurrentValue = valueRes;
                        }
                    }
                }
                else if (item1.Value == ASTDCPONSExternalRefSource.RESISTIVE)
                {
                    // The resistive branch reads current, voltage and power full-scale values, but
                    // no OV value.
                    readOperationResult = communicationService.Read("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:CURR:PROG:FSCR?");
                    if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
                    {
                        double valueRes = 0;
                        double.TryParse(readOperationResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out valueRes);
                        viewModel.ASTDCPONSCurrRefFSCRanges.CurrentValue = valueRes;
                    }
                    readOperationResult = communicationService.Read("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:VOLT:PROG:FSCR?");
                    if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
                    {
                        double valueRes = 0;
                        double.TryParse(readOperationResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out valueRes);
                        viewModel.ASTDCPONSVoltRefFSCRanges.CurrentValue = valueRes;
                    }
                    if (viewModel.IsPONSPOWRefModeVisible)
                    {
                        readOperationResult = communicationService.Read("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:POW:PROG:FSCR?");
                        if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
                        {
                            double valueRes = 0;
                            double.TryParse(readOperationResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out valueRes);
                            viewModel.ASTDCPONSPowRefFSCRanges.CurrentValue = valueRes;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reads the averaging sample counts and the total system current, using the "MEASURE" and
        /// "CALIBRATE" prefixes with the channel number.
        /// </summary>
        void GetSettingsFromDevice()
        {
            ReadOperationResult readOperationResult;

            //Average Voltage
            readOperationResult = communicationService.Read("MEASURE" + DeviceContext.Instance.DeviceInfo.Channel + ":VOLT:AVERAGE?");
            // Same reply rule as elsewhere: empty replies or replies containing "No Error" leave
            // the field unchanged, and unparsable text becomes 0.
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
            {

                double temVoltage = 0;
                double.TryParse(readOperationResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out temVoltage);


                viewModel.VoltageAvgSamples.CurrentValue = (double)temVoltage;
            }

            // Current averaging and total current are read only when the steady state shows those
            // fields, matching the gates in SaveSettingsToDevice.
            if (viewModel.SteadyState.IsCurrAvgSamplesVisible)
            {
                //Average Current
                readOperationResult = communicationService.Read("MEASURE" + DeviceContext.Instance.DeviceInfo.Channel + ":CURR:AVERAGE?");
                if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
                {

                    double tempCurrent = 0;
                    double.TryParse(readOperationResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out tempCurrent);


                    viewModel.CurrentAvgSamples.CurrentValue = (double)tempCurrent;
                }
            }

            if (viewModel.SteadyState.IsTotalCurrentVisible)
            {
                //Total Current
                readOperationResult = communicationService.Read("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel + ":MOD:TOTALCURR?");
                if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
                {

                    double tempTotalCurr = 0;
                    double.TryParse(readOperationResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out tempTotalCurr);


                    viewModel.TotalSystemCurrent.CurrentValue = (double)tempTotalCurr;
                }
            }
        }

        /// <summary>
        /// Writes back the three fields read by GetSettingsFromDevice under the same visibility
        /// gates. Invariant culture keeps a value like 2.5 as "2.5" instead of "2,5".
        /// </summary>
        void SaveSettingsToDevice()
        {
            //Average Voltage
            communicationService.Write("MEASURE" + DeviceContext.Instance.DeviceInfo.Channel + ":VOLT:AVERAGE " + viewModel.VoltageAvgSamples.CurrentValue.ToString(CultureInfo.InvariantCulture));

            if (viewModel.SteadyState.IsCurrAvgSamplesVisible)
            {
                //Average Current
                communicationService.Write("MEASURE" + DeviceContext.Instance.DeviceInfo.Channel + ":CURR:AVERAGE " + viewModel.CurrentAvgSamples.CurrentValue.ToString(CultureInfo.InvariantCulture));
            }

            if (viewModel.SteadyState.IsTotalCurrentVisible)
            {
                //Total Current
                communicationService.Write("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel + ":MOD:TOTALCURR " + viewModel.TotalSystemCurrent.CurrentValue.ToString(CultureInfo.InvariantCulture));
            }



        }
        /// <summary>
        /// Sends the default-total-current command and then reads the resulting value back into the
        /// field, so the screen shows what the device chose. This runs on the UI thread, and no
        /// reply is parsed from the write itself.
        /// </summary>
        void chkBoxDefaultCurrent_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            communicationService.Write("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel + ":MOD:TOTALCURRDEF");
            ReadOperationResult readOperationResult = communicationService.Read("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel + ":MOD:TOTALCURR?");
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
            {

                double tempTotalCurr = 0;
                double.TryParse(readOperationResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out tempTotalCurr);


                viewModel.TotalSystemCurrent.CurrentValue = (double)tempTotalCurr;
            }
        }

        /// <summary>
        /// Both save handlers move their writes onto a thread-pool task, like the settings save.
        /// </summary>
        async void OnSavePONSCommand(string commandParamter)
        {
            await Task.Run(() => SaveRalvaLixSetttingsFromDevice());
        }
        async void OnASTDCSavePONSCommand(string commandParamter)
        {
            await Task.Run(() => SaveASTDCRalvaLixSetttingsFromDevice());
        }
        async void OnLoadFromDeviceCommand(string commandParamter)
        {
            // Loads only the standard power-on settings, not the group read by
            // GetASTDCRalvaLixSetttingsFromDevice.
            await Task.Run(() => GetRalvaLixSetttingsFromDevice());
        }

        /// <summary>
        /// Empty and not attached to any command in the constructor.
        /// </summary>
        void OnVoltageValueChangedCommand(string commandParamter)
        {

        }

        /// <summary>
        /// Reads the standard power-on values with "CALIBRATE&lt;channel&gt;:INITIAL:..." queries.
        /// The current averaging read is gated by DeviceContext's SteadyState, not the view
        /// model's.
        /// </summary>
        void GetRalvaLixSetttingsFromDevice()
        {
            ReadOperationResult readOperationResult;
            // Voltage
            readOperationResult = communicationService.Read("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel+ ":INITIAL:VOLTAGE?");
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
            {

                double tempVoltageRes = 0;
                double.TryParse(readOperationResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out tempVoltageRes);


                viewModel.VoltagePONS.CurrentValue = tempVoltageRes;
            }
            //Current
            readOperationResult = communicationService.Read("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel + ":INITIAL:CURRENT?");
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
            {

                double currentRes = 0;
                double.TryParse(readOperationResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out currentRes);


                viewModel.CurrentPONS.CurrentValue = currentRes;
            }
            //OVP
            readOperationResult = communicationService.Read("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel + ":INITIAL:VOLTAGE:PROTECTION?");
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
            {

                double tempOVP = 0;
                double.TryParse(readOperationResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out tempOVP);


                viewModel.OVPPONS.CurrentValue = tempOVP;
            }

            if (DeviceContext.Instance.SteadyState.IsCurrAvgSamplesVisible)
            {
                //Average Current
                readOperationResult = communicationService.Read("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:MEAS:CURR:AVE?");
                if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
                {

                    double tempCurrent = 0;
                    double.TryParse(readOperationResult.DeviceValue, NumberStyles.Float, CultureInfo.InvariantCulture, out tempCurrent);


                    viewModel.CurrAvgSamplesPONS = (double)tempCurrent;
                }
            }

            //Power ON Relay
            readOperationResult = communicationService.Read("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel + ":MOD:RALVALIX?");
            if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
            {
                // The standard relay counts as on only for the exact reply "ON,INIT"; "ON" alone
                // reads as off.
                if (readOperationResult.DeviceValue == "ON,INIT")
                    viewModel.IsPONSRelayOn = true;
                else
                    viewModel.IsPONSRelayOn = false;
            }
        }

        /// <summary>
        /// HV products store voltage, current, OVP and relay flag in one save command to slot 0.
        /// Other products write each value, the averaging count and the relay state, then store
        /// them.
        /// </summary>
        void SaveRalvaLixSetttingsFromDevice()
        {
            // The product range ID is uppercased and compared with the HV enum name, so "hv" also
            // takes this branch.
            if (DeviceContext.Instance.DeviceInfo.ProductRangeID.ToUpper() == ProductRangeName.HV.ToString())
            {
                // With channel 1, voltage 10, current 2, OVP 12 and relay on, this sends
                // "CALIBRATE1:MOD:SETPOINTSAVE 0 10 2 12 1"; relay off ends in " 0".
                if (viewModel.IsPONSRelayOn)
                    communicationService.Write("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel +":MOD:SETPOINTSAVE 0 " + 
                    viewModel.VoltagePONS.CurrentValue.ToString(CultureInfo.InvariantCulture) + " " + 
                    viewModel.CurrentPONS.CurrentValue.ToString(CultureInfo.InvariantCulture) + " " +
                    viewModel.OVPPONS.CurrentValue.ToString(CultureInfo.InvariantCulture) + " 1");
                else
                        communicationService.Write("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel + ":MOD:SETPOINTSAVE 0 " + viewModel.VoltagePONS.CurrentValue.ToString(CultureInfo.InvariantCulture) + " " + viewModel.CurrentPONS.CurrentValue.ToString(CultureInfo.InvariantCulture) + " " +
                        viewModel.OVPPONS.CurrentValue.ToString(CultureInfo.InvariantCulture) + " 0");  
            }
            else
            {
                // The non-HV path writes each value separately; the averaging count is sent only
                // when it is visible, using the same gate as the read.
                communicationService.Write("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel + ":INITIAL:VOLT " + viewModel.VoltagePONS.CurrentValue.ToString(CultureInfo.InvariantCulture));
                communicationService.Write("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel + ":INITIAL:CURR " + viewModel.CurrentPONS.CurrentValue.ToString(CultureInfo.InvariantCulture));
                communicationService.Write("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel + ":INITIAL:VOLTAGE:PROTECTION " + viewModel.OVPPONS.CurrentValue.ToString(CultureInfo.InvariantCulture));
                if (DeviceContext.Instance.SteadyState.IsCurrAvgSamplesVisible)
                {
                    communicationService.Write("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:MEAS:CURR:AVE " + viewModel.CurrAvgSamplesPONS.ToString(CultureInfo.InvariantCulture));
                }
                // The relay state goes out as the quoted string "ON,INIT" or "OFF,INIT".
                // GetRalvaLixSetttingsFromDevice compares its reply against that same "ON,INIT"
                // form.
                if (viewModel.IsPONSRelayOn)
                    communicationService.Write("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel + ":MOD:RALVALIX \"ON,INIT\"");
                else
                    communicationService.Write("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel + ":MOD:RALVALIX \"OFF,INIT\"");
                // After all values and the relay state are written, the unlock, store and lock
                // commands follow in that order.
                communicationService.Write("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel + ":UNLOCK \"6867\"");
                communicationService.Write("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel + ":STORE");
                communicationService.Write("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel + ":LOCK");
            }
        }

        /// <summary>
        /// Writes the group in the same order GetASTDCRalvaLixSetttingsFromDevice reads it. The
        /// external source is sent before the full-scale values that depend on it.
        /// </summary>
        void SaveASTDCRalvaLixSetttingsFromDevice()
        {
            // Volatge
            communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:VOLTAGE " + viewModel.VoltagePONSASTDC.CurrentValue.ToString(CultureInfo.InvariantCulture));
            //Current
            communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:CURRENT " + viewModel.CurrentPONSASTDC.CurrentValue.ToString(CultureInfo.InvariantCulture));
            //OV
            communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:VOLT:PROT " + viewModel.OvpPONSASTDC.CurrentValue.ToString(CultureInfo.InvariantCulture));
            //Power
            if (viewModel.IsPONSPOWRefModeVisible)
            {
                communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:POW " + viewModel.PowerPONSASTDC.CurrentValue.ToString(CultureInfo.InvariantCulture));
            }
            // Volatge Soft Limit
            communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:VOLT:LIM " + viewModel.VoltageSoftLimPONSASTDC.CurrentValue.ToString(CultureInfo.InvariantCulture));
            //Current Limit
            communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:CURR:LIM " + viewModel.CurrentSoftLimPONSASTDC.CurrentValue.ToString(CultureInfo.InvariantCulture));
            //Current Avg
            communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:MEAS:CURR:AVERAGE " + viewModel.CurrMeasAvgPONSASTDC.CurrentValue.ToString(CultureInfo.InvariantCulture));
            //Volatge Avg
            communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:MEAS:VOLT:AVERAGE " + viewModel.VoltMeasAvgPONSASTDC.CurrentValue.ToString(CultureInfo.InvariantCulture));
            //POwer ON
            if (viewModel.IsPONSASTDCRelayOn)
                communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":MOD:RALVALIX ON");
            else
                communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":MOD:RALVALIX OFF");
            //ExternalRefSource
            var item1 = viewModel.ASTDCPONSExternalRefSources.FirstOrDefault(x => x.IsChecked);
            // The first checked source is written as VOLT, CURR or MA420, the reverse of the
            // mapping in the read. With no checked item, no source command is sent.
            if (item1 != null)
            {
                if (item1.Value == ASTDCPONSExternalRefSource.VOLT)
                    communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:VOLT:PROG:SOUR VOLT");
                else if (item1.Value == ASTDCPONSExternalRefSource.RESISTIVE)
                    communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:VOLT:PROG:SOUR CURR");
                else if (item1.Value == ASTDCPONSExternalRefSource.FourToTwentyMilliAmpSource)
                    communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:VOLT:PROG:SOUR MA420");
            }
            //ASTDC Current Ref Mode
            var item2 = viewModel.ASTDCPONSCurrRefModes.FirstOrDefault(x => x.IsChecked);
            // The reference modes go out as INT, EXT or ADD, and the regulation mode as a FOLD
            // code from 0 to 3; a list with nothing checked sends no command.
            if (item2 != null)
            {
                if (item2.Value == ASTDCPONSCurrRefMode.INTERNAL)
                    communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:CURR:PROG INT");
                else if (item2.Value == ASTDCPONSCurrRefMode.EXTERNAL)
                    communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:CURR:PROG EXT"); 
                else if (item2.Value == ASTDCPONSCurrRefMode.INTEXT)
                    communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:CURR:PROG ADD");
            }
            //ASTDC CC/CV/CP Regulation mode
            var item3 = viewModel.ASTDCPONSRegulationModes.FirstOrDefault(x => x.IsChecked);
            if (item3 != null)
            {
                if (item3.Value == ASTDCPONSRegulationMode.CCCVCP)
                    communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:OUTP:PROT:FOLD 0");
                else if (item3.Value == ASTDCPONSRegulationMode.CONSTANTCURRENT)
                    communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:OUTP:PROT:FOLD 1");
                else if (item3.Value == ASTDCPONSRegulationMode.CONSTANTVOLTAGE)
                    communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:OUTP:PROT:FOLD 2");
                else if (item3.Value == ASTDCPONSRegulationMode.CONSTANTPOWER)
                    communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:OUTP:PROT:FOLD 3");
            }
            // ASTDC Volt Ref
            var item4 = viewModel.ASTDCPONSVoltRefModes.FirstOrDefault(x => x.IsChecked);
            if (item4 != null)
            {
                if (item4.Value == ASTDCPONSVoltRefMode.INTERNAL)
                    communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:VOLT:PROG INT");
                else if (item4.Value == ASTDCPONSVoltRefMode.EXTERNAL)
                    communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:VOLT:PROG EXT");
                else if (item4.Value == ASTDCPONSVoltRefMode.INTEXT)
                    communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:VOLT:PROG ADD");
            }
            // ASTDC POW Ref
            var item5 = viewModel.ASTDCPONSPowRefModes.FirstOrDefault(x => x.IsChecked);
            if (item5 != null)
            {
                if (item5.Value == ASTDCPONSPowRefMode.INTERNAL)
                    communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:POW:PROG INT");
                else if (item5.Value == ASTDCPONSPowRefMode.EXTERNAL)
                    communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:POW:PROG EXT");
                else if (item5.Value == ASTDCPONSPowRefMode.INTEXT)
                    communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:POW:PROG ADD");
            }
            //ASTDC OVP Ref
            var item6 = viewModel.ASTDCPONSOVPRefModes.FirstOrDefault(x => x.IsChecked);
            if (item6 != null)
            {
                if (item6.Value == ASTDCPONSOVPRefMode.INTERNAL)
                    communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:VOLT:PROT:PROG INT");
                else if (item6.Value == ASTDCPONSOVPRefMode.EXTERNAL)
                    communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:VOLT:PROT:PROG EXT");
                else if (item6.Value == ASTDCPONSOVPRefMode.INTEXT)
                    communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:VOLT:PROT:PROG ADD");
            }
            // ASTDC Ext Ref FSC - Depends on RESISTIVE or VOLT external ref source
            if (item1 != null)
            {
                // The full-scale values follow the source written above: VOLT sends FSC commands,
                // RESISTIVE sends FSCR commands with no OV value, and 4-20mA sends none.
                if (item1.Value == ASTDCPONSExternalRefSource.VOLT)
                {
                    communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:CURR:PROG:FSC " + viewModel.ASTDCPONSCurrRefFSCRanges.CurrentValue.ToString(CultureInfo.InvariantCulture));
                    communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:VOLT:PROT:FSC " + viewModel.ASTDCPONSOVRefFSCRanges.CurrentValue.ToString(CultureInfo.InvariantCulture));
                    communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:VOLT:PROG:FSC " + viewModel.ASTDCPONSVoltRefFSCRanges.CurrentValue.ToString(CultureInfo.InvariantCulture));
                    if (viewModel.IsPONSPOWRefModeVisible)
                    {
                        communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:POW:PROG:FSC " + viewModel.ASTDCPONSPowRefFSCRanges.CurrentValue.ToString(CultureInfo.InvariantCulture));
                    }
                }
                else if (item1.Value == ASTDCPONSExternalRefSource.RESISTIVE)
                {
                    communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:CURR:PROG:FSCR " + viewModel.ASTDCPONSCurrRefFSCRanges.CurrentValue.ToString(CultureInfo.InvariantCulture));
                    communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:VOLT:PROG:FSCR " + viewModel.ASTDCPONSVoltRefFSCRanges.CurrentValue.ToString(CultureInfo.InvariantCulture));
                    if (viewModel.IsPONSPOWRefModeVisible)
                    {
                        communicationService.Write("CAL" + DeviceContext.Instance.DeviceInfo.Channel + ":INIT:POW:PROG:FSCR " + viewModel.ASTDCPONSPowRefFSCRanges.CurrentValue.ToString(CultureInfo.InvariantCulture));
                    }
                }
                
            }
        }

        /// <summary>
        /// Ignores senders that are not a RadComboBox. The displayed text becomes ProfileName and
        /// drives the profile read, so it must match one of the names the mapping methods know.
        /// </summary>
        void profilesComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var cmbselbox = sender as RadComboBox;
            if (cmbselbox != null)
            {
                viewModel.ProfileName = cmbselbox.Text;
                if(viewModel.SteadyState.IsProfilesVisible)
                {
                    GetProfileFromDevice(viewModel.ProfileName);
                }
            }
        }

        /// <summary>
        /// ProfileName is read when the task runs, not when the command is invoked.
        /// </summary>
        async void OnSaveProfileCommand(string commandParamter)
        {
            await Task.Run(() => SaveProfileToDevice(viewModel.ProfileName));
        }
        async void OnApplyProfileCommand(string commandParamter)
        {
            await Task.Run(() => ApplyProfileToDevice(viewModel.ProfileName));
        }

        /// <summary>
        /// Maps a profile name to a setpoint query and loads its values. Unknown or null names fall
        /// back to SETPOINTONE, so they read slot 1.
        /// </summary>
        void GetProfileFromDevice(string profileName)
        {
            string profile = string.Empty;
            switch(profileName)
            {
                case "Profile0":
                    profile = "SETPOINTZERO";
                    break;
                case "Profile1":
                    profile = "SETPOINTONE";
                    break;
                case "Profile2":
                    profile = "SETPOINTTWO";
                    break;
                case "Profile3":
                    profile = "SETPOINTTHREE";
                    break;
                case "Profile4":
                    profile = "SETPOINTFOUR";
                    break;
                case "Profile5":
                    profile = "SETPOINTFIVE";
                    break;
                case "Profile6":
                    profile = "SETPOINTSIX";
                    break;
                case "Profile7":
                    profile = "SETPOINTSEVEN";
                    break;
                case "Profile8":
                    profile = "SETPOINTEIGHT";
                    break;
                case "Profile9":
                    profile = "SETPOINTNINE";
                    break;
                default:
                    profile = "SETPOINTONE";
                    break;
            }
            if (profile != null)
            {
                ReadOperationResult readOperationResult;
                // The query looks like "CALIBRATE<channel>:MOD:SETPOINTTWO?" for Profile2.
                readOperationResult = communicationService.Read("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel + ":MOD:"+ profile + "?");
                if (!string.IsNullOrEmpty(readOperationResult.DeviceValue) && !readOperationResult.DeviceValue.Contains("No Error"))
                {
                    // The reply is comma-separated as voltage, current, OVP and relay flag, so
                    // "10.5,2,12,1" sets 10.5, 2, 12 and relay on. Fields beyond the fourth are
                    // ignored.
                    string[] profileSetting = readOperationResult.DeviceValue.Split(',');
                    // Replies with fewer than four fields leave all four profile fields unchanged.
                    if (profileSetting.Length >= 4)
                    {
                        // The same variable is reused, and TryParse resets it to 0 on failure, so
                        // one unparsable field stores 0 without affecting the others.
                        double value = 0;
                        double.TryParse(profileSetting[0], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                        viewModel.VoltageProfile.CurrentValue = value;
                        double.TryParse(profileSetting[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                        viewModel.CurrentProfile.CurrentValue = value;
                        double.TryParse(profileSetting[2], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                        viewModel.OVPProfile.CurrentValue = value;

                        // Surrounding spaces are trimmed, so " 1" also counts as relay on;
                        // anything else is off.
                        if (profileSetting[3].Trim() == "1")
                            viewModel.IsProfileRelayOn = true;
                        else
                            viewModel.IsProfileRelayOn = false;
                    }
                }
            } 
        }

        /// <summary>
        /// Saves the profile fields to the numbered slot. For Profile3 with voltage 10, current 2,
        /// OVP 12 and relay off it sends "CALIBRATE&lt;channel&gt;:MOD:SETPOINTSAVE 3 10 2 12 0".
        /// </summary>
        void SaveProfileToDevice(string profileName)
        {
            string profile = GetProfileNumberFromProfileName(profileName);
            string isPOnRelayOn = string.Empty;
            if (viewModel.IsProfileRelayOn)
                isPOnRelayOn = "1";
            else
                isPOnRelayOn = "0";

            communicationService.Write("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel + ":MOD:SETPOINTSAVE " + profile + " " +
                viewModel.VoltageProfile.CurrentValue.ToString(CultureInfo.InvariantCulture) + " " +
                viewModel.CurrentProfile.CurrentValue.ToString(CultureInfo.InvariantCulture) + " " +
                viewModel.OVPProfile.CurrentValue.ToString(CultureInfo.InvariantCulture) + " " + isPOnRelayOn);
        }

        /// <summary>
        /// Always saves the profile first, then recalls it. With the relay off it recalls at once;
        /// with the relay on it asks for confirmation and recalls in the dialog's Closed callback.
        /// </summary>
        void ApplyProfileToDevice(string profileName)
        {
            string profile = GetProfileNumberFromProfileName(profileName);

            SaveProfileToDevice(profileName);
            if (!viewModel.IsProfileRelayOn)
            {
                // After the recall with relay off, both the main view model and the steady state
                // are set to relay off, keeping them in step with the command sent.
                communicationService.Write("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel + ":MOD:SETPOINTRCL  " + profile + " 0");
                controller.MainViewModel.IsOutputRelayOn = false;
                DeviceContext.Instance.SteadyState.OutputRelayState = OutputRelayState.OFF;
            }
            else
            {
                string confirmMsg = "Are you sure to apply with output relay ON?";
                DialogParameters parameters = new DialogParameters
                {
                    Content = confirmMsg,
                    OkButtonContent = "Yes",
                    CancelButtonContent = "No",
                    Closed = this.OnConfirmationApplyProfileWithRelayClosed
                };
                // This method runs on a thread-pool task, so the dialog is opened on the UI thread
                // through the dispatcher.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    RadWindow.Confirm(parameters);
                });
            }
        }

        /// <summary>
        /// Recalls the profile with the relay on only when the dialog result is true; "No" or a
        /// close without a choice (null) recalls with the relay off. The slot comes from
        /// ProfileName when the dialog closes.
        /// </summary>
        void OnConfirmationApplyProfileWithRelayClosed(object sender, WindowClosedEventArgs e)
        {
            string profile = GetProfileNumberFromProfileName(viewModel.ProfileName);
            if (e.DialogResult == true)
            {
                communicationService.Write("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel + ":MOD:SETPOINTRCL  " + profile + " 1");
                controller.MainViewModel.IsOutputRelayOn = true;
                DeviceContext.Instance.SteadyState.OutputRelayState = OutputRelayState.ON;
            }
            else
            {
                communicationService.Write("CALIBRATE" + DeviceContext.Instance.DeviceInfo.Channel + ":MOD:SETPOINTRCL  " + profile + " 0");
                controller.MainViewModel.IsOutputRelayOn = false;
                DeviceContext.Instance.SteadyState.OutputRelayState = OutputRelayState.OFF;
            }
        }

        /// <summary>
        /// Turns "ProfileN" into the slot digit "N" for the save and recall commands. Unknown or
        /// null names give "1", the same slot GetProfileFromDevice falls back to.
        /// </summary>
        string GetProfileNumberFromProfileName(string profileName)
        {
            string profile = string.Empty;
            switch (profileName)
            {
                case "Profile0":
                    profile = "0";
                    break;
                case "Profile1":
                    profile = "1";
                    break;
                case "Profile2":
                    profile = "2";
                    break;
                case "Profile3":
                    profile = "3";
                    break;
                case "Profile4":
                    profile = "4";
                    break;
                case "Profile5":
                    profile = "5";
                    break;
                case "Profile6":
                    profile = "6";
                    break;
                case "Profile7":
                    profile = "7";
                    break;
                case "Profile8":
                    profile = "8";
                    break;
                case "Profile9":
                    profile = "9";
                    break;
                default:
                    profile = "1";
                    break;
            }
            return profile;
        }

        #endregion
    }
}
