/*
 * Gives a test standard the name that ITestRevision refers to.
 */
namespace PowerSeries.UiPlugin.Core
{
    public interface ITestStandard
    {
        string TestStandardName { get; set; }
    }
}
