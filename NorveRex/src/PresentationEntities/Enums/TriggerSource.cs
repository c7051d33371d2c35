/*
 * Trigger sources: Manual shares 0 with Immediate, External is 1 and GPIBbusGet is 2.
 */
namespace NorveRex.PresentationEntities.Enums
{
    public enum TriggerSource
    {
        Immediate = 0,
        External,
        GPIBbusGet,
        Manual = Immediate
    }
}
