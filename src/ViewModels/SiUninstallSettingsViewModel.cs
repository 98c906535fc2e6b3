/*
 * Drives the uninstall options page, which offers one checkbox per optional folder under the
 * install path and turns the user's ticks into delete flags on the shared bootstrapper model. When
 * the page loads, and unless the model is a materialpack, InitUninstallPathes checks for the Data,
 * CAMdata, CAMarchive, CommonData and Logs folders. For each folder that exists it shows the
 * checkbox and fills in its path, and for all but Logs it also copies that path into the model.
 * Each checkbox command writes its bool straight to the matching Delete flag.
 * SiUninstallResultViewModel.CleanupFolders later reads those flags and paths to remove the
 * folders. Texts come from resources and are refreshed on "updateResources".
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using CommonServiceLocator;
using RallaLin.Models;


namespace RallaLin.ViewModels
{
    internal class SiUninstallSettingsViewModel: ViewModelBase, IPageViewModel
    {
        /// <summary>
        /// The command fields start null and are filled on first read of their property.
        /// </summary>
        private ICommand _loadedCommand;
        private ICommand _uninstallDataCommand;
        private ICommand _uninstallCamdataCommand;
        private ICommand _uninstallCamArchiveCommand;
        private ICommand _uninstallCommondataCommand;
        private ICommand _uninstallLogsCommand;
        private SiBootstrapperApplicationModel _baModel;
        /// <summary>
        /// The Visibility enum defaults to Visible, so these fields are set to Collapsed in the
        /// constructor to keep every checkbox hidden until a folder is found.
        /// </summary>
        private Visibility _dataVisibility;
        private Visibility _camdataVisibility;
        private Visibility _camArchiveVisibility;
        private Visibility _commondataVisibility;
        private Visibility _logsVisibility;
        private string _labelText;
        private string _stepText;
        /// <summary>
        /// The Text fields hold resource captions. The Path fields are filled only by
        /// InitUninstallPathes and stay null for folders that do not exist.
        /// </summary>
        private string _uninstallDataCBText;
        private string _uninstallDataCBPath;
        private string _uninstallCamdataCBText;
        private string _uninstallCamdataCBPath;
        private string _uninstallCamArchiveCBText;
        private string _uninstallCamArchiveCBPath;
        private string _uninstallCommondataCBText;
        private string _uninstallCommondataCBPath;
        private string _uninstallLogsCBText;
        private string _uninstallLogsCBPath;

        /// <summary>
        /// Registers for notifications, resolves the shared model, then sets texts and visibilities
        /// through the setters so the view receives change events. The model must be resolved
        /// before the label is formatted, because the label reads it.
        /// </summary>
        public SiUninstallSettingsViewModel()
        {
            //register for messages
            Messenger.Default.Register<NotificationMessage>(this, HandleMessage);
            this.BootstrapperApplicationModel = ServiceLocator.Current.GetInstance<SiBootstrapperApplicationModel>();
            
            // BundleDisplayName fills placeholder {0} of the resource text. A resource containing
            // a placeholder above {0} would make string.Format throw FormatException here.
            this.LabelText = string.Format(RallaLin.Resources.VelveBexRes.UNINSTALL_SETTINGS_VM_LABEL, this.BootstrapperApplicationModel.BundleDisplayName);
            this.StepText = RallaLin.Resources.VelveBexRes.UNINSTALL_SETTINGS_VM_STEPTEXT;
            this.UninstallDataCBText = RallaLin.Resources.VelveBexRes.UNINSTALL_SETTINGS_VM_DATA_CHECKBOXTEXT;
            this.UninstallCamdataCBText = RallaLin.Resources.VelveBexRes.UNINSTALL_SETTINGS_VM_CAMDATA_CHECKBOXTEXT;
            this.UninstallCamArchiveCBText = RallaLin.Resources.VelveBexRes.UNINSTALL_SETTINGS_VM_CAMARCHIVE_CHECKBOXTEXT;
            this.UninstallCommondataCBText = RallaLin.Resources.VelveBexRes.UNINSTALL_SETTINGS_VM_COMMONDATA_CHECKBOXTEXT;
            this.UninstallLogsCBText = RallaLin.Resources.VelveBexRes.UNINSTALL_SETTINGS_VM_LOGS_CHECKBOXTEXT;
            // All five checkboxes start collapsed; only InitUninstallPathes ever makes them
            // visible.
            this.DataVisibility = Visibility.Collapsed;
            this.CamdataVisibility = Visibility.Collapsed;
            this.CamArchiveVisibility = Visibility.Collapsed;
            this.CommondataVisibility = Visibility.Collapsed;
            this.LogsVisibility = Visibility.Collapsed;
        }

        public ICommand LoadedCommand
        {
            get
            {
                if (this._loadedCommand == null)
                    this._loadedCommand = new RelayCommand(this.HandleLoadedCommand);
                return this._loadedCommand;
            }
        }

        /// <summary>
        /// The lambda passes the command's bool parameter straight to the handler, so the view must
        /// send the checkbox's checked state as the parameter. The instance is cached like the
        /// others.
        /// </summary>
        public ICommand UninstallDataCommand
        {
            get
            {
                if (this._uninstallDataCommand == null)
                    this._uninstallDataCommand = new RelayCommand<bool>(p => this.HandleUninstallDataCommand(p));
                return this._uninstallDataCommand;
            }
        }

        public ICommand UninstallCamdataCommand
        {
            get
            {
                if (this._uninstallCamdataCommand == null)
                    this._uninstallCamdataCommand = new RelayCommand<bool>(p => this.HandleUninstallCamdataCommand(p));
                return this._uninstallCamdataCommand;
            }
        }

        public ICommand UninstallCamArchiveCommand
        {
            get
            {
                if (this._uninstallCamArchiveCommand == null)
                    this._uninstallCamArchiveCommand = new RelayCommand<bool>(p => this.HandleUninstallCamArchiveCommand(p));
                return this._uninstallCamArchiveCommand;
            }
        }

        public ICommand UninstallCommondataCommand
        {
            get
            {
                if (this._uninstallCommondataCommand == null)
                    this._uninstallCommondataCommand = new RelayCommand<bool>(p => this.HandleUninstallCommondataCommand(p));
                return this._uninstallCommondataCommand;
            }
        }

        public ICommand UninstallLogsCommand
        {
            get
            {
                if (this._uninstallLogsCommand == null)
                    this._uninstallLogsCommand = new RelayCommand<bool>(p => this.HandleUninstallLogsCommand(p));
                return this._uninstallLogsCommand;
            }
        }

        /// <summary>
        /// Set once in the constructor. The private setter means the model cannot be swapped from
        /// outside, and all the shared state (paths, delete flags, log output) goes through it.
        /// </summary>
        public SiBootstrapperApplicationModel BootstrapperApplicationModel
        {
            get
            {
                return this._baModel;
            }
            private set
            {
                if (this._baModel == value)
                    return;
                this._baModel = value;
                this.RaisePropertyChanged<SiBootstrapperApplicationModel>(() => this.BootstrapperApplicationModel);
            }
        }

        /// <summary>
        /// The setter is private, and only the constructor (Collapsed) and InitUninstallPathes
        /// (Visible) change it. None of the five visibilities is ever set back to Collapsed.
        /// </summary>
        public Visibility DataVisibility
        {
            get
            {
                return this._dataVisibility;
            }
            private set
            {
                if (this._dataVisibility == value)
                    return;
                this._dataVisibility = value;
                this.RaisePropertyChanged<Visibility>(() => this.DataVisibility);
            }
        }

        public Visibility CamdataVisibility
        {
            get
            {
                return this._camdataVisibility;
            }
            private set
            {
                if (this._camdataVisibility == value)
                    return;
                this._camdataVisibility = value;
                this.RaisePropertyChanged<Visibility>(() => this.CamdataVisibility);
            }
        }

        public Visibility CamArchiveVisibility
        {
            get
            {
                return this._camArchiveVisibility;
            }
            private set
            {
                if (this._camArchiveVisibility == value)
                    return;
                this._camArchiveVisibility = value;
                this.RaisePropertyChanged<Visibility>(() => this.CamArchiveVisibility);
            }
        }

        public Visibility CommondataVisibility
        {
            get
            {
                return this._commondataVisibility;
            }
            private set
            {
                if (this._commondataVisibility == value)
                    return;
                this._commondataVisibility = value;
                this.RaisePropertyChanged<Visibility>(() => this.CommondataVisibility);
            }
        }

        public Visibility LogsVisibility
        {
            get
            {
                return this._logsVisibility;
            }
            private set
            {
                if (this._logsVisibility == value)
                    return;
                this._logsVisibility = value;
                this.RaisePropertyChanged<Visibility>(() => this.LogsVisibility);
            }
        }

        public string Name
        {
            get
            {
                return "UninstallSettingsVM";
            }
        }

        public string LabelText
        {
            get
            {
                return this._labelText;
            }
            set
            {
                if (this._labelText == value)
                    return;
                this._labelText = value;
                this.RaisePropertyChanged<string>(() => this.LabelText);
            }
        }

        public string StepText
        {
            get
            {
                return this._stepText;
            }
            set
            {
                if (this._stepText == value)
                    return;
                this._stepText = value;
                this.RaisePropertyChanged<string>(() => this.StepText);
            }
        }

        public string UninstallDataCBText
        {
            get
            {
                return this._uninstallDataCBText;
            }
            set
            {
                if (this._uninstallDataCBText == value)
                    return;
                this._uninstallDataCBText = value;
                this.RaisePropertyChanged<string>(() => this.UninstallDataCBText);
            }
        }

        /// <summary>
        /// The setter is public, but within this class only InitUninstallPathes assigns it, and
        /// only when the Data folder exists.
        /// </summary>
        public string UninstallDataCBPath
        {
            get
            {
                return this._uninstallDataCBPath;
            }
            set
            {
                if (this._uninstallDataCBPath == value)
                    return;
                this._uninstallDataCBPath = value;
                this.RaisePropertyChanged<string>(() => this.UninstallDataCBPath);
            }
        }

        public string UninstallCamdataCBText
        {
            get
            {
                return this._uninstallCamdataCBText;
            }
            set
            {
                if (this._uninstallCamdataCBText == value)
                    return;
                this._uninstallCamdataCBText = value;
                this.RaisePropertyChanged<string>(() => this.UninstallCamdataCBText);
            }
        }

        public string UninstallCamdataCBPath
        {
            get
            {
                return this._uninstallCamdataCBPath;
            }
            set
            {
                if (this._uninstallCamdataCBPath == value)
                    return;
                this._uninstallCamdataCBPath = value;
                this.RaisePropertyChanged<string>(() => this.UninstallCamdataCBPath);
            }
        }

        public string UninstallCamArchiveCBText
        {
            get
            {
                return this._uninstallCamArchiveCBText;
            }
            set
            {
                if (this._uninstallCamArchiveCBText == value)
                    return;
                this._uninstallCamArchiveCBText = value;
                this.RaisePropertyChanged<string>(() => this.UninstallCamArchiveCBText);
            }
        }

        public string UninstallCamArchiveCBPath
        {
            get
            {
                return this._uninstallCamArchiveCBPath;
            }
            set
            {
                if (this._uninstallCamArchiveCBPath == value)
                    return;
                this._uninstallCamArchiveCBPath = value;
                this.RaisePropertyChanged<string>(() => this.UninstallCamArchiveCBPath);
            }
        }

        public string UninstallCommondataCBText
        {
            get
            {
                return this._uninstallCommondataCBText;
            }
            set
            {
                if (this._uninstallCommondataCBText == value)
                    return;
                this._uninstallCommondataCBText = value;
                this.RaisePropertyChanged<string>(() => this.UninstallCommondataCBText);
            }
        }

        public string UninstallCommondataCBPath
        {
            get
            {
                return this._uninstallCommondataCBPath;
            }
            set
            {
                if (this._uninstallCommondataCBPath == value)
                    return;
                this._uninstallCommondataCBPath = value;
                this.RaisePropertyChanged<string>(() => this.UninstallCommondataCBPath);
            }
        }

        public string UninstallLogsCBText
        {
            get
            {
                return this._uninstallLogsCBText;
            }
            set
            {
                if (this._uninstallLogsCBText == value)
                    return;
                this._uninstallLogsCBText = value;
                this.RaisePropertyChanged<string>(() => this.UninstallLogsCBText);
            }
        }

        public string UninstallLogsCBPath
        {
            get
            {
                return this._uninstallLogsCBPath;
            }
            set
            {
                if (this._uninstallLogsCBPath == value)
                    return;
                this._uninstallLogsCBPath = value;
                this.RaisePropertyChanged<string>(() => this.UninstallLogsCBPath);
            }
        }

        /// <summary>
        /// Mirrors the constructor's text assignments, including re-formatting the label with the
        /// current bundle name. Visibilities and paths are left as they are.
        /// </summary>
        private void UpdateResources()
        {
            this.LabelText = string.Format(RallaLin.Resources.VelveBexRes.UNINSTALL_SETTINGS_VM_LABEL, this.BootstrapperApplicationModel.BundleDisplayName);
            this.StepText = RallaLin.Resources.VelveBexRes.UNINSTALL_SETTINGS_VM_STEPTEXT;
            this.UninstallDataCBText = RallaLin.Resources.VelveBexRes.UNINSTALL_SETTINGS_VM_DATA_CHECKBOXTEXT;
            this.UninstallCamdataCBText = RallaLin.Resources.VelveBexRes.UNINSTALL_SETTINGS_VM_CAMDATA_CHECKBOXTEXT;
            this.UninstallCamArchiveCBText = RallaLin.Resources.VelveBexRes.UNINSTALL_SETTINGS_VM_CAMARCHIVE_CHECKBOXTEXT;
            this.UninstallCommondataCBText = RallaLin.Resources.VelveBexRes.UNINSTALL_SETTINGS_VM_COMMONDATA_CHECKBOXTEXT;
            this.UninstallLogsCBText = RallaLin.Resources.VelveBexRes.UNINSTALL_SETTINGS_VM_LOGS_CHECKBOXTEXT;

        }

        /// <summary>
        /// Logs entry and exit around the probe. The Contains test is case-sensitive, so a tag
        /// spelled "service pack" would not count as a service pack.
        /// </summary>
        private void InitUninstallPathes()
        {
            try
            {
                this.BootstrapperApplicationModel.LogMessage("Enter InitUninstallPathes()");
                // A service-pack bundle returns here, leaving every checkbox collapsed and no
                // folder paths copied into the model. It writes its own exit line because it skips
                // the final one.
                if (this.BootstrapperApplicationModel.BundleTag.Contains("Service Pack"))
                {
                    this.BootstrapperApplicationModel.LogMessage("InitUninstallPathes() - Service Pack detected!");
                    this.BootstrapperApplicationModel.LogMessage("Exit InitUninstallPathes()");
                    return;
                }

                // The path is built from InstallPath plus a fixed folder name, e.g. "C:\Prog"
                // gives "C:\Prog\Data". The same Combine is repeated in the branch and yields the
                // identical string.
                DirectoryInfo di_Data = new DirectoryInfo(Path.Combine(this.BootstrapperApplicationModel.InstallPath, "Data"));
                if (di_Data.Exists)
                {
                    this.BootstrapperApplicationModel.LogMessage("InitUninstallPathes() - Data Folder exists!");
                    this.DataVisibility = Visibility.Visible;
                    this.UninstallDataCBPath = Path.Combine(this.BootstrapperApplicationModel.InstallPath, "Data");
                    // The model path is written only when the folder exists. CleanupFolders checks
                    // Exists again before deleting, and it deletes only when the user also set
                    // DeleteDataFolder.
                    this.BootstrapperApplicationModel.DataFolderPath = this.UninstallDataCBPath; //set the path here to delete it silently 
                }

                // Same pattern as Data: show the checkbox, show the path, hand the path to the
                // model.
                DirectoryInfo di_CamData = new DirectoryInfo(Path.Combine(this.BootstrapperApplicationModel.InstallPath, "CAMdata"));
                if (di_CamData.Exists)
                {
                    this.BootstrapperApplicationModel.LogMessage("InitUninstallPathes() - CAMdata Folder exists!");
                    this.CamdataVisibility = Visibility.Visible;
                    this.UninstallCamdataCBPath = Path.Combine(this.BootstrapperApplicationModel.InstallPath, "CAMdata");
                    this.BootstrapperApplicationModel.CamDataFolderPath = this.UninstallCamdataCBPath; //set the path here to delete it silently 
                }

                // Same pattern for CAMarchive, feeding CamArchiveFolderPath.
                DirectoryInfo di_CamArchive = new DirectoryInfo(Path.Combine(this.BootstrapperApplicationModel.InstallPath, "CAMarchive"));
                if (di_CamArchive.Exists)
                {
                    this.BootstrapperApplicationModel.LogMessage("InitUninstallPathes() - CAMarchive Folder exists!");
                    this.CamArchiveVisibility = Visibility.Visible;
                    this.UninstallCamArchiveCBPath = Path.Combine(this.BootstrapperApplicationModel.InstallPath, "CAMarchive");
                    this.BootstrapperApplicationModel.CamArchiveFolderPath = this.UninstallCamArchiveCBPath; //set the path here to delete it silently 
                }

                // Same pattern for CommonData, feeding CommonDataFolderPath.
                DirectoryInfo di_CommonData = new DirectoryInfo(Path.Combine(this.BootstrapperApplicationModel.InstallPath, "CommonData"));
                if (di_CommonData.Exists)
                {
                    this.BootstrapperApplicationModel.LogMessage("InitUninstallPathes() - CommonData Folder exists!");
                    this.CommondataVisibility = Visibility.Visible;
                    this.UninstallCommondataCBPath = Path.Combine(this.BootstrapperApplicationModel.InstallPath, "CommonData");
                    this.BootstrapperApplicationModel.CommonDataFolderPath = this.UninstallCommondataCBPath; //set the path here to delete it silently
                }

                // Logs gets no model path, because CleanupFolders rebuilds InstallPath plus "Logs"
                // itself. Only the checkbox and its displayed path are set.
                DirectoryInfo di_Logs = new DirectoryInfo(Path.Combine(this.BootstrapperApplicationModel.InstallPath, "Logs"));
                if (di_Logs.Exists)
                {
                    this.BootstrapperApplicationModel.LogMessage("InitUninstallPathes() - Logs Folder exists!");
                    this.LogsVisibility = Visibility.Visible;
                    this.UninstallLogsCBPath = Path.Combine(this.BootstrapperApplicationModel.InstallPath, "Logs");
                }
            }
            catch (Exception exp)
            {
                this.BootstrapperApplicationModel.LogMessage("InitUninstallPathes() Exception = " + exp.Message);
            }

            // Reached after a normal run or a caught exception, so every call except the
            // service-pack return logs exactly one exit line here.
            this.BootstrapperApplicationModel.LogMessage("Exit InitUninstallPathes()");
        }

        /// <summary>
        /// Runs on every load. A second load re-probes and can only add visible checkboxes, never
        /// hide ones shown earlier.
        /// </summary>
        private void HandleLoadedCommand()
        {
            // A materialpack shows no folder options. CleanupFolders likewise skips all deletion
            // for a materialpack.
            if (!this.BootstrapperApplicationModel.IsMaterialpack)
            {
                this.InitUninstallPathes();
            }
        }

        /// <summary>
        /// Stores the tick state directly. A checkbox that is never toggled leaves the flag at
        /// whatever value the model already holds.
        /// </summary>
        private void HandleUninstallDataCommand(bool isChecked)
        {
            this.BootstrapperApplicationModel.DeleteDataFolder = isChecked;
        }

        /// <summary>
        /// Feeds DeleteCamdataFolder, which CleanupFolders tests before removing CamDataFolderPath.
        /// </summary>
        private void HandleUninstallCamdataCommand(bool isChecked)
        {
            this.BootstrapperApplicationModel.DeleteCamdataFolder = isChecked;
        }

        /// <summary>
        /// Feeds DeleteCamArchiveFolder, which CleanupFolders tests before removing
        /// CamArchiveFolderPath.
        /// </summary>
        private void HandleUninstallCamArchiveCommand(bool isChecked)
        {
            this.BootstrapperApplicationModel.DeleteCamArchiveFolder = isChecked;
        }

        /// <summary>
        /// Feeds DeleteCommondataFolder, which CleanupFolders tests before removing
        /// CommonDataFolderPath.
        /// </summary>
        private void HandleUninstallCommondataCommand(bool isChecked)
        {
            this.BootstrapperApplicationModel.DeleteCommondataFolder = isChecked;
        }

        /// <summary>
        /// Feeds DeleteLogsFolder. CleanupFolders then deletes InstallPath plus "Logs" without
        /// using UninstallLogsCBPath.
        /// </summary>
        private void HandleUninstallLogsCommand(bool isChecked)
        {
            this.BootstrapperApplicationModel.DeleteLogsFolder = isChecked;
        }

        /// <summary>
        /// Reacts only to "updateResources". Other notifications, such as "hideNext" from the
        /// conditions page, are ignored.
        /// </summary>
        private void HandleMessage(NotificationMessage message)
        {
            string notification = message.Notification;

            if (notification == "updateResources")
            {
                this.UpdateResources();
            }
        }
    }
}
