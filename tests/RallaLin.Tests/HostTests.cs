using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using RallaLin.Models;
using Xunit;

namespace RallaLin.Tests
{
    public class HostTests
    {
        [Fact]
        public void FactoryCreatesTheApplicationNamedByTheConfig()
        {
            var engine = Host.Engine();
            var application = Host.Start(engine, LaunchAction.Uninstall, Display.Full);

            Assert.Same(engine, ((BootstrapperApplication)application).Engine.GetType().GetField("engine", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(application.Engine));
            Assert.Equal(LaunchAction.Uninstall, application.Command.Action);
        }

        [Fact]
        public void ModelDetectsBundleAndPackages()
        {
            var engine = Host.Engine("CEREC SW 5.2.0", "Msi_x64", "Redist");
            engine.PackageStates["Redist"] = PackageState.Present;

            var model = Host.Model(engine);

            Assert.True(model.DetectFinished);
            Assert.Equal("CEREC SW 5.2.0", model.BundleDisplayName);
            Assert.Equal("{6A1F3C52-0B4D-4E8A-9C1E-2D7F5B3A4C10}", model.BundleProductCode);
            Assert.Equal(PackageState.Absent, model.Packages.Find(p => p.PackageID == "Msi_x64").CurrentState);
            Assert.Equal(PackageState.Present, model.Packages.Find(p => p.PackageID == "Redist").CurrentState);
        }
    }
}
