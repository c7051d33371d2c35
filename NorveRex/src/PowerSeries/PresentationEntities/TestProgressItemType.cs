/*
 * Severity kinds for test progress entries: Warning is 0, Error 1, Message 2.
 */
namespace PowerSeries.PresentationEntities
{
    public enum TestProgressItemType
    {
        Warning = 0,
        Error,
        Message
    }
}
