/*
 * Checks how the setup model resolves install and data folders from the bundle's variables. It
 * covers per-product defaults under the Program Files folder, and a release-candidate path that
 * moves the root. It also covers an older install path that gets recorded in an appinit.path file,
 * and defaults read from the 64-bit registry view. Bundle gives every test the same engine, with
 * empty path variables and a Program Files folder under the test folder.
 */
using System.IO;
using Microsoft.Win32;
using RallaLin.Burn;
using RallaLin.Enums;
using RallaLin.Models;
using Xunit;

namespace RallaLin.Tests
{
    public class PathTests
    {
        /// <summary>
        /// A Program Files folder under the test assembly's folder, so the resolved install paths
        /// stay there.
        /// </summary>
        private static readonly string ProgramFiles = Path.Combine(Host.Folder, "ProgramFiles");

        /// <summary>The bundle's own path variables, empty as they are when nothing was chosen.</summary>
        private static StandInEngine Bundle()
        {
            var engine = Host.Engine("CEREC SW 5.2.0", "Msi_x64");
            foreach (var name in new[] { "InstallRootPath", "InstallPath", "DataFolderPath", "CamDataFolderPath", "CamArchiveFolderPath", "CommonDataFolderPath" })
            {
                engine.SetVariable(name, string.Empty);
            }
            // Replaces the real Program Files folder that the engine's constructor stored.
            engine.SetVariable("ProgramFiles6432Folder", ProgramFiles);
            engine.SetVariable("CompanyDirectory", "Evvovik");
            engine.SetVariable("ApplicationDirectory", "App");
            return engine;
        }

        [Fact]
        public void DefaultPathsFollowTheProduct()
        {
            var engine = Bundle();
            var model = Host.Model(engine);
            model.Product = Products.inLabCAM;
            model.ResolvePathes();

            // inLabCAM installs into CADCAM/App below the company folder. It gets CAMdata,
            // CAMarchive and CommonData inside that folder but no Data folder, and INSTALLFOLDER
            // is the company folder.
            var app = Path.Combine(ProgramFiles, "Evvovik", "CADCAM", "App");
            Assert.Equal(Path.Combine(ProgramFiles, "Evvovik"), engine.GetVariable("INSTALLFOLDER"));
            Assert.Equal(app, model.InstallPath);
            Assert.Equal(app, engine.GetVariable("InstallPath"));
            Assert.Equal(string.Empty, model.DataFolderPath);
            Assert.Equal(Path.Combine(app, "CAMdata"), model.CamDataFolderPath);
            Assert.Equal(Path.Combine(app, "CAMarchive"), model.CamArchiveFolderPath);
            Assert.Equal(Path.Combine(app, "CommonData"), model.CommonDataFolderPath);

            // A fresh engine is needed because the first model wrote its results, such as
            // InstallPath, back into the engine's variables.
            model = Host.Model(Bundle());
            model.Product = Products.Calronor;
            model.ResolvePathes();
            // Calronor drops the CADCAM level and gets a Data folder but no CAMdata.
            Assert.Equal(Path.Combine(ProgramFiles, "Evvovik", "App"), model.InstallPath);
            Assert.Equal(Path.Combine(ProgramFiles, "Evvovik", "App", "Data"), model.DataFolderPath);
            Assert.Equal(string.Empty, model.CamDataFolderPath);
        }

        [Fact]
        public void ReleaseCandidatePathMovesTheRootAndFolders()
        {
            var engine = Bundle();
            var root = Path.Combine(Host.Folder, "RC");
            // Backslash-separated even on Linux. The assertions show the model takes the part
            // before \CADCAM as the new root.
            engine.SetVariable("RCInstallPath", root + @"\CADCAM\CEREC 5.1\Bin");
            var model = Host.Model(engine);
            model.Product = Products.CEREC;
            model.ResolvePathes();

            Assert.Equal(root, model.InstallRootPath);
            Assert.Equal(root, engine.GetVariable("INSTALLFOLDER"));
            // The product folder is App under CADCAM, not the release candidate's CEREC 5.1
            // folder.
            Assert.Equal(Path.Combine(root, "CADCAM", "App"), model.InstallPath);
            Assert.Equal(Path.Combine(root, "CADCAM", "App", "CAMarchive"), engine.GetVariable("CamArchiveFolderPath"));
        }

        [Fact]
        public void OldInstallPathWritesTheOldAppinitFile()
        {
            var engine = Bundle();
            var old = Path.Combine(Host.Folder, "Old");
            engine.SetVariable("OldInstallPath", old + @"\CADCAM\CEREC 4.6\Bin");
            var model = Host.Model(engine);
            model.Product = Products.CEREC;
            model.ResolvePathes();

            // The file goes to a fixed folder under the system temp path, so each run overwrites
            // the previous one.
            var text = File.ReadAllText(Path.Combine(Path.GetTempPath(), "Evvovik_CADCAM_Configdata", "appinit.path"));
            // The old folders come from the old install path minus Bin, e.g. Old/CADCAM/CEREC
            // 4.6/Data.
            var oldFolder = Path.Combine(old, "CADCAM", "CEREC 4.6");
            // Carriage returns are stripped, so the comparison holds for Windows and Unix line
            // ends alike.
            Assert.Equal("[Setup]\nOldDataDir=" + Path.Combine(oldFolder, "Data") + "\nOldCAMdataDir=" + Path.Combine(oldFolder, "CAMdata")
                + "\nOldCAMarchiveDir=" + Path.Combine(oldFolder, "CAMarchive") + "\nOldCommonDataDir=" + Path.Combine(oldFolder, "CommonData") + "\n",
                text.Replace("\r", string.Empty));
        }

        [Fact]
        public void SetupDefaultsInTheRegistryGiveTheDataFolders()
        {
            var engine = Bundle();
            var model = Host.Model(engine);
            model.Product = Products.CERECPremium;
            model.ResolvePathes();
            var keyPath = @"Software\Evvovik Dental Systems\SetupDefaults\CERECPremium";
            // The defaults are written only after ResolvePathes, so only CheckDefaultDirectories
            // can pick them up, and they go into the 64-bit view explicitly.
            using (var machine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (var key = machine.CreateSubKey(keyPath))
            {
                key.SetValue("Data", "/data/Data");
                key.SetValue("CAMData", "/data/CAMdata");
            }
            try
            {
                model.CheckDefaultDirectories();

                Assert.True(model.UseDefaultDataPathes);
                Assert.Equal("/data/Data", model.DataFolderPath);
                // The registry value also reaches the bundle's CamDataFolderPath variable.
                Assert.Equal("/data/CAMdata", engine.GetVariable("CamDataFolderPath"));
            }
            finally
            {
                // The key is removed even when an assertion fails, so later tests start without
                // it.
                using (var machine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                {
                    machine.DeleteSubKeyTree(keyPath);
                }
            }

            // A second run after the key is gone keeps the data folder from the first run instead
            // of resetting it.
            model.CheckDefaultDirectories();
            Assert.Equal("/data/Data", model.DataFolderPath);
        }
    }
}
