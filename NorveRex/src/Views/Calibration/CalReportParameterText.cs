/*
 * Holds the fixed display labels for calibration report parameters, including the voltage and
 * current AC and DC values, as compile-time string constants. Because they are const, callers
 * build the text into their own compiled code, so changing a label only takes effect once those
 * callers are recompiled.
 */
namespace NorveRex.Views.Calibration
{
    public class CalReportParameterText
    {
        public const string DCOffsetAdjust = "DC Offset Adjust";

        public const string FullScale60Hz = "Full Scale 60 Hz";

        public const string FullScale400Hz = "Full Scale 400 Hz";

        public const string PositiveFullScale = "Positive Full Scale";

        public const string NegativeFullScale = "Negative Full Scale";

        public const string MinResistance = "Min Resistance";

        public const string CalResistance = "Cal Resistance";

        public const string MinInductance = "Min Inductance";

        public const string CalInductance = "Cal Inductance";

        public const string VoltACFullScale = "Volt AC Full Scale";

        public const string CurrACFullScale = "Curr AC Full Scale";

        public const string VoltDCOffset = "Volt DC Offset";

        public const string VoltDCFullScale = "Volt DC Full Scale";

        public const string CurrDCFullScale = "Curr DC Full Scale";

        public const string CurrDCOffset = "Curr DC Offset";

        /// <summary>
        /// The degree sign is not ASCII, so this file must be saved in an encoding that keeps it,
        /// or the label text will change.
        /// </summary>
        public const string TempC = "Temp °C";

        public const string Phases = "Phases";
    }
}
