/*
 * Device connection states. OFF, Offline and Init all equal Simulation (0), so each compares equal
 * to it.
 */
namespace NorveRex.PresentationEntities.Enums
{
    public enum DeviceConnectionStatusMode
    {
        Simulation = 0,
        Live,
        InTransient,
        // Other names the screens use for the state before a live connection.
        OFF = Simulation,
        Offline = Simulation,
        Init = Simulation,
    }
}
