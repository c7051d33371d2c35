/*
 * Fault monitor state; Stopped is 0, so it is the default.
 */
namespace NorveRex.Views
{   
    public enum FaultMonitorStatus
    {
        Stopped,
        Running,
        Suspended
    }
}
