/*
 * Transient kinds numbered in declaration order: Empty is 0, VoltageDrop 1, CurrentSweep 13 and
 * Delay 14. None shares 0 with Empty, so default(TransientType) equals both.
 */
namespace NorveRex.PresentationEntities.Enums
{
    /// <summary>
    /// Types of possible transients in AST
    /// </summary>
    public enum TransientType
    {
        /// <summary>
        /// For data grid entry insertion only
        /// </summary>
        Empty,

        /// <summary>
        /// Inserting a member anywhere above Delay shifts every later value up by one.
        /// </summary>
        VoltageDrop,

        VoltageStep,

        VoltageSurgeOrSag,

        VoltageSweep,

        FrequencyStep,

        FrequencySurgeOrSag,

        FrequencySweep,

        VoltageFrequencyStep,

        VoltageFrequencySweep,

        CurrentDrop,

        CurrentStep,

        CurrentSurgeOrSag,

        CurrentSweep,

        /// <summary>
        /// Delay Transient Entry on Transient Page
        /// </summary>
        Delay,

        /// <summary>
        /// Another name for Empty
        /// </summary>
        None = Empty
    }
}
