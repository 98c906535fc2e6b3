using System.IO;
using System.Linq;
using System.Xml.Linq;
using CommonServiceLocator;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using RallaLin.Burn;
using RallaLin.Models;

namespace RallaLin.Tests
{
    /// <summary>Does Burn's part and Run's registrations for a test.</summary>
    internal static class Host
    {
        /// <summary>
        /// Folder of the application assembly; the bundle data file and the tests' scratch folders
        /// go here.
        /// </summary>
        public static readonly string Folder = Path.GetDirectoryName(typeof(SiBootstrapperApplication).Assembly.Location);

        /// <summary>Writes the bundle's BootstrapperApplicationData.xml beside the application and gives an engine for it.</summary>
        public static StandInEngine Engine(string displayName = "CEREC SW 5.2.0", params string[] packages)
        {
            XNamespace ns = "http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData";
            var path = Path.Combine(Folder, "BootstrapperApplicationData.xml");
            // One bundle properties element with the given display name and a fixed Id and upgrade
            // code, plus one package element per id. With no ids, the engine sees no packages.
            new XDocument(new XElement(ns + "BootstrapperApplicationData",
                new XElement(ns + "WixBundleProperties", new XAttribute("DisplayName", displayName),
                    new XAttribute("Id", "{6a1f3c52-0b4d-4e8a-9c1e-2d7f5b3a4c10}"), new XAttribute("UpgradeCode", "{0D2B7E41-8C3A-4F6D-B5E9-1A4C7D2E8F30}")),
                packages.Select(p => new XElement(ns + "WixPackageProperties", new XAttribute("Package", p))))).Save(path);
            return new StandInEngine(path);
        }

        public static SiBootstrapperApplication Start(StandInEngine engine, LaunchAction action = LaunchAction.Install, Display display = Display.None)
        {
            var command = StandInEngine.CreateCommand(action, display, string.Empty);
            // The cast throws if the config names any other application class.
            var application = (SiBootstrapperApplication)new BootstrapperApplicationFactory().Create(engine, ref command);
            // Set only after creation, but before any Detect, Plan or Apply, because the engine
            // calls back into Application during each of those.
            engine.Application = application;
            return application;
        }

        /// <summary>Registers the model as Run does and resolves it, which detects.</summary>
        public static SiBootstrapperApplicationModel Model(StandInEngine engine, LaunchAction action = LaunchAction.Install, Display display = Display.None)
        {
            var application = Start(engine, action, display);
            // Cleared so that an earlier test's model registration and messenger subscribers don't
            // carry over into this one.
            SimpleIoc.Default.Reset();
            Messenger.Reset();
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            SimpleIoc.Default.Register<SiBootstrapperApplicationModel>(() => new SiBootstrapperApplicationModel(application));
            // SimpleIoc creates the instance on first request, so the model's constructor runs
            // here, not at Register.
            return ServiceLocator.Current.GetInstance<SiBootstrapperApplicationModel>();
        }
    }
}
