/*
 * Checks how the model and the software-improvement page read and write registry values under the
 * current user's 64-bit view, and how named events are found. Each test writes the registry state
 * it needs before it builds a model through Host or runs a page command, so a stored value is
 * already present when it is read. The page tests write the opt-in flag, and SkipUninstall is
 * removed again at the end of its test.
 */
using System.Threading;
using Microsoft.Win32;
using RallaLin.Enums;
using RallaLin.ViewModels;
using Xunit;

namespace RallaLin.Tests
{
    public class RegistryTests
    {
        /// <summary>
        /// The tests expect the page to pick between these two keys by model.Product: CEREC uses
        /// the common key and CERECOrtho uses the Ortho key.
        /// </summary>
        private const string CommonSettings = @"Software\Evvovik Dental Systems\CADCAM\Common\Settings";
        private const string OrthoSettings = @"Software\Evvovik Dental Systems\CADCAM\CEREC Ortho\Settings";

        /// <summary>
        /// Returns null when the key is missing, otherwise the raw value; a DWORD comes back as a
        /// boxed int, so it compares equal to 1.
        /// </summary>
        private static object Participation(string keyPath)
        {
            using (var user = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64))
            using (var key = user.OpenSubKey(keyPath))
            {
                return key == null ? null : key.GetValue("ParticipateSoftwareImprovement");
            }
        }

        [Fact]
        public void SoftwareImprovementPageLoadsAndWritesTheProductsChoice()
        {
            var model = Host.Model(Host.Engine());
            model.SetupLanguage = "en-US";
            model.Product = Products.CEREC;
            using (var user = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64))
            using (var key = user.CreateSubKey(CommonSettings))
            {
                // A stored 0 is an explicit opt-out, so loading must leave the agreement unchecked
                // rather than apply the default.
                key.SetValue("ParticipateSoftwareImprovement", 0, RegistryValueKind.DWord);
            }
            var page = new SiSoftwareImprovementViewModel();

            page.LoadedCommand.Execute(null);
            Assert.False(page.AgreementIsChecked);
            Assert.Contains("anonymous usage data", page.Document);

            // Checking the box is expected to write DWORD 1 into the common key of the current
            // product.
            page.SoftwareImprovementCommand.Execute(true);
            Assert.Equal(1, Participation(CommonSettings));

            // With no choice stored yet, the page opts in and writes it.
            model.Product = Products.CERECOrtho;
            using (var user = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64))
            {
                // Passing false means no exception is thrown when the key is already absent, so
                // each run reaches the "no stored choice" case.
                user.DeleteSubKeyTree(OrthoSettings, false);
            }
            page.LoadedCommand.Execute(null);
            Assert.True(page.AgreementIsChecked);
            Assert.Equal(1, Participation(OrthoSettings));
        }

        [Fact]
        public void SkipUninstallIsReadFromTheSetupKey()
        {
            using (var user = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64))
            using (var key = user.CreateSubKey(@"SOFTWARE\Evvovik Dental Systems\CADCAM\Setup"))
            {
                // The padded string is expected to read as true, so the reader trims it. The DWORD
                // 1 below is expected to read as false, so only a string value turns the flag on.
                key.SetValue("SkipUninstall", " true ");
                Assert.True(Host.Model(Host.Engine()).SkipUninstall);

                key.SetValue("SkipUninstall", 1, RegistryValueKind.DWord);
                Assert.False(Host.Model(Host.Engine()).SkipUninstall);

                // Removed so a later run or test starts without the flag.
                key.DeleteValue("SkipUninstall");
            }
        }

        [Fact]
        public void LauncherEventIsFoundOrTimesOut()
        {
            // The event is created unsignaled and manual-reset. OpenOrWait then finds it within
            // the 100 ms limit because it already exists.
            using (var launcher = NamedEvents.OpenOrCreate("RallaLinTestLauncher", false, EventResetMode.ManualReset))
            using (var found = NamedEvents.OpenOrWait("RallaLinTestLauncher", 100))
            {
                Assert.NotNull(found);
                launcher.Set();
                // Set on the creator's handle is seen through the opened handle, and manual reset
                // keeps it signaled, so a zero wait returns true.
                Assert.True(found.WaitOne(0));
            }

            // No one creates this name, so the lookup is expected to give up after 100 ms and
            // return null.
            Assert.Null(NamedEvents.OpenOrWait("RallaLinTestNoLauncher", 100));
        }
    }
}
