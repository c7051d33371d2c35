/*
 * Calibration report enumerations: the coefficient a report entry covers and the report type. No
 * member has an explicit value, so everything numbers from 0 in declaration order. The coefficient
 * list runs from VoltageMeasurement 0 to Output 26, and inserting a member renumbers every later
 * one. The report type enum matches ASTCalibrationReportTypeEnum member for member, while the
 * coefficient enum matches ASTCalibrationReportCoefficents only up to HarmonicsCal.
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
    /// The first 21 members, VoltageMeasurement 0 to HarmonicsCal 20, match
    /// ASTCalibrationReportCoefficents. The VMON and IMON settings then take 21 to 24.
    /// </summary>
    public enum SQCalibrationReportCoefficents
    {
        #region coefficients
        /// <summary>
        /// Coefficience for VMON Gain Calibration
        /// </summary>
        VoltageMeasurement,
            
        /// <summary>
        /// Coefficience for IMON Gain Calibration
        /// </summary>
        CurrentMeasurement,

        /// <summary>
        /// Coefficience for Phase Calibration
        /// </summary>
        Phase,

        /// <summary>
        /// Coefficient for Output Gain Calibration
        /// </summary>
        FullScaleOutput,

        /// <summary>
        /// Coefficient for Output Gain Calibration at 8kHz
        /// </summary>
        FullScaleHighFrequencyOutput,

        /// <summary>
        /// Coefficient for ADC Gain Calibration
        /// </summary>
        FullScaleADCMeasurement,
            
        /// <summary>
        /// Coefficient for Output Linerarity Adjust
        /// </summary>
        LinearityAdjust,

        /// <summary>
        /// Coefficient for Output Linerarity Adjust
        /// </summary>
        LinearityAdjustPositive,

        /// <summary>
        /// Coefficient for Output Linerarity Adjust
        /// </summary>
        LinearityAdjustNegative,

        /// <summary>
        /// Coefficient for ADC Offset Adjust
        /// </summary>
        ADCOffsetAdjust,

        /// <summary>
        /// Coefficient for Output Offset Adjust
        /// </summary>
        OffsetAdjust,

        /// <summary>
        /// Coefficient for Output Offset Adjust in DC Mode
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
        /// Minmum Resistance for Calibration process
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
        /// Setting for VMOn calibration
        /// </summary>
        VMONOutputCalFactorSetup,

        /// <summary>
        /// Setting for IMON calibration
        /// </summary>
        IMONOutputCalFactorSetup,

        /// <summary>
        /// Setting for VMOn calibration
        /// </summary>
        VMONOffset,

        /// <summary>
        /// Setting for IMON calibration
        /// </summary>
        IMONOffset,

        /// <summary>
        /// SinglePhase is 25 here but 21 in the AST coefficients, so a number taken from one enum
        /// does not carry to the other.
        /// </summary>
        SinglePhase,

        /// <summary>
        /// Output is 26, unlike SQCalibrationReportTypeEnum.Output, which is 0; the shared name
        /// does not mean a shared value.
        /// </summary>
        Output
        #endregion
    }
    #endregion

    #region CalibrationReportType

    /// <summary>
    /// Types of Calibration reports: output, VM gain, CM gain, RPV
    /// </summary>
    public enum SQCalibrationReportTypeEnum
    {
        /// <summary>
        /// Output is 0 through InteHarmonics 7, in the same order as the AST report type, so their
        /// numbers map one to one.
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
}
