/*
 * Direction of a bus monitor entry: Request is 0, Response is 1.
 */
namespace NorveRex.PresentationEntities.Enums
{
    public enum BusMonitorItemType
    {
        Request = 0,
        Response
    }
}
