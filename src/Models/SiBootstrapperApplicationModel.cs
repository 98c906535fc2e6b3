using RallaLin.Enums;
using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Xml.Linq;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Microsoft.Win32;
using System.Diagnostics;
using RallaLin;
using System.Threading;

namespace RallaLin.Models
{
    /// <summary>
    /// Holds the state that the engine callbacks below write and that notification receivers can
    /// read: detection starts from the constructor, while planning and applying start only when
    /// PlanAction is called.
    /// </summary>
    class SiBootstrapperApplicationModel
    {

        #region fields

        /// <summary>
        /// Parent window handle passed to Engine.Apply; it stays IntPtr.Zero unless SetWindowHandle
        /// runs before planning completes, because PlanComplete calls Apply straight away.
        /// </summary>
        private IntPtr hwnd = IntPtr.Zero;

        #endregion

        #region CT - DT

        // constructor
        public SiBootstrapperApplicationModel(SiBootstrapperApplication bootstrapperApplication)
        {
            //define some params need

            this.BootstrapperApplication = bootstrapperApplication;
            // The command carries the LaunchAction and Display mode that RunMode and DisplayMode
            // expose, so every planning and UI decision below depends on how the bundle was
            // launched.
            this.BootstrapperApplicationCommand = bootstrapperApplication.Command;
            this.hwnd = IntPtr.Zero;
            // MaxProgress starts at 1 and PlanComplete subtracts that 1 again, so after planning
            // it equals the number of packages SetPackagePlannedState counted; for example two
            // counted packages give 1 + 2 - 1 = 2.
            this.MaxProgress = 1;
            this.Progress = 0;
            this.ProgressText = string.Empty;
            this.LaunchRequested = false;
            this.UninstallRequested = false;
            this.UseDefaultDataPathes = false;
            this.ShowDisclaimer = false;
            this.DetectFinished = false;
            this.LicenseCheckState = Enums.LicenseCheckState.unkown;
            this.LicenseCheckResult = Enums.LicenseCheckResult.unkown;
            this.IsLicenseManagerRunning = false;
            // WixBundleInstalled is the Burn built-in variable that is 1 when this same bundle is
            // already installed; IsReinstall is set here, before DetectCurrentState, because the
            // related-bundle handler and the planner read it.
            if (this.BootstrapperApplication.Engine.NumericVariables["WixBundleInstalled"] == 1)
            {
                LogMessage("Reinstallation detected!");
                this.IsReinstall = true;
            }
            else
            {
                this.IsReinstall = false;
            }
            //run some functions
            PopulateModels();
            checkRegistryOptions();
            // Detection is started last; its results come in through the event handlers, and
            // DetectFinished becomes true only when DetectComplete fires.
            DetectCurrentState();
        }

        #endregion

        #region properties

        public SiBootstrapperApplication BootstrapperApplication { get; private set; }
        public Command BootstrapperApplicationCommand { get; private set; }
        /// <summary>
        /// The launch action from the command line; PlanAction and SetPackagePlannedState both
        /// branch on it.
        /// </summary>
        public LaunchAction RunMode
        {
            get
            {
                return this.BootstrapperApplicationCommand.Action;
            }
        }
        /// <summary>
        /// In any display mode other than Full or Passive the Messenger notifications below are
        /// skipped, and ApplyComplete quits the engine itself.
        /// </summary>
        public Display DisplayMode
        {
            get
            {
                return this.BootstrapperApplicationCommand.Display;
            }
        }
        public Version InstalledCodemeterVersion { get; set; }
        public Boolean IsCodemeterInstalling { get; set; }
        public Boolean IsCodemeterInstalled { get; set; }
        public LicenseCheckResult LicenseCheckResult { get; set; }
        public LicenseCheckState LicenseCheckState { get; set; }
        public Boolean IsLicenseManagerRunning { get; set; }
        /// <summary>
        /// Burn's status code from ApplyComplete; outside Full and Passive display it becomes the
        /// exit code passed to Engine.Quit.
        /// </summary>
        public Int32 FinalResult { get; set; }
        /// <summary>
        /// Set by ApplyComplete for either restart outcome and read by OnShutdown to request a
        /// restart.
        /// </summary>
        public Boolean IsRebootNeeded { get; set; }
        public Boolean LaunchRequested { get; set; }
        public Boolean UninstallRequested { get; set; }
        /// <summary>
        /// Set to true by checkRegistryOptions only for a string registry value equal to TRUE.
        /// </summary>
        public Boolean SkipUninstall { get; set; }
        /// <summary>
        /// Set true by CheckDefaultDirectories when the machine-wide defaults key supplies at least
        /// one folder; after the constructor nothing sets it back to false.
        /// </summary>
        public Boolean UseDefaultDataPathes { get; set; }
        public Boolean ShowDisclaimer { get; set; }
        public Boolean IsBetaSetup { get; set; }
        public Boolean IsReinstall { get; set; }
        public Boolean IsUpgrade { get; set; }
        public Boolean IsUpdate { get; set; }
        public Boolean IsMaterialpack { get; set; }
        /// <summary>
        /// Becomes true only in DetectComplete, after every related bundle and package result has
        /// been recorded.
        /// </summary>
        public Boolean DetectFinished { get; set; }
        public String ProgressText { get; set; }
        public Int32 MaxProgress { get; set; }
        public Int32 Progress { get; set; }
        public Products Product { get; set; }
        public String SetupLanguage { get; set; }
        public String ProgramFilesFolderPath { get; set; }
        public String InstallRootPath { get; set; }
        public String InstallPath { get; set; }
        public String DataFolderPath { get; set; }
        public String CamDataFolderPath { get; set; }
        public String CamArchiveFolderPath { get; set; }
        public String CommonDataFolderPath { get; set; }
        public String OldDataFolderPath { get; set; }
        public String OldCamDataFolderPath { get; set; }
        public String OldCamArchiveFolderPath { get; set; }
        public String OldCommonDataFolderPath { get; set; }
        public Boolean DeleteDataFolder { get; set; }
        public Boolean DeleteCamdataFolder { get; set; }
        public Boolean DeleteCamArchiveFolder { get; set; }
        public Boolean DeleteCommondataFolder { get; set; }
        public Boolean DeleteLogsFolder { get; set; }

        /// <summary>
        /// Bundle identity read by PopulateModels; the Id and UpgradeCode are upper-cased, the
        /// display name is kept as written.
        /// </summary>
        public String BundleProductCode { get; private set; }
        public String BundleUpgradeCode { get; private set; }
        public String BundleDisplayName { get; private set; }
        public String BundleTag { get; private set; }
        /// <summary>
        /// Filled by HandleExistingBundleDetected; when several related bundles are reported, each
        /// call overwrites these, so they describe the last one.
        /// </summary>
        public Version DetectedBundleVersion { get; private set; }
        public String DetectedBundleProductCode { get; private set; }
        /// <summary>
        /// Product code of a related bundle in the version ranges checked by
        /// HandleExistingBundleDetected, set together with UninstallRequested.
        /// </summary>
        public String UninstallBundleProductCode { get; private set; }
        public RelatedOperation DetectedBundleOperation { get; private set; }

