/*
 * Names license check stages; CheckLicenses, value zero, is the default.
 */
namespace RallaLin.Enums
{
    public enum LicenseCheckState
    {
        CheckLicenses,
        LicensesChecked,
        RunLicenseManager,
        unkown
    }
}
