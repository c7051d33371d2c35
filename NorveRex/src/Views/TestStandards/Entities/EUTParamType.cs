/*
 * EUT parameter kinds, from VoltRMS 0 to VoltDist 6.
 */
namespace NorveRex.Views.TestStandards.Entities
{
    public enum EUTParamType
    {
        VoltRMS,         
        CurrRMS,
        AppPower,
        InrushCurr,
        Powerfactor,
        CurrDist,
        VoltDist
    }

   
}
