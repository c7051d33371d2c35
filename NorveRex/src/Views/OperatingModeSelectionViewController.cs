/*
 * Lets the user switch the device's operating mode and E-Load sub-mode, and writes the choice to
 * the device. One static view and view model are shared by every controller, and the static
 * constructor wires them up. Initialize rebuilds both radio lists from the allowed device values,
 * reads the current modes from the device and copies the checked ones into SteadyState. After
 * that, checking an option starts a background task that records the pick. SetModeCommand then
 * writes the pick, shows a result dialog and closes dependent screens. The FromCode/FromUI
 * user-action state wraps every programmatic change, so the item handlers ignore checks made by
 * code.
 */
using Unity;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Common;
using PowerSeries.Common.Enums;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Helpers;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.Services;
using PowerSeries.UiPlugin.Core;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace NorveRex.Views
{
    public class OperatingModeSelectionViewController : IViewController
    {
        /// <summary>
        /// These static fields are initialized before the static constructor body runs, so view and
        /// viewModel already exist when the DataContext is assigned.
        /// </summary>
        private static OperatingModeSelection view = new OperatingModeSelection();
        private static OperatingModeSelectionViewModel viewModel = new OperatingModeSelectionViewModel();
        public static readonly OperatingModeSelectionViewController Instance;
        private static DeviceCommunicationService communicationService;
        private static ApplicationController controller;

        private ConfigurationViewModel configurationViewModel;

        /// <summary>
        /// These fields hold the current picks. They are set by Initialize, by the device read and
        /// by the background handler tasks, and they are read by OnSetModeCommand.
        /// </summary>
        public Options<OperatingMode> operatingModeSelected;
        public Options<ELoadMode> eloadModeSelected;

        /// <summary>
        /// Returns the single static view model shared by all instances; the private setter's
        /// as-cast would store null for any other IViewModel type.
        /// </summary>
        public IViewModel ViewModel
        {
            get
            {
                return viewModel;
            }
            private set
            {
                viewModel = value as OperatingModeSelectionViewModel;
            }
        }

       
        public IView View
        {
            get
            {
                return view;
            }
            private set
            {
                view = value as OperatingModeSelection;
            }
        }

        public string Name
        {
            get { return typeof(OperatingModeSelectionViewController).Name; }
        }

        public string ViewName
        {
            get { return "Operating Mode Selection"; }
        }

        public void Init(ref IView view, ref IViewModel viewModel)
        {
        }

        /// <summary>
        /// The order matters: the DataContext is bound first, and then Instance is created, whose
        /// constructor attaches the command and the item handlers to the static viewModel. That
        /// constructor uses only viewModel, so it can run before controller and
        /// communicationService are resolved.
        /// </summary>
        static OperatingModeSelectionViewController()
        {
            view.DataContext = viewModel;
            Instance = new OperatingModeSelectionViewController();
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
        }

        public OperatingModeSelectionViewController()
        {
            // The string command parameter is passed to OnSetModeCommand, which decides based only
            // on the stored picks.
            viewModel.SetModeCommand = new RelayCommand<string>((commandParamter) =>
            {
                OnSetModeCommand(commandParamter);
            });


            // These handlers are attached once per instance to the static collections; Initialize
            // clears and refills the same collections, so the handlers stay attached.
            viewModel.OperatingModes.ItemPropertyChanged += OperatingModes_ItemPropertyChanged;
            viewModel.ELoadModes.ItemPropertyChanged += ELoadModes_ItemPropertyChanged;
        }

        private void OnSetModeCommand(string param)
        {
            // operatingModeSelected must be non-null before this runs, which Initialize ensures by
            // taking the checked option.
            bool isCommandSuccessful = false;
            
            /*  Default case : only choosing mode - mains/generator  && Steady state overwrites */
            if (this.operatingModeSelected.Value != OperatingMode.Eload)
            {
                SetModetoDevice(this.operatingModeSelected);
                isCommandSuccessful = true;
            }

            // In E-Load mode the command stays unsuccessful unless the output relay is open, so
            // neither the mode nor the sub-mode is written and screens are not closed.
            if (this.operatingModeSelected.Value == OperatingMode.Eload)
            {
                isCommandSuccessful = false;

                // In E-Load mode, the main mode and then the sub-mode are written only when the
                // output relay reads Open.
                if (controller.GetOutputRelayStatus() == OutputRelayState.Open)
                {
                    SetModetoDevice(this.operatingModeSelected);
                    /* Additionally, writing to E-load settings  */
                    SetEloadModetoDevice(this.eloadModeSelected);
                    isCommandSuccessful = true;
                }
                else
                {
                    RadWindow.Alert(
                        new DialogParameters
                        {
                            Content = "Output relay must be open to perform this operation.",
                            Owner = Application.Current.MainWindow
                        });
                }
            }

            // The restart message appears unless both the SteadyState mode and the pick are
            // E-Load. For example, going from Source to E-Load shows the restart message, while an
            // E-Load device switched to E-Load with the Current sub-mode shows "Successfully
            // changed to E-Load Current".
            if (isCommandSuccessful && (DeviceContext.Instance.SteadyState.OperatingMode.Value != OperatingMode.Eload
                || this.operatingModeSelected.Value != OperatingMode.Eload))
            {
                RadWindow.Alert(
                    new DialogParameters
                    {
                        Content = "To configure the device in the chosen mode, restart it.",
                        Owner = Application.Current.MainWindow
                    });
            }
            else if (isCommandSuccessful)
            {
                RadWindow.Alert(
                    new DialogParameters
                    {
                        Content = string.Concat("Successfully changed to E-Load ", this.eloadModeSelected.Text),
                        Owner = Application.Current.MainWindow
                    });
            }

            // After a successful write, the controller reads the operating selection and VIref
            // mode back, and then closes each listed screen by its title so that none stays open
            // for a mode that no longer applies.
            if (isCommandSuccessful)
            {
                /* close all the irrelavant screens or sub blocks when mode of operation is changed */
                controller.ReadOperatingSelection();
                controller.ReadVIrefMode();
                controller.CloseScreenMain("Regenerative Control Settings");
                controller.CloseScreenMain("Sync Settings");
                controller.CloseScreenMain("Transient List Editor");
                controller.CloseScreenMain("Calibration - Measurement");
                controller.CloseScreenMain("Output Calibration");
                controller.CloseScreenMain("External Gain Control (RPV)");
                controller.CloseScreenMain("External Signal Input");
                controller.CloseScreenMain("E-Load Output Calibration");
                controller.CloseScreenMain("Calibration Report");
                controller.CloseScreenMain("Power On Settings");
                controller.CloseScreenMain("Sequoia Calibration Report");
                controller.CloseScreenMain("Arbitrary Waveform Generation");
            }
        }

        /// <summary>
        /// The write runs with the state set to FromCode, which also sets isReadOperation, so any
        /// IsChecked change it causes is not taken as a user pick; the state returns to FromUI
        /// afterward.
        /// </summary>
        private void SetModetoDevice(Options<OperatingMode> option)
        {
            SetUserActionState(UserActionValue.FromCode);
            controller.WriteOperatingModeToDevice(option);
            SetUserActionState(UserActionValue.FromUI);
        }

        private void SetEloadModetoDevice(Options<ELoadMode> option)
        {
            SetUserActionState(UserActionValue.FromCode);
            controller.WriteEloadModeToDevice(option);
            SetUserActionState(UserActionValue.FromUI);
        }

        private void OperatingModes_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The handler reacts only to IsChecked turning true while the state is FromUI.
            // Unchecking the previous radio item, and checks made by code, start no task.
            if (sender is Options<OperatingMode> && e.PropertyName == "IsChecked")
            {
                Options<OperatingMode> option = sender as Options<OperatingMode>;
                if (option.IsChecked
                    &&
                    (DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForOperatingMode == UserActionValue.FromUI))
                {
                    // The pick is recorded on a separate task rather than inside the
                    // property-change callback.
                    Task t1 = new Task(() => ProcessOperatingModeTask(option));
                    t1.Start();
                }
            }
        }

        private void ProcessOperatingModeTask(Options<OperatingMode> option)
        {
            SetUserActionState(UserActionValue.FromCode);
            // IsChecked is tested again because the option may have been unchecked before the task
            // ran.
            if (option.IsChecked)
            {
                this.operatingModeSelected = option;

                /* Issue #230 - controls dependent upon operating mode selection need to be updated */
                if (this.operatingModeSelected.Value == OperatingMode.Eload)
                {
                    // IsEloadMode drives the view-model notification for controls that depend on
                    // E-Load being selected.
                    viewModel.IsEloadMode = true;
                }
                else
                {
                    viewModel.IsEloadMode = false;
                }
            }
            SetUserActionState(UserActionValue.FromUI);
        }

        private void ELoadModes_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is Options<ELoadMode> && e.PropertyName == "IsChecked")
            {
                Options<ELoadMode> option = sender as Options<ELoadMode>;
                if (option.IsChecked
                    &&
                    (DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForOperatingMode == UserActionValue.FromUI))
                {
                    Task t1 = new Task(() => ProcessEloadModeTask(option));
                    t1.Start();
                }
            }
        }

        private void ProcessEloadModeTask(Options<ELoadMode> option)
        {
            SetUserActionState(UserActionValue.FromCode);
            if (option.IsChecked)
            {
                this.eloadModeSelected = option;
            }
            SetUserActionState(UserActionValue.FromUI);
        }

        /// <summary>
        /// Everything below runs under FromCode, so the clearing, adding and checking done by the
        /// device read do not start handler tasks.
        /// </summary>
        public void Initialize()
        {
            SetUserActionState(UserActionValue.FromCode);
            /* poulate & load operating modes */
            viewModel.OperatingModes.Clear();
            viewModel.ELoadModes.Clear();
            viewModel.IsEloadMode = false;

            // The options come from the device description's allowed values, so the lists contain
            // only the modes that this device description permits.
            foreach (DeviceEnumValue enumValue in DeviceSettingProvider.Instance.OperatingMode.DeviceSettingEnumaration.AllowedValues)
            {
                Options<OperatingMode> option = Utilities.GetRadioButtonOption<OperatingMode>(enumValue,
                    DeviceSettingProvider.Instance.OperatingMode, false);
                viewModel.OperatingModes.Add(option);

            }

            /* poulate & load ELoad modes */
            foreach (DeviceEnumValue enumValue in DeviceSettingProvider.Instance.ELoadMode.DeviceSettingEnumaration.AllowedValues)
            {
                Options<ELoadMode> option = Utilities.GetRadioButtonOption<ELoadMode>(enumValue,
                    DeviceSettingProvider.Instance.ELoadMode, false);
                viewModel.ELoadModes.Add(option);

            }

            Run();
            // At least one operating mode and one E-Load mode must be checked after Run. Otherwise
            // FirstOrDefault returns null and reading Text would throw.
            Options<OperatingMode> operatingMode = viewModel.OperatingModes.FirstOrDefault(x => x.IsChecked);
            this.operatingModeSelected = operatingMode;
            // SteadyState receives the checked text and value. OnSetModeCommand later compares
            // against this value to choose its message.
            DeviceContext.Instance.SteadyState.OperatingMode.Text = operatingMode.Text;
            DeviceContext.Instance.SteadyState.OperatingMode.Value = operatingMode.Value;

            Options<ELoadMode> eloadmode = viewModel.ELoadModes.FirstOrDefault(x => x.IsChecked);
            DeviceContext.Instance.SteadyState.ELoadMode.Text = eloadmode.Text;
            DeviceContext.Instance.SteadyState.ELoadMode.Value = eloadmode.Value;

            SetUserActionState(UserActionValue.FromUI);
        }


        public void Run()
        {
            /* read from device */
            GetOperatingModeSetttingsFromDevice();
        }

        /// <summary>
        /// The E-Load sub-mode first defaults to E_Loadprog and is changed only if the device later
        /// reports E-Load. Checking one option and unchecking the rest keeps each list to a single
        /// selection.
        /// </summary>
        private void GetOperatingModeSetttingsFromDevice()
        {
            /* default to programming E-Load mode */
            Options<ELoadMode> defaultOption =
                viewModel.ELoadModes.FirstOrDefault(x => x.Value == ELoadMode.E_Loadprog);
            if (defaultOption != null)
            {
                defaultOption.IsChecked = true;
                viewModel.ELoadModes.Where(x => x.Value != ELoadMode.E_Loadprog).ToList().ForEach(y => y.IsChecked = false);
                eloadModeSelected = defaultOption;
            }

            /* mode mains / gen / eload */
            ReadOperationResult result = communicationService.Read("sour:prog:mode?");
            // A reply counts only if the read succeeded, the text is not empty and it does not
            // contain "No Error". Any other reply leaves the current picks as they are.
            if (((SimpleOperationResult)result).IsOperationSuccessful && !string.IsNullOrEmpty(result.DeviceValue)
                && !result.DeviceValue.Contains("No Error"))
            {
                // Device replies are mapped to enum names before parsing. For example, "SinkEload"
                // becomes "ELoad" and is parsed as "ELOAD", while a reply outside these three is
                // parsed unchanged after uppercasing.
                if (result.DeviceValue.ToLower() == "sinkeload")
                {
                    result.DeviceValue = "ELoad";
                    viewModel.IsEloadMode = true;
                }

                if (result.DeviceValue.ToLower() == "powersupply")
                {
                    result.DeviceValue = "Source";
                    viewModel.IsEloadMode = false;
                }

                if (result.DeviceValue.ToLower() == "sinkgridsim")
                {
                    result.DeviceValue = "Grid";
                    viewModel.IsEloadMode = false;
                }

                OperatingMode deviceValue = Utilities.ParseEnum<OperatingMode>(result.DeviceValue.ToUpperInvariant());
                Options<OperatingMode> option =
                    viewModel.OperatingModes.FirstOrDefault(x => x.Value == deviceValue);
                // A parsed mode with no matching option, such as one not in the allowed values,
                // changes no selection.
                if (option != null)
                {
                    option.IsChecked = true;
                    viewModel.OperatingModes.Where(x => x.Value != deviceValue).ToList().ForEach(y => y.IsChecked = false);
                    operatingModeSelected = option;
                }
            }

            // The sub-mode is queried only when the first reply was mapped to exactly "ELoad". A
            // null or unmapped value skips this query.
            if (result.DeviceValue == "ELoad")
            {
                /* eload type */
                result = communicationService.Read("sour:prog:eload:mode?");
                if (((SimpleOperationResult)result).IsOperationSuccessful && !string.IsNullOrEmpty(result.DeviceValue)
                    && !result.DeviceValue.Contains("No Error"))
                {
                    // The sub-mode reply is mapped the same way. For example, "CURR" becomes
                    // "Current" and is parsed as "CURRENT", and "imp" becomes "RLC".
                    if (result.DeviceValue.ToLower() == "imp")
                    {
                        result.DeviceValue = "RLC";
                    }

                    if (result.DeviceValue.ToLower() == "curr")
                    {
                        result.DeviceValue = "Current";
                    }

                    if (result.DeviceValue.ToLower() == "pow")
                    {
                        result.DeviceValue = "Power";
                    }

                    ELoadMode deviceValue = Utilities.ParseEnum<ELoadMode>(result.DeviceValue.ToUpperInvariant());
                    Options<ELoadMode> option =
                        viewModel.ELoadModes.FirstOrDefault(x => x.Value == deviceValue);
                    if (option != null)
                    {
                        option.IsChecked = true;
                        viewModel.ELoadModes.Where(x => x.Value != deviceValue).ToList().ForEach(y => y.IsChecked = false);
                        eloadModeSelected = option;
                    }
                }
            }
        }
     
        /// <summary>
        /// FromCode also marks the DeviceContext as performing a read operation, and FromUI clears
        /// that mark. Both user-action flags always receive the same value.
        /// </summary>
        public void SetUserActionState(UserActionValue value)
        {
            DeviceContext.Instance.isReadOperation = (value == UserActionValue.FromCode);
            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForOperatingMode = value;
            DeviceContext.Instance.SteadyState.UserActionState.IsUserActionForELoadMode = value;
        }
    }
}
