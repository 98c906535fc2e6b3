/*
 * Probes CodeMeter containers on the local machine and LAN for the licenses a chosen product
 * needs, and writes the verdict into the shared bootstrapper application model. Construction runs
 * the whole check synchronously, then marks LicenseCheckState as LicensesChecked. The check first
 * looks for two firm codes, which separates an old-only dongle and no dongle from the newer one.
 * Only when the second firm code is present does it dispatch on the product to a per-product
 * method. Each of those requires a base product code chosen by the model's beta flag, then tests
 * product-specific codes to pick FullLicenses or DemoLicense.
 */
using CodeMeter;
using RallaLin.Enums;
using CommonServiceLocator;

namespace RallaLin.Models
{
    internal class SiLicenseCheckModel
    {
        /// <summary>
        /// Product passed to the constructor; it selects which per-product check runs once the
        /// newer firm code has been found.
        /// </summary>
        private readonly Products product;

        public SiLicenseCheckModel(Products product)
        {
            this.product = product;
            // The model and the Api instance must both exist before checkLicenseStatus runs, since
            // it queries through the Api and reads and writes the model.
            appModel = ServiceLocator.Current.GetInstance<SiBootstrapperApplicationModel>();
            cmApi = new Api();

            checkLicenseStatus();          
            // The state changes only after LicenseCheckResult holds its final value for this
            // check.
            appModel.LicenseCheckState = LicenseCheckState.LicensesChecked;
        }

        private SiBootstrapperApplicationModel appModel { get; set; }
        private Api cmApi { get; set; }

        /// <summary>
        /// Decision table from the two probes: the old firm code alone gives ArgesDongle, and
        /// neither code gives NoDongle. The newer firm code, with or without the old one, leads to
        /// a product check. For example, with 100617 found and 101512 missing the method stops at
        /// ArgesDongle.
        /// </summary>
        private void checkLicenseStatus()
        {
            //The HCMSysEntry Access
            HCMSysEntry accessHandle;

            //The CmAccess structure for CmAccess parameters setup
            CmAccess accessComparmentData = new CmAccess();

            bool argesDonglePresent = false;
            bool infinityDonglePresent = false;           

            //Default result
            appModel.LicenseCheckResult = LicenseCheckResult.unkown;

            //First check for old argesdongle
            accessComparmentData.Ctrl = CmAccess.Option.NoUserLimit;
            // The same CmAccess object is reused for both probes; only FirmCode changes, so Ctrl
            // stays NoUserLimit.
            accessComparmentData.FirmCode = 100617;
            accessHandle = cmApi.CmAccess(CmAccessOption.LocalLan, accessComparmentData);

            if (accessHandle == null)
                cmApi.CmRelease(accessHandle);

            if (null != accessHandle)
            {
                //Argesdongle present
                argesDonglePresent = true;
                cmApi.CmRelease(accessHandle);
            }

            //Check for newer version for dongle
            accessComparmentData.FirmCode = 101512;
            accessHandle = cmApi.CmAccess(CmAccessOption.LocalLan, accessComparmentData);

            if (accessHandle == null)
                cmApi.CmRelease(accessHandle);

            // This handle is not released here; each of the three branches below calls CmRelease
            // on it before returning or dispatching.
            if (accessHandle != null)
            {
                //Infinity dongle present
                infinityDonglePresent = true;
            }

            //User system migration from argesdongle to infinity case    
            if (argesDonglePresent == true && infinityDonglePresent == false)
            {
                //No licenses we need argesdongle for future update installations
                cmApi.CmRelease(accessHandle);
                appModel.LicenseCheckResult = LicenseCheckResult.ArgesDongle;
                return;
            }

            // Reached with the newer firm code absent only when the old one was also absent,
            // because the old-only case returned above.
            if (infinityDonglePresent == false)
            {
                //No licenses
                cmApi.CmRelease(accessHandle);
                appModel.LicenseCheckResult = LicenseCheckResult.NoDongle;
                return;
            }

            if (infinityDonglePresent == true)
            {
                //We have to release the access the handle
                cmApi.CmRelease(accessHandle);
                //license check only for infinity dongles
                switch (product)
                {
                    // Each case passes the model's beta flag so the product check picks the beta
                    // or the release base code; a product not listed here leaves the result at
                    // unkown.
                    case Products.CEREC:
                        checkCERECLicenses(appModel.IsBetaSetup);
                        break;
                    case Products.CERECOrtho:
                        checkCERECOrthoLicenses(appModel.IsBetaSetup);
                        break;
                    case Products.CERECPremium:
                        checkCERECPremiumLicenses(appModel.IsBetaSetup);
                        break;
                    case Products.CERECPremiumCAM:
                        checkCERECPremiumCAMLicenses(appModel.IsBetaSetup);
                        break;
                    case Products.EvvovikConnect:
                        checkEvvovikConnectLicenses(appModel.IsBetaSetup);
                        break;
                }
            }
        }