        /// <summary>
        /// Arguments the engine passed through to the bootstrapper application, fetched from the
        /// command on each read.
        /// </summary>
        public IEnumerable<String> CommandLine
        {
            get
            {
                return this.BootstrapperApplicationCommand.GetCommandLineArgs();
            }
        }

        /// <summary>
        /// One model per package listed in the bundle data, keyed by PackageID; detection fills
        /// CurrentState and planning fills RequestedState.
        /// </summary>
        public List<SiPackageModel> Packages { get; private set; }

        #endregion

        #region methods

        public void SetWindowHandle(Window view)
        {
            // EnsureHandle creates the Win32 handle even if the window has not been shown yet, so
            // this can run before the view is displayed.
            this.hwnd = new WindowInteropHelper(view).EnsureHandle();
        }
        #region Planning and execution

        /// <summary>
        /// For an Install launch the detection flags decide, with a major upgrade winning over a
        /// reinstall, a reinstall over a service-pack update and a plain install last; a reinstall
        /// is planned exactly like a Repair launch. Any other LaunchAction plans nothing, so no
        /// Apply follows. Call it once per run: the PlanPackageBegin subscription is not removed
        /// after planning, so a second call would run SetPackagePlannedState twice per package and
        /// count each twice.
        /// </summary>
        public void PlanAction()
        {
            switch (this.RunMode)
            {
                case LaunchAction.Install:
                    if (this.IsUpgrade)
                    {
                        PlanMajorUpgrade();
                    }
                    else if (this.IsReinstall)
                    {
                        PlanRepair();
                    }
                    else if (this.IsUpdate)
                    {
                        PlanUpdate();
                    }
                    else
                    {
                        PlanInstall();
                    }
                    break;

                case LaunchAction.Uninstall:
                    PlanUninstall();
                    break;

                case LaunchAction.Repair:
                    PlanRepair();
                    break;
            }
        }


