/*
 * Both enums number Class1 to UserX as 0 to 3; only EUTEMCClass_pons adds None as 4.
 */
namespace NorveRex.Views
{
    // IEC specific
    public enum EUTEMCClass
    {
        Class1,
        Class2,
        Class3,
        UserX
    }

    // F47 specific
    public enum EUTEMCClass_pons
    {
        Class1,
        Class2,
        Class3,
        UserX,
        None
    }
}
