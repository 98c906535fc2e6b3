namespace RallaLin.ViewModels
{
    using System;
    using System.IO;
    using System.Management;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.CommandWpf;
    using GalaSoft.MvvmLight.Messaging;
    using CommonServiceLocator;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
    using RallaLin.Models;
    using RallaLin.Resources;

    /// <summary>
    /// Viewmodel for Result page.
    /// </summary>
    internal class SiResultViewModel : ViewModelBase, IPageViewModel
    {
        /// <summary>
        /// Command to handle link command
        /// </summary>
        private ICommand _hyperlinkCommand;

        /// <summary>
        /// Command to handle loaded command
        /// </summary>
        private ICommand _loadedCommand;

        /// <summary>
        /// Command to handle checkbox state changes
        /// </summary>
        private ICommand _checkboxCommand;

        /// <summary>
        /// Bootstrapper application model
        /// </summary>
        private SiBootstrapperApplicationModel _baModel;

        /// <summary>
        /// Application settings model
        /// </summary>
        private AlsaDexSettingsModel _appSettings;

        /// <summary>
        /// True if newsletter enabled
        /// </summary>
        private Visibility _newsletterVisibility;

        /// <summary>
        /// True if checkbox is enabled
        /// </summary>
        private Visibility _checkboxVisibility;

        /// <summary>
        /// True if checkbox is checked
        /// </summary>
        private bool _isChecked;

        /// <summary>
        /// Step text for result page.
        /// </summary>
        private string _stepText;

        /// <summary>
        /// Result text for installer.
        /// </summary>
        private string _resultText;

        /// <summary>
        /// Link instruction for installer result.
        /// </summary>
        private string _linkInstruction;

        /// <summary>
        /// Hyperlink url text for the downloads.
        /// </summary>
        private string _urlText;

        /// <summary>
        /// Checkbox text for restart functionality.
        /// </summary>
        private string _checkboxText;

        /// <summary>
        /// Initializes a new instance of the <see cref="SiResultViewModel" /> class.
        /// </summary>
        public SiResultViewModel()
        {
            // Registered on the default messenger so a later "updateResources" broadcast can
            // refresh the localized texts; nothing shown here unregisters it, so the instance
            // stays reachable from the messenger.
            Messenger.Default.Register<NotificationMessage>(this, this.HandleMessage);
            // The bootstrapper model is resolved from the service locator rather than passed in,
            // so the view model depends on the locator having been set up before the page is
            // created.
            this.BootstrapperApplicationModel = ServiceLocator.Current.GetInstance<SiBootstrapperApplicationModel>();
            this.StepText = VelveBexRes.RESULT_VM_START_STEPTEXT;
            this.LinkInstruction = VelveBexRes.RESULT_VM_LINKINSTRUCTION;
            // Starts false and is only ever set to true when one of the config carry-over methods
            // gets past copying its files.
            this.oldConfigPresent = false;

            // The checkbox starts visible; it is hidden only when the final result is negative.
            this.CheckboxVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Gets Hyperlink command. The command opens the newsletter link.
        /// </summary>
        public ICommand HyperlinkCommand
        {
            get
            {
                if (this._hyperlinkCommand == null)
                {
                    this._hyperlinkCommand = new RelayCommand(this.OpenNewsletterLink);
                }

                return this._hyperlinkCommand;
            }
        }

        /// <summary>
        /// Gets Checkbox command. The command is executed when checkbox state has changed.
        /// </summary>
        public ICommand CheckboxCommand
        {
            get
            {
                if (this._checkboxCommand == null)
                {
                    this._checkboxCommand = new RelayCommand<bool>(p => this.HandleCheckboxCommand(p));
                }

                return this._checkboxCommand;
            }
        }

        /// <summary>
        /// Gets Loaded command. The command is executed after the page are loaded.
        /// </summary>
        public ICommand LoadedCommand
        {
            get
            {
                if (this._loadedCommand == null)
                {
                    this._loadedCommand = new RelayCommand(this.HandleLoadedCommand);
                }

                return this._loadedCommand;
            }
        }

        /// <summary>
        /// Gets the BootstrapperApplicationModel object
        /// </summary>
        public SiBootstrapperApplicationModel BootstrapperApplicationModel
        {
            get
            {
                return this._baModel;
            }

            private set
            {
                if (this._baModel != value)
                {
                    this._baModel = value;
                    this.RaisePropertyChanged("BootstrapperApplicationModel");
                }
            }
        }

        /// <summary>
        /// Gets the ApplicationSettings object
        /// </summary>
        public AlsaDexSettingsModel ApplicationSettings
        {
            get
            {
                return this._appSettings;
            }

            private set
            {
                if (this._appSettings != value)
                {
                    this._appSettings = value;
                    this.RaisePropertyChanged("ApplicationSettings");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether newsletter is enabled
        /// </summary>
        public Visibility NewsletterVisibility
        {
            get
            {
                return this._newsletterVisibility;
            }

            private set
            {
                if (this._newsletterVisibility != value)
                {
                    this._newsletterVisibility = value;
                    this.RaisePropertyChanged("NewsletterVisibility");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating checkbox is enabled
        /// </summary>
        public Visibility CheckboxVisibility
        {
            get
            {
                return this._checkboxVisibility;
            }

            private set
            {
                if (this._checkboxVisibility != value)
                {
                    this._checkboxVisibility = value;
                    this.RaisePropertyChanged("CheckboxVisibility");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether checkbox is checked
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return this._isChecked;
            }

            private set
            {
                if (this._isChecked != value)
                {
                    this._isChecked = value;
                    this.RaisePropertyChanged("IsChecked");
                }
            }
        }

        /// <summary>
        /// Gets the name of the page.
        /// </summary>
        public string Name
        {
            get { return "ResultVM"; }
        }

        /// <summary>
        /// Gets the step text for result page.
        /// </summary>
        public string StepText
        {
            get
            {
                return this._stepText;
            }
            set
            {
                if (this._stepText != value)
                {
                    this._stepText = value;
                    this.RaisePropertyChanged("StepText");
                }
            }
        }

        /// <summary>
        /// Gets the result text for installer.
        /// </summary>
        public string ResultText
        {
            get
            {
                return this._resultText;
            }
            set
            {
                if (this._resultText != value)
                {
                    this._resultText = value;
                    this.RaisePropertyChanged("ResultText");
                }
            }
        }

        /// <summary>
        /// Gets the link instruction for installer result.
        /// </summary>
        public string LinkInstruction
        {
            get
            {
                return this._linkInstruction;
            }
            set
            {
                if (this._linkInstruction != value)
                {
                    this._linkInstruction = value;
                    this.RaisePropertyChanged("LinkInstruction");
                }
            }
        }

        /// <summary>
        /// Gets hyperlink url text for the downloads.
        /// </summary>
        public string UrlText
        {
            get
            {
                return this._urlText;
            }
            set
            {
                if (this._urlText != value)
                {
                    this._urlText = value;
                    this.RaisePropertyChanged("UrlText");
                }
            }
        }

        /// <summary>
        /// Gets checkbox text  for restart functionality.
        /// </summary>
        public string CheckboxText
        {
            get
            {
                return this._checkboxText;
            }
            set
            {
                if (this._checkboxText != value)
                {
                    this._checkboxText = value;
                    this.RaisePropertyChanged("CheckboxText");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether old configdata is present
        /// </summary>
        private bool oldConfigPresent { get; set; }

        /// <summary>
        /// This method navigates the user internet browser to the newsletter url
        /// </summary>
        private void OpenNewsletterLink()
        {
            // create URI
            if (string.IsNullOrEmpty(this.UrlText))
            {
                return;
            }

            // The Uri constructor throws UriFormatException for a non-empty string that is not an
            // absolute URI; nothing here catches it.
            Uri uri = new Uri(this.UrlText);

            // run the link and show it in the navigated browser
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(uri.AbsoluteUri));
        }

        /// <summary>
        /// Get configdata from previous installed version if present in temp directory.
        /// </summary>
        private void getOldConfigData()
        {
            try
            {
                // Earlier versions are searched for as siblings under the CADCAM folder below the
                // install root.
                string rootPath = Path.Combine(this.BootstrapperApplicationModel.InstallRootPath, "CADCAM");

                string dirName = null;

                // The wildcard pattern depends on whether this is a beta setup and on the product.
                // Only inLab has a beta pattern, and only EvvovikConnect and inLab have a release
                // pattern.
                if (this.BootstrapperApplicationModel.IsBetaSetup)
                {
                    switch (this.BootstrapperApplicationModel.Product)
                    {
                        case Enums.Products.inLab:
                            dirName = "*inLab SW 16*Beta*";
                            break;
                    }
                }
                else
                {
                    switch (this.BootstrapperApplicationModel.Product)
                    {
                        case Enums.Products.EvvovikConnect:
                            dirName = "*Evvovik Connect SW 4.5*RC*";
                            break;

                        case Enums.Products.inLab:
                            dirName = "*inLab SW 16*RC*";
                            break;
                    }
                }

                // For any other product dirName stays null. Directory.GetDirectories then throws
                // ArgumentNullException, and the outer catch swallows it, so nothing is carried
                // over.
                string[] subDirs = Directory.GetDirectories(rootPath, dirName);

                // If several folders match, only the first one returned is used. The order of the
                // returned folders is not defined by the file system call.
                if (subDirs.Length >= 1)
                {
                    string temp = Path.Combine(subDirs[0], "Bin");

                    foreach (var file in Directory.GetFiles(temp, "*.cfg"))
                    {
                        FileInfo fi = new FileInfo(file);

                        if (fi.Exists)
                        {
                            // An existing file of the same name in the new Bin folder is deleted
                            // first because FileInfo.CopyTo without the overwrite flag throws when
                            // the target exists.
                            string sourceCfg = Path.Combine(this.BootstrapperApplicationModel.InstallPath, "Bin", fi.Name);

                            FileInfo fiCfg = new FileInfo(sourceCfg);
                            if (fiCfg.Exists)
                            {
                                fiCfg.Delete();
                            }

                            fi.CopyTo(sourceCfg);
                        }
                    }

                    // The .sets files follow the same delete-then-copy rule as the .cfg files.
                    foreach (var file in Directory.GetFiles(temp, "*.sets"))
                    {
                        FileInfo fi = new FileInfo(file);

                        if (fi.Exists)
                        {
                            string cfg = Path.Combine(this.BootstrapperApplicationModel.InstallPath, "Bin", fi.Name);

                            FileInfo fiCfg = new FileInfo(cfg);
                            if (fiCfg.Exists)
                            {
                                fiCfg.Delete();
                            }

                            fi.CopyTo(cfg);
                        }
                    }

                    // This is set before the source Bin folder is deleted, so a failed delete does
                    // not undo it.
                    this.oldConfigPresent = true;

                    try
                    {
                        // Delete temp directory
                        DirectoryInfo tempDi = new DirectoryInfo(temp);

                        if (tempDi.Exists)
                        {
                            // Only the Bin folder of the old version is removed, not the whole
                            // matched folder.
                            tempDi.Delete(true);
                        }
                    }
                    catch (IOException)
                    {
                        // Directory is locked, wait briefly and try again
                        Thread.Sleep(1);
                        // This is a single retry after one millisecond. If it fails again the
                        // exception reaches the outer catch, and the copied files remain in place.
                        DirectoryInfo tempDi = new DirectoryInfo(temp);

                        if (tempDi.Exists)
                        {
                            tempDi.Delete(true);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Do nothing. Exceptions will happen when no directory is present
            }
        }

        /// <summary>
        /// Get configdata from previous installed version if present in temp directory
        /// </summary>
        private void getPreviousConfigData()
        {
            try
            {
                // Picks up a fixed folder in the user's temp path. The comment in
                // HandleLoadedCommand links this to products that can switch between domains.
                string temp = Path.Combine(Path.GetTempPath(), "Evvovik_CADCAM_Configdata");

                // A missing temp folder makes GetFiles throw DirectoryNotFoundException; the outer
                // catch turns that into a silent no-op.
                foreach (var file in Directory.GetFiles(temp, "*.cfg"))
                {
                    FileInfo fi = new FileInfo(file);

                    if (fi.Exists)
                    {
                        string sourceCfg = Path.Combine(this.BootstrapperApplicationModel.InstallPath, "Bin", fi.Name);

                        FileInfo fiCfg = new FileInfo(sourceCfg);
                        if (fiCfg.Exists)
                        {
                            fiCfg.Delete();
                        }

                        fi.CopyTo(sourceCfg);
                    }
                }

                foreach (var file in Directory.GetFiles(temp, "*.sets"))
                {
                    FileInfo fi = new FileInfo(file);

                    if (fi.Exists)
                    {
                        string cfg = Path.Combine(this.BootstrapperApplicationModel.InstallPath, "Bin", fi.Name);

                        FileInfo fiCfg = new FileInfo(cfg);
                        if (fiCfg.Exists)
                        {
                            fiCfg.Delete();
                        }

                        fi.CopyTo(cfg);
                    }
                }

                // Unlike getOldConfigData, this method also carries over .path files.
                foreach (var file in Directory.GetFiles(temp, "*.path"))
                {
                    FileInfo fi = new FileInfo(file);

                    if (fi.Exists)
                    {
                        string cfg = Path.Combine(this.BootstrapperApplicationModel.InstallPath, "Bin", fi.Name);

                        FileInfo fiCfg = new FileInfo(cfg);
                        if (fiCfg.Exists)
                        {
                            fiCfg.Delete();
                        }

                        fi.CopyTo(cfg);
                    }
                }

                // This flag is reached only when all three copy loops complete without throwing.
                this.oldConfigPresent = true;
                    
                try
                {
                    // Delete temp directory
                    DirectoryInfo tempDi = new DirectoryInfo(temp);

                    if (tempDi.Exists)
                    {
                        // The temp folder is deleted recursively so it is not picked up again by a
                        // later run.
                        tempDi.Delete(true);
                    }
                }
                catch (IOException)
                {
                    // Directory is locked, wait briefly and try again
                    Thread.Sleep(1);
                    DirectoryInfo tempDi = new DirectoryInfo(temp);

                    if (tempDi.Exists)
                    {
                        tempDi.Delete(true);
                    }
                }
            }
            catch (Exception)
            {
                // Do nothing. Exceptions will happen when no directory is present
            }
        }

        /// <summary>
        /// Copies present demodata from previous installed version to the corresponding folder. 
        /// </summary>
        private void CopyDemoData()
        {
            try
            {
                // Demo data is taken from the Data and CAMdata folders inside the install path and
                // copied to the data folders configured in the bootstrapper model.
                string source = Path.Combine(this.BootstrapperApplicationModel.InstallPath, "Data");
                string dest = this.BootstrapperApplicationModel.DataFolderPath;
                DirectoryInfo diSource = new DirectoryInfo(source);

                if (diSource.Exists)
                {
                    // DirectoryCopy never overwrites. An existing file at the target throws, and
                    // the catch below then also skips the CAMdata copy.
                    this.DirectoryCopy(source, dest, true);
                }

                source = Path.Combine(this.BootstrapperApplicationModel.InstallPath, "CAMdata");
                dest = this.BootstrapperApplicationModel.CamDataFolderPath;
                diSource = new DirectoryInfo(source);

                if (diSource.Exists)
                {
                    this.DirectoryCopy(source, dest, true);
                }
            }
            catch (Exception)
            {
                // Do nothing. Exceptions will happen when no directory is present
            }
        }

        /// <summary>
        /// Copies all files and subdirectories of a given dir recursively.
        /// </summary>
        /// <param name="sourceDirName">Source dir, filesystem path.</param>
        /// <param name="destDirName">Dest dir, filesystem path.</param>
        /// <param name="copySubDirs">Copy subdirs if true.</param>
        private void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);

            if (!dir.Exists)
            {
                // This is only reachable through recursion from the top level; CopyDemoData checks
                // that the source exists before calling in.
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceDirName);
            }

            // Subfolders are listed before the destination is created, so a destination nested
            // inside the source is not copied into itself.
            DirectoryInfo[] dirs = dir.GetDirectories();

            // Ensure the destination directory exists.
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (var file in files)
            {
                // Despite its name, this variable holds the target path inside the destination
                // folder.
                string sourceFile = Path.Combine(destDirName, file.Name);

                // Overwrite is false, so a file that already exists at the target throws
                // IOException and stops the whole copy.
                file.CopyTo(sourceFile, false);
            }

            // If copying subdirectories, copy them and their contents to new location.
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string dest = Path.Combine(destDirName, subdir.Name);
                    this.DirectoryCopy(subdir.FullName, dest, copySubDirs);
                }
            }
        }

        /// <summary>
        /// Cleans the ConnectPortal folder.
        /// </summary>
        private void cleanConnectPortalFolder()
        {
            // The ConnectPortal folder is removed after installation for the products listed in
            // HandleLoadedCommand.
            string bin = Path.Combine(this.BootstrapperApplicationModel.InstallPath, "Bin", "ConnectPortal");

            try
            {
                DirectoryInfo di = new DirectoryInfo(bin);

                if (di.Exists)
                {
                    di.Delete(true);
                }
            }
            catch (IOException)
            {
                // Directory is locked, wait briefly and try again
                Thread.Sleep(1);
                // This retries once after one millisecond. A second failure is logged and the
                // folder is left in place.
                try
                {
                    DirectoryInfo di = new DirectoryInfo(bin);

                    if (di.Exists)
                    {
                        di.Delete(true);
                    }
                }
                catch (IOException ex)
                {
                    this.BootstrapperApplicationModel.LogMessage("cleanConnectPortalFolder: ConnectPortal folder could not be removed! Message: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Handles the CheckboxCommand. The command is launched after the checked state has changed
        /// </summary>
        /// <param name="isChecked">checked state</param>
        private void HandleCheckboxCommand(bool isChecked)
        {
            // The meaning of the checkbox depends on IsRebootNeeded. When a reboot is needed it
            // means restart; otherwise it means start the program. LaunchRequested is only changed
            // in the start case.
            if (isChecked)
            {
                if (this.BootstrapperApplicationModel.IsRebootNeeded)
                {
                    Messenger.Default.Send(new NotificationMessage("showNext"));

                    this.StepText = VelveBexRes.RESULT_VM_RESTART_STEPTEXT;
                }
                else
                {
                    Messenger.Default.Send(new NotificationMessage("start"));

                    this.StepText = VelveBexRes.RESULT_VM_START_STEPTEXT;
                    this.BootstrapperApplicationModel.LaunchRequested = true;
                }
            }
            else
            {
                if (this.BootstrapperApplicationModel.IsRebootNeeded)
                {
                    // When the user declines a restart, the Next button is hidden, which removes
                    // the way forward.
                    Messenger.Default.Send(new NotificationMessage("restartDenied"));
                    Messenger.Default.Send(new NotificationMessage("hideNext"));

                    this.StepText = VelveBexRes.RESULT_VM_RESTART_DENIED_STEPTEXT;
                }
                else
                {
                    Messenger.Default.Send(new NotificationMessage("showCloseText"));

                    this.StepText = VelveBexRes.RESULT_VM_CLOSE_STEPTEXT;
                    this.BootstrapperApplicationModel.LaunchRequested = false;
                }
            }
        }

        /// <summary>
        /// Handles the LoadedCommand. The command is launched after the result page view is loaded
        /// </summary>
        private void HandleLoadedCommand()
        {
            // Application settings are resolved here rather than in the constructor, so they are
            // only available once the page has loaded.
            this.ApplicationSettings = ServiceLocator.Current.GetInstance<AlsaDexSettingsModel>();
            // The checkbox always starts checked, which matches the defaults set below: launch
            // requested or restart selected.
            this.IsChecked = true;

            // Products not listed here leave UrlText unset. OpenNewsletterLink then returns early.
            switch (this.BootstrapperApplicationModel.Product)
            {
                case Enums.Products.CEREC:
                case Enums.Products.CERECPremium:
                case Enums.Products.CERECPremiumCAM:
                case Enums.Products.EvvovikConnect:
                    this.UrlText = VelveBexRes.NEWSLETTER_URL_CEREC;
                    break;

                case Enums.Products.inLab:
                case Enums.Products.inLabCAM:
                    this.UrlText = VelveBexRes.NEWSLETTER_URL_INLAB;
                    break;
            }

            this.NewsletterVisibility = Visibility.Visible;

            // Success is a FinalResult of zero or more. A negative value is treated as failure and
            // ends this method early.
            if (this.BootstrapperApplicationModel.FinalResult >= 0)
            {
                //// The CEREC and Connect products also are able to switch between domains. Therefore the configData needs to be copied over
                //// The InLab products do also get installed on the same infrastructure, therefore the configData is already present
                switch (this.BootstrapperApplicationModel.Product)
                {
                    case Enums.Products.CEREC:
                    case Enums.Products.CERECPremium:
                    case Enums.Products.EvvovikConnect:
                        this.BootstrapperApplicationModel.LogMessage("Calling getPreviousConfigData()");
                        this.getPreviousConfigData();
                        break;

                    default:
                        break;
                }

                // Runs after getPreviousConfigData, so for CEREC, CERECPremium and EvvovikConnect
                // upgrades, same-named files from the old version folder overwrite those taken
                // from the temp folder.
                if (this.BootstrapperApplicationModel.IsUpgrade)
                {
                    this.BootstrapperApplicationModel.LogMessage("Calling getOldConfigData()");
                    this.getOldConfigData();
                }

                // The application config is updated after both carry-over steps, so it runs on top
                // of any restored files.
                this.ApplicationSettings.UpdateApplicationConfig(this.BootstrapperApplicationModel.InstallPath, this.BootstrapperApplicationModel.Product);

                if (!this.BootstrapperApplicationModel.IsReinstall && !this.BootstrapperApplicationModel.IsUpgrade)
                {
                    // First-run files and demo data are only written on a fresh install, never on
                    // a reinstall or an upgrade.
                    this.BootstrapperApplicationModel.CreateAppinitFile();
                }

                if (!this.BootstrapperApplicationModel.IsReinstall && !this.BootstrapperApplicationModel.IsUpgrade)
                {
                    this.BootstrapperApplicationModel.LogMessage("Calling CopyDemoData()");
                    this.CopyDemoData();
                }

                // The default registry key is written for every successful run, regardless of
                // whether this is a fresh install, reinstall or upgrade.
                this.BootstrapperApplicationModel.SetupDefaultRegkey();

                switch (this.BootstrapperApplicationModel.Product)
                {
                    case Enums.Products.CERECPremium:
                    case Enums.Products.CERECOrtho:
                    case Enums.Products.EvvovikConnect:
                    case Enums.Products.inLab:
                        this.BootstrapperApplicationModel.LogMessage("Cleaning ConnectPortal Folder");
                        // Not wrapped in try. A second IOException from the cleanup stops the rest
                        // of this handler, including the reboot and start texts below.
                        this.cleanConnectPortalFolder();
                        break;
                    default:
                        break;
                }
            }
            else
            {
                this.NewsletterVisibility = Visibility.Hidden;
                this.CheckboxVisibility = Visibility.Hidden;
                this.BootstrapperApplicationModel.LaunchRequested = false;

                // The negative HRESULT is shown as 8 hex digits in its two's-complement form, for
                // example -2147023293 formats as 0x80070643.
                this.ResultText = string.Format("Installation failed with Errorcode 0x{0:x8}", this.BootstrapperApplicationModel.FinalResult);
                this.CheckboxText = string.Empty;
                this.StepText = string.Empty;
                return;
            }

            if (this.BootstrapperApplicationModel.IsRebootNeeded)
            {
                // The reboot branch hides the newsletter and clears LaunchRequested, so no program
                // start follows a required restart.
                Messenger.Default.Send(new NotificationMessage("restart"));

                this.NewsletterVisibility = Visibility.Hidden;
                this.ResultText = VelveBexRes.RESULT_VM_RESTART_RESULTTEXT;
                this.CheckboxText = VelveBexRes.RESULT_VM_RESTART_CHECKBOXTEXT;
                this.StepText = VelveBexRes.RESULT_VM_RESTART_STEPTEXT;
                this.BootstrapperApplicationModel.LaunchRequested = false;
            }
            else
            {
                Messenger.Default.Send(new NotificationMessage("start"));

                // No newsletter link is shown for CERECOrtho or Calronor.
                if (this.BootstrapperApplicationModel.Product == Enums.Products.CERECOrtho)
                {
                    this.NewsletterVisibility = Visibility.Hidden;
                }

                if (this.BootstrapperApplicationModel.Product == Enums.Products.Calronor)
                {
                    this.NewsletterVisibility = Visibility.Hidden;
                }

                this.ResultText = string.Empty;
                this.CheckboxText = VelveBexRes.RESULT_VM_START_CHECKBOXTEXT;
                this.StepText = VelveBexRes.RESULT_VM_START_STEPTEXT;
                this.BootstrapperApplicationModel.LaunchRequested = true;
            }
        }

        /// <summary>
        /// Sets Announced Text
        /// </summary>
        private void UpdateResources()
        {
            // Resets the step text to the start text even if a restart or close text is currently
            // shown.
            this.StepText = VelveBexRes.RESULT_VM_START_STEPTEXT;
            this.LinkInstruction = VelveBexRes.RESULT_VM_LINKINSTRUCTION;
        }

        /// <summary>
        /// Handles received messages
        /// </summary>
        /// <param name="message">received message</param>
        private void HandleMessage(NotificationMessage message)
        {
            string action = message.Notification;

            switch (action)
            {
                case "updateResources":
                    this.UpdateResources();
                    break;
            }
        }
    }
}
