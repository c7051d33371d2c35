/*
 * Reads a device's power-on behaviour and clock-source state into a shared view model, and writes
 * the chosen power-on behaviour back. The view, the view model and the resolved services live in
 * static fields, so every instance works on the same state. Initialize and the load command query
 * the device and rebuild the option lists. The download command sends the checked power-on option
 * from a background task, raising the application's busy flag on the UI thread before the write
 * and clearing it afterwards.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using NorveRex.Controller;
using NorveRex.PresentationEntities;
using PowerSeries.UiPlugin.Core;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Core.Mvvm;
using PowerSeries.DeviceDescription.Entities;
using PowerSeries.Common.Enums;
using PowerSeries.Services;

namespace NorveRex.Views
{
    public class LxCIxPowerSettingsViewController : IViewController
    {
        private static LxCIxPowerSettingsControl view = new LxCIxPowerSettingsControl();
        private static LxCIxPowerSettingsViewModel viewModel = new LxCIxPowerSettingsViewModel();
        private static ApplicationController controller = null;
        private static DeviceCommunicationService communicationService = null;
        /// <summary>
        /// Static field initializers run in textual order before the static constructor body. This
        /// instance is therefore built after view and viewModel exist but before controller and
        /// communicationService are resolved. Its constructor touches only viewModel.
        /// </summary>
        public static readonly LxCIxPowerSettingsViewController Instance = new LxCIxPowerSettingsViewController();
        static LxCIxPowerSettingsViewController()
        {
            view.DataContext = viewModel;
            // Services are resolved by registration name; `as` yields null if the registered
            // object is of another type.
            controller = DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            communicationService = DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;

        }

        /// <summary>
        /// The constructor is public, so each new instance replaces both commands on the shared
        /// view model with commands bound to itself.
        /// </summary>
        public LxCIxPowerSettingsViewController()
        {
            viewModel.DownloadToDeviceCommand = new RelayCommand<string>((commandParamter) => this.OnDownloadToDeviceCommand(commandParamter));
            viewModel.LoadFromDeviceCommand = new RelayCommand<string>((commandParamter) => this.OnLoadFromDeviceCommand(commandParamter));
        }

        #region IViewController implementation

        public IViewModel ViewModel
        {
            get
            {
                return viewModel;
            }
            // The cast uses `as`, so a view model of another type would be stored as null.
            private set
            {
                viewModel = value as LxCIxPowerSettingsViewModel;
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
                view = value as LxCIxPowerSettingsControl;

            }
        }

        public string Name
        {
            get
            {
                return typeof(PowerSettingsViewController).Name;
            }
        }

        public string ViewName
        {
            get
            {
                return "Power On Settings";
            }
        }

        /// <summary>
        /// Init and Run do nothing because the view and view model are already prepared by the
        /// static constructor.
        /// </summary>
        public void Init(ref IView view, ref IViewModel viewModel)
        {
        }

        public void Run()
        {
        }

        /// <summary>
        /// Runs the device query on the calling thread, while the load command runs the same query
        /// through Task.Run.
        /// </summary>
        public void Initialize()
        {
            GetRalvaLixSetttingsFromDevice();
        }

        #endregion

        /// <summary>
        /// async void: an exception inside the background save is not observed by the caller, so it
        /// is caught here; the busy flag set inside is cleared even if Write throws.
        /// </summary>
        private async void OnDownloadToDeviceCommand(string commandParamter)
        {
            try
            {
                await Task.Run(() =>
                {
                    SaveRalvaLixSetttingsFromDevice();
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Neither a busy flag nor an exception handler surrounds this load, unlike the download
        /// path.
        /// </summary>
        private async void OnLoadFromDeviceCommand(string commandParamter)
        {
            await Task.Run(() =>
            {

                GetRalvaLixSetttingsFromDevice();
            });
        }


        /// <summary>
        /// Runs two queries, the power-on state and then the clock source. The available
        /// clock-source options then decide which clock modes are enabled and checked.
        /// </summary>
        private void GetRalvaLixSetttingsFromDevice()
        {
            var commandTxt = string.Empty;
            commandTxt = "outp:pon?";
            var readResult = communicationService.Read(commandTxt);

            if (readResult.IsOperationSuccessful)
            {
                // A successful, non-empty reply that does not contain "No Error" unchecks every
                // power-on option and then checks exactly one. For example, " RCL0 " (compared
                // lower-cased and trimmed) checks LastState, and "RST" checks Reset. Any other
                // reply leaves the options untouched.
                if (!string.IsNullOrEmpty(readResult.DeviceValue) && !readResult.DeviceValue.Contains("No Error"))
                {
                    viewModel.RalvaLixTypes.ToList().ForEach(x => x.IsChecked = false);
                    if (readResult.DeviceValue.ToLowerInvariant().Trim() == "rcl0")
                    {
                        viewModel.RalvaLixTypes.FirstOrDefault(x => x.Value == RalvaLixType.LastState).IsChecked = true;
                    }
                    else
                    {
                        viewModel.RalvaLixTypes.FirstOrDefault(x => x.Value == RalvaLixType.Reset).IsChecked = true;
                    }
                }
            }


            commandTxt = "pons:cloc?";
            readResult = communicationService.Read(commandTxt);

            // The clock-source reply is kept only under the same conditions; otherwise it stays
            // empty and matches neither STAN nor AUX below.
            var clockSourceAccepted = string.Empty;
            if (readResult.IsOperationSuccessful)
            {
                if (!string.IsNullOrEmpty(readResult.DeviceValue) && !readResult.DeviceValue.Contains("No Error"))
                {
                    clockSourceAccepted = readResult.DeviceValue;
                }
            }

            // Either option may be absent from DeviceOptions, which leaves it null here.
            var lksOption = DeviceContext.Instance.DeviceOptions.FirstOrDefault(x => x.ID == "LKSID");
            var lkmOption = DeviceContext.Instance.DeviceOptions.FirstOrDefault(x => x.ID == "LKMID");
            // With LKM available, MAST becomes the only enabled and checked mode.
            if (lkmOption != null && lkmOption.IsAvailable == true)
            {
                viewModel.ClockModes.ToList().ForEach(x =>
                {
                    if (x.Value == ClockSourceMode.MAST)
                    {
                        x.IsEnabled = true;
                        x.IsChecked = true;
                    }
                    else
                    {
                        x.IsEnabled = false;
                        x.IsChecked = false;
                    }
                });
            }

            // With LKS available, every mode except MAST is enabled and all are unchecked, and the
            // reply then checks STAN or AUX. If both options are available, this block runs second
            // and overrides the MAST-only setup above. A reply other than STAN or AUX leaves no
            // mode checked.
            if (lksOption != null && lksOption.IsAvailable == true)
            {
                viewModel.ClockModes.ToList().ForEach(x =>
                {
                    x.IsEnabled = x.Value == ClockSourceMode.MAST ? false : true;
                    x.IsChecked = false;
                });

                if (clockSourceAccepted.Trim().ToUpperInvariant() == "STAN")
                {
                    viewModel.ClockModes.FirstOrDefault(x => x.Value == ClockSourceMode.STAN).IsChecked = true;
                }
                else if (clockSourceAccepted.Trim().ToUpperInvariant() == "AUX")
                {
                    viewModel.ClockModes.FirstOrDefault(x => x.Value == ClockSourceMode.AUX).IsChecked = true;
                }

            }

            // STAN becomes the sole enabled and checked mode only when both options are present
            // and both are unavailable. If either option is missing from the list, the clock modes
            // keep their previous state.
            if (lkmOption != null && lkmOption.IsAvailable == false && lksOption != null && lksOption.IsAvailable == false)
            {

                viewModel.ClockModes.ToList().ForEach(x =>
                {
                    if (x.Value == ClockSourceMode.STAN)
                    {
                        x.IsEnabled = true;
                        x.IsChecked = true;
                    }
                    else
                    {
                        x.IsEnabled = false;
                        x.IsChecked = false;
                    }
                });
            }

            // ClockMode takes the text of the first checked mode; when none is checked, ClockMode
            // keeps its previous value.
            var selectedClockType = viewModel.ClockModes.FirstOrDefault(x => x.IsChecked);
            if (selectedClockType != null)
            {
                viewModel.ClockMode = selectedClockType.Text;
            }
        }

        private void SaveRalvaLixSetttingsFromDevice()
        {
            // Send priority with Invoke sets the busy flag synchronously on the UI thread before
            // any write starts.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                DeviceContext.Instance.IsDeviceBusy = true;
                controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
            }),
            System.Windows.Threading.DispatcherPriority.Send);

            try
            {
                var commandTxt = string.Empty;
                commandTxt = "outp:pon ";
                // Nothing is written if no power-on option is checked; the busy flag is cleared
                // in every case.
                var selectedType = viewModel.RalvaLixTypes.FirstOrDefault(x => x.IsChecked);
                if (selectedType == null)
                {
                    return;
                }
                // A checked Reset writes "outp:pon RST". Any other checked value writes "outp:pon
                // rcl0", the same token the read path maps to LastState.
                var isRCLEnabled = selectedType.Value == RalvaLixType.Reset;
                if (isRCLEnabled)
                {
                    communicationService.Write(commandTxt + "RST");
                }
                else
                {
                    communicationService.Write(commandTxt + "rcl0");
                }
            }
            finally
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    DeviceContext.Instance.IsDeviceBusy = false;
                    controller.SteadyStateViewModel.NotifyProperty("IsDeviceBusy");
                }),
                System.Windows.Threading.DispatcherPriority.Send);
            }

        }
    }

}
