/*
 * Drives a setup wizard window. It keeps the ordered page view models, the current and next page,
 * and the state of the Next and Close buttons, and it steps pages when the Next command fires or a
 * "nextPage" message arrives. Pages reach it only through NotificationMessage strings, which
 * HandleMessage maps to button changes, a license-skip toggle or a page step. Leaving certain
 * pages triggers side work: a version check thread, backing up config files and uninstalling an
 * older bundle, storing the install path, the license workflow, or launching the installed
 * program. Shared installer state lives in the SiBootstrapperApplicationModel from the service
 * locator.
 */
#region Usings
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Microsoft.Win32;
using RallaLin.Enums;
using RallaLin.Models;
using RallaLin.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
#endregion

namespace RallaLin.ViewModels
{
    /// <summary>
    /// Silences the code-analysis rule that flags internal classes with no visible instantiation.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
    class AlsaDexViewModel : ViewModelBase
    {
        #region Fields
        private ICommand _nextPageCommand;
        private ICommand _closeCommand;
        private IPageViewModel _currentPageViewModel;
        private IPageViewModel _nextPageViewModel;
        /// <summary>
        /// The ordered page sequence. NextPage moves through it by index, so its order is the
        /// wizard order and each skip counts as one whole position.
        /// </summary>
        private List<IPageViewModel> _pageViewModels;
        /// <summary>
        /// The shared installer model. Every step that needs bundle variables, the product, paths
        /// or license state goes through it.
        /// </summary>
        private SiBootstrapperApplicationModel _baModel;
        private Visibility _closeVisibility;
        private Visibility _nextVisibility;
        private bool _isNextEnabled;
        private bool _isAppRunning;
        private string _nextText;
        private string _closeText;
        #endregion

        #region Ctor
        public AlsaDexViewModel()
        {
            // Registers this instance for every NotificationMessage on the default messenger.
            // HandleMessage ignores notifications it does not know.
            Messenger.Default.Register<NotificationMessage>(this, HandleMessage);

            // Registers AlsaDexSettingsModel with the default SimpleIoc container so it can be
            // resolved later.
            GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.Register<AlsaDexSettingsModel>();
            this.BootstrapperApplicationModel = CommonServiceLocator.ServiceLocator.Current.GetInstance<SiBootstrapperApplicationModel>();
            // Resetting the state to unkown makes the first LicenseCheckWorkflow call run
            // CheckLicenseStatus rather than RunLicenseManager.
            this.BootstrapperApplicationModel.LicenseCheckState = LicenseCheckState.unkown;
            skipLicenseCheck = false;

            this.IsNextEnabled = true;
            this.IsAppRunning = false;

            // IsAppRunning is set here once, before any page step. NextPage uses it to decide how
            // many pages to skip.
            CheckApplicationsRunning();
        }
        #endregion

        #region Commands

        /// <summary>
        /// The command is created lazily. The command parameter is the target page, and NextPage
        /// treats the current page itself as a request to finish.
        /// </summary>
        public ICommand NextPageCommand
        {
            get
            {
                if (_nextPageCommand == null)
                {
                    _nextPageCommand = new RelayCommand<IPageViewModel>(
                        p => NextPage(p));
                }

                return _nextPageCommand;
            }
        }

        /// <summary>
        /// The CancelEventArgs parameter lets Close veto a window close by setting Cancel.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                if (_closeCommand == null)
                {
                    _closeCommand = new RelayCommand<CancelEventArgs>(
                        p => Close(p));
                }

