/*
 * Holds one bootstrapper package's identifiers with its current and requested states, typed with
 * the WiX bootstrapper enums.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace RallaLin.Models
{
    class SiPackageModel
    {
        public SiPackageModel(string packageId, string productCode, string upgradeCode)
        {
            PackageID = packageId;
            ProductCode = productCode;
            UpgradeCode = upgradeCode;

            // States start as Unknown and None until code sets them; the three identifiers cannot
            // change after construction.
            CurrentState = PackageState.Unknown;
            RequestedState = RequestState.None;
        }

        public string PackageID { get; private set; }

        public string ProductCode { get; private set; }

        public string UpgradeCode { get; private set; }

        public PackageState CurrentState { get; set; }

        public RequestState RequestedState { get; set; }
    }
}
