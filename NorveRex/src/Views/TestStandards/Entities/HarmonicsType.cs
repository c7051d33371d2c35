/*
 * HarmonicsType starts at 1 (Current), so 0 is unnamed; TriggerMode's ACQOFF is 0.
 */
namespace NorveRex.Views.TestStandards.Entities
{
    public enum HarmonicsType
    {
        Current = 1,
        Voltage
    }

    public enum TriggerMode
    {
        ACQOFF,
        ACQON
    }
}
