/*
 * Declares the bindable contract of the output calibration screens: option lists for phase, range,
 * parameter, output mode and calibration mode, the commands behind the buttons, and the values
 * read before and after adjusting. It holds no logic, and implementations raise
 * INotifyPropertyChanged, so a controller that only sets properties drives the screen. Unlike the
 * external calibration contract, it adds a reset-output command, a voltage setting, and a
 * frequency value with flags that show their boxes.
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
    /// What the output calibration screens of the AST, CSW, SQ e-load, MX, CompactIX and LX/LS
    /// families have in common: the choices of the calibration point, the before and after
    /// readings, the adjustment and the coefficient file. OutputCalibrationController runs the
    /// calibration on any of them.
    /// </summary>
    public interface IOutputCalibrationViewModel : INotifyPropertyChanged
    {
        DataTemplate UIItemTemplate { get; set; }

        ObservableCollectionEx<OptionItem<Phase>> PhaseList { get; set; }

        ObservableCollectionEx<OptionItem<VoltageRangeMode>> VoltageRanges { get; set; }

        ObservableCollectionEx<OptionItem<CalibrationOutputParameter>> CalibrationParameters { get; set; }

        ObservableCollectionEx<OptionItem<VoltageMode>> OutputModes { get; set; }

        ObservableCollectionEx<OptionItem<OutputCalibrationMode>> CalibrationModes { get; set; }

        ICommand RunCalibrationCommand { get; set; }

        ICommand InitCalibrationCommand { get; set; }

        ICommand AbortCommand { get; set; }

        ICommand ValidatePasswordCommand { get; set; }

        ICommand CalibrationDoneCommand { get; set; }

        /// <summary>
        /// Only this contract has a reset-output command; the external calibration contract has
        /// none.
        /// </summary>
        ICommand CalibrationResetOutputCommand { get; set; }

        ICommand BrowseFileCommand { get; set; }

        ICommand CancelCommand { get; set; }

        ICommand SaveCofficientsCommand { get; set; }

        string Voltage { get; set; }

        string OutputMode { get; set; }

        string PhaseMode { get; set; }

        string CalibrationParameter { get; set; }

        string CalibrationMode { get; set; }

        double AfterCalVoltage { get; set; }

        double BeforeCalVoltage { get; set; }

        double AfterCalCofficient { get; set; }

        double BeforeCalCofficient { get; set; }

        /// <summary>
        /// This is a separate property from AdjustMent, with its own plain SettingRangeWithValue
        /// type.
        /// </summary>
        SettingRangeWithValue VoltageSetting { get; set; }

        /// <summary>
        /// Typed SettingRangeWithValueForOutputCalibration, unlike VoltageSetting here and the
        /// AdjustMent of the external calibration contract.
        /// </summary>
        SettingRangeWithValueForOutputCalibration AdjustMent { get; set; }

        string CalibrationMessage { get; set; }

        string CalibrationText { get; set; }

        string CofficientFileName { get; set; }

        bool IsfileSaveBoxVisible { get; set; }

        bool IsRunning { get; set; }

        string MessageText { get; set; }

        string CalibrationInput { get; set; }

        string ValidationMessage { get; set; }

        bool IsVoltageCalibration { get; set; }

        bool IsCalibrationInProgress { get; set; }

        string VoltageRangeText { get; set; }

        /// <summary>
        /// A double, while Voltage is kept as a string.
        /// </summary>
        double FrequencyValue { get; set; }

        bool IsVoltageBoxVisible { get; set; }

        bool IsFrequencyBoxVisible { get; set; }

        bool IsPhaseCalibration { get; set; }
    }
}
