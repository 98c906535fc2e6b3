using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using CommonServiceLocator;
using RallaLin.Models;
using RallaLin.ViewModels;


namespace RallaLin.ViewModels
{
    /// <summary>
    /// Result page of the uninstall. Once it loads, it removes the folders the user chose on the
    /// settings page, plus the product's leftover folders, and then shows the result text.
    /// </summary>
    internal class SiUninstallResultViewModel: ViewModelBase, IPageViewModel
    {
        private ICommand _loadedCommand;
        private SiBootstrapperApplicationModel _baModel;
        private string _stepText;
        private string _uninstallResultText;

        /// <summary>
        /// The model is the shared instance from the service locator. The delete flags and folder
        /// paths set on the settings page are read from it here.
        /// </summary>
        public SiUninstallResultViewModel()
        {
            //register for messages
            Messenger.Default.Register<NotificationMessage>(this, HandleMessage);
            this.BootstrapperApplicationModel = ServiceLocator.Current.GetInstance<SiBootstrapperApplicationModel>();
            
            // This is set here and set again whenever an "updateResources" message arrives, so the
            // text follows a language switch.
            this.StepText = RallaLin.Resources.VelveBexRes.UNINSTALL_RESULT_VM_STEPTEXT;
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

        public string Name
        {
            get
            {
                return "UninstallResultVM";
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

        public string UninstallResultText
        {
            get
            {
                return this._uninstallResultText;
            }
            set
            {
                if (this._uninstallResultText == value)
                    return;
                this._uninstallResultText = value;
                this.RaisePropertyChanged<string>(() => this.UninstallResultText);
            }
        }

        private void UpdateResources()
        {
            this.StepText = RallaLin.Resources.VelveBexRes.UNINSTALL_RESULT_VM_STEPTEXT;
        }

        /// <summary>
        /// The order matters. Subfolders go first, then the install folder, then the install root.
        /// The last two are deleted only when empty, so their emptiness checks must run after the
        /// subfolders are gone.
        /// </summary>
        private void CleanupFolders()
        {
            try
            {
                try
                {
                    // This holds only if the user ticked the box. The path is filled by the
                    // settings page, and only when the folder existed at that time.
                    if (this.BootstrapperApplicationModel.DeleteDataFolder)
                    {
                        DirectoryInfo di_Data = new DirectoryInfo(this.BootstrapperApplicationModel.DataFolderPath);
                        if (di_Data.Exists)
                            di_Data.Delete(true);
                    }
                }
                catch (IOException ex)
                {
                    // Wait a moment to let the marked directory be deleted by the OS fully
                    // Sometimes the directory is marked deleted, but the OS needs time to delete it fully before the next create
                    Thread.Sleep(1);
                    DirectoryInfo diForceDeleteData = new DirectoryInfo(this.BootstrapperApplicationModel.DataFolderPath);
                    if (diForceDeleteData.Exists)
                        diForceDeleteData.Delete(true);
                }

                try
                {
                    // This follows the same rule as the data folder: the flag comes from the
                    // checkbox and the path from the settings page.
                    if (this.BootstrapperApplicationModel.DeleteCamdataFolder)
                    {
                        DirectoryInfo di_CamData = new DirectoryInfo(this.BootstrapperApplicationModel.CamDataFolderPath);
                        if (di_CamData.Exists)
                            di_CamData.Delete(true);
                    }
                }
                catch (IOException ex)
                {
                    // Wait a moment to let the marked directory be deleted by the OS fully
                    // Sometimes the directory is marked deleted, but the OS needs time to delete it fully before the next create
                    Thread.Sleep(1);
                    DirectoryInfo diForceDeleteCamData = new DirectoryInfo(this.BootstrapperApplicationModel.CamDataFolderPath);
                    if (diForceDeleteCamData.Exists)
                        diForceDeleteCamData.Delete(true);
                }

                try
                {
                    // The flag and the path both come from the settings page, whose checkbox only
                    // appears when that folder was found.
                    if (this.BootstrapperApplicationModel.DeleteCamArchiveFolder)
                    {
                        DirectoryInfo di_CamArchive = new DirectoryInfo(this.BootstrapperApplicationModel.CamArchiveFolderPath);
                        if (di_CamArchive.Exists)
                            di_CamArchive.Delete(true);
                    }
                }
                catch (IOException ex)
                {
                    // Wait a moment to let the marked directory be deleted by the OS fully
                    // Sometimes the directory is marked deleted, but the OS needs time to delete it fully before the next create
                    Thread.Sleep(1);
                    DirectoryInfo diForceDeleteCamArchive = new DirectoryInfo(this.BootstrapperApplicationModel.CamArchiveFolderPath);
                    if (diForceDeleteCamArchive.Exists)
                        diForceDeleteCamArchive.Delete(true);
                }

                try
                {
                    // This follows the same rule as the data folder: the flag comes from the
                    // checkbox and the path from the settings page.
                    if (this.BootstrapperApplicationModel.DeleteCommondataFolder)
                    {
                        DirectoryInfo di_CommonData = new DirectoryInfo(this.BootstrapperApplicationModel.CommonDataFolderPath);
                        if (di_CommonData.Exists)
                            di_CommonData.Delete(true);
                    }
                }
                catch (IOException ex)
                {
                    // Wait a moment to let the marked directory be deleted by the OS fully
                    // Sometimes the directory is marked deleted, but the OS needs time to delete it fully before the next create
                    Thread.Sleep(1);
                    DirectoryInfo diForceDeleteCommonData = new DirectoryInfo(this.BootstrapperApplicationModel.CommonDataFolderPath);
                    if (diForceDeleteCommonData.Exists)
                        diForceDeleteCommonData.Delete(true);
                }

                try
                {
                    if (this.BootstrapperApplicationModel.DeleteLogsFolder)
                    {
                        // The logs path is not stored by the settings page. It is rebuilt here
                        // from InstallPath, so both places must use the same folder name.
                        DirectoryInfo di_Logs = new DirectoryInfo(Path.Combine(this.BootstrapperApplicationModel.InstallPath, "Logs"));
                        if (di_Logs.Exists)
                            di_Logs.Delete(true);
                    }
                }
                catch (IOException ex)
                {
                    // Wait a moment to let the marked directory be deleted by the OS fully
                    // Sometimes the directory is marked deleted, but the OS needs time to delete it fully before the next create
                    Thread.Sleep(1);
                    DirectoryInfo diForceDeleteLogs = new DirectoryInfo(Path.Combine(this.BootstrapperApplicationModel.InstallPath, "Logs"));
                    if (diForceDeleteLogs.Exists)
                        diForceDeleteLogs.Delete(true);
                }

                try
                {
                    // Bin is removed on every successful uninstall that is not a material pack,
                    // whatever the user chose.
                    DirectoryInfo di_Bin = new DirectoryInfo(Path.Combine(this.BootstrapperApplicationModel.InstallPath, "Bin"));
                    if (di_Bin.Exists)
                        di_Bin.Delete(true);
                }
                catch (IOException ex)
                {
                    // Wait a moment to let the marked directory be deleted by the OS fully
                    // Sometimes the directory is marked deleted, but the OS needs time to delete it fully before the next create
                    Thread.Sleep(1);
                    DirectoryInfo diForceDeleteBin = new DirectoryInfo(Path.Combine(this.BootstrapperApplicationModel.InstallPath, "Bin"));
                    if (diForceDeleteBin.Exists)
                        diForceDeleteBin.Delete(true);
                }

                try
                {
                    // TLibBio is removed every time as well, the same as Bin.
                    DirectoryInfo di_TLibBio = new DirectoryInfo(Path.Combine(this.BootstrapperApplicationModel.InstallPath, "TLibBio"));
                    if (di_TLibBio.Exists)
                        di_TLibBio.Delete(true);
                }
                catch (IOException ex)
                {
                    // Wait a moment to let the marked directory be deleted by the OS fully
                    // Sometimes the directory is marked deleted, but the OS needs time to delete it fully before the next create
                    Thread.Sleep(1);
                    DirectoryInfo diForceDeleteTLibBio = new DirectoryInfo(Path.Combine(this.BootstrapperApplicationModel.InstallPath, "TLibBio"));
                    if (diForceDeleteTLibBio.Exists)
                        diForceDeleteTLibBio.Delete(true);
                }

                try
                {
                    // If the folder is already gone, the enumeration throws
                    // DirectoryNotFoundException. That is an IOException, so it lands in the
                    // catch, where the Exists check skips the delete.
                    if (IsDirectoryEmpty(this.BootstrapperApplicationModel.InstallPath))
                    {
                        DirectoryInfo di_Product = new DirectoryInfo(this.BootstrapperApplicationModel.InstallPath);
                        if (di_Product.Exists)
                            di_Product.Delete(true);
                    }
                }
                catch (IOException ex)
                {
                    // Wait a moment to let the marked directory be deleted by the OS fully
                    // Sometimes the directory is marked deleted, but the OS needs time to delete it fully before the next create
                    Thread.Sleep(1);
                    DirectoryInfo diForceDeleteProduct = new DirectoryInfo(this.BootstrapperApplicationModel.InstallPath);
                    if (diForceDeleteProduct.Exists)
                        diForceDeleteProduct.Delete(true);
                }

                try
                {
                    // The root is removed only when nothing else is left in it. Any other content
                    // keeps it in place.
                    if (IsDirectoryEmpty(this.BootstrapperApplicationModel.InstallRootPath))
                    {
                        DirectoryInfo di_ProductRoot = new DirectoryInfo(this.BootstrapperApplicationModel.InstallRootPath);
                        if (di_ProductRoot.Exists)
                            di_ProductRoot.Delete(true);
                    }
                }
                catch (IOException ex)
                {
                    // Wait a moment to let the marked directory be deleted by the OS fully
                    // Sometimes the directory is marked deleted, but the OS needs time to delete it fully before the next create
                    Thread.Sleep(1);
                    DirectoryInfo diForceDeleteRoot = new DirectoryInfo(this.BootstrapperApplicationModel.InstallRootPath);
                    if (diForceDeleteRoot.Exists)
                        diForceDeleteRoot.Delete(true);
                }
            }
            catch
            {
                // do nothing
            }

        }

        /// <summary>
        /// This stops at the first entry, so it never lists a large folder in full.
        /// </summary>
        private bool IsDirectoryEmpty(string path)
        {
            // Disposing the enumerator releases the directory handle before any delete is tried.
            using (IEnumerator<string> enumerator = Directory.EnumerateFileSystemEntries(path).GetEnumerator())
                return !enumerator.MoveNext();
        }

        /// <summary>
        /// A negative FinalResult is treated as a failure. In that case no folders are touched and
        /// the result text stays unset.
        /// </summary>
        private void HandleLoadedCommand()
        {
            if (this.BootstrapperApplicationModel.FinalResult >= 0)
            {
                // A material pack skips the cleanup but still shows the result text.
                if (!this.BootstrapperApplicationModel.IsMaterialpack)
                {
                    // cleanup folders after uninstallation
                    this.CleanupFolders();
                }


                this.UninstallResultText = RallaLin.Resources.VelveBexRes.UNINSTALL_RESULT_VM_RESULTTEXT;
            }
        }

        /// <summary>
        /// Only "updateResources" is handled. Every other notification is ignored.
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
