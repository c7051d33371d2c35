/*
 * Resolves the shared ApplicationController from the DeviceContext Unity container and fills two
 * option lists that a power-on settings view binds to. One list holds the RalvaLix power-on
 * behaviors and the other holds the clock source modes, and each list starts with its first entry
 * checked. A separate string ClockMode property and two command properties are exposed for
 * binding, and SteadyState passes straight through to the shared device state.
 */
using System.Windows.Input;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using Unity;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.UiPlugin.Core;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm.Helpers;
using Telerik.Windows.Controls;
using System.Windows;
using PowerSeries.Common;

namespace NorveRex.Views
{
    public class LxCIxPowerSettingsViewModel : ViewModelBase, IViewModel
    {
        private ApplicationController controller;

        public LxCIxPowerSettingsViewModel()
        {
            // The controller is looked up by the registration name ApplicationController, and the
            // as-cast leaves the field null if the container returns some other type.
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            RalvaLixTypes = new ObservableCollectionEx<OptionItem<RalvaLixType>>();
            ClockModes = new ObservableCollectionEx<OptionItem<ClockSourceMode>>();

            // The default-settings option starts checked and the register-zero option does not, so
            // a view bound to these items shows default settings as the initial choice.
            RalvaLixTypes.Add(new OptionItem<RalvaLixType>() { Text = "Power on with default settings", Value = RalvaLixType.RalvaLixWithDefaultSetting, IsChecked = true });
            RalvaLixTypes.Add(new OptionItem<RalvaLixType>() { Text = "Power on with settings in register number ZERO", Value = RalvaLixType.RalvaLixWithPreviouslyLoadedRegisterNumberZero });

            ClockModes.Add(new OptionItem<ClockSourceMode>() { Text = "Standard", Value = ClockSourceMode.Standard, IsChecked = true });
            // Only Standard is checked and enabled; Master and Auxillary are added with IsEnabled
            // false, so a view that honors that flag shows them but does not offer them.
            ClockModes.Add(new OptionItem<ClockSourceMode>() { Text = "Master", Value = ClockSourceMode.Master, IsEnabled = false });
            ClockModes.Add(new OptionItem<ClockSourceMode>() { Text = "Auxillary", Value = ClockSourceMode.Auxillary, IsEnabled = false });
        }

        public ObservableCollectionEx<OptionItem<RalvaLixType>> RalvaLixTypes { get; set; }
        public ObservableCollectionEx<OptionItem<ClockSourceMode>> ClockModes { get; set; }

        private string _clockMode;
        /// <summary>
        /// ClockMode is a plain string kept apart from the ClockModes list, and its setter raises a
        /// change notification named ClockMode so that bound controls refresh.
        /// </summary>
        public string ClockMode
        {
            get
            {
                return this._clockMode;
            }

            set
            {
                this._clockMode = value;
                RaisePropertyChanged("ClockMode");
            }
        }

        /* COMMANDS */

        public ICommand DownloadToDeviceCommand { get; set; }

        public ICommand LoadFromDeviceCommand { get; set; }

        /// <summary>
        /// Each get reads DeviceContext.Instance, so the view sees the same SteadyState object that
        /// the other screens use.
        /// </summary>
        public PresentationEntities.SteadyState SteadyState { get { return DeviceContext.Instance.SteadyState; } }
       
    }

}
