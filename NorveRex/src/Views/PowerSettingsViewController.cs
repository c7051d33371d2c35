/*
 * Builds one shared settings screen and drives it from code. The static constructor creates the
 * view and its view model, binds them together, takes the application controller and the device
 * communication service from the Unity container, and then creates the single Instance. That
 * constructor connects the view model's download and load commands to controller methods. It
 * subscribes to change events on the option lists and on the sync, phase-shift and power values,
 * and fills the IEC 413 class list with five fixed entries.
 */
using Unity;
using NorveRex.Controller;
using PowerSeries.Core.Mvvm;
using PowerSeries.Services;
using PowerSeries.UiPlugin.Core;
using System;
using System.ComponentModel;
using NorveRex.PresentationEntities;
using System.Windows;
using PowerSeries.Communication;
using PowerSeries.Common;
using PowerSeries.DeviceDescription;
using PowerSeries.Communication.Contracts;

namespace NorveRex.Views
{
    public partial class PowerSettingsViewController : IViewController
    {
        #region ViewController Members

        /// <summary>
        /// These are static, so every controller object works on this one view and view model.
        /// </summary>
        private static PowerSettingsControl view;
        private static PowerSettingsViewModel viewModel;
        private static ApplicationController controller;
        private static DeviceCommunicationService communicationService;
        private bool IsVoltageOrRangeModeChanged = false;
        public static readonly PowerSettingsViewController Instance;
        private int maxPhases;
        public eLoadLimits EloadLimits;
        private UserActionValue IsUserActionForVoltageChange { get; set; }

        static PowerSettingsViewController()
        {
            view = new PowerSettingsControl();
            viewModel = new PowerSettingsViewModel();
            view.DataContext = viewModel;
            // The `as` casts give null when the container returns an object of another type.
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;

            // Instance is created last because its constructor uses viewModel, which must already
            // exist.
            Instance = new PowerSettingsViewController();

        }
        public PowerSettingsViewController()
        {

            // Both commands pass the command parameter string on to the handler method unchanged.
            viewModel.DownloadToDeviceCommand = new RelayCommand<String>(commandParamter => { OnDownloadToDeviceCommand(commandParamter); });
            viewModel.LoadFromDeviceCommand = new RelayCommand<String>(commandParamter => { OnLoadFromDeviceCommand(commandParamter); });
            // The view model is static, so each new controller object subscribes these handlers
            // again. Every subscription runs on every change.
            viewModel.VoltageModes.ItemPropertyChanged += VoltageModes_ItemPropertyChanged;
            viewModel.OperatingModes.ItemPropertyChanged += OperatingModes_ItemPropertyChanged;
        
            viewModel.IEC413Classes.ItemPropertyChanged += IEC413Classes_ItemPropertyChanged;
            viewModel.EloadModes.ItemPropertyChanged += EloadModes_ItemPropertyChanged;
            viewModel.CurrentProgramModes.ItemPropertyChanged += CurrentProgramModes_PropertyChanged;
            viewModel.VoltageRanges.ItemPropertyChanged += VoltageRanges_ItemPropertyChanged;
            viewModel.PhaseModes.ItemPropertyChanged += PhaseModes_ItemPropertyChanged;
            viewModel.PhaseSelection.ItemPropertyChanged += PhaseSelection_ItemPropertyChanged;
            viewModel.PropertyChanged += new PropertyChangedEventHandler(viewModel_PropertyChanged);
            viewModel.SyncVoltage.PropertyChanged += SyncVoltage_PropertyChanged;
            viewModel.SyncPhase.PropertyChanged += SyncPhase_PropertyChanged;

           viewModel.PhaseShift.PropertyChanged += PhaseShift_PropertyChanged;

            viewModel.PowerFactor.PropertyChanged += PowerFactor_PropertyChanged;
            viewModel.ActivePower.PropertyChanged += ActivePower_PropertyChanged;
            viewModel.ReactivePower.PropertyChanged += ReactivePower_PropertyChanged;

            #region Add Offline Data
            // These options are added without reading the device, so the class list has entries
            // from the start. A second construction appends all five again.
            viewModel.IEC413Classes.Add(new OptionItem<EUTEMCClass_pons>() { Text = "Class1", Value = EUTEMCClass_pons.Class1 });
            viewModel.IEC413Classes.Add(new OptionItem<EUTEMCClass_pons>() { Text = "Class2", Value = EUTEMCClass_pons.Class2 });
            viewModel.IEC413Classes.Add(new OptionItem<EUTEMCClass_pons>() { Text = "Class3", Value = EUTEMCClass_pons.Class3 });
            viewModel.IEC413Classes.Add(new OptionItem<EUTEMCClass_pons>() { Text = "UserX", Value = EUTEMCClass_pons.UserX });
            viewModel.IEC413Classes.Add(new OptionItem<EUTEMCClass_pons>() { Text = "None", Value = EUTEMCClass_pons.None });
            #endregion
            // Starts as FromUI, so voltage changes count as user actions until this value is set
            // otherwise.
            IsUserActionForVoltageChange = UserActionValue.FromUI;


        }

        private void IEC413Classes_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
        #endregion

    }
}
