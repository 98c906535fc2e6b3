/*
 * Writes a chosen language and region into the configuration files of a product's GUI executables.
 * UpdateApplicationConfig maps the product to a classic executable path, a Win10 executable path
 * and one settings section name shared by both. It then runs the same edit once for each
 * executable: open its .config file, find the section under applicationSettings, replace the
 * Culture and Region values, and save. Each pass has its own try block, so a failure in one still
 * lets the other run, and no error reaches the caller.
 */
using System.Configuration;
using System.IO;

using RallaLin.Enums;

namespace RallaLin.Models
{
    internal class AlsaDexSettingsModel
    {
        /// <summary>
        /// Culture text written into the Culture setting; null or empty leaves that setting as it
        /// is.
        /// </summary>
        public string ApplicationLanguage { get; set; }

        /// <summary>
        /// Region text written into the Region setting; null or empty leaves that setting as it is.
        /// </summary>
        public string ApplicationRegion { get; set; }

        /// <summary>
        /// installFolder is the product root, and executables are looked for in its bin subfolder.
        /// For a root of C:\App the classic path becomes C:\App\bin\&lt;name&gt;.exe, and the file
        /// edited is that path plus .config.
        /// </summary>
        public void UpdateApplicationConfig(string installFolder, Products product)
        {
            // The empty defaults matter: a product value with no case below leaves both paths
            // empty, so both passes skip and no file is touched.
            string siGuiClientApplicationExeFilename = string.Empty;
            string siGuiClientApplicationExeFilename10 = string.Empty;
            string siGuiClientApplicationSectionName = string.Empty;

            // Both executables of a product share one section name, so the two passes differ only
            // in the file they open.
            switch (product)
            {
                case Products.CEREC:
                    siGuiClientApplicationExeFilename = Path.Combine(new[] { installFolder, "bin", "CEREC.exe" });
                    siGuiClientApplicationExeFilename10 = Path.Combine(new[] { installFolder, "bin", "CERECWin10.exe" });
                    siGuiClientApplicationSectionName = "SiCerecGUI.Properties.Settings";
                    break;
                case Products.CERECOrtho:
                    siGuiClientApplicationExeFilename = Path.Combine(new[] { installFolder, "bin", "CEREC Ortho.exe" });
                    siGuiClientApplicationExeFilename10 = Path.Combine(new[] { installFolder, "bin", "CEREC OrthoWin10.exe" });
                    siGuiClientApplicationSectionName = "SiCerecOrthoGUI.Properties.Settings";
                    break;
                case Products.CERECPremium:
                    siGuiClientApplicationExeFilename = Path.Combine(new[] { installFolder, "bin", "CEREC Premium.exe" });
                    siGuiClientApplicationExeFilename10 = Path.Combine(new[] { installFolder, "bin", "CEREC PremiumWin10.exe" });
                    siGuiClientApplicationSectionName = "SiCERECPremiumGUI.Properties.Settings";
                    break;
                case Products.CERECPremiumCAM:
                    siGuiClientApplicationExeFilename = Path.Combine(new[] { installFolder, "bin", "CEREC Premium CAM.exe" });
                    siGuiClientApplicationExeFilename10 = Path.Combine(new[] { installFolder, "bin", "CEREC Premium CAMWin10.exe" });
                    siGuiClientApplicationSectionName = "SiCERECPremiumStackGUI.Properties.Settings";
                    break;
                // Calronor has only a Win10 executable; the empty classic filename makes the first
                // block skip itself.
                case Products.Calronor:
                    siGuiClientApplicationExeFilename10 = Path.Combine(new[] { installFolder, "bin", "MyCrown DesignWin10.exe" });
                    siGuiClientApplicationSectionName = "SiCalronorGUI.Properties.Settings";
                    break;
                case Products.inLab:
                    siGuiClientApplicationExeFilename = Path.Combine(new[] { installFolder, "bin", "inLab.exe" });
                    siGuiClientApplicationExeFilename10 = Path.Combine(new[] { installFolder, "bin", "inLabWin10.exe" });
                    siGuiClientApplicationSectionName = "SiInLabGUI.Properties.Settings";
                    break;
                case Products.inLabCAM:
                    siGuiClientApplicationExeFilename = Path.Combine(new[] { installFolder, "bin", "inLab CAM.exe" });
                    siGuiClientApplicationExeFilename10 = Path.Combine(new[] { installFolder, "bin", "inLab CAMWin10.exe" });
                    siGuiClientApplicationSectionName = "SiInLabStackGUI.Properties.Settings";
                    break;
                case Products.EvvovikConnect:
                    siGuiClientApplicationExeFilename = Path.Combine(new[] { installFolder, "bin", "Evvovik Connect.exe" });
                    siGuiClientApplicationExeFilename10 = Path.Combine(new[] { installFolder, "bin", "Evvovik ConnectWin10.exe" });
                    siGuiClientApplicationSectionName = "SiCerecConnectGUI.Properties.Settings";
                    break;
            }

            // Main GUI Language & Region
            try
            {
                if (!string.IsNullOrEmpty(siGuiClientApplicationExeFilename))
                {
                    // If the file cannot be opened, or the section is absent or of another type,
                    // or a Culture or Region setting is missing, a later step throws and the empty
                    // catch ends this pass without saving.
                    Configuration siGuiClientConfiguration = ConfigurationManager.OpenExeConfiguration(siGuiClientApplicationExeFilename);

                    // Manually deserialize configuration section
                    ClientSettingsSection siGuiClientSettingsSection = siGuiClientConfiguration.GetSectionGroup("applicationSettings").Sections[siGuiClientApplicationSectionName] as ClientSettingsSection;

                    // Only the inner XML of the stored value is replaced, so the setting keeps its
                    // name and serializeAs attribute.
                    if (!string.IsNullOrEmpty(this.ApplicationLanguage))
                    {
                        siGuiClientSettingsSection.Settings.Get("Culture").Value.ValueXml.InnerXml = this.ApplicationLanguage;
                    }

                    if (!string.IsNullOrEmpty(this.ApplicationRegion))
                    {
                        siGuiClientSettingsSection.Settings.Get("Region").Value.ValueXml.InnerXml = this.ApplicationRegion;
                    }

                    // ForceSave makes Save write this section whether or not the configuration
                    // system counts the direct XML edit as a change.
                    siGuiClientSettingsSection.SectionInformation.ForceSave = true;
                    siGuiClientConfiguration.Save();
                }
            }
            catch { }

            // Win10 specific GUI Language & Region 
            try
            {
                // Same steps as the classic pass, applied to the Win10 executable. This pass still
                // runs when the classic pass failed or was skipped, as with a product that sets
                // only this path.
                if (!string.IsNullOrEmpty(siGuiClientApplicationExeFilename10))
                {
                    Configuration siGuiClientConfiguration10 = ConfigurationManager.OpenExeConfiguration(siGuiClientApplicationExeFilename10);

                    // Manually deserialize configuration section
                    ClientSettingsSection siGuiClientSettingsSection10 = siGuiClientConfiguration10.GetSectionGroup("applicationSettings").Sections[siGuiClientApplicationSectionName] as ClientSettingsSection;

                    if (!string.IsNullOrEmpty(this.ApplicationLanguage))
                    {
                        siGuiClientSettingsSection10.Settings.Get("Culture").Value.ValueXml.InnerXml = this.ApplicationLanguage;
                    }

                    if (!string.IsNullOrEmpty(this.ApplicationRegion))
                    {
                        siGuiClientSettingsSection10.Settings.Get("Region").Value.ValueXml.InnerXml = this.ApplicationRegion;
                    }

                    // Saving here touches only the Win10 file; the earlier pass has already
                    // settled whether the classic file was written.
                    siGuiClientSettingsSection10.SectionInformation.ForceSave = true;
                    siGuiClientConfiguration10.Save();
                }
            }
            catch { }
        }
    }
}
