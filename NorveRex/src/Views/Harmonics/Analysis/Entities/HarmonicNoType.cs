/*
 * Harmonic order parity: Even is 0 and Odd is 1.
 */
namespace NorveRex.Views.Harmonics.Analysis.Entities
{
    public enum HarmonicNoType
    {
        Even,
        Odd
    }
}