                return _closeCommand;
            }
        }
        #endregion

        #region Properties
        public IPageViewModel CurrentPageViewModel
        {
            get
            {
                return _currentPageViewModel;
            }
            set
            {
                if (_currentPageViewModel != value)
                {
                    _currentPageViewModel = value;
                    RaisePropertyChanged("CurrentPageViewModel");
                }
            }
        }

        public IPageViewModel NextPageViewModel
        {
            get
            {
                return _nextPageViewModel;
            }
            set
            {
                if (_nextPageViewModel != value)
                {
                    _nextPageViewModel = value;
                    RaisePropertyChanged("NextPageViewModel");
                }
            }
        }

        /// <summary>
        /// Never null, because the list is created empty on first read. NextPage also appends any
        /// page it is given that is not yet listed.
        /// </summary>
        public List<IPageViewModel> PageViewModels
        {
            get
            {
                if (_pageViewModels == null)
                {
                    _pageViewModels = new List<IPageViewModel>();
                }

                return _pageViewModels;
            }
        }

        public SiBootstrapperApplicationModel BootstrapperApplicationModel
        {
            get
            {
                return _baModel;
            }
            private set
            {
                if (_baModel != value)
                {
                    _baModel = value;
                    RaisePropertyChanged("BootstrapperApplicationModel");
                }
            }
        }

        public Visibility CloseVisibility
        {
            get
            {
                return _closeVisibility;
            }
            private set
            {
                if (_closeVisibility != value)
                {
                    _closeVisibility = value;
                    RaisePropertyChanged("CloseVisibility");
                }
            }
        }

        public Visibility NextVisibility
        {
            get
            {
                return _nextVisibility;
            }
            private set
            {
                if (_nextVisibility != value)
                {
                    _nextVisibility = value;
                    RaisePropertyChanged("NextVisibility");
                }
            }
        }

        public bool IsNextEnabled
        {
            get
            {
                return _isNextEnabled;
            }
            private set
            {
                if (_isNextEnabled != value)
                {
                    _isNextEnabled = value;
                    RaisePropertyChanged("IsNextEnabled");
                }
            }
        }

        public bool IsAppRunning
        {
            get
            {
                return _isAppRunning;
            }
            private set
            {
                if (_isAppRunning != value)
                {
                    _isAppRunning = value;
                    RaisePropertyChanged("IsAppRunning");
                }
            }
        }

        /// <summary>
        /// Built from the bundle's display name on each read. No change notification is raised for
        /// it.
        /// </summary>
        public string WindowTitle
        {
            get
            {
                return this.BootstrapperApplicationModel.BundleDisplayName + " Setup";
            }
        }

        public string NextText
        {
            get
            {
                // An empty or null backing field falls back to the NEXT_TEXT resource, so the
                // getter never returns an empty label.
                if (string.IsNullOrEmpty(_nextText))
                {
                    _nextText = VelveBexRes.NEXT_TEXT;
                }

                return _nextText;
            }
            private set
            {
                if (_nextText != value)
                {
                    _nextText = value;
                    RaisePropertyChanged("NextText");
                }
            }
        }

        public string CloseText
        {
            get
            {
                if (string.IsNullOrEmpty(_closeText))
                {
                    _closeText = VelveBexRes.CLOSE_TEXT;
                }

                return _closeText;
            }
            private set
            {
                if (_closeText != value)
                {
                    _closeText = value;
                    RaisePropertyChanged("CloseText");
                }
            }
        }

        /// <summary>
        /// Set to true once full licenses are found, or toggled by the "skipLicenseCheck" message.
        /// While it is false, Next on the license page runs the check instead of advancing.
        /// </summary>
        private bool skipLicenseCheck
        {
            get;
            set;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Steps from the current page to the page at pageViewModel's index plus any skips, then
        /// sets NextPageViewModel to the page after that. Example: pages are [Welcome, A, B, C],
        /// the current page is Welcome and the target is A (index 1). With no app running and the
        /// first engine variable absent, idx becomes 3 and C becomes current. idx then becomes 4,
        /// which equals Count, so Next reads as Close, the Close button hides and NextPageViewModel
        /// keeps its old value.
        /// </summary>
        private void NextPage(IPageViewModel pageViewModel)
        {
            // Passing the current page means the wizard is at its end: the product is launched if
            // requested, and then the window is closed.
            if (this.CurrentPageViewModel == pageViewModel)
            {
                if (this.BootstrapperApplicationModel.LaunchRequested)
                {
                    StartCadcamSoftware();
                }
                Close(null);
                return;
            }
            // Leaving the welcome page either ends with an uninstall of the older bundle or starts
            // the background check and carries on.
            if (this.CurrentPageViewModel.GetType() == typeof(SiWelcomeViewModel))
            {
                if (!this.BootstrapperApplicationModel.SkipUninstall && this.BootstrapperApplicationModel.UninstallRequested)
                {
                    // The backup runs synchronously before the uninstaller is started, so config
                    // files are copied while the old install folder still holds them.
                    BackupConfigData();
                    UninstallObsoleteVersion();
                    Close(null);
                    return;
                }
                // The check thread is started here, so a new one starts each time Next leaves the
                // welcome page.
                this.BackgroundTasks();
            }
            if (this.CurrentPageViewModel.GetType() == typeof(AlsaDexDestinationViewModel))
            {
                AlsaDexDestinationViewModel pv1 = this.CurrentPageViewModel as AlsaDexDestinationViewModel;
                // Stores the chosen directory in the shared model before the page changes.
                // StartCadcamSoftware later builds the program path from it.
                this.BootstrapperApplicationModel.InstallPath = pv1.InstallDirectoryPath;
            }
            // The license page does not advance until skipLicenseCheck is true. Each Next press
            // reruns LicenseCheckWorkflow and returns without changing the page.
            if (this.CurrentPageViewModel.GetType() == typeof(SiLicenseCheckViewModel) && !this.skipLicenseCheck)
            {
                this.LicenseCheckWorkflow();
                return;
            }
            if (!this.PageViewModels.Contains(pageViewModel))
            {
                this.PageViewModels.Add(pageViewModel);
            }

            // idx is the target's position. The skips below add whole positions to it.
            int idx = this.PageViewModels.FindIndex(vm => vm == pageViewModel);
            // From the welcome page, one page is skipped when no app is running, and another when
            // the engine's StringVariables lack the first variable named below or contain the
            // second. Both can apply, which skips two pages.
            if (this.CurrentPageViewModel.GetType() == typeof(SiWelcomeViewModel))
            {
                if (!this.IsAppRunning)
                {
                    idx++;
                }

                if (!this.BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables.Contains("OldCERECInstalled")
                    || this.BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables.Contains("NewCERECInstalled"))
                {
                    idx++;
                }
            }

            // In Uninstall mode the page after language selection is skipped when no app is running.
            // ElementAt throws if the skips run past the end of the list.
            if (this.BootstrapperApplicationModel.RunMode == LaunchAction.Uninstall
                && (this.CurrentPageViewModel.GetType() == typeof(RallaLinLanguageSelectionViewModel) && !this.IsAppRunning))
            {
                idx++;
            }

            // The page at idx becomes current. idx then moves one on to find the page that
            // follows.
            this.CurrentPageViewModel = this.PageViewModels.ElementAt(idx);
            idx++;
            // NextPageViewModel changes only when a following page exists; otherwise it keeps its
            // previous value.
            if (this.PageViewModels.Count > idx)
            {
                this.NextPageViewModel = this.PageViewModels.ElementAt(idx);
            }

            // When idx equals Count, the new current page is the last one. Next then reads as
            // Close and the separate Close button is hidden.
            if (this.PageViewModels.Count == idx)
            {
                this.NextText = VelveBexRes.CLOSE_TEXT;
                this.CloseVisibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Re-reads both labels from the resources. Each setter raises a change only if the text
        /// differs.
        /// </summary>
        private void UpdateResources()
        {
            this.NextText = VelveBexRes.NEXT_TEXT;
            this.CloseText = VelveBexRes.CLOSE_TEXT;
        }

        /// <summary>
        /// With state RunLicenseManager, it only starts the license manager. With LicensesChecked
        /// or unkown, it starts a status check, polls every millisecond on the calling thread until
        /// the state reads LicensesChecked, and then tells the license page to refresh through
        /// "updateLicenseCheckView". Any other state does nothing.
        /// </summary>
        private void LicenseCheckWorkflow()
        {
            switch (this.BootstrapperApplicationModel.LicenseCheckState)
            {
                case LicenseCheckState.RunLicenseManager:
                    this.BootstrapperApplicationModel.RunLicenseManager();
                    return;
                case LicenseCheckState.LicensesChecked:
                case LicenseCheckState.unkown:
                    this.BootstrapperApplicationModel.CheckLicenseStatus();
                    while (this.BootstrapperApplicationModel.LicenseCheckState != LicenseCheckState.LicensesChecked)
                    {
                        Thread.Sleep(1);
                    }
                    // Only FullLicenses sets skipLicenseCheck, so only then does the next Next
                    // press leave the license page. Any other result keeps the page in place.
                    if (this.BootstrapperApplicationModel.LicenseCheckResult == LicenseCheckResult.FullLicenses)
                    {
                        Messenger.Default.Send(new NotificationMessage("updateLicenseCheckView"));
                        skipLicenseCheck = true;
                    }
                    else
                    {
                        Messenger.Default.Send(new NotificationMessage("updateLicenseCheckView"));
                    }
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// Maps the product to an executable under InstallPath\Bin; for example, an InstallPath of
        /// C:\App gives C:\App\Bin\&lt;name&gt;.exe. A product with no case leaves the path empty,
        /// and nothing is started.
        /// </summary>
        private void StartCadcamSoftware()
        {
            string startExePath = string.Empty;
            switch (this.BootstrapperApplicationModel.Product)
            {
                case Products.CEREC:
                    startExePath = Path.Combine(this.BootstrapperApplicationModel.InstallPath, "Bin", "CERECSW.exe");
                    break;
                case Products.CERECOrtho:
                    startExePath = Path.Combine(this.BootstrapperApplicationModel.InstallPath, "Bin", "CERECOrthoSW.exe");
                    break;
                case Products.CERECPremium:
                    startExePath = Path.Combine(this.BootstrapperApplicationModel.InstallPath, "Bin", "CERECPremiumSW.exe");
                    break;
                case Products.CERECPremiumCAM:
                    startExePath = Path.Combine(this.BootstrapperApplicationModel.InstallPath, "Bin", "CERECPremiumCAMSW.exe");
                    break;
                case Products.Calronor:
                    startExePath = Path.Combine(this.BootstrapperApplicationModel.InstallPath, "Bin", "MyCrownDesignSW.exe");
                    break;
                case Products.inLab:
                    startExePath = Path.Combine(this.BootstrapperApplicationModel.InstallPath, "Bin", "inLabSW.exe");
                    break;
                case Products.inLabCAM:
                    startExePath = Path.Combine(this.BootstrapperApplicationModel.InstallPath, "Bin", "inLabCAMSW.exe");
                    break;
                case Products.EvvovikConnect:
                    startExePath = Path.Combine(this.BootstrapperApplicationModel.InstallPath, "Bin", "EvvovikConnectSW.exe");
                    break;
            }
            // The program starts only if the file exists. Its path is passed to explorer.exe, with
            // the install folder as the working directory.
            if (!string.IsNullOrEmpty(startExePath) && new FileInfo(startExePath).Exists)
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = "explorer.exe";
                startInfo.WorkingDirectory = this.BootstrapperApplicationModel.InstallPath;
                startInfo.Arguments = startExePath;
                Process.Start(startInfo);
            }
        }

        /// <summary>
        /// Looks for the older bundle's cached installer in four places, in this order:
        /// Installer.exe under CommonApplicationData\Package Cache\&lt;code&gt;, then under
        /// D:\PackageCache\&lt;code&gt;, then cba.exe in the same two places. The first one found
        /// is used, and finding none does nothing.
        /// </summary>
        private void UninstallObsoleteVersion()
        {
            this.BootstrapperApplicationModel.LogMessage("UninstallObsoleteVersion()");
            // When a reboot is pending, the uninstall is deferred. A RunOnce value named
            // "Uninstaller" under HKEY_CURRENT_USER holds the command line, so Windows runs it at
            // this user's next logon.
            if (this.BootstrapperApplicationModel.IsRebootNeeded)
            {
                if (new FileInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Package Cache", this.BootstrapperApplicationModel.UninstallBundleProductCode, "Installer.exe")).Exists)
                {
                    #region RunOnce
                    string keyName = @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce";

                    using (RegistryKey runOnceKey = Registry.CurrentUser.OpenSubKey(keyName, true))
                    {
                        // The " /uninstall" switch sits inside the last path segment, so the
                        // stored value is the whole command line, path\Installer.exe /uninstall.
                        runOnceKey.SetValue("Uninstaller", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Package Cache", this.BootstrapperApplicationModel.UninstallBundleProductCode, "Installer.exe /uninstall"));
                    }
                    #endregion
                }
                else if (new FileInfo(Path.Combine("D:\\", "PackageCache", this.BootstrapperApplicationModel.UninstallBundleProductCode, "Installer.exe")).Exists)
                {
                    #region RunOnce
                    string keyName = @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce";

                    using (RegistryKey runOnceKey = Registry.CurrentUser.OpenSubKey(keyName, true))
                    {
                        runOnceKey.SetValue("Uninstaller", Path.Combine("D:\\", "PackageCache", this.BootstrapperApplicationModel.UninstallBundleProductCode, "Installer.exe /uninstall"));
                    }
                    #endregion
                }
                else if (new FileInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Package Cache", this.BootstrapperApplicationModel.UninstallBundleProductCode, "cba.exe")).Exists)
                {
                    #region RunOnce
                    string keyName = @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce";

                    using (RegistryKey runOnceKey = Registry.CurrentUser.OpenSubKey(keyName, true))
                    {
                        runOnceKey.SetValue("Uninstaller", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Package Cache", this.BootstrapperApplicationModel.UninstallBundleProductCode, "cba.exe /uninstall"));
                    }
                    #endregion
                }
                else if (new FileInfo(Path.Combine("D:\\", "PackageCache", this.BootstrapperApplicationModel.UninstallBundleProductCode, "cba.exe")).Exists)
                {
                    #region RunOnce
                    string keyName = @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce";

                    using (RegistryKey runOnceKey = Registry.CurrentUser.OpenSubKey(keyName, true))
                    {
                        runOnceKey.SetValue("Uninstaller", Path.Combine("D:\\", "PackageCache", this.BootstrapperApplicationModel.UninstallBundleProductCode, "cba.exe /uninstall"));
                    }
                    #endregion
                }
            }
            else
            {
                // Without a pending reboot, the uninstaller starts at once with /uninstall and is
                // not waited for. A failed start is logged, not rethrown.
                try
                {
                    if (new FileInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Package Cache", this.BootstrapperApplicationModel.UninstallBundleProductCode, "Installer.exe")).Exists)
                    {
                        Process.Start(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Package Cache", this.BootstrapperApplicationModel.UninstallBundleProductCode, "Installer.exe"), "/uninstall");
                    }
                    else if (new FileInfo(Path.Combine("D:\\", "PackageCache", this.BootstrapperApplicationModel.UninstallBundleProductCode, "Installer.exe")).Exists)
                    {
                        Process.Start(Path.Combine("D:\\", "PackageCache", this.BootstrapperApplicationModel.UninstallBundleProductCode, "Installer.exe"), "/uninstall");
                    }
                    else if (new FileInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Package Cache", this.BootstrapperApplicationModel.UninstallBundleProductCode, "cba.exe")).Exists)
                    {
                        Process.Start(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Package Cache", this.BootstrapperApplicationModel.UninstallBundleProductCode, "cba.exe"), "/uninstall");
                    }
                    else if (new FileInfo(Path.Combine("D:\\", "PackageCache", this.BootstrapperApplicationModel.UninstallBundleProductCode, "cba.exe")).Exists)
                    {
                        Process.Start(Path.Combine("D:\\", "PackageCache", this.BootstrapperApplicationModel.UninstallBundleProductCode, "cba.exe"), "/uninstall");
                    }
                }
                catch (Exception ex)
                {
                    this.BootstrapperApplicationModel.LogMessage("UninstallObsoleteVersion Error: Message = " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Copies *.cfg and *.sets from the old install folder into a temp folder. Any failure ends
        /// the backup with a log entry, and the uninstall still goes ahead.
        /// </summary>
        private void BackupConfigData()
        {
            try
            {
                this.BootstrapperApplicationModel.LogMessage("BackupConfigData()");
                // OldInstallPath is read from the bundle engine's string variables. An empty or
                // nonexistent folder path makes GetFiles throw, which ends the backup in the
                // catch.
                string currentInstallationPath = this.BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["OldInstallPath"];
                // Only the top folder is searched, not its subfolders.
                string[] files = Directory.GetFiles(currentInstallationPath, "*.cfg");
                foreach (string file in files)
                {
                    FileInfo cfgFile = new FileInfo(file);
                    if (cfgFile.Exists)
                    {
                        DirectoryInfo confDataTempPath = new DirectoryInfo(Path.Combine(Path.GetTempPath(), "Evvovik_CADCAM_Configdata"));
                        // Create does nothing when the folder already exists, so it can run for
                        // each file.
                        confDataTempPath.Create();
                        string tempFilePath = Path.Combine(Path.GetTempPath(), "Evvovik_CADCAM_Configdata", cfgFile.Name);
                        // Overwrite is allowed, so a copy left by an earlier run is replaced by
                        // the current file of the same name.
                        cfgFile.CopyTo(tempFilePath, true);
                    }
                }
                string[] mediaSetFiles = Directory.GetFiles(currentInstallationPath, "*.sets");
                foreach (string mediaSetFile in mediaSetFiles)
                {
                    FileInfo mediaFile = new FileInfo(mediaSetFile);
                    if (mediaFile.Exists)
                    {
                        DirectoryInfo confDataTempPath = new DirectoryInfo(Path.Combine(Path.GetTempPath(), "Evvovik_CADCAM_Configdata"));
                        confDataTempPath.Create();
                        string tempFilePath = Path.Combine(Path.GetTempPath(), "Evvovik_CADCAM_Configdata", mediaFile.Name);
                        // Media set files overwrite earlier copies in the temp folder too.
                        mediaFile.CopyTo(tempFilePath, true);
                    }
                }
            }
            catch (Exception ex)
            {
                this.BootstrapperApplicationModel.LogMessage("BackupConfigData: ERROR while backing up config data! Message: " + ex.Message);
            }
        }

        /// <summary>
        /// Calronor needs no CodeMeter check. Every other product starts the check on a separate
        /// thread.
        /// </summary>
        private void BackgroundTasks()
        {
            switch (this.BootstrapperApplicationModel.Product)
            {
                case Products.Calronor:
                    break;
                default:
                    // Check codemeter
                    Thread thread = new Thread(new ThreadStart(CheckCodemeter));
                    // This is a foreground thread, unlike the one in SiCodemeterProgressViewModel,
                    // so the process stays alive until CheckCodemeter returns.
                    thread.Start();
                    break;
            }
        }

        /// <summary>
        /// Runs on the thread started by BackgroundTasks. A version equal to or above 6.50.2624.500
        /// sets IsCodemeterInstalled, which the progress page polls; for example, 6.50.2624.500
        /// passes and 6.50.2624.499 does not. A missing or older version instead creates a
        /// SiCodemeterModel with the required version, and the flag is not set here.
        /// </summary>
        private void CheckCodemeter()
        {
            Version requiredCodemeterVersion = new Version("6.50.2624.500");
            this.BootstrapperApplicationModel.LogMessage("Required Codemeter Version = " + requiredCodemeterVersion);
            if (this.BootstrapperApplicationModel.InstalledCodemeterVersion != null)
            {
                if (this.BootstrapperApplicationModel.InstalledCodemeterVersion.CompareTo(requiredCodemeterVersion) >= 0)
                {
                    this.BootstrapperApplicationModel.IsCodemeterInstalled = true;
                    this.BootstrapperApplicationModel.LogMessage("Codemeter already installed in Version = " + this.BootstrapperApplicationModel.InstalledCodemeterVersion);
                }
                else
                {
                    // Do the updgrade
                    SiCodemeterModel codemeterModel = new SiCodemeterModel(requiredCodemeterVersion);
                }
            }
            else
            {
                SiCodemeterModel codemeterModel = new SiCodemeterModel(requiredCodemeterVersion);
            }
        }
        #endregion

        /// <summary>
        /// A substring match on process names, except EvvovikConnect, which must match exactly. Any
        /// name containing "CEREC", "inLab" or "MyCrown" counts as running.
        /// </summary>
        private void CheckApplicationsRunning()
        {
            // Runs once, from the constructor. The flag only ever goes from false to true here,
            // and the name matches are case-sensitive.
            Process[] procs = Process.GetProcesses();
            for (int i = 0; i < procs.Length; i++)
            {
                Process proc = procs[i];
                if (proc.ProcessName.Contains("CEREC"))
                {
                    this.IsAppRunning = true;
                }
                if (proc.ProcessName.Equals("EvvovikConnect"))
                {
                    this.IsAppRunning = true;
                }
                if (proc.ProcessName.Contains("inLab"))
                {
                    this.IsAppRunning = true;
                }
                if (proc.ProcessName.Contains("MyCrown"))
                {
                    this.IsAppRunning = true;
                }
            }
        }

        #region Message Action Implementations
        private void EnableNext()
        {
            this.IsNextEnabled = true;
        }

        private void DisableNext()
        {
            this.IsNextEnabled = false;
        }

        private void ShowNext()
        {
            this.NextVisibility = Visibility.Visible;
        }

        private void HideNext()
        {
            this.NextVisibility = Visibility.Hidden;
        }

        private void ShowClose()
        {
            this.CloseVisibility = Visibility.Visible;
        }

        private void HideClose()
        {
            this.CloseVisibility = Visibility.Hidden;
        }

        /// <summary>
        /// Start, Next and Restart each set the Next label and the Close button together: Close is
        /// hidden with the START and RESTART labels and shown with NEXT.
        /// </summary>
        private void Start()
        {
            this.NextText = VelveBexRes.START_TEXT;
            this.CloseVisibility = Visibility.Hidden;
        }

        private void Next()
        {
            this.NextText = VelveBexRes.NEXT_TEXT;
            this.CloseVisibility = Visibility.Visible;
        }

        private void Restart()
        {
            this.NextText = VelveBexRes.RESTART_TEXT;
            this.CloseVisibility = Visibility.Hidden;
        }

        private void RestartDenied()
        {
            this.CloseVisibility = Visibility.Hidden;
        }

        private void ShowCloseText()
        {
            this.NextText = VelveBexRes.CLOSE_TEXT;
        }

        /// <summary>
        /// Toggles rather than sets, so two "skipLicenseCheck" messages cancel each other out.
        /// </summary>
        private void SkipLicenseCheck()
        {
            if (!skipLicenseCheck)
            {
                skipLicenseCheck = true;
            }
            else
            {
                skipLicenseCheck = false;
            }
        }

        /// <summary>
        /// On the install progress page, closing is refused by cancelling the window event. On any
        /// other page, a "close" message is broadcast to whichever listener handles it.
        /// </summary>
        private void Close(CancelEventArgs args)
        {
            if (this.CurrentPageViewModel.GetType() == typeof(SiInstallProgressViewModel))
            {
                args.Cancel = true;
            }
            else
            {
                Messenger.Default.Send(new NotificationMessage("close"));
            }
        }
        #endregion

        /// <summary>
        /// Every NotificationMessage on the default messenger reaches this handler, including
        /// "updateLicenseCheckView", which this class sends itself. Unknown strings fall to default
        /// and are ignored.
        /// </summary>
        private void HandleMessage(NotificationMessage message)
        {
            string notification = message.Notification;
            switch (notification)
            {
                case "updateResources": this.UpdateResources(); break;

                case "enableNext": this.EnableNext(); break;
                case "disableNext": this.DisableNext(); break;

                case "showNext": this.ShowNext(); break;
                case "hideNext": this.HideNext(); break;

                case "showClose": this.ShowClose(); break;
                case "hideClose": this.HideClose(); break;

                case "start": this.Start(); break;
                case "next": this.Next(); break;
                case "restart": this.Restart(); break;

                case "restartDenied": this.RestartDenied(); break;

                case "showCloseText": this.ShowCloseText(); break;
                case "skipLicenseCheck": this.SkipLicenseCheck(); break;

                // Steps to the stored NextPageViewModel. SiCodemeterProgressViewModel sends this
                // from its worker thread once the version check flag is set.
                case "nextPage": this.NextPage(this.NextPageViewModel); break;
                default: break;
            }
        }
    }
}
