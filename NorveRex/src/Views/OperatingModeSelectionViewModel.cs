/*
 * Holds the bindable state for the operating mode selection screen: the operating mode options,
 * the E-Load sub-mode options, an IsEloadMode flag and the SetModeCommand. The view model resolves
 * the ApplicationController and registers itself on construction. The view controller fills the
 * lists, sets the flag and assigns the command.
 */
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using PowerSeries.UiPlugin.Core;
using Unity;

namespace NorveRex.Views
{
    public class OperatingModeSelectionViewModel : ViewModelBase, IViewModel
    {
        private readonly ApplicationController controller;

        /// <summary>
        /// The backing fields are public, so assigning them directly skips the change notification
        /// that the properties below raise.
        /// </summary>
        public ObservableCollectionEx<Options<OperatingMode>> _operatingModes;
        public ObservableCollectionEx<Options<ELoadMode>> _eloadModes;
        private bool isEloadMode;

        public OperatingModeSelectionViewModel()
        {
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            // Registration happens before the two collections are created; the setters then assign
            // new empty lists and raise OperatingModes and ELoadModes notifications.
            controller.RegisterViewModel(this);
            OperatingModes = new ObservableCollectionEx<Options<OperatingMode>>();
            ELoadModes = new ObservableCollectionEx<Options<ELoadMode>>();
        }

        public PresentationEntities.SteadyState SteadyState { get { return DeviceContext.Instance.SteadyState; } }

        /* Public Properties */

        #region Files  

        public ObservableCollectionEx<Options<OperatingMode>> OperatingModes
        {
            get { return this._operatingModes; }
            set { this._operatingModes = value; RaisePropertyChanged("OperatingModes"); }
        }

        public ObservableCollectionEx<Options<ELoadMode>> ELoadModes
        {
            get { return this._eloadModes; }
            set { this._eloadModes = value; RaisePropertyChanged("ELoadModes"); }
        }

        /// <summary>
        /// The view controller sets this flag from the device read and from each operating-mode
        /// pick, and its notification updates controls bound to E-Load mode.
        /// </summary>
        public bool IsEloadMode
        {
            get { return this.isEloadMode; }
            set { this.isEloadMode = value; RaisePropertyChanged("IsEloadMode"); }
        }
        #endregion

        #region Commands

        public RelayCommand<string> SetModeCommand { get; set; }
        #endregion
    }
}
