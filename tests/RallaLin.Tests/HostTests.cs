using System;
using System.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using RallaLin.Enums;
using Xunit;

namespace RallaLin.Tests
{
    public class HostTests
    {
        [Fact]
        public void FactoryCreatesTheApplicationThatTheConfigNames()
        {
            var engine = Host.Engine();
            engine.SetVariable("CompanyDirectory", "Evvovik");

            var application = Host.Start(engine, LaunchAction.Uninstall, Display.Full);

            Assert.IsType<SiBootstrapperApplication>(application);
            Assert.Equal(LaunchAction.Uninstall, application.Command.Action);
            Assert.Equal("Evvovik", application.Engine.StringVariables["CompanyDirectory"]);
        }

        [Fact]
        public void ModelDetectsBundleAndPackages()
        {
            var engine = Host.Engine("CEREC SW 5.2.0", "Msi_x64", "Redist");
            // Detection reports Redist as Present; Msi_x64 falls to the engine's Absent default.
            engine.PackageStates["Redist"] = PackageState.Present;

            var model = Host.Model(engine);

            Assert.True(model.DetectFinished);
            Assert.Equal("CEREC SW 5.2.0", model.BundleDisplayName);
            // Host.Engine writes this Id in lower case; the model gives it back upper-cased.
            Assert.Equal("{6A1F3C52-0B4D-4E8A-9C1E-2D7F5B3A4C10}", model.BundleProductCode);
            Assert.Equal(PackageState.Absent, model.Packages.Find(p => p.PackageID == "Msi_x64").CurrentState);
            Assert.Equal(PackageState.Present, model.Packages.Find(p => p.PackageID == "Redist").CurrentState);
            Assert.False(model.IsReinstall || model.IsUpgrade || model.IsUpdate || model.UninstallRequested);
        }

        [Fact]
        public void DetectionTellsReinstallUpgradeUpdateAndObsoleteVersions()
        {
            var engine = Host.Engine();
            // A non-zero WixBundleInstalled makes the bundle count as already installed.
            engine.SetVariable("WixBundleInstalled", 1L);
            Assert.True(Host.Model(engine).IsReinstall);

            // Each case gets a fresh engine and model, so related bundles and variables from the
            // previous case don't leak in.
            engine = Host.Engine();
            engine.RelatedBundles.Add(Tuple.Create("{OLD}", RelatedOperation.MajorUpgrade, new Version(5, 1, 0)));
            Assert.True(Host.Model(engine).IsUpgrade);

            engine = Host.Engine();
            // A related 4.4.3 bundle with no operation is marked for uninstall, with its id kept
            // for that step, and it does not count as an update.
            engine.RelatedBundles.Add(Tuple.Create("{OLD44}", RelatedOperation.None, new Version(4, 4, 3)));
            var model = Host.Model(engine);
            Assert.True(model.UninstallRequested);
            Assert.Equal("{OLD44}", model.UninstallBundleProductCode);
            Assert.False(model.IsUpdate);

            engine = Host.Engine();
            // A bundle tag plus a related bundle of the same 5.2.0 version makes an update, not an
            // old version to remove.
            engine.SetVariable("WixBundleTag", "Service Pack 1");
            engine.RelatedBundles.Add(Tuple.Create("{BASE}", RelatedOperation.None, new Version(5, 2, 0)));
            model = Host.Model(engine);
            Assert.True(model.IsUpdate);
            Assert.False(model.UninstallRequested);
        }

        [Fact]
        public void LicenceCheckFindsNoDongle()
        {
            var model = Host.Model(Host.Engine());
            model.Product = Products.CEREC;

            // As the wizard's licence page starts it and waits for it.
            model.CheckLicenseStatus();
            // The check finishes on another thread. SpinUntil gives up after 5000 ms, so the
            // assertions then fail instead of hanging.
            SpinWait.SpinUntil(() => model.LicenseCheckState == LicenseCheckState.LicensesChecked, 5000);

            Assert.Equal(LicenseCheckState.LicensesChecked, model.LicenseCheckState);
            // The CodeMeter API here refuses every access, so no dongle is ever found.
            Assert.Equal(LicenseCheckResult.NoDongle, model.LicenseCheckResult);
        }
    }
}
