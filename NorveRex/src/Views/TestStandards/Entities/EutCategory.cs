/*
 * EUT categories A, B and C, valued 0 to 2.
 */
namespace NorveRex.Views.TestStandards.Entities
{
    public enum EUTCategory
    {
        A, 
        B,
        C
    }
}
