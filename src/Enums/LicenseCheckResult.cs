/*
 * Names license check outcomes; NoDongle, value zero, is the default.
 */
namespace RallaLin.Enums
{
    public enum LicenseCheckResult
    {
        NoDongle,
        ArgesDongle,
        NoBaseLicense,
        DemoLicense,
        FullLicenses,
        unkown
    }
}
