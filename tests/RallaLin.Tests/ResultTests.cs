/*
 * Checks the file work the models do after a successful install: writing appinit.path with the
 * chosen folders, rewriting culture and region in the application config files, and finding an
 * entry in the region list. NewInstallFolder gives each file test a fresh folder with a bin
 * subfolder, so each assertion sees only what that test wrote. The config test builds minimal
 * config files first, then lets the settings model rewrite them.
 */
using System.IO;
using System.Xml.Linq;
using RallaLin.Enums;
using RallaLin.Models;
using Xunit;

namespace RallaLin.Tests
{
    /// <summary>The work the result page does in the models once the install succeeded.</summary>
    public class ResultTests
    {
        /// <summary>
        /// Deletes the whole folder left by an earlier run, so files from that run cannot pass or
        /// fail the assertions. bin is created because the appinit and config files are written
        /// there.
        /// </summary>
        private static string NewInstallFolder(string name)
        {
            var folder = Path.Combine(Host.Folder, name);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            Directory.CreateDirectory(Path.Combine(folder, "bin"));
            return folder;
        }

        [Fact]
        public void AppinitFileHoldsTheChosenFolders()
        {
            var model = Host.Model(Host.Engine());
            model.InstallPath = NewInstallFolder("Appinit");
            model.DataFolderPath = "/data/Data";
            model.CamArchiveFolderPath = "/data/CAMarchive";

            // The second call appends rather than overwrites. The first call writes the [Setup]
            // header, DataDir and CAMarchiveDir. The second, with a null archive path, adds only
            // another DataDir line and no header.
            model.CreateAppinitFile();
            model.CamArchiveFolderPath = null;
            model.CreateAppinitFile();

            var text = File.ReadAllText(Path.Combine(model.InstallPath, "bin", "appinit.path"));
            // Carriage returns are stripped so the comparison holds whichever line ending the
            // writer uses.
            Assert.Equal("[Setup]\nDataDir=/data/Data\nCAMarchiveDir=/data/CAMarchive\nDataDir=/data/Data\n", text.Replace("\r", string.Empty));
        }

        [Fact]
        public void ApplicationConfigGetsCultureAndRegionInBothExeConfigs()
        {
            var folder = NewInstallFolder("Config");
            // Both executables get an empty stand-alone file and a config that sets Culture to
            // en-US and Region to USA. The test expects both configs to be rewritten.
            foreach (var exe in new[] { "CEREC.exe", "CERECWin10.exe" })
            {
                var path = Path.Combine(folder, "bin", exe);
                File.WriteAllText(path, string.Empty);
                new XDocument(new XElement("configuration",
                    new XElement("configSections", new XElement("sectionGroup", new XAttribute("name", "applicationSettings"),
                        new XAttribute("type", "System.Configuration.ApplicationSettingsGroup, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"),
                        new XElement("section", new XAttribute("name", "SiCerecGUI.Properties.Settings"),
                            new XAttribute("type", "System.Configuration.ClientSettingsSection, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089")))),
                    new XElement("applicationSettings", new XElement("SiCerecGUI.Properties.Settings",
                        new XElement("setting", new XAttribute("name", "Culture"), new XAttribute("serializeAs", "String"), new XElement("value", "en-US")),
                        new XElement("setting", new XAttribute("name", "Region"), new XAttribute("serializeAs", "String"), new XElement("value", "USA")))))).Save(path + ".config");
            }
            // After the update, the value elements of each config must read de-DE then DEU, in
            // document order: Culture before Region.
            var settings = new AlsaDexSettingsModel { ApplicationLanguage = "de-DE", ApplicationRegion = "DEU" };

            settings.UpdateApplicationConfig(folder, Products.CEREC);

            foreach (var exe in new[] { "CEREC.exe", "CERECWin10.exe" })
            {
                var values = XDocument.Load(Path.Combine(folder, "bin", exe + ".config")).Descendants("value");
                Assert.Equal(new[] { "de-DE", "DEU" }, System.Linq.Enumerable.Select(values, v => v.Value));
            }
        }

        [Fact]
        public void RegionListNamesTheRepublicOfTheCongoInEveryLanguage()
        {
            // The names are compared in the order en-US, en-GB, de-DE, fr-FR, es-ES, it-IT, so
            // only the German entry is expected to read Kongo.
            var congo = new SyvoNexModel().EvvovikRegions.Find(r => r.ThreeLetterCode == "COG");

            Assert.Equal(new[] { "Congo", "Congo", "Kongo", "Congo", "Congo", "Congo" },
                new[] { congo.EnUSName, congo.EnGBName, congo.DeDEName, congo.FrFRName, congo.EsESName, congo.ItITName });
        }
    }
}
