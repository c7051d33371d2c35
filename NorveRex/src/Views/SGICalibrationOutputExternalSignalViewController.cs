/*
 * Runs a password-gated, step-by-step calibration of a device output against an external
 * reference, turning the options chosen on screen into SCPI-style text commands for the device
 * communication service. A static constructor builds one shared view and view model, resolves
 * services from the Unity container, and then creates the single Instance, whose constructor fills
 * the option lists and binds the commands. The view model's UIItemTemplate moves the screen
 * through three stages: password, initialize and run. A matching password opens initialize;
 * InitializeCalibration sends SOURCE<channel> reference settings and opens run; the offset and
 * full-scale steps each send one CAL<channel> value; Store saves and returns to initialize. Enable
 * flags on the view model put offset before full scale, and every step reads the checked options
 * in the view model lists afresh.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using PowerSeries.Core.Mvvm;
using PowerSeries.Core.Mvvm.Extensions;
using Unity;
using PowerSeries.Communication.Contracts.Exceptions;
using PowerSeries.Services;
using NorveRex.Controller;
using System.Threading;
using PowerSeries.Common.Enums;
using NorveRex.PresentationEntities;
using PowerSeries.Common.Logging;
using System.ComponentModel;
using System.Threading.Tasks;

namespace NorveRex.Views
{
    /// <summary>
    /// Every member works on the static view and view model, so all callers share one screen state
    /// through Instance. The private constructor means Instance is the only object ever created.
    /// </summary>
    public class SGICalibrationOutputExternalSignalViewController
    {
        #region Members

        /// <summary>
        /// Created once in the static constructor. Its DataContext is the shared viewModel, so
        /// bindings in all three templates read the same state.
        /// </summary>
        private static SGICalOutputExternalSignalControl view;
        /// <summary>
        /// Holds the option lists, the command bindings, the entered values and the enable flags
        /// that the calibration steps read and change.
        /// </summary>
        private static SGICalibrationOutputExternalSignalViewModel viewModel;
        private static ApplicationController controller;
        /// <summary>
        /// Every Write and Read in this class goes through this service. It is resolved by name,
        /// and the as cast leaves it null if the container returns an object of another type.
        /// </summary>
        private static DeviceCommunicationService communicationService;
        private string scpiAdjustCommand = string.Empty;
        private string scpiCalParameterCommand = string.Empty;

        /// <summary>
        /// Read from application settings once, when the type is first initialized. It is the value
        /// the typed input must equal in OnValidatePasswordCommand.
        /// </summary>
        private static readonly string CAL_PASSWORD = NorveRex.Properties.Settings.Default.SGICalibrationPassword;

        /// <summary>
        /// UIItemTemplate switches between these three templates: password entry, setup of mode and
        /// reference, and the offset/full-scale run screen.
        /// </summary>
        private DataTemplate CalibrationPwdTemplate;
        private DataTemplate InitializeCalibrationemplate;
        private DataTemplate RunCalibrationemplate;

        #endregion

        #region Constructor
        /// <summary>
        /// Runs once, before the class is first used. The view and view model must exist before
        /// Instance is created on the last line, because the instance constructor fills viewModel's
        /// collections and calls view.FindResource. Creating Instance earlier would meet null
        /// fields.
        /// </summary>
        static SGICalibrationOutputExternalSignalViewController()
        {
            view = new SGICalOutputExternalSignalControl();
            viewModel = new SGICalibrationOutputExternalSignalViewModel();
            view.DataContext = viewModel;
            controller = PresentationEntities.DeviceContext.Instance.UnityContainer.Resolve(typeof(ApplicationController), "ApplicationController") as ApplicationController;
            // Both services come from the shared container by registered name. The as cast returns
            // null, rather than throwing, when the resolved object is not of the cast type.
            communicationService = PresentationEntities.DeviceContext.Instance.UnityContainer.Resolve(typeof(DeviceCommunicationService), "DeviceCommunicationService") as DeviceCommunicationService;
            Instance = new SGICalibrationOutputExternalSignalViewController();
        }

        public static readonly SGICalibrationOutputExternalSignalViewController Instance;

        /// <summary>
        /// Fills the three option lists with their default entries, binds the commands, loads the
        /// templates and shows the password template first. Each list gets exactly one item with
        /// IsChecked set, and that is the item the calibration steps later pick with
        /// FirstOrDefault.
        /// </summary>
        private SGICalibrationOutputExternalSignalViewController()
        {
            // These fresh collections replace whatever the view model held, so the lists always
            // start from the defaults added further down.
            viewModel.ExternalCalSourceModes = new ObservableCollectionEx<OptionItem<PowerSeries.Common.Enums.OutputCalibrationExternalSourceMode>>();

            viewModel.ExternalCalSourceReferences = new ObservableCollectionEx<OptionItem<PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode>>();

            viewModel.CalibrationParameters = new ObservableCollectionEx<OptionItem<CalibrationOutputParameter>>();

            // Every command here takes a string parameter, but none of the handlers in this class
            // reads it.
            viewModel.InitCalibrationCommand = new RelayCommand<string>(
                (commandParamter) => OnInitCalibrationCommand(commandParamter));

            viewModel.ValidatePasswordCommand = new RelayCommand<string>(
             (commandParamter) => OnValidatePasswordCommand(commandParamter));

            viewModel.StoreCommand = new RelayCommand<string>(
             (commandParamter) => OnStoreCommand(commandParamter));

            viewModel.CancelCommand = new RelayCommand<string>(
                (commandParamter) => OnCancelCommand(commandParamter));

            // The password template comes from application-wide resources, where the indexer
            // yields null for a missing key. The other two come from the view's own resources,
            // where FindResource throws when the key is not found.
            CalibrationPwdTemplate = System.Windows.Application.Current.Resources["CalibrationPwdTemplate"] as DataTemplate;
            InitializeCalibrationemplate = view.FindResource("InitializeCalibrationemplate") as DataTemplate;
            RunCalibrationemplate = view.FindResource("RunCalibrationemplate") as DataTemplate;

            // Starting on the password template with empty input and an empty message means no
            // other stage is reachable until OnValidatePasswordCommand accepts the password.
            viewModel.UIItemTemplate = CalibrationPwdTemplate;
            viewModel.CalibrationInput = string.Empty;
            viewModel.ValidationMessage = string.Empty;
            viewModel.InitCalibrationCommand = new RelayCommand<string>(
              (commandParamter) => OnInitializeCalibrationCommand(commandParamter));

            // Offset and full-scale runs are separate commands. The IsOffsetCalibEnabled and
            // IsFullScaleCalibEnabled flags, set at the end of each step, decide which one is
            // offered next.
            viewModel.RunOffsetCalibrationCommand = new RelayCommand<string>(
             (commandParamter) => OnRunOffsetCalibrationCommand(commandParamter));

            viewModel.RunFullScaleCalibrationCommand = new RelayCommand<string>(
             (commandParamter) => OnRunFullScaleCalibrationCommand(commandParamter));

            // Voltage starts checked, so a setup with no user change uses Voltage mode with the
            // 0-10 V reference and the DC offset parameter.
            viewModel.ExternalCalSourceModes.Add(
                new OptionItem<PowerSeries.Common.Enums.OutputCalibrationExternalSourceMode>
                {
                    Text = "Voltage",
                    Value = PowerSeries.Common.Enums.OutputCalibrationExternalSourceMode.Voltage,
                    IsChecked = true,
                });

            // Current, Power and Over-Voltage start unchecked. Checking one of them runs
            // ExternalCalSourceModes_ItemPropertyChanged, which rebuilds the reference list.
            viewModel.ExternalCalSourceModes.Add(
                 new OptionItem<PowerSeries.Common.Enums.OutputCalibrationExternalSourceMode>
                 {
                     Text = "Current",
                     Value = PowerSeries.Common.Enums.OutputCalibrationExternalSourceMode.Current,
                 });

            viewModel.ExternalCalSourceModes.Add(
                 new OptionItem<PowerSeries.Common.Enums.OutputCalibrationExternalSourceMode>
                 {
                     Text = "Power",
                     Value = PowerSeries.Common.Enums.OutputCalibrationExternalSourceMode.Power,
                 });

            viewModel.ExternalCalSourceModes.Add(
                 new OptionItem<PowerSeries.Common.Enums.OutputCalibrationExternalSourceMode>
                 {
                     Text = "Over-Voltage",
                     Value = PowerSeries.Common.Enums.OutputCalibrationExternalSourceMode.OVerVoltage,
                 });

            // This starting list holds all four references. It matches what the mode handler
            // builds for every mode except Over-Voltage.
            viewModel.ExternalCalSourceReferences.Add(
                new OptionItem<PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode>
                {
                    Text = "0-10 V",
                    Value = PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo10V,
                    IsChecked = true,
                });

            viewModel.ExternalCalSourceReferences.Add(
                new OptionItem<PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode>
                {
                    Text = "0-5 V",
                    Value = PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo5V,
                });

            viewModel.ExternalCalSourceReferences.Add(
               new OptionItem<PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode>
               {
                   Text = "Current Source",
                   Value = PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.CurrentSource,
               });

            viewModel.ExternalCalSourceReferences.Add(
               new OptionItem<PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode>
               {
                   Text = "4-20 mA",
                   Value = PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.MA420,
               });

            // Only the checked item's Text is read from this list, in InitializeCalibration. The
            // offset and full-scale steps pick their command from the mode and reference alone.
            viewModel.CalibrationParameters.Add(
             new OptionItem<CalibrationOutputParameter>
             {
                 Text = "DC Offset Adjust",
                 Value = CalibrationOutputParameter.DCOffset,
                 IsChecked = true
             });

            viewModel.CalibrationParameters.Add(
            new OptionItem<CalibrationOutputParameter>
            {
                Text = "Full Scale Output",
                Value = CalibrationOutputParameter.DCFullScale,
            });

            // Only the mode list is watched. A mode item becoming checked rebuilds the reference
            // list in the handler below, while changes in the reference and parameter lists
            // trigger nothing here.
            viewModel.ExternalCalSourceModes.ItemPropertyChanged += ExternalCalSourceModes_ItemPropertyChanged;
        }


        /// <summary>
        /// Rebuilds the reference choices whenever a mode item becomes checked; an item turning
        /// unchecked does nothing. Over-Voltage gets only the two voltage ranges and every other
        /// mode gets all four. In both cases the list restarts with 0-10 V checked, so a reference
        /// picked before the mode change is lost.
        /// </summary>
        private void ExternalCalSourceModes_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsChecked")
            {
                // The sender is the item whose property changed. The as cast gives null for a
                // sender of another type, and reading IsChecked on the next line would then throw.
                OptionItem<PowerSeries.Common.Enums.OutputCalibrationExternalSourceMode> optEnum = sender as OptionItem<PowerSeries.Common.Enums.OutputCalibrationExternalSourceMode>;

                if (optEnum.IsChecked)
                {
                    var selectedMode = sender as OptionItem<PowerSeries.Common.Enums.OutputCalibrationExternalSourceMode>;
                    // Clearing first makes the new entries replace the previous references instead
                    // of adding to them. Bound views see a clear followed by the adds.
                    viewModel.ExternalCalSourceReferences.Clear();
                    // Example: checking Over-Voltage leaves [0-10 V (checked), 0-5 V]. Checking
                    // Power afterwards restores all four entries, again with 0-10 V checked.
                    if (selectedMode.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceMode.OVerVoltage)
                    {
                        viewModel.ExternalCalSourceReferences.Add(
                            new OptionItem<PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode>
                            {
                                Text = "0-10 V",
                                Value = PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo10V,
                                IsChecked = true,
                            });

                        viewModel.ExternalCalSourceReferences.Add(
                            new OptionItem<PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode>
                            {
                                Text = "0-5 V",
                                Value = PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo5V,
                            });
                    }
                    else
                    {
                        viewModel.ExternalCalSourceReferences.Add(
                         new OptionItem<PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode>
                         {
                             Text = "0-10 V",
                             Value = PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo10V,
                             IsChecked = true,
                         });

                        viewModel.ExternalCalSourceReferences.Add(
                            new OptionItem<PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode>
                            {
                                Text = "0-5 V",
                                Value = PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo5V,
                            });

                        viewModel.ExternalCalSourceReferences.Add(
                           new OptionItem<PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode>
                           {
                               Text = "Current Source",
                               Value = PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.CurrentSource,
                           });

                        viewModel.ExternalCalSourceReferences.Add(
                           new OptionItem<PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode>
                           {
                               Text = "4-20 mA",
                               Value = PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.MA420,
                           });
                    }
                }
            }
        }

        #endregion Constructor

        #region public methods

        public void Initialize()
        {
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets and sets the same static field the view's DataContext was given, so this is the one
        /// view model shared by every caller.
        /// </summary>
        public SGICalibrationOutputExternalSignalViewModel ViewModel
        {
            get { return viewModel; }
            private set { viewModel = value; }
        }

        /// <summary>
        /// Returns the one control built in the static constructor, already bound to ViewModel.
        /// </summary>
        public SGICalOutputExternalSignalControl View
        {
            get
            {
                return view;
            }
            private set { view = value; }
        }

        /// <summary>
        /// Yields the short type name as text, without the namespace.
        /// </summary>
        public string Name
        {
            get { return typeof(SGICalibrationOutputExternalSignalViewController).Name; }
        }

        /// <summary>
        /// A fixed caption; it does not depend on the selected mode or stage.
        /// </summary>
        public string ViewName
        {
            get { return "Calibration"; }
        }

        #endregion


        #region Command Handler Methods

        // Asynchronouse trigger 
        private async void OnInitializeCalibrationCommand(string commandParamter)
        {
            // The device writes run on a thread-pool thread so the UI thread stays responsive. The
            // handler returns to its caller at the await and resumes when InitializeCalibration
            // ends, rethrowing any exception it raised.
            await Task.Run(() => InitializeCalibration());
        }

        private async void OnRunOffsetCalibrationCommand(string commandParamter)
        {
            // Same pattern as above: the offset writes run on a pool thread.
            await Task.Run(() => CalibrateOffset());
        }

        private async void OnRunFullScaleCalibrationCommand(string commandParamter)
        {
            // Same pattern: the full-scale writes run on a pool thread.
            await Task.Run(() => CalibrateFullScale());
        }

        /// <summary>
        /// Sends the expected offset value for the checked mode and reference as one CAL command,
        /// then enables only the full-scale step. The text is CAL, the channel, :OUTP:, a mode
        /// token (VOLT, CURR, POW or OVERVOLT), a reference token, :OFFS, a space and
        /// EnteredOffsetCalibValue. Both voltage ranges use EXTV, because the range itself was
        /// already set by REF:FSC during initialization. The current source uses EXTI and 4-20 mA
        /// uses EXT420MA.
        /// </summary>
        private void CalibrateOffset()
        {
          
            // Each list needs a checked item: FirstOrDefault returns null when none is checked,
            // and reading Value below would then throw. If more than one item is checked, the
            // first in list order wins.
            var externalCalSource = viewModel.ExternalCalSourceModes.FirstOrDefault(x => x.IsChecked);
            var extCalRef = viewModel.ExternalCalSourceReferences.FirstOrDefault(x => x.IsChecked);

            // The outer branch chooses the mode token and the inner one the reference token. A
            // value outside these cases sends nothing, but the flags at the end are still changed.
            if (externalCalSource.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceMode.Voltage)
            {
                if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo10V)
                {
                    // Example: a channel printing as 2, Voltage mode, the 0-10 V reference and an
                    // entered offset of 0.05 give CAL2:OUTP:VOLT:EXTV:OFFS 0.05. The value is
                    // joined by plain string concatenation, with no range check or formatting
                    // here.
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:VOLT:EXTV:OFFS " + viewModel.EnteredOffsetCalibValue);
                }
                else if(extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo5V)
                {
                    // Identical to the 0-10 V text. The two voltage ranges differ only in the full
                    // scale sent by InitializeCalibration.
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:VOLT:EXTV:OFFS " + viewModel.EnteredOffsetCalibValue);
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.CurrentSource)
                {
                    // The current-source reference swaps EXTV for EXTI in the path.
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:VOLT:EXTI:OFFS " + viewModel.EnteredOffsetCalibValue);
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.MA420)
                {
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:VOLT:EXT420MA:OFFS " + viewModel.EnteredOffsetCalibValue);
                }
            }
            else if (externalCalSource.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceMode.Current)
            {
                if(extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo10V)
                {
                    // Current mode uses the CURR token with the same reference tokens as Voltage.
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:CURR:EXTV:OFFS " + viewModel.EnteredOffsetCalibValue);
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo5V)
                {
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:CURR:EXTV:OFFS " + viewModel.EnteredOffsetCalibValue);
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.CurrentSource)
                {
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:CURR:EXTI:OFFS " + viewModel.EnteredOffsetCalibValue);
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.MA420)
                {
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:CURR:EXT420MA:OFFS " + viewModel.EnteredOffsetCalibValue);
                }
            }
            else if (externalCalSource.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceMode.Power)
            {
                if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo10V)
                {
                    // Power mode follows the same pattern with the POW token.
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:POW:EXTV:OFFS " + viewModel.EnteredOffsetCalibValue);
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo5V)
                {
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:POW:EXTV:OFFS " + viewModel.EnteredOffsetCalibValue);
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.CurrentSource)
                {
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:POW:EXTI:OFFS " + viewModel.EnteredOffsetCalibValue);
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.MA420)
                {
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:POW:EXT420MA:OFFS " + viewModel.EnteredOffsetCalibValue);
                }
            }
            else if (externalCalSource.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceMode.OVerVoltage)
            {
                if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo10V)
                {
                    // Over-Voltage uses the OVERVOLT token with the same reference tokens.
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:OVERVOLT:EXTV:OFFS " + viewModel.EnteredOffsetCalibValue);
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo5V)
                {
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:OVERVOLT:EXTV:OFFS " + viewModel.EnteredOffsetCalibValue);
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.CurrentSource)
                {
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:OVERVOLT:EXTI:OFFS " + viewModel.EnteredOffsetCalibValue);
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.MA420)
                {
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:OVERVOLT:EXT420MA:OFFS " + viewModel.EnteredOffsetCalibValue);
                }
            }

            // Ends the offset step by disabling offset and enabling full scale, so the two values
            // are taken in that order.
            viewModel.IsOffsetCalibEnabled = false;
            viewModel.IsFullScaleCalibEnabled = true;
        }

        /// <summary>
        /// Mirrors CalibrateOffset, with :FSC in place of :OFFS and EnteredFullscaleCalibValue as
        /// the value. It then disables both run steps, so neither is enabled again until
        /// InitializeCalibration runs.
        /// </summary>
        private void CalibrateFullScale()
        {
           
            // The same precondition as the offset step applies: each list needs a checked item, or
            // reading Value throws.
            var externalCalSource = viewModel.ExternalCalSourceModes.FirstOrDefault(x => x.IsChecked);
            var extCalRef = viewModel.ExternalCalSourceReferences.FirstOrDefault(x => x.IsChecked);

            if (externalCalSource.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceMode.Voltage)
            {
                if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo10V)
                {
                    // Example: a channel printing as 1, Voltage mode, 0-10 V and a full-scale
                    // entry of 10 give CAL1:OUTP:VOLT:EXTV:FSC 10.
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:VOLT:EXTV:FSC " + viewModel.EnteredFullscaleCalibValue);
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo5V)
                {
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:VOLT:EXTV:FSC " + viewModel.EnteredFullscaleCalibValue);
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.CurrentSource)
                {
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:VOLT:EXTI:FSC " + viewModel.EnteredFullscaleCalibValue);
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.MA420)
                {
                    // The 4-20 mA reference uses EXT420MA, as in the offset step.
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:VOLT:EXT420MA:FSC " + viewModel.EnteredFullscaleCalibValue);
                }
            }
            else if (externalCalSource.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceMode.Current)
            {
                if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo10V)
                {
                    // Current mode again uses the CURR token.
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:CURR:EXTV:FSC " + viewModel.EnteredFullscaleCalibValue);
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo5V)
                {
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:CURR:EXTV:FSC " + viewModel.EnteredFullscaleCalibValue);
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.CurrentSource)
                {
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:CURR:EXTI:FSC " + viewModel.EnteredFullscaleCalibValue);
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.MA420)
                {
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:CURR:EXT420MA:FSC " + viewModel.EnteredFullscaleCalibValue);
                }
            }
            else if (externalCalSource.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceMode.Power)
            {
                if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo10V)
                {
                    // Power mode uses POW.
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:POW:EXTV:FSC " + viewModel.EnteredFullscaleCalibValue);
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo5V)
                {
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:POW:EXTV:FSC " + viewModel.EnteredFullscaleCalibValue);
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.CurrentSource)
                {
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:POW:EXTI:FSC " + viewModel.EnteredFullscaleCalibValue);
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.MA420)
                {
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:POW:EXT420MA:FSC " + viewModel.EnteredFullscaleCalibValue);
                }
            }
            else if (externalCalSource.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceMode.OVerVoltage)
            {
                if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo10V)
                {
                    // Over-Voltage uses OVERVOLT.
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:OVERVOLT:EXTV:FSC " + viewModel.EnteredFullscaleCalibValue);
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo5V)
                {
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:OVERVOLT:EXTV:FSC " + viewModel.EnteredFullscaleCalibValue);
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.CurrentSource)
                {
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:OVERVOLT:EXTI:FSC " + viewModel.EnteredFullscaleCalibValue);
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.MA420)
                {
                    communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":OUTP:OVERVOLT:EXT420MA:FSC " + viewModel.EnteredFullscaleCalibValue);
                }
            }

            // With both flags false, the next expected actions are Store or Cancel, each of which
            // returns to the initialize template.
            viewModel.IsOffsetCalibEnabled = false;
            viewModel.IsFullScaleCalibEnabled = false;
        }

        /// <summary>
        /// Polls *OPC? about every four seconds until the device answers 1 or +1, or the token is
        /// cancelled. A failed read keeps the previous response, which starts as 1, so a failed
        /// first read ends the loop after one sleep. The body always runs at least once, so even an
        /// immediate 1 costs one four-second sleep.
        /// </summary>
        private void WaitForPollStatus(CancellationToken token)
        {
            var response = "1";

            do
            {
                // Each pass sends the *OPC? query. A read reported as unsuccessful leaves response
                // unchanged.
                var taskResult = communicationService.Read("*OPC?");
                if (taskResult.IsOperationSuccessful)
                {
                    // Only an exact 1 or +1 ends the wait. Lower-casing does not change those
                    // strings, so a reply with extra characters around the 1 keeps the loop
                    // polling.
                    response = taskResult.DeviceValue;
                }

                // Thread.Sleep blocks the calling thread for the whole interval, so a call from
                // the UI thread would freeze the screen for each pass.
                Thread.Sleep(4000);
            }
            while (response.ToLowerInvariant() != "1" && response.ToLowerInvariant() != "+1" && !token.IsCancellationRequested);
        }

        /// <summary>
        /// Switches back to the initialize template without sending anything to the device. Nothing
        /// written by InitializeCalibration or the run steps is undone here.
        /// </summary>
        private void OnCancelCommand(string commandParamter)
        {
            viewModel.UIItemTemplate = InitializeCalibrationemplate;
        }

        /// <summary>
        /// Wraps InitializeCalibration with busy flags. IsRunning is true while the work runs on a
        /// pool thread. Cancellation or any other exception resets the flags on the UI thread
        /// through the dispatcher, and the general case is also logged.
        /// </summary>
        private async void OnInitCalibrationCommand(string commandParamter)
        {
            try
            {
                viewModel.IsRunning = true;
                viewModel.IsCalibrationInProgress = false;
                viewModel.IsCalibrationInitialized = false;
                viewModel.MessageText = "Initializing Calibration.. Please wait..";
                // If InitializeCalibration throws, the next line is skipped and one of the catch
                // blocks clears IsRunning instead.
                await Task.Run(() => InitializeCalibration());
                viewModel.IsRunning = false;
            }
            catch (TaskCanceledException)
            {
                // Dispatcher.Invoke at Send priority runs the resets synchronously on the UI
                // thread before the handler goes on.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    viewModel.IsCalibrationInProgress = false;
                    viewModel.IsCalibrationInitialized = false;
                    viewModel.IsRunning = false;
                    viewModel.IsCalibrationInitialized = false;
                }, System.Windows.Threading.DispatcherPriority.Send);
            }
            catch (Exception ex1)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    viewModel.IsCalibrationInProgress = false;
                    viewModel.IsRunning = false;
                    viewModel.IsCalibrationInitialized = false;
                }, System.Windows.Threading.DispatcherPriority.Send);

                // Only the general case is logged; a cancellation just resets the flags.
                Logger.Log(ex1, ex1.Message);
            }
        }

        /// <summary>
        /// Records the chosen option texts, sends the reference settings for the checked mode and
        /// reference, sets prompt texts for that mode, and opens the run template with only the
        /// offset step enabled. Each voltage range sends three commands: reference source VOLT,
        /// reference INT, and a full scale of 10 or 5. The current-source and 4-20 mA references
        /// send a source of CURR or MA420 plus INT, with no full-scale command.
        /// </summary>
        private void InitializeCalibration()
        {
            var externalCalSource = viewModel.ExternalCalSourceModes.FirstOrDefault(x => x.IsChecked);
            var extCalRef = viewModel.ExternalCalSourceReferences.FirstOrDefault(x => x.IsChecked);
            // All three lists need a checked item. A list with none yields null here, and the Text
            // reads below throw before any command is sent.
            var calParameter = viewModel.CalibrationParameters.FirstOrDefault(x => x.IsChecked);

            // Copies texts such as Voltage or 0-10 V into the view model before any device write.
            viewModel.CalExternalSourceMode = externalCalSource.Text;
            viewModel.CalExternalRefMode = extCalRef.Text;
            viewModel.CalibrationParameter = calParameter.Text;

            // Set the mode and external reference
            if (externalCalSource.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceMode.Voltage)
            {
                if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo10V)
                {
                    // Example: a channel printing as 3, Voltage mode and 0-10 V send
                    // SOURCE3:VOLT:REF:SOUR VOLT, then SOURCE3:VOLT:REF INT, then
                    // SOURCE3:VOLT:REF:FSC 10, in that order.
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLT:REF:SOUR VOLT");
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLT:REF INT");
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLT:REF:FSC 10");
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo5V)
                {
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLT:REF:SOUR VOLT");
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLT:REF INT");
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLT:REF:FSC 5");
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.CurrentSource)
                {
                    // No FSC command for the current source; only the source type and INT are set.
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLT:REF:SOUR CURR");
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLT:REF INT");
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.MA420)
                {
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLT:REF:SOUR MA420");
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLT:REF INT");
                }

                // The run template's prompts name the quantity of the selected mode, here voltage.
                viewModel.CalibrationOffsetText = "Enter Expected Offset Voltage: ";

                viewModel.CalibrationFullScaleText = "Enter Expected Fullscale Voltage: ";
            }
            else if (externalCalSource.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceMode.Current)
            {
                if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo10V)
                {
                    // Current mode sends the same sequence under the CURR subsystem.
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":CURR:REF:SOUR VOLT");
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":CURR:REF INT");
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":CURR:REF:FSC 10");
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo5V)
                {
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":CURR:REF:SOUR VOLT");
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":CURR:REF INT");
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":CURR:REF:FSC 5");
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.CurrentSource)
                {
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":CURR:REF:SOUR CURR");
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":CURR:REF INT");
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.MA420)
                {
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":CURR:REF:SOUR MA420");
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":CURR:REF INT");
                }

                viewModel.CalibrationOffsetText = "Enter Expected Offset Current: ";

                viewModel.CalibrationFullScaleText = "Enter Expected Fullscale Current: ";
            }
            else if (externalCalSource.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceMode.Power)
            {
                if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo10V)
                {
                    // Power mode sends it under POW.
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":POW:REF:SOUR VOLT");
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":POW:REF INT");
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":POW:REF:FSC 10");
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo5V)
                {
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":POW:REF:SOUR VOLT");
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":POW:REF INT");
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":POW:REF:FSC 5");
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.CurrentSource)
                {
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":POW:REF:SOUR CURR");
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":POW:REF INT");
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.MA420)
                {
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":POW:REF:SOUR MA420");
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":POW:REF INT");
                }

                viewModel.CalibrationOffsetText = "Enter Expected Offset Power: ";

                viewModel.CalibrationFullScaleText = "Enter Expected Fullscale Power: ";
            }
            else if (externalCalSource.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceMode.OVerVoltage)
            {
                if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo10V)
                {
                    // Over-Voltage sets the protection reference under VOLT:PROT and sends no
                    // REF:SOUR command. It has branches only for the two voltage ranges, matching
                    // the list the mode handler builds for it.
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLT:PROT:REF INT");
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLT:PROT:REF:FSC 10");
                }
                else if (extCalRef.Value == PowerSeries.Common.Enums.OutputCalibrationExternalSourceReferenceMode.ZeroTo5V)
                {
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLT:PROT:REF INT");
                    communicationService.Write("SOURCE" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":VOLT:PROT:REF:FSC 5");
                }

                viewModel.CalibrationOffsetText = "Enter Expected Offset OverVoltage: ";

                viewModel.CalibrationFullScaleText = "Enter Expected Fullscale OverVoltage: ";
            }

            // The run screen opens with only the offset step enabled; CalibrateOffset then hands
            // over to full scale.
            viewModel.IsOffsetCalibEnabled = true;
            viewModel.IsFullScaleCalibEnabled = false;
            viewModel.UIItemTemplate = RunCalibrationemplate;
        }

        /// <summary>
        /// Sends CAL&lt;channel&gt;:STORE from a pool thread, then returns the screen to the
        /// initialize template. The template switch happens only after Write returns, and a new
        /// setup can begin without entering the password again.
        /// </summary>
        private async void OnStoreCommand(string commandParamter)
        {
            await Task.Run(() =>
            {
                communicationService.Write("CAL" + PresentationEntities.DeviceContext.Instance.DeviceInfo.Channel.ToString() + ":STORE");
                viewModel.UIItemTemplate = InitializeCalibrationemplate;
            });
        }

        /// <summary>
        /// Compares the typed input with the configured password using ordinal, case-sensitive
        /// string equality. A match clears any earlier message and opens the initialize template. A
        /// mismatch keeps the password template on screen and shows the message.
        /// </summary>
        private void OnValidatePasswordCommand(string commandParamter)
        {
            if (viewModel.CalibrationInput == CAL_PASSWORD)
            {
                viewModel.ValidationMessage = string.Empty;
                viewModel.UIItemTemplate = InitializeCalibrationemplate;
            }
            else
            {
                viewModel.ValidationMessage = "Invalid calibration password. Access denied";
            }
        }

        #endregion //  Command Handler Methods

        private void CalibrationParameters_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }
}
