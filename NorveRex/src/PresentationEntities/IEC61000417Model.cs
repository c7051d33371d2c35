namespace NorveRex.PresentationEntities
{
    /// <summary>
    /// The EN/IEC 61000-4-17 DC ripple test entry of DeviceContext.
    /// </summary>
    public class IEC61000417Model
    {
    }
}
