namespace NorveRex.PresentationEntities.Enums
{
    public enum DeviceConnectionStatusMode
    {
        Simulation = 0,
        Live,
        InTransient,
    }
}
