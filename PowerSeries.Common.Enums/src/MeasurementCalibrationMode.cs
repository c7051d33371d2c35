/*
 * Names two calibration modes, each under two interchangeable names.
 */
namespace PowerSeries.Common.Enums
{
     public  enum MeasurementCalibrationMode
        {
            Voltage,
            Current,
        /// <summary>
        /// Aliases equal 0 and 1, so ToString may return either name.
        /// </summary>
        VoltageCalibration = Voltage,
        CurrentCalibration = Current
    }
}
