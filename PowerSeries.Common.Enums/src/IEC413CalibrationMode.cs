namespace PowerSeries.Common.Enums
{
    /// <summary>
    /// Lets the user select between the potentiometers or the software method of IEC 413 calibration.
    /// </summary>
    public enum IEC413CalibrationMode
    {
        /// <summary>
        /// Pot is 0, so a default value selects the potentiometer method.
        /// </summary>
        Pot,
        Cal
    }
}
