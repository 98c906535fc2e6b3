/*
 * Checks the silent path through PlanAction against a fake engine from Host.Engine. The engine
 * records the request state given to each package, the packages executed and the exit code. Each
 * test sets package states, variables or restart status on the engine before it builds the model.
 * It then checks the requests, the progress counts and the final result.
 */
using System.Linq;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace RallaLin.Tests
{
    /// <summary>The silent path: Run calls PlanAction when Display is None.</summary>
    public class SetupTests
    {
        [Fact]
        public void SilentInstallPlansAbsentPackagesAndQuitsWithTheResult()
        {
            var engine = Host.Engine("CEREC SW 5.2.0", "Msi_x64", "Redist");
            // Redist is already present, so only Msi_x64 should be requested and executed. One
            // executed package gives MaxProgress and Progress of 1, and success gives 0 for both
            // the result and the exit code.
            engine.PackageStates["Redist"] = PackageState.Present;
            var model = Host.Model(engine);

            model.PlanAction();

            Assert.Equal(RequestState.Present, engine.Requests["Msi_x64"]);
            Assert.Equal(RequestState.None, engine.Requests["Redist"]);
            Assert.Equal(new[] { "Msi_x64" }, engine.Executed);
            Assert.Equal(1, model.MaxProgress);
            Assert.Equal(1, model.Progress);
            Assert.Equal(0, model.FinalResult);
            Assert.Equal(0, engine.ExitCode);
        }

        [Fact]
        public void SilentUninstallRemovesEveryPackage()
        {
            var engine = Host.Engine("CEREC SW 5.2.0", "Msi_x64", "Redist");
            // On uninstall every package, present or not, is requested absent, so two packages
            // give a progress of 2 out of 2.
            var model = Host.Model(engine, LaunchAction.Uninstall);

            model.PlanAction();

            Assert.All(engine.Requests.Values, r => Assert.Equal(RequestState.Absent, r));
            Assert.Equal(2, model.MaxProgress);
            Assert.Equal(2, model.Progress);
            Assert.Equal(0, engine.ExitCode);
        }

        [Fact]
        public void RepairAndReinstallRepairOnlyTheMainPackage()
        {
            var engine = Host.Engine("CEREC SW 5.2.0", "Msi_x64", "Redist");
            // Repair touches only Msi_x64; Redist gets request state None.
            Host.Model(engine, LaunchAction.Repair).PlanAction();
            Assert.Equal(RequestState.Repair, engine.Requests["Msi_x64"]);
            Assert.Equal(RequestState.None, engine.Requests["Redist"]);

            engine = Host.Engine("CEREC SW 5.2.0", "Msi_x64", "Redist");
            // With WixBundleInstalled set to 1, a plain Install is expected to act as a repair of
            // Msi_x64 alone.
            engine.SetVariable("WixBundleInstalled", 1L);
            Host.Model(engine, LaunchAction.Install).PlanAction();
            Assert.Equal(new[] { "Msi_x64" }, engine.Executed);
            Assert.Equal(RequestState.Repair, engine.Requests["Msi_x64"]);
        }

        [Fact]
        public void RequiredRestartIsTheResultAndMakesShutdownAskForIt()
        {
            var engine = Host.Engine("CEREC SW 5.2.0", "Msi_x64");
            engine.Restart = ApplyRestart.RestartRequired;
            // 3010 is the Windows Installer code for success that needs a reboot. The test expects
            // it to become both the final result and the exit code, and to make OnShutdown ask the
            // engine for a restart.
            engine.ApplyStatus = 3010;
            var model = Host.Model(engine);

            model.PlanAction();

            Assert.Equal(3010, model.FinalResult);
            Assert.Equal(3010, engine.ExitCode);
            Assert.True(model.IsRebootNeeded);
            Assert.Equal(Result.Restart, engine.Application.OnShutdown());
        }
    }
}
