/*
 * Enumerations for calibration: the coefficient a report row covers, the report type, measurement
 * calibration parameters, the temperature condition and a fixed-value parameter set. Only
 * CalibrationParameter and the first TemperatureType member set values explicitly. The rest number
 * from 0 in declaration order, so inserting a member renumbers everything after it.
 */
using System.Runtime.CompilerServices;
using PowerSeries;
using NorveRex.PresentationEntities;
using Telerik.Windows.Controls;
using NorveRex.Views.TestStandards;
using Telerik.Windows.Controls.GridView;
using System.Windows;
using Telerik.Reporting;

namespace NorveRex.Views.Calibration
{
    #region CalibrationReportCoefficents
    /// <summary>
    /// Values run from VoltageMeasurement 0 to HarmonicsCal 20, then SinglePhase 21. The first 21
    /// match SQCalibrationReportCoefficents, but the later members differ, so convert between the
    /// two by name, not by number.
    /// </summary>
    public enum ASTCalibrationReportCoefficents
    {
        #region coefficients
        /// <summary>
        /// Coefficent for VM Gain Calibration
        /// </summary>
        VoltageMeasurement,

        /// <summary>
        /// Coefficent for CM Gain Calibration
        /// </summary>
        CurrentMeasurement,

        /// <summary>
        /// Coefficent for Phase Calibration
        /// </summary>
        Phase,

        /// <summary>
        /// Coefficent for Output Gain Calibration
        /// </summary>
        FullScaleOutput,

        /// <summary>
        /// Coefficent for Output Gain Calibration
        /// </summary>
        FullScaleHighFrequencyOutput,

        /// <summary>
        /// Coefficent for ADC Gain Calibration
        /// </summary>
        FullScaleADCMeasurement,

        /// <summary>
        /// Coefficent for Output Linerarity Adjust
        /// </summary>
        LinearityAdjust,

        /// <summary>
        /// Coefficent for Output Linerarity Adjust
        /// </summary>
        LinearityAdjustPositive,

        /// <summary>
        /// Coefficent for Output Linerarity Adjust
        /// </summary>
        LinearityAdjustNegative,

        /// <summary>
        /// Coefficent for ADC Offset Adjust
        /// </summary>
        ADCOffsetAdjust,

        /// <summary>
        /// Coefficent for Output Offset Adjust
        /// </summary>
        OffsetAdjust,

        /// <summary>
        /// Coefficent for Output Offset Adjust in DC Mode
        /// </summary>
        OffsetAdjustinDcMode,

        /// <summary>
        /// Phase Adjust for AUX.
        /// </summary>
        PhaseAux,

        /// <summary>
        /// Phase Adjust for External.
        /// </summary>
        PhaseExternal,

        /// <summary>
        /// Minimum Resistance for Calibration process
        /// </summary>
        ImpdedanceMinResistance,

        /// <summary>
        /// Measured Calibration Resistance
        /// </summary>
        ImpdedanceCalResistance,

        /// <summary>
        /// Minimum Indunctance for Calibration process
        /// </summary>
        ImpdedanceMinIndunctance,

        /// <summary>
        /// Measured Calibration Indunctance
        /// </summary>
        ImpdedanceCalIndunctance,

        /// <summary>
        /// Setting for Level used for Inter-harmonics calibration
        /// </summary>
        InterHarmonicsCal,

        /// <summary>
        /// Setting for Frequency used for Inter-harmonics calibration
        /// </summary>
        InterHarmonicsFreq,

        /// <summary>
        /// Setting for Harmonics calibration
        /// </summary>
        HarmonicsCal,

        /// <summary>
        /// SinglePhase is 21 here but 25 in SQCalibrationReportCoefficents, where four monitor
        /// settings come before it.
        /// </summary>
        SinglePhase
        #endregion
    }
    #endregion

    #region CalibrationReportType

    /// <summary>
    /// Types of Calibration reports: output, VM gain, CM gain, RPV
    /// </summary>
    public enum ASTCalibrationReportTypeEnum
    {
        /// <summary>
        /// Output is 0 and InteHarmonics is 7, with the same members and order as
        /// SQCalibrationReportTypeEnum.
        /// </summary>
        Output,
        VoltageMeasurement,
        CurrentMeasurement,
        RPV,
        Ext,
        Phase,
        Impedance,
        InteHarmonics
    }

    #endregion

    public enum ASTMeasurementCalibrationParameter
    {
        /// <summary>
        /// Numbered 0 to 8 in order: ACFullScale is 0, DCFullScalePositive 2 and DCOffsetAdjust 8.
        /// </summary>
        ACFullScale,

        ACOffsetAdjust,

        DCFullScalePositive,

        DCFullScaleNegative,

        ACCurrOffset,

        DCCurrOffset,

        ACVoltOffset,

        DCVoltOffset,

        DCOffsetAdjust
    }

    public enum TemperatureType
    {
        /// <summary>
        /// Ambient is set to 0, so a default TemperatureType is Ambient; Elevated follows as 1.
        /// </summary>
        Ambient =0,
        Elevated
    }
    

    public enum CalibrationParameter
    {
        /// <summary>
        /// Values are explicit, so reordering members keeps each number; VoltDcOffset stays 2
        /// wherever it sits.
        /// </summary>
        VoltFullScale = 0,
        CurrentFullScale = 1,
        VoltDcOffset = 2,
        CurrentDcOffset = 3
    }
}