        /// <summary>
        /// Needs the base code (3994 for beta, 3740 for release) or the result is NoBaseLicense;
        /// with it, FullLicenses requires both 4000 and 4005, otherwise DemoLicense.
        /// </summary>
        private void checkCERECLicenses(bool isBetaSetup)
        {
            bool baseCheck = false;
            bool FC = false;
          
            CmAccess accesParameters = new CmAccess();
            accesParameters.Ctrl = CmAccess.Option.NoUserLimit;
            // Every product code in these checks is looked up under firm code 101512, the same
            // firm code whose presence led to the dispatch.
            accesParameters.FirmCode = 101512;

            //Product check start
            if (isBetaSetup == true)
            {
                //Beta lic
                accesParameters.ProductCode = 3994;
            }
            else
            {
                //Release lic
                accesParameters.ProductCode = 3740;
            }

            // A non-null handle means a matching license entry was reached; null means the access
            // failed.
            HCMSysEntry accesHandle = cmApi.CmAccess(CmAccessOption.LocalLan, accesParameters);

            if (accesHandle != null)
            {
                baseCheck = true;
            }

            // Without the base code no feature code is tried, and the result is final.
            if (baseCheck == false)
            {
                cmApi.CmRelease(accesHandle);
                appModel.LicenseCheckResult = LicenseCheckResult.NoBaseLicense;
                return;
            }

            accesParameters.ProductCode = 4000;
            accesHandle = cmApi.CmAccess(CmAccessOption.LocalLan, accesParameters);

            // 4005 is probed only after 4000 succeeds, so FC is true only when both are found; for
            // example, 4000 present and 4005 absent ends in DemoLicense.
            if(accesHandle != null)
            {
                accesParameters.ProductCode = 4005;
                accesHandle = cmApi.CmAccess(CmAccessOption.LocalLan, accesParameters);
                
                if(accesHandle != null)
                {
                    FC = true;
                }
            }

            if (baseCheck == true && FC == true)
            {
                cmApi.CmRelease(accesHandle);
                appModel.LicenseCheckResult = LicenseCheckResult.FullLicenses;
                return;
            }

            // Past the early return baseCheck is always true, so this branch takes every case
            // where the feature codes were not all found.
            if (baseCheck == true)
            {
                cmApi.CmRelease(accesHandle);
                appModel.LicenseCheckResult = LicenseCheckResult.DemoLicense;
                return;
            }
        }
        /// <summary>
        /// Same base-code gate as the other product checks; the single code 4402 then decides
        /// between FullLicenses and DemoLicense.
        /// </summary>
        private void checkCERECOrthoLicenses(bool isBetaSetup)
        {
            bool baseCheck = false;          
            bool ortho = false;
          
            CmAccess accesParameters = new CmAccess();
            accesParameters.Ctrl = CmAccess.Option.NoUserLimit;
            accesParameters.FirmCode = 101512;

            //Product check start
            if (isBetaSetup == true)
            {
                //Beta lic
                accesParameters.ProductCode = 3994;
            }
            else
            {
                //Release lic
                accesParameters.ProductCode = 3740;
            }

            HCMSysEntry accesHandle = cmApi.CmAccess(CmAccessOption.LocalLan, accesParameters);

            if (accesHandle != null)
            {
                baseCheck = true;
            }

            if (baseCheck == false)
            {
                cmApi.CmRelease(accesHandle);
                appModel.LicenseCheckResult = LicenseCheckResult.NoBaseLicense;
                return;
            }
            
            //Ortho
            accesParameters.ProductCode = 4402;
            accesHandle = cmApi.CmAccess(CmAccessOption.LocalLan, accesParameters);
            
            if(accesHandle != null)
            {
               ortho = true;
            }


            if (baseCheck == true && ortho == true )
            {
                cmApi.CmRelease(accesHandle);
                appModel.LicenseCheckResult = LicenseCheckResult.FullLicenses;
                return;
            }

            if (baseCheck == true)
            {
                cmApi.CmRelease(accesHandle);
                appModel.LicenseCheckResult = LicenseCheckResult.DemoLicense;
                return;
            }
        }
        /// <summary>
        /// Same base-code gate; FullLicenses needs either the chain 4000, 4005, 4505 or the pair
        /// 6000, 4505, otherwise DemoLicense.
        /// </summary>
        private void checkCERECPremiumLicenses(bool isBetaSetup)
        {
            bool baseCheck = false;
            bool FC = false;
            bool HC = false;

            CmAccess accesParameters = new CmAccess();
            accesParameters.Ctrl = CmAccess.Option.NoUserLimit;
            accesParameters.FirmCode = 101512;

            //Product check start
            if (isBetaSetup == true)
            {
                //Beta lic
                accesParameters.ProductCode = 3994;
            }
            else
            {
                //Release lic
                accesParameters.ProductCode = 3740;
            }

            HCMSysEntry accesHandle = cmApi.CmAccess(CmAccessOption.LocalLan, accesParameters);

            if (accesHandle != null)
            {
                baseCheck = true;
            }

            if (baseCheck == false)
            {
                cmApi.CmRelease(accesHandle);
                appModel.LicenseCheckResult = LicenseCheckResult.NoBaseLicense;
                return;
            }

            accesParameters.ProductCode = 4000;
            accesHandle = cmApi.CmAccess(CmAccessOption.LocalLan, accesParameters);

            if(accesHandle != null)
            {
                accesParameters.ProductCode = 4005;
                accesHandle = cmApi.CmAccess(CmAccessOption.LocalLan, accesParameters);
                
                if(accesHandle != null)
                {
                    accesParameters.ProductCode = 4505;
                    accesHandle = cmApi.CmAccess(CmAccessOption.LocalLan, accesParameters);
                    
                    if (accesHandle != null)
                    {
                        FC = true;
                    }
                }
            }

            // The second chain runs whatever the first chain found, so either path alone grants
            // the full result. For example, 6000 and 4505 present with 4000 absent still gives
            // FullLicenses. With 4000 and 4005 present but 4505 absent, both paths fail and the
            // result is DemoLicense.
            accesParameters.ProductCode = 6000;
            accesHandle = cmApi.CmAccess(CmAccessOption.LocalLan, accesParameters);
           
            if(accesHandle != null)
            {
                accesParameters.ProductCode = 4505;
                accesHandle = cmApi.CmAccess(CmAccessOption.LocalLan, accesParameters);
                
                if(accesHandle != null)
                {
                    HC = true;
                }
            }

            if (baseCheck == true && (FC == true || HC == true))
            {
                cmApi.CmRelease(accesHandle);
                appModel.LicenseCheckResult = LicenseCheckResult.FullLicenses;
                return;
            }

            if (baseCheck == true)
            {
                cmApi.CmRelease(accesHandle);
                appModel.LicenseCheckResult = LicenseCheckResult.DemoLicense;
                return;
            }
        }
        /// <summary>
        /// Same base-code gate; code 4300 alone then decides between FullLicenses and DemoLicense.
        /// </summary>
        private void checkCERECPremiumCAMLicenses(bool isBetaSetup)
        {
            bool baseCheck = false;
            bool premiumCAM = false;

            CmAccess accesParameters = new CmAccess();
            accesParameters.Ctrl = CmAccess.Option.NoUserLimit;
            accesParameters.FirmCode = 101512;

            //Product check start
            if (isBetaSetup == true)
            {
                //Beta lic
                accesParameters.ProductCode = 3994;
            }
            else
            {
                //Release lic
                accesParameters.ProductCode = 3740;
            }

            HCMSysEntry accesHandle = cmApi.CmAccess(CmAccessOption.LocalLan, accesParameters);

            if (accesHandle != null)
            {
                baseCheck = true;
            }

            if (baseCheck == false)
            {
                cmApi.CmRelease(accesHandle);
                appModel.LicenseCheckResult = LicenseCheckResult.NoBaseLicense;
                return;
            }

            accesParameters.ProductCode = 4300;
            accesHandle = cmApi.CmAccess(CmAccessOption.LocalLan, accesParameters);
            
            if(accesHandle != null)
            {
                premiumCAM = true;
            }

            if (baseCheck == true && premiumCAM == true)
            {
                cmApi.CmRelease(accesHandle);
                appModel.LicenseCheckResult = LicenseCheckResult.FullLicenses;
                return;
            }

            if (baseCheck == true)
            {
                cmApi.CmRelease(accesHandle);
                appModel.LicenseCheckResult = LicenseCheckResult.DemoLicense;
                return;
            }
        }
        /// <summary>
        /// Same base-code gate; code 4100 alone then decides between FullLicenses and DemoLicense.
        /// </summary>
        private void checkEvvovikConnectLicenses(bool isBetaSetup)
        {
            bool baseCheck = false;
            bool connect = false;

            CmAccess accesParameters = new CmAccess();
            accesParameters.Ctrl = CmAccess.Option.NoUserLimit;
            accesParameters.FirmCode = 101512;

            //Product check start
            if (isBetaSetup == true)
            {
                //Beta lic
                accesParameters.ProductCode = 3994;
            }
            else
            {
                //Release lic
                accesParameters.ProductCode = 3740;
            }

            HCMSysEntry accesHandle = cmApi.CmAccess(CmAccessOption.LocalLan, accesParameters);

            if (accesHandle != null)
            {
                baseCheck = true;
            }

            if (baseCheck == false)
            {
                cmApi.CmRelease(accesHandle);
                appModel.LicenseCheckResult = LicenseCheckResult.NoBaseLicense;
                return;
            }

            accesParameters.ProductCode = 4100; 
            accesHandle = cmApi.CmAccess(CmAccessOption.LocalLan, accesParameters);
            
            if(accesHandle != null)
            {
                connect = true;
            }

            if (baseCheck == true && connect == true)
            {
                cmApi.CmRelease(accesHandle);
                appModel.LicenseCheckResult = LicenseCheckResult.FullLicenses;
                return;
            }

            if (baseCheck == true)
            {
                cmApi.CmRelease(accesHandle);
                appModel.LicenseCheckResult = LicenseCheckResult.DemoLicense;
                return;
            }
        }
    }
}
