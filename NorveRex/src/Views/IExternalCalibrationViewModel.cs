/*
 * Declares, as a contract with no logic of its own, the bindable state and commands a calibration
 * screen exposes when calibrating against an external input. It covers the option lists the screen
 * shows, the commands its buttons fire, the readings before and after, and the flags that show or
 * enable parts of the screen. Because it extends INotifyPropertyChanged, a controller can drive
 * the screen by setting these properties alone, and the bound view follows each change.
 */
using NorveRex.PresentationEntities;
using PowerSeries.Common.Enums;
using PowerSeries.Core.Mvvm.Extensions;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace NorveRex.Views
{
    /// <summary>
    /// What the external gain control (RPV) and external signal input calibration screens have in
    /// common: the choices of the calibration point with the external input level, the before and
    /// after readings, the adjustment and the coefficient file. ExternalCalibrationController runs
    /// the calibration on any of them.
    /// </summary>
    public interface IExternalCalibrationViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Swapping this template changes which step the screen shows, as the measurement
        /// calibration controller does with its own view model.
        /// </summary>
        DataTemplate UIItemTemplate { get; set; }

        ObservableCollectionEx<OptionItem<Phase>> PhaseList { get; set; }

        /// <summary>
        /// The levels are kept as strings in the option values, while the other lists carry enum
        /// values.
        /// </summary>
        ObservableCollectionEx<OptionItem<string>> ExternalInputVoltageLevels { get; set; }

        ObservableCollectionEx<OptionItem<VoltageRangeMode>> VoltageRanges { get; set; }

        ObservableCollectionEx<OptionItem<CalibrationOutputParameter>> CalibrationParameters { get; set; }

        ObservableCollectionEx<OptionItem<VoltageMode>> OutputModes { get; set; }

        /// <summary>
        /// The mode choices use OutputCalibrationExternalReferenceMode, where the output
        /// calibration contract uses OutputCalibrationMode.
        /// </summary>
        ObservableCollectionEx<OptionItem<OutputCalibrationExternalReferenceMode>> CalibrationModes { get; set; }

        ICommand RunCalibrationCommand { get; set; }

        ICommand InitCalibrationCommand { get; set; }

        ICommand AbortCommand { get; set; }

        ICommand ValidatePasswordCommand { get; set; }

        ICommand CalibrationDoneCommand { get; set; }

        ICommand BrowseFileCommand { get; set; }

        ICommand CancelCommand { get; set; }

        ICommand SaveCofficientsCommand { get; set; }

        double AfterCalVoltage { get; set; }

        double BeforeCalVoltage { get; set; }

        double AfterCalCofficient { get; set; }

        double BeforeCalCofficient { get; set; }

        string CalibrationMode { get; set; }

        string OutputMode { get; set; }

        string PhaseMode { get; set; }

        string CalibrationParameter { get; set; }

        /// <summary>
        /// Typed as a plain SettingRangeWithValue here, while the output calibration contract types
        /// its adjustment as SettingRangeWithValueForOutputCalibration.
        /// </summary>
        SettingRangeWithValue AdjustMent { get; set; }

        string Voltage { get; set; }

        string CalibrationMessage { get; set; }

        string VoltageRangeText { get; set; }

        bool IsRunning { get; set; }

        string MessageText { get; set; }

        string CalibrationInput { get; set; }

        string ValidationMessage { get; set; }

        bool IsInputVoltageLevelVisible { get; set; }

        bool IsCalibrationInProgress { get; set; }

        bool IsCalibrationButtonVisible { get; set; }

        string CofficientFileName { get; set; }

        bool IsfileSaveBoxVisible { get; set; }

        bool IsCalibrationSummaryVisible { get; set; }

        string MeasuredVoltageTitle { get; set; }

        bool IsAdjustControlEnabled { get; set; }
    }
}
