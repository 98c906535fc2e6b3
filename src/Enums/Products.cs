/*
 * Lists product identifiers; the first member, value zero, is the default.
 */
namespace RallaLin.Enums
{
    public enum Products
    {
        CEREC,
        CERECPremium,
        CERECPremiumCAM,
        CERECOrtho,
        EvvovikConnect,
        inLab,
        inLabCAM,
        Calronor,
        unkown
    }
}