        /// <summary>
        /// Appends the current data folder paths as key=value lines to bin\appinit.path under
        /// InstallPath, so InstallPath and the four folder paths must be resolved first. The
        /// [Setup] header is written only when the file did not exist before; an existing file
        /// keeps its content and gets the new lines at its end. The writer uses UTF-16
        /// (Encoding.Unicode), and any failure, such as a null InstallPath or a missing bin folder,
        /// is swallowed with nothing written.
        /// </summary>
        public void CreateAppinitFile()
        {
            try
            {
                var saapp = Path.Combine(InstallPath, "bin", "appinit.path");
                var fi = new FileInfo(saapp);
                // Captured before the writer opens, because opening in append mode creates the
                // file and would hide whether it was new.
                var writeAdditionalImformation = fi.Exists;
                using (var file = new StreamWriter(saapp, true, Encoding.Unicode))
                {
                    String myString = String.Empty;
                    if (!writeAdditionalImformation)
                    {
                        myString = @"[Setup]";
                        file.WriteLine(myString);
                    }
                    // Null or empty paths produce no line, so a product without, say, a CAM
                    // archive folder writes only the keys it has.
                    if (!String.IsNullOrEmpty(DataFolderPath))
                    {
                        myString = string.Format("DataDir={0}", DataFolderPath);
                        file.WriteLine(myString);
                    }
                    if (!String.IsNullOrEmpty(CamDataFolderPath))
                    {
                        myString = string.Format("CAMdataDir={0}", CamDataFolderPath);
                        file.WriteLine(myString);
                    }
                    if (!String.IsNullOrEmpty(CamArchiveFolderPath))
                    {
                        myString = string.Format("CAMarchiveDir={0}", CamArchiveFolderPath);
                        file.WriteLine(myString);
                    }
                    if (!String.IsNullOrEmpty(CommonDataFolderPath))
                    {
                        myString = string.Format("CommonDataDir={0}", CommonDataFolderPath);
                        file.WriteLine(myString);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Writes the four Old*FolderPath values into appinit.path inside a fixed folder under the
        /// user's temp directory, creating the folder when needed. ResolvePathes calls it once
        /// those Old paths are derived; errors are swallowed.
        /// </summary>
        public void CreateOldAppinitFile()
        {
            try
            {
                var DatabaseCopyFolder = new DirectoryInfo(Path.Combine(Path.GetTempPath(), "Evvovik_CADCAM_Configdata"));
                if (!DatabaseCopyFolder.Exists)
                {
                    DatabaseCopyFolder.Create();
                }
                var saapp = Path.Combine(Path.GetTempPath(), "Evvovik_CADCAM_Configdata", "appinit.path");
                var fileinfo = new FileInfo(saapp);
                if (fileinfo.Exists)
                {
                    // Deleting first makes the append-mode writer below start from an empty file,
                    // so unlike CreateAppinitFile the header is always written and no earlier
                    // lines survive.
                    fileinfo.Delete();
                }
                String myString = String.Empty;
                using (var file = new StreamWriter(saapp, true, Encoding.Unicode))
                {
                    myString = @"[Setup]";
                    file.WriteLine(myString);
                    if (!String.IsNullOrEmpty(OldDataFolderPath))
                    {
                        myString = string.Format("OldDataDir={0}", OldDataFolderPath);
                        file.WriteLine(myString);
                    }
                    if (!String.IsNullOrEmpty(OldCamDataFolderPath))
                    {
                        myString = string.Format("OldCAMdataDir={0}", OldCamDataFolderPath);
                        file.WriteLine(myString);
                    }
                    if (!String.IsNullOrEmpty(OldCamArchiveFolderPath))
                    {
                        myString = string.Format("OldCAMarchiveDir={0}", OldCamArchiveFolderPath);
                        file.WriteLine(myString);
                    }
                    if (!String.IsNullOrEmpty(OldCommonDataFolderPath))
                    {
                        myString = string.Format("OldCommonDataDir={0}", OldCommonDataFolderPath);
                        file.WriteLine(myString);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Grants the built-in Users group full control, inherited by subkeys, on the product's
        /// HKLM settings key in the 64-bit registry view. If the key opens for writing the rule is
        /// applied to it; if access is denied only a log line is written; any other failure,
        /// including the NullReferenceException when OpenSubKey returns null for a missing key,
        /// creates the key and applies the same rule. Failures of that fallback are swallowed by
        /// the outer catch.
        /// </summary>
        public void SetupDefaultRegkey()
        {
            try
            {
                var subpath = string.Empty;
                // One product gets its own settings root; every other product shares the default
                // root.
                switch (Product)
                {
                    case Products.Calronor:
                        subpath = @"Software\CALRONOR Dental";
                        break;
                    default:
                        subpath = @"Software\Evvovik Dental Systems\CADCAM";
                        break;
                }

                var context = new PrincipalContext(ContextType.Machine);
                var sid = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
                // The well-known SID is translated to its account name, so the rule names the
                // group correctly even where Windows shows it under a localized name.
                var ntAccount = sid.Translate(typeof(NTAccount)) as NTAccount;
                var registrySecurity = new RegistrySecurity();
                registrySecurity.AddAccessRule(new RegistryAccessRule(ntAccount.ToString(), RegistryRights.FullControl,
                    InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow));
                try
                {
                    // The explicit Registry64 view reaches the 64-bit key even when this process
                    // runs as 32-bit.
                    RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(subpath, true).SetAccessControl(registrySecurity);
                    LogMessage("HKLM Default Key rights updated!");
                }
                catch (UnauthorizedAccessException)
                {
                    LogMessage("HKLM Default Key Access denied. Not enough rights!");
                }
                catch
                {
                    RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).CreateSubKey(subpath, RegistryKeyPermissionCheck.ReadWriteSubTree).SetAccessControl(registrySecurity);
                    LogMessage("HKLM Default Key with added rights created!");
                }
            }
            catch { }
        }

        /// <summary>
        /// Fills the install and data folder properties from engine string variables and writes the
        /// install paths it derives back into the engine, so the engine and this model hold the
        /// same values. If reading any of the first seven variables throws, the method returns with
        /// whatever was set so far and derives nothing. Afterwards each step only fills gaps,
        /// except the RCInstallPath branch, which replaces all five install and data paths.
        /// </summary>
        public void ResolvePathes()
        {
            try
            {
                this.InstallRootPath = this.BootstrapperApplication.Engine.StringVariables["InstallRootPath"];
                this.InstallPath = this.BootstrapperApplication.Engine.StringVariables["InstallPath"];
                this.DataFolderPath = this.BootstrapperApplication.Engine.StringVariables["DataFolderPath"];
                this.CamDataFolderPath = this.BootstrapperApplication.Engine.StringVariables["CamDataFolderPath"];
                this.CamArchiveFolderPath = this.BootstrapperApplication.Engine.StringVariables["CamArchiveFolderPath"];
                this.CommonDataFolderPath = this.BootstrapperApplication.Engine.StringVariables["CommonDataFolderPath"];
                this.ProgramFilesFolderPath = this.BootstrapperApplication.Engine.StringVariables["ProgramFiles6432Folder"];
            }
            catch
            {
                return;
            }

            // An earlier install location is used only when it contains \CADCAM\ (case-sensitive,
            // backslashes on both sides): the root is three directory levels up, so
            // X:\Root\CADCAM\App\bin gives X:\Root, and InstallPath becomes
            // X:\Root\CADCAM\<ApplicationDirectory> with Data, CAMdata, CAMarchive and CommonData
            // beneath it.
            if (this.BootstrapperApplication.Engine.StringVariables.Contains("RCInstallPath"))
            {
                var rcOldPath = this.BootstrapperApplication.Engine.StringVariables["RCInstallPath"];
                if (rcOldPath.Contains(@"\CADCAM\"))
                {
                    var di = new DirectoryInfo(rcOldPath);
                    var di2 = di.Parent.Parent.Parent;
                    this.InstallRootPath = di2.FullName;
                    this.BootstrapperApplication.Engine.StringVariables["InstallRootPath"] = this.InstallRootPath;
                    // INSTALLFOLDER is kept equal to InstallRootPath wherever the root is set,
                    // here and in the default below.
                    this.BootstrapperApplication.Engine.StringVariables["INSTALLFOLDER"] = this.InstallRootPath;
                    this.InstallPath = Path.Combine(InstallRootPath, "CADCAM", this.BootstrapperApplication.Engine.StringVariables["ApplicationDirectory"]);
                    this.BootstrapperApplication.Engine.StringVariables["InstallPath"] = this.InstallPath;
                    this.DataFolderPath = Path.Combine(InstallPath, "Data");
                    this.BootstrapperApplication.Engine.StringVariables["DataFolderPath"] = this.DataFolderPath;
                    this.CamDataFolderPath = Path.Combine(InstallPath, "CAMdata");
                    this.BootstrapperApplication.Engine.StringVariables["CamDataFolderPath"] = this.CamDataFolderPath;
                    this.CamArchiveFolderPath = Path.Combine(InstallPath, "CAMarchive");
                    this.BootstrapperApplication.Engine.StringVariables["CamArchiveFolderPath"] = this.CamArchiveFolderPath;
                    this.CommonDataFolderPath = Path.Combine(InstallPath, "CommonData");
                    this.BootstrapperApplication.Engine.StringVariables["CommonDataFolderPath"] = this.CommonDataFolderPath;
                }
            }

            // The old data folders sit one level above the recorded path: X:\Root\CADCAM\App\bin
            // gives X:\Root\CADCAM\App\Data and so on. They go only into the Old* properties and
            // the temp appinit.path, not into engine variables.
            if (this.BootstrapperApplication.Engine.StringVariables.Contains("OldInstallPath"))
            {
                var oldPath = this.BootstrapperApplication.Engine.StringVariables["OldInstallPath"];
                if (oldPath.Contains(@"\CADCAM\"))
                {
                    var di = new DirectoryInfo(oldPath);
                    var di2 = di.Parent;
                    this.OldDataFolderPath = Path.Combine(di2.FullName, "Data");
                    this.OldCamDataFolderPath = Path.Combine(di2.FullName, "CAMdata");
                    this.OldCamArchiveFolderPath = Path.Combine(di2.FullName, "CAMarchive");
                    this.OldCommonDataFolderPath = Path.Combine(di2.FullName, "CommonData");

                    this.CreateOldAppinitFile();
                }
            }

            // Default root: ProgramFiles6432Folder, the Burn built-in for the 64-bit Program Files
            // on a 64-bit system, joined with CompanyDirectory.
            if (string.IsNullOrEmpty(this.InstallRootPath))
            {
                var temp = Path.Combine(this.BootstrapperApplication.Engine.StringVariables["ProgramFiles6432Folder"], this.BootstrapperApplication.Engine.StringVariables["CompanyDirectory"]);
                this.InstallRootPath = temp;
                this.BootstrapperApplication.Engine.StringVariables["InstallRootPath"] = this.InstallRootPath;
                this.BootstrapperApplication.Engine.StringVariables["INSTALLFOLDER"] = this.InstallRootPath;
            }

            // The default InstallPath for one product has no CADCAM level; every other product
            // uses <ProgramFiles>\<Company>\CADCAM\<Application>. These defaults are rebuilt from
            // the engine variables, so a root taken from the InstallRootPath variable does not
            // move them.
            if (string.IsNullOrEmpty(this.InstallPath))
            {
                if (this.Product == Products.Calronor)
                {
                    var temp = Path.Combine(this.BootstrapperApplication.Engine.StringVariables["ProgramFiles6432Folder"], this.BootstrapperApplication.Engine.StringVariables["CompanyDirectory"], this.BootstrapperApplication.Engine.StringVariables["ApplicationDirectory"]);
                    this.InstallPath = temp;
                    this.BootstrapperApplication.Engine.StringVariables["InstallPath"] = this.InstallPath;
                }
                else
                {
                    var temp = Path.Combine(this.BootstrapperApplication.Engine.StringVariables["ProgramFiles6432Folder"], this.BootstrapperApplication.Engine.StringVariables["CompanyDirectory"], "CADCAM", this.BootstrapperApplication.Engine.StringVariables["ApplicationDirectory"]);
                    this.InstallPath = temp;
                    this.BootstrapperApplication.Engine.StringVariables["InstallPath"] = this.InstallPath;
                }
            }

            // Data folder defaults exist for six products only; for any other product
            // DataFolderPath stays empty and CreateAppinitFile writes no DataDir line. Unlike the
            // install paths, these folder defaults stay on the model here, and
            // CheckDefaultDirectories is what writes them to the engine.
            if (string.IsNullOrEmpty(this.DataFolderPath))
            {
                string tempPath = string.Empty;
                switch (this.Product)
                {
                    case Enums.Products.Calronor:
                        tempPath = Path.Combine(this.BootstrapperApplication.Engine.StringVariables["ProgramFiles6432Folder"], this.BootstrapperApplication.Engine.StringVariables["CompanyDirectory"], this.BootstrapperApplication.Engine.StringVariables["ApplicationDirectory"], "Data");
                        this.DataFolderPath = tempPath;
                        break;
                    case Products.CEREC:
                    case Products.CERECPremium:
                    case Products.CERECOrtho:
                    case Products.EvvovikConnect:
                    case Products.inLab:
                        tempPath = Path.Combine(this.BootstrapperApplication.Engine.StringVariables["ProgramFiles6432Folder"], this.BootstrapperApplication.Engine.StringVariables["CompanyDirectory"], "CADCAM", this.BootstrapperApplication.Engine.StringVariables["ApplicationDirectory"], "Data");
                        this.DataFolderPath = tempPath;
                        break;
                    default:
                        break;
                }
            }

            // Only four products get a default CAM data folder.
            if (string.IsNullOrEmpty(this.CamDataFolderPath))
            {
                string tempPath = string.Empty;
                switch (this.Product)
                {
                    case Products.CERECPremium:
                    case Products.CERECPremiumCAM:
                    case Products.inLab:
                    case Products.inLabCAM:
                        tempPath = Path.Combine(this.BootstrapperApplication.Engine.StringVariables["ProgramFiles6432Folder"], this.BootstrapperApplication.Engine.StringVariables["CompanyDirectory"], "CADCAM", this.BootstrapperApplication.Engine.StringVariables["ApplicationDirectory"], "CAMdata");
                        this.CamDataFolderPath = tempPath;
                        break;
                    default:
                        break;
                }
            }

            // A default CAM archive folder exists for one product only.
            if (string.IsNullOrEmpty(this.CamArchiveFolderPath))
            {
                string tempPath = string.Empty;
                Products thisProduct = this.Product;
                switch (thisProduct)
                {
                    case Products.inLabCAM:
                        tempPath = Path.Combine(this.BootstrapperApplication.Engine.StringVariables["ProgramFiles6432Folder"], this.BootstrapperApplication.Engine.StringVariables["CompanyDirectory"], "CADCAM", this.BootstrapperApplication.Engine.StringVariables["ApplicationDirectory"], "CAMarchive");
                        this.CamArchiveFolderPath = tempPath;
                        break;
                    default:
                        break;
                }
            }

            // As with the archive folder, only one product gets a default common data folder.
            if (string.IsNullOrEmpty(this.CommonDataFolderPath))
            {
                string tempPath = string.Empty;
                Products thisProduct = this.Product;
                switch (thisProduct)
                {
                    case Products.inLabCAM:
                        tempPath = Path.Combine(this.BootstrapperApplication.Engine.StringVariables["ProgramFiles6432Folder"], this.BootstrapperApplication.Engine.StringVariables["CompanyDirectory"], "CADCAM", this.BootstrapperApplication.Engine.StringVariables["ApplicationDirectory"], "CommonData");
                        this.CommonDataFolderPath = tempPath;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Lets a machine-wide defaults key override the data folders: the current paths are saved,
        /// the four properties cleared, and each string value found under the product's
        /// SetupDefaults key in the 64-bit HKLM view replaces one of them. A property with no
        /// registry value, or a value that is not a string, falls back to its saved path. All four
        /// results are then written to the engine, so this belongs after ResolvePathes, whose
        /// defaults it keeps where the registry has none.
        /// </summary>
        public void CheckDefaultDirectories()
        {
            try
            {
                var subpath = string.Empty;
                var tempDataFolderPath = this.DataFolderPath;
                var tempCamDataFolderPath = this.CamDataFolderPath;
                var tempCamArchiveFolderPath = this.CamArchiveFolderPath;
                var tempCommonDataFolderPath = this.CommonDataFolderPath;

                // Each product maps to its own SetupDefaults subkey, and a product not listed here
                // leaves subpath empty.
                switch (this.Product)
                {
                    case Products.CEREC:
                        subpath = Path.Combine(@"Software\Evvovik Dental Systems\SetupDefaults\", "CEREC");
                        break;
                    case Products.CERECOrtho:
                        subpath = Path.Combine(@"Software\Evvovik Dental Systems\SetupDefaults\", "CERECOrtho");
                        break;
                    case Products.CERECPremium:
                        subpath = Path.Combine(@"Software\Evvovik Dental Systems\SetupDefaults\", "CERECPremium");
                        break;
                    case Products.CERECPremiumCAM:
                        subpath = Path.Combine(@"Software\Evvovik Dental Systems\SetupDefaults\", "CERECPremiumCAM");
                        break;
                    case Products.Calronor:
                        subpath = Path.Combine(@"Software\CALRONOR Dental\SetupDefaults\", "CALRONOR");
                        break;
                    case Products.inLab:
                        subpath = Path.Combine(@"Software\Evvovik Dental Systems\SetupDefaults\", "inLab");
                        break;
                    case Products.inLabCAM:
                        subpath = Path.Combine(@"Software\Evvovik Dental Systems\SetupDefaults\", "inLabCAM");
                        break;
                    case Products.EvvovikConnect:
                        subpath = Path.Combine(@"Software\Evvovik Dental Systems\SetupDefaults\", "EvvovikConnect");
                        break;
                }
                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (RegistryKey key = localKey.OpenSubKey(subpath, false))
                {
                    this.DataFolderPath = null;
                    this.CamDataFolderPath = null;
                    this.CamArchiveFolderPath = null;
                    this.CommonDataFolderPath = null;
                    // A missing key leaves all four null, so every path falls back below and
                    // UseDefaultDataPathes stays unchanged.
                    if (key != null)
                    {
                        this.DataFolderPath = key.GetValue("Data") as string;
                        this.CamDataFolderPath = key.GetValue("CAMData") as string;
                        this.CamArchiveFolderPath = key.GetValue("CAMarchive") as string;
                        this.CommonDataFolderPath = key.GetValue("CommonData") as string;
                    }
                    // For example a key holding only Data sets DataFolderPath from the registry,
                    // keeps the other three from before, and still sets UseDefaultDataPathes.
                    if (this.DataFolderPath != null || this.CamDataFolderPath != null || this.CamArchiveFolderPath != null || this.CommonDataFolderPath != null)
                    {
                        this.UseDefaultDataPathes = true;
                    }
                }
                if (this.DataFolderPath == null)
                {
                    this.DataFolderPath = tempDataFolderPath;
                }
                if (this.CamDataFolderPath == null)
                {
                    this.CamDataFolderPath = tempCamDataFolderPath;
                }
                if (this.CamArchiveFolderPath == null)
                {
                    this.CamArchiveFolderPath = tempCamArchiveFolderPath;
                }
                if (this.CommonDataFolderPath == null)
                {
                    this.CommonDataFolderPath = tempCommonDataFolderPath;
                }
                // Written back even when unchanged, so the engine also receives folder defaults
                // that ResolvePathes set only on the model.
                this.BootstrapperApplication.Engine.StringVariables["DataFolderPath"] = this.DataFolderPath;
                this.BootstrapperApplication.Engine.StringVariables["CamDataFolderPath"] = this.CamDataFolderPath;
                this.BootstrapperApplication.Engine.StringVariables["CamArchiveFolderPath"] = this.CamArchiveFolderPath;
                this.BootstrapperApplication.Engine.StringVariables["CommonDataFolderPath"] = this.CommonDataFolderPath;
            }
            catch { }
        }

        /// <summary>
        /// Opens or creates the product's per-user settings key in the 64-bit HKCU view and stores
        /// the checkbox as a DWORD, 1 when checked and 0 otherwise. Two products use their own key
        /// and all others a shared one. Errors are swallowed, so a failed write leaves the previous
        /// value in place.
        /// </summary>
        public void ToggleSoftwareImprovementKey(bool isChecked)
        {
            try
            {
                using (RegistryKey rk = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64))
                {
                    string subkey = string.Empty;
                    switch (Product)
                    {
                        case Enums.Products.CERECOrtho:
                            subkey = @"Software\Evvovik Dental Systems\CADCAM\CEREC Ortho\Settings";
                            break;
                        case Enums.Products.Calronor:
                            subkey = @"Software\CALRONOR Dental\CADCAM\MyCrown Design\Settings";
                            break;
                        default:
                            subkey = @"Software\Evvovik Dental Systems\CADCAM\Common\Settings";
                            break;
                    }
                    if (String.IsNullOrEmpty(subkey))
                    {
                        return;
                    }

                    // CreateSubKey opens the key when it already exists, so repeated toggles
                    // overwrite the same value.
                    using (RegistryKey sk = rk.CreateSubKey(subkey))
                    {
                        if (isChecked)
                        {
                            sk.SetValue("ParticipateSoftwareImprovement", 1, RegistryValueKind.DWord);
                        }
                        else
                        {
                            sk.SetValue("ParticipateSoftwareImprovement", 0, RegistryValueKind.DWord);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// For two products sets the engine string variable DARKTHEME to "true"; for any other
        /// product the variable keeps whatever value the bundle gave it.
        /// </summary>
        public void ConfigureAutoUpdate()
        {
            try
            {
                switch (this.Product)
                {
                    case Products.inLab:
                    case Products.inLabCAM:
                        this.BootstrapperApplication.Engine.StringVariables["DARKTHEME"] = "true";
                        break;
                    default:
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Marks the check as running and notifies the view before the worker starts, so the view
        /// can show that state while checkLicenseStatus runs on a new foreground thread and the
        /// caller returns at once.
        /// </summary>
        public void CheckLicenseStatus()
        {
            this.LicenseCheckState = Enums.LicenseCheckState.CheckLicenses;
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessage("updateLicenseCheckView"));
            Thread thread = new Thread(new ThreadStart(this.checkLicenseStatus));
            thread.Start();
        }

        /// <summary>
        /// IsLicenseManagerRunning guards against a second launch: while it is true further calls
        /// do nothing, and runLicenseManager clears it after the tool exits. The flag is set on the
        /// calling thread before the worker starts, so two quick calls from that thread cannot both
        /// pass.
        /// </summary>
        public void RunLicenseManager()
        {
            if (!IsLicenseManagerRunning)
            {
                this.IsLicenseManagerRunning = true;
                Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessage("updateLicenseCheckView"));
                Thread thread = new Thread(new ThreadStart(this.runLicenseManager));
                thread.Start();
            }
        }

        #endregion

        #region log

        /// <summary>
        /// Logs at Standard level through the Burn engine, so messages land in the bundle log
        /// alongside the engine's own.
        /// </summary>
        public void LogMessage(string logMessage)
        {
            this.BootstrapperApplication.Engine.Log(LogLevel.Standard, logMessage);
        }


        /// <summary>
        /// Same as above with a caller-chosen level, for example Verbose for details that only show
        /// in verbose logs.
        /// </summary>
        public void LogMessage(LogLevel logLevel, string logMessage)
        {
            this.BootstrapperApplication.Engine.Log(logLevel, logMessage);
        }

            #endregion

        #endregion

        #region private methods
        #region populate models

        /// <summary>
        /// Reads BootstrapperApplicationData.xml from the folder of this assembly and parses it in
        /// the WiX 2010 bootstrapper data namespace. Packages gets one SiPackageModel per
        /// WixPackageProperties element with a Package attribute, each starting as
        /// PackageState.Unknown until detection reports it. A missing file or missing
        /// WixBundleProperties element throws out of the constructor.
        /// </summary>
        private void PopulateModels()
        {
            XNamespace ns = @"http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData";

            XElement root = null;

            using (StreamReader sr = new StreamReader(Path.Combine(Path.GetDirectoryName(this.GetType().Assembly.Location), "BootstrapperApplicationData.xml")))
            {
                root = XDocument.Parse(sr.ReadToEnd()).Element(ns + "BootstrapperApplicationData");
            }
            BundleProductCode = root.Element(ns + "WixBundleProperties").Attribute("Id").Value.ToUpper();
            BundleUpgradeCode = root.Element(ns + "WixBundleProperties").Attribute("UpgradeCode").Value.ToUpper();
            BundleDisplayName = root.Element(ns + "WixBundleProperties").Attribute("DisplayName").Value;
            // BundleTag comes from the engine's WixBundleTag variable;
            // HandleExistingBundleDetected looks in it for a service pack marker.
            BundleTag = this.BootstrapperApplication.Engine.StringVariables["WixBundleTag"];

            Packages = new List<SiPackageModel>();
            foreach (XElement wixPackage in root.Descendants(ns + "WixPackageProperties").Where(pkg => pkg.Attribute("Package") != null))
            {
                string tempPackage = string.Empty;
                string tempProductCode = string.Empty;
                string tempUpgradeCode = string.Empty;
                if (wixPackage.Attribute("Package") != null)
                {
                    tempPackage = wixPackage.Attribute("Package").Value;
                }
                // A missing ProductCode or UpgradeCode attribute leaves that value as an empty
                // string rather than null.
                if (wixPackage.Attribute("ProductCode") != null)
                {
                    tempProductCode = wixPackage.Attribute("ProductCode").Value;
                }
                if (wixPackage.Attribute("UpgradeCode") != null)
                {
                    tempUpgradeCode = wixPackage.Attribute("UpgradeCode").Value;
                }

                var tempModel = new SiPackageModel(tempPackage, tempProductCode, tempUpgradeCode);
                tempModel.CurrentState = PackageState.Unknown;
                Packages.Add(tempModel);
            }

        }

        #endregion

        #region registry options

        /// <summary>
        /// SkipUninstall becomes true only when the 64-bit HKCU Setup key holds a REG_SZ value
        /// named SkipUninstall that reads TRUE after upper-casing and trimming: " true " qualifies,
        /// a DWORD 1 or the string YES does not. A missing key or value leaves it false.
        /// </summary>
        private void checkRegistryOptions()
        {
            this.SkipUninstall = false;

            using (RegistryKey HKCU = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64))
            using (RegistryKey soft = HKCU.OpenSubKey(@"SOFTWARE\Evvovik Dental Systems\CADCAM\Setup"))
            {
                if (soft != null)
                {
                    if (soft.GetValueNames().Contains("SkipUninstall") && soft.GetValueKind("SkipUninstall") == RegistryValueKind.String && string.Equals(((string)soft.GetValue("SkipUninstall")).ToUpperInvariant().Trim(), "TRUE"))
                    {
                        this.SkipUninstall = true;
                    }
                }
            }
        }

        #endregion

        #region codemeter status

        /// <summary>
        /// Runs from DetectComplete, so the runtime version variable is read after detection; both
        /// install flags start false here.
        /// </summary>
        private void InitCodemeterStatus()
        {
            this.IsCodemeterInstalling = false;
            this.IsCodemeterInstalled = false;
            this.InstalledCodemeterVersion = GetEngineVersionVariable("CodemeterRuntimeVersion");
        }

        /// <summary>
        /// Returns null instead of throwing when the engine has no version variable of that name.
        /// </summary>
        private Version GetEngineVersionVariable(string variableName)
        {
            if (this.BootstrapperApplication.Engine.VersionVariables.Contains(variableName))
            {
                return this.BootstrapperApplication.Engine.VersionVariables[variableName];
            }

            return null;
        }
        #endregion

        #region license check
        /// <summary>
        /// Worker-thread body started by CheckLicenseStatus; it constructs a SiLicenseCheckModel
        /// for the current Product and returns.
        /// </summary>
        private void checkLicenseStatus()
        {
            SiLicenseCheckModel lm = new SiLicenseCheckModel(this.Product);
        }
        #endregion

        #region license manager
        /// <summary>
        /// Worker-thread body started by RunLicenseManager. It looks for LicenseManager.exe in a
        /// LicenseManager folder beside this assembly and logs and returns if the file is absent.
        /// Otherwise it starts the tool and blocks this thread until the tool exits, then clears
        /// IsLicenseManagerRunning, resets both license values to unkown and tells the view to
        /// refresh and move to the next page.
        /// </summary>
        private void runLicenseManager()
        {
            var licenseManagerPath = Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), "LicenseManager");
            var licenseManagerExe = Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), "LicenseManager", "LicenseManager.exe");

            try
            {
                var fi = new FileInfo(licenseManagerExe);
                if (!fi.Exists)
                {
                    LogMessage("LicenseManager.exe not found! Maybe it is not included in the setup.");
                    return;
                }
                try
                {
                    // run the LicenseManager
                    var psi = new ProcessStartInfo(licenseManagerExe);
                    // A null SetupLanguage yields just /culture= with no value, since string
                    // concatenation treats null as empty.
                    psi.Arguments = "/culture=" + this.SetupLanguage;
                    psi.RedirectStandardOutput = false;
                    psi.UseShellExecute = false;
                    var licenseManagerInfo = new DirectoryInfo(licenseManagerPath);
                    // The working directory is the parent of the LicenseManager folder, which is
                    // this assembly's own folder, not the folder holding the exe.
                    psi.WorkingDirectory = licenseManagerInfo.Parent.FullName;
                    var process = new Process() { StartInfo = psi };
                    LogMessage("Running licensemanager!");
                    process.Start();
                    process.WaitForExit();
                    LogMessage("Licensemanager closed!");
                    this.IsLicenseManagerRunning = false;
                    this.LicenseCheckState = Enums.LicenseCheckState.unkown;
                    this.LicenseCheckResult = Enums.LicenseCheckResult.unkown;
                    Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessage("updateLicenseCheckView"));
                    Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessage("nextPage"));
                }
                catch (Exception ex)
                {
                    LogMessage("Exception while trying to start the licensemanager! Message: " + ex.Message);
                }
            }
            catch { }

        }
        #endregion

        #region detect

        /// <summary>
        /// Handlers are attached before Engine.Detect because Burn reports related bundles, package
        /// results and completion only through these events; DetectComplete detaches all three.
        /// </summary>
        private void DetectCurrentState()
        {
            // Detect after other bundles
            this.BootstrapperApplication.DetectRelatedBundle += this.HandleExistingBundleDetected;

            // Detect after packages
            this.BootstrapperApplication.DetectPackageComplete += this.SetPackageDetectedState;

            // Detect after detection is finished
            this.BootstrapperApplication.DetectComplete += this.DetectComplete;

            // start detection
            this.BootstrapperApplication.Engine.Detect();
        }

        private void HandleExistingBundleDetected(object sender, DetectRelatedBundleEventArgs args)
        {
            this.DetectedBundleVersion = args.Version;
            this.DetectedBundleProductCode = args.ProductCode;
            this.DetectedBundleOperation = args.Operation;

            if (this.DetectedBundleOperation == RelatedOperation.MajorUpgrade)
            {
                LogMessage("Upgrade detected!");
                this.IsUpgrade = true;
            }
            if (!this.IsReinstall && this.DetectedBundleOperation == RelatedOperation.None)
            {
                Version minVersion1 = new Version("4.5.0");
                Version maxVersion1 = new Version("4.5.1");
                if (args.Version >= minVersion1 && args.Version < maxVersion1)
                {
                    UninstallBundleProductCode = args.ProductCode;
                    UninstallRequested = true;
                }
                // UninstallRequested is never cleared in this handler, so once one related bundle
                // sets it, the second range is skipped for every later bundle.
                if (!UninstallRequested)
                {
                    Version minVersion2 = new Version("4.4.0");
                    Version maxVersion2 = new Version("4.5.0");
                    if (args.Version >= minVersion2 && args.Version < maxVersion2)
                    {
                        UninstallBundleProductCode = args.ProductCode;
                        UninstallRequested = true;
                    }
                }
            }
            if (this.DetectedBundleOperation == RelatedOperation.None && this.BundleTag.Contains("Service Pack"))
            {
                LogMessage("Update detected!");
                this.IsUpdate = true;
            }
        }

        /// <summary>
        /// Copies the detected state onto the matching package model; every package the engine
        /// reports here has to be in Packages, because Find returns null for an unknown id.
        /// </summary>
        private void SetPackageDetectedState(object sender, DetectPackageCompleteEventArgs args)
        {
            string id = args.PackageId;
            var packageState = args.State;
            this.Packages.Find(x => x.PackageID == id).CurrentState = packageState;
        }

        /// <summary>
        /// Detaches the three detect handlers so a later Detect call would not run them twice,
        /// marks detection finished and only then reads the runtime version variable.
        /// </summary>
        private void DetectComplete(object sender, DetectCompleteEventArgs args)
        {
            this.BootstrapperApplication.DetectRelatedBundle -= this.HandleExistingBundleDetected;
            this.BootstrapperApplication.DetectPackageComplete -= this.SetPackageDetectedState;
            this.BootstrapperApplication.DetectComplete -= this.DetectComplete;

            this.DetectFinished = true;
            
            InitCodemeterStatus();
        }
        #endregion

        #region plan

        /// <summary>
        /// Plain install: only per-package planning and completion are hooked before
        /// Engine.Plan(Install).
        /// </summary>
        private void PlanInstall()
        {
            // plan after packages
            this.BootstrapperApplication.PlanPackageBegin += this.SetPackagePlannedState;

            // plan after planning is finished
            this.BootstrapperApplication.PlanComplete += this.PlanComplete;



            // start planning
            this.BootstrapperApplication.Engine.Plan(LaunchAction.Install);
        }

        /// <summary>
        /// Plans Uninstall; SetPackagePlannedState then follows the engine's None or Absent choice
        /// for each listed package.
        /// </summary>
        private void PlanUninstall()
        {
            // plan after packages
            this.BootstrapperApplication.PlanPackageBegin += this.SetPackagePlannedState;

            // plan after planning is finished
            this.BootstrapperApplication.PlanComplete += this.PlanComplete;


            this.BootstrapperApplication.Engine.Plan(LaunchAction.Uninstall);
        }


        /// <summary>
        /// Plans Repair; it serves both a Repair launch and an Install launch on an already
        /// installed bundle.
        /// </summary>
        private void PlanRepair()
        {
            // plan after packages
            this.BootstrapperApplication.PlanPackageBegin += this.SetPackagePlannedState;

            // plan after planning is finished
            this.BootstrapperApplication.PlanComplete += this.PlanComplete;


            this.BootstrapperApplication.Engine.Plan(LaunchAction.Repair);
        }

        /// <summary>
        /// A major upgrade is planned as an Install; the related-bundle and compatible-package
        /// handlers are empty, so the engine's default choices for those stand.
        /// </summary>
        private void PlanMajorUpgrade()
        {

            // plan the related bundles
            this.BootstrapperApplication.PlanRelatedBundle += this.OnPlanRelatedBundle;

            // plan the compatible packages
            this.BootstrapperApplication.PlanCompatiblePackage += this.OnPlanCompatiblePackage;

            // plan after packages
            this.BootstrapperApplication.PlanPackageBegin += this.SetPackagePlannedState;

            // plan after planning is finished
            this.BootstrapperApplication.PlanComplete += this.PlanComplete;


            this.BootstrapperApplication.Engine.Plan(LaunchAction.Install);
        }

        /// <summary>
        /// Same subscriptions and Install action as PlanMajorUpgrade; the two differ only in which
        /// flag PlanAction checked.
        /// </summary>
        private void PlanUpdate()
        {
            // plan the related bundles
            this.BootstrapperApplication.PlanRelatedBundle += this.OnPlanRelatedBundle;

            // plan the compatible packages
            this.BootstrapperApplication.PlanCompatiblePackage += this.OnPlanCompatiblePackage;

            // plan after packages
            this.BootstrapperApplication.PlanPackageBegin += this.SetPackagePlannedState;

            // plan after planning is finished
            this.BootstrapperApplication.PlanComplete += this.PlanComplete;

            // start planning
            this.BootstrapperApplication.Engine.Plan(LaunchAction.Install);
        }

        /// <summary>
        /// Left empty: the arguments are not changed, so the engine keeps its planned state for the
        /// related bundle.
        /// </summary>
        private void OnPlanRelatedBundle(object sender, PlanRelatedBundleEventArgs args)
        {
        }

        private void OnPlanCompatiblePackage(object sender, PlanCompatiblePackageEventArgs args)
        {

        }

        /// <summary>
        /// Reads from HKLM through Registry.LocalMachine, which uses the process's own registry
        /// view rather than forcing the 64-bit one. A missing key gives an empty string; a missing
        /// value makes GetValue return null, the ToString call throws, and the catch logs at
        /// Verbose and also returns an empty string.
        /// </summary>
        private string GetHKLMRegistryString(string path, string key)
        {
            try
            {
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(path))
                {
                    if (rk == null)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return rk.GetValue(key).ToString();
                    }
                }
            }
            catch
            {
                LogMessage(LogLevel.Verbose, "GetHKLMRegistryString: ERROR while reading value from registry key");
                return string.Empty;
            }
        }

        /// <summary>
        /// Runs for every package the engine plans. For listed packages the requested state is
        /// decided here and written back into args.State, replacing the engine's choice; packages
        /// not in Packages keep the engine's state and add nothing to MaxProgress, except the one
        /// package handled first.
        /// </summary>
        private void SetPackagePlannedState(object sender, PlanPackageBeginEventArgs args)
        {
            string id = args.PackageId;
            bool isListed = this.Packages.Exists(x => x.PackageID == id);

            // This one package, matched case-insensitively by id, is planned as None when the OS
            // product name contains Windows 10, so it is not installed there.
            if (string.Equals("MicrosoftEasyFix51044.msi", id, StringComparison.OrdinalIgnoreCase))
            {
                var productname = GetHKLMRegistryString(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductName");
                if (productname.Contains("Windows 10"))
                {
                    args.State = RequestState.None;
                }

                if (args.State != RequestState.None && args.State != RequestState.Absent)
                {
                    // A package of the list is counted below with the state planned for it.
                    if (!isListed)
                    {
                        this.MaxProgress += 1;
                    }
                }
                else
                {
                    // Returning when the state is None or Absent also skips the listed-package
                    // logic below, so such a package is never counted or overridden.
                    return;
                }
            }

            if (isListed)
            {
                SiPackageModel package = this.Packages.FirstOrDefault(x => x.PackageID == id);
                // Each branch adds 1 to MaxProgress only where the package will actually be acted
                // on.
                switch (this.RunMode)
                {
                    case LaunchAction.Install:      // install root
                        // An Install launch on an installed bundle repairs only packages whose id
                        // contains Msi_x64 and leaves the rest alone, the same rule as the Repair
                        // branch below.
                        if (this.IsReinstall)
                        {
                            if (package.PackageID.Contains("Msi_x64"))
                            {
                                package.RequestedState = RequestState.Repair;
                                this.MaxProgress += 1;
                            }
                            else
                            {
                                package.RequestedState = RequestState.None;
                            }
                        }
                        else
                        {

                            // Absent packages are installed and counted, present ones left alone;
                            // for any other detected state RequestedState keeps its earlier value.
                            // For example one Absent and one Present listed package take
                            // MaxProgress from 1 to 2.
                            switch (package.CurrentState)
                            {
                                case PackageState.Absent:   // not installed
                                    package.RequestedState = RequestState.Present;
                                    this.MaxProgress += 1;
                                    break;
                                case PackageState.Present:  // installed
                                    package.RequestedState = RequestState.None;
                                    break;
                                default:
                                    break;
                            }
                        }
                        break;
                    case LaunchAction.Uninstall:    // uninstall root
                        // Uninstall follows the engine: None stays None and Absent is kept and
                        // counted; any other engine state leaves RequestedState as it was.
                        switch (args.State)
                        {
                            case RequestState.None:
                                package.RequestedState = RequestState.None;
                                break;
                            case RequestState.Absent:
                                package.RequestedState = RequestState.Absent;
                                this.MaxProgress += 1;
                                break;
                            default:
                                break;
                        }
                        break;
                    case LaunchAction.Repair:   // repair root
                        if (package.PackageID.Contains("Msi_x64"))
                        {
                            package.RequestedState = RequestState.Repair;
                            this.MaxProgress += 1;
                        }
                        else
                        {
                            package.RequestedState = RequestState.None;
                        }
                        break;
                }
                // Overrides the engine's plan with the decision above; in the Install branch a
                // package detected Absent is thereby requested Present.
                args.State = package.RequestedState;
            }
        }

        /// <summary>
        /// Detaches only itself, removes the starting 1 from MaxProgress, refreshes the progress
        /// view in Full or Passive display and starts Apply at once, so nothing runs between
        /// planning and execution.
        /// </summary>
        private void PlanComplete(object sender, PlanCompleteEventArgs args)
        {
            this.BootstrapperApplication.PlanComplete -= this.PlanComplete;

            this.MaxProgress -= 1;
            // Update UI 
            if (this.DisplayMode == Display.Full || this.DisplayMode == Display.Passive)
            {
                Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessage("updateProgress"));
            }

            EngineApply();
        }

        #endregion


        #region execution

        /// <summary>
        /// Attaches the execution handlers and calls Engine.Apply with the handle from
        /// SetWindowHandle, or IntPtr.Zero if it was never set.
        /// </summary>
        private void EngineApply()
        {
            // ExecutePackage
            this.BootstrapperApplication.ExecuteMsiMessage += this.EventProviderOnExecuteMsiMessage;
            this.BootstrapperApplication.Progress += this.EventProviderOnProgress;
            this.BootstrapperApplication.ExecuteComplete += this.EventProviderOnExecuteComplete;
            this.BootstrapperApplication.ExecuteFilesInUse += this.EventProviderOnExecuteFilesInUse;
            this.BootstrapperApplication.ExecutePackageBegin += this.EventProviderOnExecutePackageBegin;
            this.BootstrapperApplication.ExecutePackageComplete += this.EventProviderOnExecutePackageComplete;
            this.BootstrapperApplication.ApplyComplete += this.ApplyComplete;

            this.BootstrapperApplication.Engine.Apply(hwnd);
        }

        /// <summary>
        /// This handler and the three after it are empty, so MSI messages, overall progress,
        /// execute completion and files-in-use events keep the engine's default results.
        /// </summary>
        private void EventProviderOnExecuteMsiMessage(object sender, ExecuteMsiMessageEventArgs args)
        {
        }

        private void EventProviderOnProgress(object sender, ProgressEventArgs args)
        {
        }

        private void EventProviderOnExecuteComplete(object sender, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ExecuteCompleteEventArgs args)
        {
        }

        private void EventProviderOnExecuteFilesInUse(object sender, ExecuteFilesInUseEventArgs args)
        {
        }

        /// <summary>
        /// Shows the id of a listed package as ProgressText while it runs; for a package not in
        /// Packages the previous text stays, but the view is still refreshed.
        /// </summary>
        private void EventProviderOnExecutePackageBegin(object sender, ExecutePackageBeginEventArgs args)
        {
            string id = args.PackageId;
            if (this.Packages.Exists(x => x.PackageID == id))
            {
                var pkg = this.Packages.FirstOrDefault(x => x.PackageID == id);
                this.ProgressText = pkg.PackageID;
            }
            // Update UI 
            if (this.DisplayMode == Display.Full || this.DisplayMode == Display.Passive)
            {
                Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessage("updateProgress"));
            }
        }

        /// <summary>
        /// Counts every completed package, listed or not, and refreshes the view in Full or Passive
        /// display; Progress is not compared with MaxProgress here.
        /// </summary>
        private void EventProviderOnExecutePackageComplete(object sender, ExecutePackageCompleteEventArgs args)
        {
            this.Progress += 1;
            // Update UI 
            if (this.DisplayMode == Display.Full || this.DisplayMode == Display.Passive)
            {
                Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessage("updateProgress"));
            }
        }

        /// <summary>
        /// Detaches itself and attaches OnShutdown so a needed restart can still be requested when
        /// the engine shuts down. RestartInitiated and RestartRequired both set IsRebootNeeded;
        /// only RestartRequired also answers Result.Restart here. In Full or Passive display the UI
        /// is told to move on and the engine keeps running; in any other display mode the engine is
        /// told to quit with FinalResult as exit code.
        /// </summary>
        private void ApplyComplete(object sender, ApplyCompleteEventArgs args)
        {
            this.BootstrapperApplication.ApplyComplete -= this.ApplyComplete;
            this.BootstrapperApplication.Shutdown += this.OnShutdown;


            switch (args.Restart)
            {
                case ApplyRestart.None:
                    this.IsRebootNeeded = false;
                    break;
                case ApplyRestart.RestartInitiated:
                    this.IsRebootNeeded = true;
                    break;
                case ApplyRestart.RestartRequired:
                    this.IsRebootNeeded = true;
                    args.Result = Result.Restart;
                    break;
            }

            this.FinalResult = args.Status;
            if (this.DisplayMode == Display.Full || this.DisplayMode == Display.Passive)
            {
                Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessage("showNext"));
                Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessage("nextPage"));
                return;
            }
            else
            {
                this.BootstrapperApplication.Engine.Log(LogLevel.Verbose, "Closing the SiBootstrapperApplication.");
                this.BootstrapperApplication.Engine.Quit(FinalResult);
            }
        }

        /// <summary>
        /// Asks the engine to restart at shutdown whenever ApplyComplete recorded a reboot need;
        /// otherwise args keep their default result.
        /// </summary>
        private void OnShutdown(object sender, ShutdownEventArgs args)
        {
            if (this.IsRebootNeeded)
            {
                args.Result = Result.Restart;
            }
        }

        #endregion

        #endregion
    }
}
