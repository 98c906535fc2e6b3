/*
 * Drives wizard page view models against a model from Host.Model and checks three things: what the
 * pages show, what they broadcast, and what they change on disk. Pages are constructed without
 * arguments yet reach the model that Host.Model registered, so that call comes first in each test.
 * Notifications records the messenger broadcasts that enable, disable or hide the wizard's Next
 * button.
 */
using System.Diagnostics;
using System.IO;
using System.Windows.Input;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Microsoft.Win32;
using RallaLin.Enums;
using RallaLin.ViewModels;
using Xunit;

namespace RallaLin.Tests
{
    public class PageTests
    {
        [Fact]
        public void LanguagePageSwitchesTheWizardTexts()
        {
            Host.Model(Host.Engine("CEREC SW 5.2.0", "Msi_x64"));
            var languagePage = new RallaLinLanguageSelectionViewModel();
            var licensePage = new SiLicenseAgreementViewModel();

            // Switching on one page also changes the text of the licence page, which was created
            // before the switch.
            languagePage.UpdateSetupLanguage.Execute("fr-FR");
            Assert.Equal("Choisissez la langue de l'installation.", languagePage.LabelText);
            Assert.Equal("Contrat de licence", licensePage.LabelText);
            Assert.Equal("fr-FR", languagePage.BootstrapperApplicationModel.SetupLanguage);

            languagePage.UpdateSetupLanguage.Execute("en-US");
            Assert.Equal("Choose the language of the setup.", languagePage.LabelText);
            Assert.Equal("Licence agreement", licensePage.LabelText);
        }

        [Fact]
        public void LicenseAgreementEnablesNextOnlyWhileTicked()
        {
            var model = Host.Model(Host.Engine("CEREC SW 5.2.0", "Msi_x64"));
            model.SetupLanguage = "de-DE";
            var page = new SiLicenseAgreementViewModel();
            var sent = new Notifications();

            // Loading fills Document with the German RTF text and broadcasts disableNext.
            page.LoadedCommand.Execute(null);
            Assert.StartsWith(@"{\rtf1", page.Document);
            Assert.Contains("Lizenzvereinbarung", page.Document);
            Assert.Equal("disableNext", sent.Last);

            // The command's argument is the tick state, and each change broadcasts the matching
            // message.
            page.LicenseAgreementCommand.Execute(true);
            Assert.Equal("enableNext", sent.Last);
            page.LicenseAgreementCommand.Execute(false);
            Assert.Equal("disableNext", sent.Last);
        }

        [Fact]
        public void DisclaimerEnablesNextOnlyWhileTicked()
        {
            var model = Host.Model(Host.Engine("CEREC SW 5.2.0 Beta", "Msi_x64"));
            model.SetupLanguage = "en-US";
            var page = new SiDisclaimerViewModel();
            var sent = new Notifications();

            page.LoadedCommand.Execute(null);
            // The English disclaimer text for this Beta bundle mentions a pre-release.
            Assert.Contains("pre-release", page.Document);
            Assert.Equal("disableNext", sent.Last);

            page.DisclaimerCommand.Execute(true);
            Assert.Equal("enableNext", sent.Last);
            page.DisclaimerCommand.Execute(false);
            Assert.Equal("disableNext", sent.Last);
        }
    
        [Fact]
        public void ConditionsPageListsRunningProducts()
        {
            Host.Model(Host.Engine());
            var page = new RallaLinConditionsViewModel();
            var sent = new Notifications();
            // A copy of sleep, named CERECTestApp, acts as a running product for the page's
            // process scan to find.
            var program = Path.Combine(Host.Folder, "CERECTestApp");
            // Depends on /bin/sleep existing, so this test needs a Unix-like system.
            File.Copy("/bin/sleep", program, true);
            // The 30-second sleep keeps the process alive while the page loads; the finally kills
            // it even if loading throws.
            using (var running = Process.Start(program, "30"))
            {
                try
                {
                    page.LoadedCommand.Execute(null);
                }
                finally
                {
                    running.Kill();
                }
            }

            Assert.Contains("CERECTestApp", page.OpenApps);
            // With a product still running, the page hides the Next button.
            Assert.Equal("hideNext", sent.Last);
        }

        [Fact]
        public void UninstallResultDeletesOnlyTheChosenFolders()
        {
            var model = Host.Model(Host.Engine(), LaunchAction.Uninstall);
            var root = Path.Combine(Host.Folder, "Uninstalled");
            model.InstallRootPath = root;
            model.InstallPath = Path.Combine(root, "CADCAM", "App");
            model.DataFolderPath = Path.Combine(model.InstallPath, "Data");
            model.CamDataFolderPath = Path.Combine(model.InstallPath, "CAMdata");
            // Data and CAMdata are user folders; Bin and Logs represent the program's own folders
            // under the install path.
            foreach (var folder in new[] { model.DataFolderPath, model.CamDataFolderPath, Path.Combine(model.InstallPath, "Bin"), Path.Combine(model.InstallPath, "Logs") })
            {
                Directory.CreateDirectory(folder);
            }
            // Only Data and Logs are chosen for deletion; CAMdata is to be kept.
            model.DeleteDataFolder = true;
            model.DeleteCamdataFolder = false;
            model.DeleteLogsFolder = true;

            new SiUninstallResultViewModel().LoadedCommand.Execute(null);

            Assert.False(Directory.Exists(model.DataFolderPath));
            Assert.False(Directory.Exists(Path.Combine(model.InstallPath, "Logs")));
            // Bin goes even though no flag names it, while the unchosen CAMdata survives.
            Assert.False(Directory.Exists(Path.Combine(model.InstallPath, "Bin")));
            Assert.True(Directory.Exists(model.CamDataFolderPath));
        }
    }
}
