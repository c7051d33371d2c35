/*
 * Minimum and maximum limits for resistance, inductance, capacitance, active power and reactive
 * power, held as plain double fields. A default instance has every limit at 0.
 */
namespace NorveRex.Views
{
    /// <summary>
    /// Specifies the eload limit parameters
    /// </summary>
    public struct eLoadLimits
    {
        public double ResistanceMinQ;

        public double ResistanceMaxQ;

        public double InductanceMinQ;

        public double InductanceMaxQ;

        public double CapacitanceMinQ;

        public double CapacitanceMaxQ;

        public double ActivePowerMinQ;

        public double ActivePowerMaxQ;

        public double ReactivePowerMinQ;

        public double ReactivePowerMaxQ;
    }


}
