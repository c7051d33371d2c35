/*
 * Check outcome; Pass is 0, so the default value is Pass.
 */
namespace NorveRex.Views.TestStandards.Entities
{
    public enum ParamResult
    {
        Pass,
        Fail
    }
}
