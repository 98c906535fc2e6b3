/*
 * Backs a wizard page on which the user picks an installation root and up to four data folders.
 * Each choice is kept in three places: a bound property on this view model, a property on the
 * shared bootstrapper model taken from the service locator, and a named string variable on the
 * bootstrapper engine. The Loaded command has to run first, because it copies the model's paths
 * into the view and snapshots them as the values that cancel and reset return to. Browse handlers
 * open a folder dialog, test the choice with ValidatePath, and then either store it or mark that
 * field invalid; a shared counter of invalid fields decides whether an "enableNext" or a
 * "disableNext" notification goes out through the default messenger. While the checkbox ties the
 * data folders to the install folder, each non-empty data folder is rebuilt as a fixed subfolder
 * of the install path.
 */
using System;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using RallaLin.Models;
using System.Windows;
using System.Windows.Input;
using System.IO;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;
using RallaLin;
using System.Windows.Forms;
using RallaLin.Enums;
using CommonServiceLocator;


namespace RallaLin.ViewModels
{
    /// <summary>
    /// Implements the page contract through a fixed Name plus LabelText and StepText; everything
    /// else is bindable state for the view. Every property setter raises PropertyChanged only when
    /// the new value differs from the stored one, so assigning the same text, flag or visibility
    /// again causes no view update.
    /// </summary>
    internal class AlsaDexDestinationViewModel : ViewModelBase, IPageViewModel
    {
        public AlsaDexDestinationViewModel()
        {
            // Registration comes before anything else so that a later language switch reaches this
            // page; HandleMessage reacts only to the "updateResources" text.
            Messenger.Default.Register<NotificationMessage>(this, HandleMessage);

            //  initialize model stuff
            BootstrapperApplicationModel = ServiceLocator.Current.GetInstance<SiBootstrapperApplicationModel>();

            //  initialize localized texts
            LabelText = Resources.VelveBexRes.APPLICATION_DESTINATION_VM_LABEL;
            // The same eight texts are assigned again in UpdateResources, so a text added here has
            // to be added there as well to follow a language change.
            StepText = Resources.VelveBexRes.APPLICATION_DESTINATION_VM_STEPTEXT;
            InstallDirectoryGroupBoxHeaderText = Resources.VelveBexRes.APPLICATION_DESTINATION_VM_INSTALLDIR_GB_HEADER;
            DataDirectoryGroupBoxHeaderText = Resources.VelveBexRes.APPLICATION_DESTINATION_VM_DATADIR_GB_HEADER;
            CamdataDirectoryGroupBoxHeaderText = Resources.VelveBexRes.APPLICATION_DESTINATION_VM_CAMDATADIR_GB_HEADER;
            CamArchiveDirectoryGroupBoxHeaderText = Resources.VelveBexRes.APPLICATION_DESTINATION_VM_CAMARCHIVEDIR_GB_HEADER;
            CommondataDirectoryGroupBoxHeaderText = Resources.VelveBexRes.APPLICATION_DESTINATION_VM_COMMONDATADIR_GB_HEADER;
            UserdataCheckboxText = Resources.VelveBexRes.APPLICATION_DESTINATION_VM_USERDATACHECKBOXTEXT;

            // The checkbox starts visible and may be collapsed later by InitUserdataFolders; every
            // reset button starts hidden and is shown only once a browse dialog returns OK,
            // whether the picked folder is accepted or refused.
            CheckboxVisibility = Visibility.Visible;
            ResetInstallPathVisibility = Visibility.Hidden;
            ResetDataPathVisibility = Visibility.Hidden;
            ResetCamdataPathVisibility = Visibility.Hidden;
            ResetCamArchivePathVisibility = Visibility.Hidden;
            ResetCommondataPathVisibility = Visibility.Hidden;
        }

        #region commands

        /// <summary>
        /// Each command is created on first read and cached in its backing field, so every binding
        /// gets the same instance; these reset commands take no parameter and have no can-execute
        /// test, so they can always run.
        /// </summary>
        public ICommand ResetInstallPathCommand
        {
            get
            {
                if (_resetInstallPathCommand == null)
                {
                    _resetInstallPathCommand = new RelayCommand(HandleResetInstallPathCommand);
                }
                return _resetInstallPathCommand;
            }
        }

        /// <summary>
        /// Returns the data folder to its page-load snapshot by way of HandleResetDataPathCommand,
        /// also lowering the invalid counter when that field was marked invalid.
        /// </summary>
        public ICommand ResetDataPathCommand
        {
            get
            {
                if (_resetDataPathCommand == null)
                {
                    _resetDataPathCommand = new RelayCommand(HandleResetDataPathCommand);
                }
                return _resetDataPathCommand;
            }
        }

        /// <summary>
        /// Returns the CAM data folder to its page-load snapshot through
        /// HandleResetCamdataPathCommand.
        /// </summary>
        public ICommand ResetCamdataPathCommand
        {
            get
            {
                if (_resetCamdataPathCommand == null)
                {
                    _resetCamdataPathCommand = new RelayCommand(HandleResetCamdataPathCommand);
                }
                return _resetCamdataPathCommand;
            }
        }

        /// <summary>
        /// Returns the CAM archive folder to its page-load snapshot through
        /// HandleResetCamArchivePathCommand.
        /// </summary>
        public ICommand ResetCamArchivePathCommand
        {
            get
            {
                if (_resetCamArchivePathCommand == null)
                {
                    _resetCamArchivePathCommand = new RelayCommand(HandleResetCamArchivePathCommand);
                }
                return _resetCamArchivePathCommand;
            }
        }

        /// <summary>
        /// Returns the common data folder to its page-load snapshot through
        /// HandleResetCommondataPathCommand.
        /// </summary>
        public ICommand ResetCommondataPathCommand
        {
            get
            {
                if (_resetCommondataPathCommand == null)
                {
                    _resetCommondataPathCommand = new RelayCommand(HandleResetCommondataPathCommand);
                }
                return _resetCommondataPathCommand;
            }
        }

        /// <summary>
        /// Opens the install folder dialog; unlike the other browse commands, its handler also
        /// rebuilds every non-empty data folder when they follow the install path.
        /// </summary>
        public ICommand BrowseInstallPathCommand
        {
            get
            {
                if (_browseInstallPathCommand == null)
                {
                    _browseInstallPathCommand = new RelayCommand(HandleInstallPathCommand);
                }
                return _browseInstallPathCommand;
            }
        }

        /// <summary>
        /// Opens the data folder dialog; the chosen folder reaches the model only after
        /// ValidatePath accepts it.
        /// </summary>
        public ICommand BrowseDataPathCommand
        {
            get
            {
                if (_browseDataPathCommand == null)
                {
                    _browseDataPathCommand = new RelayCommand(HandleDataPathCommand);
                }
                return _browseDataPathCommand;
            }
        }

        /// <summary>
        /// Opens the CAM data folder dialog, handled the same way as the data folder.
        /// </summary>
        public ICommand BrowseCamdataPathCommand
        {
            get
            {
                if (_browseCamdataPathCommand == null)
                {
                    _browseCamdataPathCommand = new RelayCommand(HandleCamdataPathCommand);
                }
                return _browseCamdataPathCommand;
            }
        }

        /// <summary>
        /// Opens the CAM archive folder dialog, handled the same way as the data folder.
        /// </summary>
        public ICommand BrowseCamArchivePathCommand
        {
            get
            {
                if (_browseCamArchivePathCommand == null)
                {
                    _browseCamArchivePathCommand = new RelayCommand(HandleCamArchivePathCommand);
                }
                return _browseCamArchivePathCommand;
            }
        }

        /// <summary>
        /// Opens the common data folder dialog, handled the same way as the data folder.
        /// </summary>
        public ICommand BrowseCommondataPathCommand
        {
            get
            {
                if (_browseCommondataPathCommand == null)
                {
                    _browseCommondataPathCommand = new RelayCommand(HandleCommondataPathCommand);
                }
                return _browseCommondataPathCommand;
            }
        }

        /// <summary>
        /// Runs HandleLoadedCommand, which has to execute before any browse or reset command,
        /// because it fills the saved snapshot those handlers fall back on.
        /// </summary>
        public ICommand LoadedCommand
        {
            get
            {
                if (_loadedCommand == null)
                {
                    _loadedCommand = new RelayCommand(HandleLoadedCommand);
                }
                return _loadedCommand;
            }
        }

        /// <summary>
        /// Takes the checkbox state as a bool parameter; true ties the data folders to the install
        /// folder and false frees them for separate browsing.
        /// </summary>
        public ICommand UserdataFoldersCommand
        {
            get
            {
                if (_userdataFoldersCommand == null)
                {
                    _userdataFoldersCommand = new RelayCommand<Boolean>((p) => { HandleCheckboxCommand(p); });
                }
                return _userdataFoldersCommand;
            }
        }

        #endregion commands

        /// <summary>
        /// Set by InitUserdataFolders from the product, and collapsed again there when the temp
        /// configdata folder exists, whatever the product case chose.
        /// </summary>
        public Visibility DataVisibility
        {
            get
            {
                return _dataVisibility;
            }
            set
            {
                if (_dataVisibility != value)
                {
                    _dataVisibility = value;
                    RaisePropertyChanged("DataVisibility");
                }
            }
        }
        /// <summary>
        /// Set only by InitUserdataFolders from the product the model reports.
        /// </summary>
        public Visibility CamdataVisibility
        {
            get
            {
                return _camdataVisibility;
            }
            set
            {
                if (_camdataVisibility != value)
                {
                    _camdataVisibility = value;
                    RaisePropertyChanged("CamdataVisibility");
                }
            }
        }
        /// <summary>
        /// Set only by InitUserdataFolders; only the last product case in that switch makes it
        /// visible.
        /// </summary>
        public Visibility CamArchiveVisibility
        {
            get
            {
                return _camArchiveVisibility;
            }
            set
            {
                if (_camArchiveVisibility != value)
                {
                    _camArchiveVisibility = value;
                    RaisePropertyChanged("CamArchiveVisibility");
                }
            }
        }
        /// <summary>
        /// Set only by InitUserdataFolders; only the last product case in that switch makes it
        /// visible.
        /// </summary>
        public Visibility CommondataVisibility
        {
            get
            {
                return _commondataVisibility;
            }
            set
            {
                if (_commondataVisibility != value)
                {
                    _commondataVisibility = value;
                    RaisePropertyChanged("CommondataVisibility");
                }
            }
        }

        /// <summary>
        /// Visible from the constructor; InitUserdataFolders collapses it when the configdata
        /// folder is present, and no code in this class shows it again afterwards.
        /// </summary>
        public Visibility CheckboxVisibility
        {
            get
            {
                return _checkboxVisibility;
            }
            set
            {
                if (_checkboxVisibility != value)
                {
                    _checkboxVisibility = value;
                    RaisePropertyChanged("CheckboxVisibility");
                }
            }
        }
        /// <summary>
        /// Shown after any OK result from the install dialog, accepted or refused, and hidden after
        /// a cancel or after HandleResetInstallPathCommand.
        /// </summary>
        public Visibility ResetInstallPathVisibility
        {
            get
            {
                return _resetInstallPathVisibility;
            }
            set
            {
                if (_resetInstallPathVisibility != value)
                {
                    _resetInstallPathVisibility = value;
                    RaisePropertyChanged("ResetInstallPathVisibility");
                }
            }
        }
        /// <summary>
        /// Shown after any OK result from the data dialog; hidden after a cancel, a reset, or a
        /// rebuild from the install path.
        /// </summary>
        public Visibility ResetDataPathVisibility
        {
            get
            {
                return _resetDataPathVisibility;
            }
            set
            {
                if (_resetDataPathVisibility != value)
                {
                    _resetDataPathVisibility = value;
                    RaisePropertyChanged("ResetDataPathVisibility");
                }
            }
        }
        /// <summary>
        /// Same rule as the data reset button, for the CAM data folder.
        /// </summary>
        public Visibility ResetCamdataPathVisibility
        {
            get
            {
                return _resetCamdataPathVisibility;
            }
            set
            {
                if (_resetCamdataPathVisibility != value)
                {
                    _resetCamdataPathVisibility = value;
                    RaisePropertyChanged("ResetCamdataPathVisibility");
                }
            }
        }
        /// <summary>
        /// Same rule as the data reset button, for the CAM archive folder.
        /// </summary>
        public Visibility ResetCamArchivePathVisibility
        {
            get
            {
                return _resetCamArchivePathVisibility;
            }
            set
            {
                if (_resetCamArchivePathVisibility != value)
                {
                    _resetCamArchivePathVisibility = value;
                    RaisePropertyChanged("ResetCamArchivePathVisibility");
                }
            }
        }
        /// <summary>
        /// Same rule as the data reset button, for the common data folder.
        /// </summary>
        public Visibility ResetCommondataPathVisibility
        {
            get
            {
                return _resetCommondataPathVisibility;
            }
            set
            {
                if (_resetCommondataPathVisibility != value)
                {
                    _resetCommondataPathVisibility = value;
                    RaisePropertyChanged("ResetCommondataPathVisibility");
                }
            }
        }
        /// <summary>
        /// Holds either a real path or the localized invalid-path text, so its content is not a
        /// usable path while InvalidCommondataPathSelected is true; an empty value keeps it out of
        /// every rebuild from the install path.
        /// </summary>
        public string CommondataFolderPath
        {
            get
            {
                return _commondataFolderPath;
            }
            set
            {
                if (_commondataFolderPath != value)
                {
                    _commondataFolderPath = value;
                    RaisePropertyChanged("CommondataFolderPath");
                }
            }
        }
        /// <summary>
        /// Holds a real path or the invalid-path text, like the other folder fields; an empty value
        /// keeps it out of every rebuild from the install path.
        /// </summary>
        public string CamdataFolderPath
        {
            get
            {
                return _camdataFolderPath;
            }
            set
            {
                if (_camdataFolderPath != value)
                {
                    _camdataFolderPath = value;
                    RaisePropertyChanged("CamdataFolderPath");
                }
            }
        }
        /// <summary>
        /// Holds a real path or the invalid-path text; an empty value keeps it out of every rebuild
        /// from the install path.
        /// </summary>
        public string CamArchiveFolderPath
        {
            get
            {
                return _camArchiveFolderPath;
            }
            set
            {
                if (_camArchiveFolderPath != value)
                {
                    _camArchiveFolderPath = value;
                    RaisePropertyChanged("CamArchiveFolderPath");
                }
            }
        }
        /// <summary>
        /// Holds a real path or the invalid-path text; an empty value keeps it out of every rebuild
        /// from the install path.
        /// </summary>
        public string DataFolderPath
        {
            get
            {
                return _dataFolderPath;
            }
            set
            {
                if (_dataFolderPath != value)
                {
                    _dataFolderPath = value;
                    RaisePropertyChanged("DataFolderPath");
                }
            }
        }
        /// <summary>
        /// Shows the full install path, not the chosen root: picking D:\Apps shows
        /// D:\Apps\CADCAM\&lt;ApplicationDirectory&gt; for most products. Data folders are combined
        /// from this value, so they end up under whatever text it holds at the moment of a rebuild.
        /// </summary>
        public string InstallDirectoryPath
        {
            get
            {
                return _installDirectoryPath;
            }
            set
            {
                if (_installDirectoryPath != value)
                {
                    _installDirectoryPath = value;
                    RaisePropertyChanged("InstallDirectoryPath");
                }
            }
        }

        /// <summary>
        /// Shared model resolved once in the constructor; every handler reads and writes paths
        /// through it, and the private setter leaves the constructor as the only place that assigns
        /// it.
        /// </summary>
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

        /// <summary>
        /// Always set as the inverse of IsInstallPathDependent; the checkbox handler and the Loaded
        /// handler are the only places that set either, and they always set both together.
        /// </summary>
        public bool IsPathSelectionEnabled
        {
            get
            {
                return _isPathSelectionEnabled;
            }
            set
            {
                if (_isPathSelectionEnabled != value)
                {
                    _isPathSelectionEnabled = value;
                    RaisePropertyChanged("IsPathSelectionEnabled");
                }
            }
        }
        /// <summary>
        /// When true, the install browse and reset handlers rebuild every non-empty data folder
        /// under the install path and clear that folder's invalid state.
        /// </summary>
        public bool IsInstallPathDependent
        {
            get
            {
                return _isInstallPathDependent;
            }
            set
            {
                if (_isInstallPathDependent != value)
                {
                    _isInstallPathDependent = value;
                    RaisePropertyChanged("IsInstallPathDependent");
                }
            }
        }
        /// <summary>
        /// Marks that the install field shows the invalid-path text. Handlers change invalidCounter
        /// only when this flag flips, so several refused picks in a row count once.
        /// </summary>
        public bool InvalidInstallPathSelected
        {
            get
            {
                return _invalidInstallPathSelected;
            }
            set
            {
                if (_invalidInstallPathSelected != value)
                {
                    _invalidInstallPathSelected = value;
                    RaisePropertyChanged("InvalidInstallPathSelected");
                }
            }
        }
        /// <summary>
        /// Marks the data field as showing the invalid-path text; it adds at most one to
        /// invalidCounter, however many refused picks follow.
        /// </summary>
        public bool InvalidDataPathSelected
        {
            get
            {
                return _invalidDataPathSelected;
            }
            set
            {
                if (_invalidDataPathSelected != value)
                {
                    _invalidDataPathSelected = value;
                    RaisePropertyChanged("InvalidDataPathSelected");
                }
            }
        }
        /// <summary>
        /// Marks the CAM data field as invalid, counted once in invalidCounter.
        /// </summary>
        public bool InvalidCamdataPathSelected
        {
            get
            {
                return _invalidCamdataPathSelected;
            }
            set
            {
                if (_invalidCamdataPathSelected != value)
                {
                    _invalidCamdataPathSelected = value;
                    RaisePropertyChanged("InvalidCamdataPathSelected");
                }
            }
        }
        /// <summary>
        /// Marks the CAM archive field as invalid, counted once in invalidCounter.
        /// </summary>
        public bool InvalidCamArchivePathSelected
        {
            get
            {
                return _invalidCamArchivePathSelected;
            }
            set
            {
                if (_invalidCamArchivePathSelected != value)
                {
                    _invalidCamArchivePathSelected = value;
                    RaisePropertyChanged("InvalidCamArchivePathSelected");
                }
            }
        }
        /// <summary>
        /// Marks the common data field as invalid, counted once in invalidCounter.
        /// </summary>
        public bool InvalidCommondataPathSelected
        {
            get
            {
                return _invalidCommondataPathSelected;
            }
            set
            {
                if (_invalidCommondataPathSelected != value)
                {
                    _invalidCommondataPathSelected = value;
                    RaisePropertyChanged("InvalidCommondataPathSelected");
                }
            }
        }

        /// <summary>
        /// Localized checkbox label, filled in the constructor and again by UpdateResources.
        /// </summary>
        public string UserdataCheckboxText
        {
            get
            {
                return _userdataCheckboxText;
            }
            set
            {
                if (_userdataCheckboxText != value)
                {
                    _userdataCheckboxText = value;
                    RaisePropertyChanged("UserdataCheckboxText");
                }
            }
        }
        /// <summary>
        /// Group box headers for the five path areas, each loaded from the resource class and
        /// refreshed on a language change.
        /// </summary>
        public string InstallDirectoryGroupBoxHeaderText
        {
            get
            {
                return _installDirectoryGroupBoxHeaderText;
            }
            set
            {
                if (_installDirectoryGroupBoxHeaderText != value)
                {
                    _installDirectoryGroupBoxHeaderText = value;
                    RaisePropertyChanged("InstallDirectoryGroupBoxHeaderText");
                }
            }
        }
        public string DataDirectoryGroupBoxHeaderText
        {
            get
            {
                return _dataDirectoryGroupBoxHeaderText;
            }
            set
            {
                if (_dataDirectoryGroupBoxHeaderText != value)
                {
                    _dataDirectoryGroupBoxHeaderText = value;
                    RaisePropertyChanged("DataDirectoryGroupBoxHeaderText");
                }
            }
        }
        public string CamdataDirectoryGroupBoxHeaderText
        {
            get
            {
                return _camdataDirectoryGroupBoxHeaderText;
            }
            set
            {
                if (_camdataDirectoryGroupBoxHeaderText != value)
                {
                    _camdataDirectoryGroupBoxHeaderText = value;
                    RaisePropertyChanged("CamdataDirectoryGroupBoxHeaderText");
                }
            }
        }
        public string CamArchiveDirectoryGroupBoxHeaderText
        {
            get
            {
                return _camArchiveDirectoryGroupBoxHeaderText;
            }
            set
            {
                if (_camArchiveDirectoryGroupBoxHeaderText != value)
                {
                    _camArchiveDirectoryGroupBoxHeaderText = value;
                    RaisePropertyChanged("CamArchiveDirectoryGroupBoxHeaderText");
                }
            }
        }
        public string CommondataDirectoryGroupBoxHeaderText
        {
            get
            {
                return _commondataDirectoryGroupBoxHeaderText;
            }
            set
            {
                if (_commondataDirectoryGroupBoxHeaderText != value)
                {
                    _commondataDirectoryGroupBoxHeaderText = value;
                    RaisePropertyChanged("CommondataDirectoryGroupBoxHeaderText");
                }
            }
        }

        #region interface implementation
        /// <summary>
        /// Fixed identifier, the same for every instance of this page.
        /// </summary>
        public string Name { get { return "ApplicationDestinationVM"; } }

        /// <summary>
        /// Page title from the contract, taken from the resource class and refreshed on a language
        /// change.
        /// </summary>
        public string LabelText
        {
            get
            {
                return _labelText;
            }
            set
            {
                if (_labelText != value)
                {
                    _labelText = value;
                    RaisePropertyChanged("LabelText");
                }
            }
        }

        /// <summary>
        /// Step caption from the contract, refreshed together with the other texts.
        /// </summary>
        public string StepText
        {
            get
            {
                return _stepText;
            }
            set
            {
                if (_stepText != value)
                {
                    _stepText = value;
                    RaisePropertyChanged("StepText");
                }
            }
        }

        #endregion interface implementation

        /// <summary>
        /// Reassigns every localized text from the resource class. Because the setters skip equal
        /// values, a language switch raises change notifications only for texts that differ.
        /// </summary>
        private void UpdateResources()
        {
            LabelText = Resources.VelveBexRes.APPLICATION_DESTINATION_VM_LABEL;
            StepText = Resources.VelveBexRes.APPLICATION_DESTINATION_VM_STEPTEXT;
            InstallDirectoryGroupBoxHeaderText = Resources.VelveBexRes.APPLICATION_DESTINATION_VM_INSTALLDIR_GB_HEADER;
            DataDirectoryGroupBoxHeaderText = Resources.VelveBexRes.APPLICATION_DESTINATION_VM_DATADIR_GB_HEADER;
            CamdataDirectoryGroupBoxHeaderText = Resources.VelveBexRes.APPLICATION_DESTINATION_VM_CAMDATADIR_GB_HEADER;
            CamArchiveDirectoryGroupBoxHeaderText = Resources.VelveBexRes.APPLICATION_DESTINATION_VM_CAMARCHIVEDIR_GB_HEADER;
            CommondataDirectoryGroupBoxHeaderText = Resources.VelveBexRes.APPLICATION_DESTINATION_VM_COMMONDATADIR_GB_HEADER;
            UserdataCheckboxText = Resources.VelveBexRes.APPLICATION_DESTINATION_VM_USERDATACHECKBOXTEXT;
        }

        /// <summary>
        /// Chooses which of the four data folder areas the view shows, based on the product the
        /// model reports. A product matching no case leaves each visibility as it was; on a new
        /// instance that is Visible, the enum's default value, so all four areas show.
        /// </summary>
        private void InitUserdataFolders()
        {
            // The first group shows only the data area, the second adds CAM data, the third shows
            // only CAM data, and the last shows every area except data.
            switch (BootstrapperApplicationModel.Product)
            {
                case Products.CEREC:
                case Products.CERECOrtho:
                case Products.EvvovikConnect:
                case Products.Calronor:
                    {
                        DataVisibility = Visibility.Visible;
                        CamdataVisibility = Visibility.Collapsed;
                        CamArchiveVisibility = Visibility.Collapsed;
                        CommondataVisibility = Visibility.Collapsed;
                        break;
                    }
                case Products.CERECPremium:
                case Products.inLab:
                    {
                        DataVisibility = Visibility.Visible;
                        CamdataVisibility = Visibility.Visible;
                        CamArchiveVisibility = Visibility.Collapsed;
                        CommondataVisibility = Visibility.Collapsed;
                        break;
                    }
                case Products.CERECPremiumCAM:
                    {
                        DataVisibility = Visibility.Collapsed;
                        CamdataVisibility = Visibility.Visible;
                        CamArchiveVisibility = Visibility.Collapsed;
                        CommondataVisibility = Visibility.Collapsed;
                        break;
                    }
                case Products.inLabCAM:
                    {
                        DataVisibility = Visibility.Collapsed;
                        CamdataVisibility = Visibility.Visible;
                        CamArchiveVisibility = Visibility.Visible;
                        CommondataVisibility = Visibility.Visible;
                        break;
                    }
            }

            // in case of Configdata extension visibility
            DirectoryInfo configBaseDir = new DirectoryInfo(Path.Combine(Path.GetTempPath(), "Evvovik_CADCAM_Configdata"));
            // This temp folder overrides the product choice: the checkbox and the data area are
            // collapsed even for products whose case made them visible. Only the folder's
            // existence is checked; its content is not read.
            if (configBaseDir.Exists)
            {
                CheckboxVisibility = Visibility.Collapsed;
                DataVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Returns false and logs the first reason found. The checks run from cheap text tests to
        /// the path parse, and none of them asks whether the folder exists or can be written.
        /// </summary>
        private bool ValidatePath(string checkpath)
        {
            // Null, empty or whitespace-only input is refused before the prefix tests, which would
            // throw on null.
            if (string.IsNullOrWhiteSpace(checkpath))
            {
                BootstrapperApplicationModel.LogMessage("ValidatePath: checkpath is NullOrWhiteSpace");
                return false;
            }
            // we don't allow to use UNC paths
            if (checkpath.StartsWith(@"\\"))
            {
                BootstrapperApplicationModel.LogMessage("ValidatePath: checkpath is UNC path");
                return false;
            }

            // don't allow paths in programm files folder
            String programFilesFolderPath = BootstrapperApplicationModel.ProgramFilesFolderPath;
            // Trimming the trailing backslash lets the folder itself match: with "C:\Program
            // Files\" the test would miss a pick of "C:\Program Files", while "C:\Program Files"
            // matches both that folder and anything below it. Case is ignored, so "c:\program
            // files\app" is refused too.
            if (programFilesFolderPath.EndsWith(@"\", StringComparison.InvariantCultureIgnoreCase))
            {
                programFilesFolderPath = programFilesFolderPath.Remove(programFilesFolderPath.Length - 1);
            }

            if (checkpath.StartsWith(programFilesFolderPath, StringComparison.InvariantCultureIgnoreCase))
            {
                BootstrapperApplicationModel.LogMessage("ValidatePath: ProgramFiles denied");
                return false;
            }

            // don't allow paths in programm files folder
            String pffx86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            // The folder the platform reports is tested as well as the model's value; in a 32-bit
            // process on a 64-bit system this special folder resolves to the x86 program files
            // folder.
            if (checkpath.StartsWith(pffx86, StringComparison.InvariantCultureIgnoreCase))
            {
                BootstrapperApplicationModel.LogMessage("ValidatePath: ProgramFilesX86 denied");
                return false;
            }

            // don't allow paths in windows folder
            String winfolder = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
            // Any path under the Windows folder is refused by the same case-insensitive prefix
            // test.
            if (checkpath.StartsWith(winfolder, StringComparison.InvariantCultureIgnoreCase))
            {
                BootstrapperApplicationModel.LogMessage("ValidatePath: Windowsfolder denied");
                return false;
            }

            // need to do this to make sure the string don't contain any invalid chars
            try
            {
                // Only whether GetFullPath throws matters, and its result is dropped. Invalid
                // characters or a misplaced colon make it throw, and the bare catch turns any such
                // exception into a false result.
                Path.GetFullPath(checkpath);
            }
            catch
            {
                BootstrapperApplicationModel.LogMessage("ValidatePath: GetFullPath Exception");
                return false;
            }

            return true;
        }

        /// <summary>
        /// When checked, the folder fields are locked and each non-empty data folder becomes a
        /// fixed subfolder of the install path: D:\Apps\CADCAM\App gives D:\Apps\CADCAM\App\Data,
        /// \CAMdata, \CAMarchive and \CommonData. Nothing is rebuilt while the install path is
        /// invalid. When unchecked, the fields are unlocked and keep their current paths.
        /// </summary>
        private void HandleCheckboxCommand(bool isChecked)
        {
            if (isChecked)
            {
                IsInstallPathDependent = true;
                IsPathSelectionEnabled = false;

                if (!InvalidInstallPathSelected)
                {
                    // An empty folder path is skipped, so a folder the model did not supply stays
                    // empty rather than gaining a derived path.
                    if (!string.IsNullOrEmpty(DataFolderPath))
                    {
                        // While any field is still counted invalid, no folder is rebuilt and the
                        // counter stays the same; this handler sends no Next message either way.
                        if (invalidCounter < 1)
                        {
                            DataFolderPath = Path.Combine(InstallDirectoryPath, @"Data");
                            // Model property and engine variable are written together so that both
                            // hold the same value as the view.
                            BootstrapperApplicationModel.DataFolderPath = DataFolderPath;
                            BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["DataFolderPath"] = DataFolderPath;
                            ResetDataPathVisibility = Visibility.Hidden;
                            InvalidDataPathSelected = false;
                        }
                    }
                    if (!string.IsNullOrEmpty(CamdataFolderPath))
                    {
                        if (invalidCounter < 1)
                        {
                            CamdataFolderPath = Path.Combine(InstallDirectoryPath, @"CAMdata");
                            BootstrapperApplicationModel.CamDataFolderPath = CamdataFolderPath;
                            BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["CamDataFolderPath"] = CamdataFolderPath;
                            ResetCamdataPathVisibility = Visibility.Hidden;
                            InvalidCamdataPathSelected = false;
                        }
                    }
                    if (!string.IsNullOrEmpty(CamArchiveFolderPath))
                    {
                        if (invalidCounter < 1)
                        {
                            CamArchiveFolderPath = Path.Combine(InstallDirectoryPath, @"CAMarchive");
                            BootstrapperApplicationModel.CamArchiveFolderPath = CamArchiveFolderPath;
                            BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["CamArchiveFolderPath"] = CamArchiveFolderPath;
                            ResetCamArchivePathVisibility = Visibility.Hidden;
                            InvalidCamArchivePathSelected = false;
                        }
                    }
                    if (!string.IsNullOrEmpty(CommondataFolderPath))
                    {
                        if (invalidCounter < 1)
                        {
                            CommondataFolderPath = Path.Combine(InstallDirectoryPath, @"CommonData");
                            BootstrapperApplicationModel.CommonDataFolderPath = CommondataFolderPath;
                            BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["CommonDataFolderPath"] = CommondataFolderPath;
                            ResetCommondataPathVisibility = Visibility.Hidden;
                            InvalidCommondataPathSelected = false;
                        }
                    }

                }
            }
            else
            {
                // Unchecking does not restore the saved folders; they stay at their derived values
                // until browsed or reset.
                IsInstallPathDependent = false;
                IsPathSelectionEnabled = true;
            }
        }

        /// <summary>
        /// Handles the install dialog with three outcomes. An accepted empty folder becomes the new
        /// root. A refused or non-empty folder marks the field invalid and returns at once. A
        /// cancel restores the page-load values. Only the accepted and cancelled cases reach the
        /// dependent rebuild at the end.
        /// </summary>
        private void HandleInstallPathCommand()
        {
            var dlg = new FolderBrowserDialog();
            dlg.Description = Resources.VelveBexRes.SELECT_INSTALL_FOLDER_TEXT;
            dlg.RootFolder = Environment.SpecialFolder.MyComputer;
            dlg.SelectedPath = InstallDirectoryPath;
            DialogResult dlgResult = dlg.ShowDialog();

            if (DialogResult.OK == dlgResult)
            {
                if (ValidatePath(dlg.SelectedPath))
                {
                    // A folder that already has entries, or that cannot be listed, is treated like
                    // an invalid path.
                    if (false == IsDirectoryEmpty(dlg.SelectedPath))
                    {
                        // The counter rises only on the change from valid to invalid, so a second
                        // bad pick in a row leaves it unchanged.
                        if (!InvalidInstallPathSelected)
                        {
                            invalidCounter += 1;
                        }
                        Messenger.Default.Send<NotificationMessage>(new NotificationMessage("disableNext"));
                        ResetInstallPathVisibility = Visibility.Visible;
                        InvalidInstallPathSelected = true;
                        // The model's paths are not touched here, so it keeps the previous install
                        // values while the view shows the invalid marker.
                        InstallDirectoryPath = Resources.VelveBexRes.APPLICATION_DESTINATION_VM_INVALIDPATH;
                        return;
                    }
                    else
                    {
                        // The chosen folder is the root: the model's InstallRootPath and the two
                        // root engine variables receive it, while InstallPath gets the deeper
                        // folder built below.
                        BootstrapperApplicationModel.InstallRootPath = dlg.SelectedPath;
                        BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["InstallRootPath"] = BootstrapperApplicationModel.InstallRootPath;
                        BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["INSTALLFOLDER"] = BootstrapperApplicationModel.InstallRootPath;
                        if (BootstrapperApplicationModel.Product == Products.Calronor)
                        {
                            // For Calronor the ApplicationDirectory variable goes straight under the
                            // chosen root. Example: root D:\Apps gives
                            // D:\Apps\<ApplicationDirectory>. Other products add a "CADCAM" level,
                            // giving D:\Apps\CADCAM\<ApplicationDirectory>.
                            InstallDirectoryPath = Path.Combine(dlg.SelectedPath, BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["ApplicationDirectory"]);
                            BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["InstallPath"] = InstallDirectoryPath;
                            BootstrapperApplicationModel.InstallPath = InstallDirectoryPath;
                        }
                        else
                        {
                            InstallDirectoryPath = Path.Combine(dlg.SelectedPath, "CADCAM", BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["ApplicationDirectory"]);
                            BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["InstallPath"] = InstallDirectoryPath;
                            BootstrapperApplicationModel.InstallPath = InstallDirectoryPath;
                        }
                        // The reset button shows after an accepted pick as well, so the user can
                        // go back to the page-load value.
                        ResetInstallPathVisibility = Visibility.Visible;

                        // A field that was invalid gives back its count; the greater-than-zero
                        // check keeps the counter from going negative.
                        if (InvalidInstallPathSelected)
                        {
                            if ((invalidCounter > 0))
                            {
                                invalidCounter -= 1;
                            }
                        }
                        InvalidInstallPathSelected = false;

                        // Next is enabled only when no other field is still counted invalid.
                        // Example: data invalid and install invalid give 2; this accepted pick
                        // lowers it to 1, so no enableNext goes out here unless the dependent
                        // rebuild below clears the counter.
                        if (invalidCounter < 1)
                        {
                            Messenger.Default.Send<NotificationMessage>(new NotificationMessage("enableNext"));
                        }
                    }
                }
                else
                {
                    // Handled like a non-empty folder above: the counter rises once per change to
                    // invalid, Next is disabled, and the marker text is shown.
                    if (!InvalidInstallPathSelected)
                    {
                        invalidCounter += 1;
                    }
                    Messenger.Default.Send<NotificationMessage>(new NotificationMessage("disableNext"));
                    ResetInstallPathVisibility = Visibility.Visible;
                    InvalidInstallPathSelected = true;
                    InstallDirectoryPath = Resources.VelveBexRes.APPLICATION_DESTINATION_VM_INVALIDPATH;
                    return;
                }
            }
            else
            {
                // Cancel restores the page-load install path and root in the view, the model and
                // all three engine variables, not the value that was in place before this dialog
                // opened.
                InstallDirectoryPath = savedInstallPath;
                BootstrapperApplicationModel.InstallPath = savedInstallPath;
                BootstrapperApplicationModel.InstallRootPath = savedInstallRootPath;
                BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["InstallPath"] = savedInstallPath;
                BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["InstallRootPath"] = savedInstallRootPath;
                BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["INSTALLFOLDER"] = savedInstallRootPath;
                if (InvalidInstallPathSelected)
                {
                    if ((invalidCounter > 0))
                    {
                        invalidCounter -= 1;
                    }
                }
                ResetInstallPathVisibility = Visibility.Hidden;
                InvalidInstallPathSelected = false;
            }

            // Reached after an accepted pick or a cancel. It rebuilds each non-empty data folder
            // under the current install path and clears that folder's invalid flag and reset
            // button.
            if (IsInstallPathDependent)
            {
                if (!string.IsNullOrEmpty(DataFolderPath))
                {
                    DataFolderPath = Path.Combine(InstallDirectoryPath, @"Data");
                    BootstrapperApplicationModel.DataFolderPath = DataFolderPath;
                    BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["DataFolderPath"] = DataFolderPath;
                    ResetDataPathVisibility = Visibility.Hidden;
                    InvalidDataPathSelected = false;
                }
                if (!string.IsNullOrEmpty(CamdataFolderPath))
                {
                    CamdataFolderPath = Path.Combine(InstallDirectoryPath, @"CAMdata");
                    BootstrapperApplicationModel.CamDataFolderPath = CamdataFolderPath;
                    BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["CamDataFolderPath"] = CamdataFolderPath;
                    ResetCamdataPathVisibility = Visibility.Hidden;
                    InvalidCamdataPathSelected = false;
                }
                if (!string.IsNullOrEmpty(CamArchiveFolderPath))
                {
                    CamArchiveFolderPath = Path.Combine(InstallDirectoryPath, @"CAMarchive");
                    BootstrapperApplicationModel.CamArchiveFolderPath = CamArchiveFolderPath;
                    BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["CamArchiveFolderPath"] = CamArchiveFolderPath;
                    ResetCamArchivePathVisibility = Visibility.Hidden;
                    InvalidCamArchivePathSelected = false;
                }
                if (!string.IsNullOrEmpty(CommondataFolderPath))
                {
                    CommondataFolderPath = Path.Combine(InstallDirectoryPath, @"CommonData");
                    BootstrapperApplicationModel.CommonDataFolderPath = CommondataFolderPath;
                    BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["CommonDataFolderPath"] = CommondataFolderPath;
                    ResetCommondataPathVisibility = Visibility.Hidden;
                    InvalidCommondataPathSelected = false;
                }
                // The counter is set to zero outright instead of being lowered once per flag, so
                // the check that follows always sends enableNext in dependent mode.
                invalidCounter = 0;
            }
            // After an accepted pick this can send enableNext a second time, after the one sent
            // above.
            if (invalidCounter < 1)
            {
                Messenger.Default.Send<NotificationMessage>(new NotificationMessage("enableNext"));
            }
        }

        /// <summary>
        /// Browses for the data folder. An accepted path goes to the model, the DataFolderPath
        /// engine variable and the view. A refused one leaves the model unchanged and shows the
        /// invalid marker. A cancel returns all three to the page-load snapshot. Unlike the install
        /// dialog, no empty folder is required and no dialog root is set.
        /// </summary>
        private void HandleDataPathCommand()
        {
            var dlg = new FolderBrowserDialog();
            dlg.Description = Resources.VelveBexRes.SELECT_DATA_FOLDER_TEXT;
            dlg.SelectedPath = DataFolderPath;
            DialogResult dlgResult = dlg.ShowDialog();

            if (DialogResult.OK == dlgResult)
            {
                if (ValidatePath(dlg.SelectedPath))
                {
                    BootstrapperApplicationModel.DataFolderPath = dlg.SelectedPath;
                    BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["DataFolderPath"] = dlg.SelectedPath;
                    DataFolderPath = dlg.SelectedPath;
                    ResetDataPathVisibility = Visibility.Visible;

                    // Trace: data invalid with the counter at 1, then an accepted pick; the flag
                    // was set, so the counter drops to 0 and enableNext goes out.
                    if (InvalidDataPathSelected)
                    {
                        if ((invalidCounter > 0))
                        {
                            invalidCounter -= 1;
                        }
                    }
                    InvalidDataPathSelected = false;

                    if (invalidCounter < 1)
                    {
                        Messenger.Default.Send<NotificationMessage>(new NotificationMessage("enableNext"));
                    }
                }
                else
                {
                    // A second refused pick finds the flag already set and leaves the counter
                    // alone, so one field never counts twice.
                    if (!InvalidDataPathSelected)
                    {
                        invalidCounter += 1;
                    }
                    Messenger.Default.Send<NotificationMessage>(new NotificationMessage("disableNext"));
                    ResetDataPathVisibility = Visibility.Visible;
                    InvalidDataPathSelected = true;
                    DataFolderPath = Resources.VelveBexRes.APPLICATION_DESTINATION_VM_INVALIDPATH;
                    return;
                }
            }
            else
            {
                // Cancelling drops both the invalid mark and any earlier accepted pick, returning
                // to the page-load value.
                BootstrapperApplicationModel.DataFolderPath = savedDataFolderPath;
                BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["DataFolderPath"] = savedDataFolderPath;
                DataFolderPath = savedDataFolderPath;
                if (InvalidDataPathSelected)
                {
                    if ((invalidCounter > 0))
                    {
                        invalidCounter -= 1;
                    }
                }
                ResetDataPathVisibility = Visibility.Hidden;
                InvalidDataPathSelected = false;
                // This cancel branch sends its own enableNext because this handler has no shared
                // tail after its branches.
                if (invalidCounter < 1)
                {
                    Messenger.Default.Send<NotificationMessage>(new NotificationMessage("enableNext"));
                }
            }
        }

        /// <summary>
        /// Same flow as the data folder handler, using CamdataFolderPath, its invalid flag and
        /// reset button, and the engine variable CamDataFolderPath with a capital D.
        /// </summary>
        private void HandleCamdataPathCommand()
        {
            var dlg = new FolderBrowserDialog();
            dlg.Description = Resources.VelveBexRes.SELECT_CAMDATA_FOLDER_TEXT;
            dlg.SelectedPath = CamdataFolderPath;
            DialogResult dlgResult = dlg.ShowDialog();

            if (DialogResult.OK == dlgResult)
            {
                if (ValidatePath(dlg.SelectedPath))
                {
                    BootstrapperApplicationModel.CamDataFolderPath = dlg.SelectedPath;
                    BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["CamDataFolderPath"] = dlg.SelectedPath;
                    CamdataFolderPath = dlg.SelectedPath;
                    ResetCamdataPathVisibility = Visibility.Visible;

                    if (InvalidCamdataPathSelected)
                    {
                        if ((invalidCounter > 0))
                        {
                            invalidCounter -= 1;
                        }
                    }
                    InvalidCamdataPathSelected = false;

                    if (invalidCounter < 1)
                    {
                        Messenger.Default.Send<NotificationMessage>(new NotificationMessage("enableNext"));
                    }
                }
                else
                {
                    if (!InvalidCamdataPathSelected)
                    {
                        invalidCounter += 1;
                    }
                    // Next is disabled even if another field has already disabled it; it comes
                    // back only when the counter, not a count of messages, reaches zero.
                    Messenger.Default.Send<NotificationMessage>(new NotificationMessage("disableNext"));
                    ResetCamdataPathVisibility = Visibility.Visible;
                    InvalidCamdataPathSelected = true;
                    CamdataFolderPath = Resources.VelveBexRes.APPLICATION_DESTINATION_VM_INVALIDPATH;
                    return;
                }
            }
            else
            {
                BootstrapperApplicationModel.CamDataFolderPath = savedCamdataFolderPath;
                BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["CamDataFolderPath"] = savedCamdataFolderPath;
                CamdataFolderPath = savedCamdataFolderPath;
                if (InvalidCamdataPathSelected)
                {
                    if ((invalidCounter > 0))
                    {
                        invalidCounter -= 1;
                    }
                }
                ResetCamdataPathVisibility = Visibility.Hidden;
                InvalidCamdataPathSelected = false;
                if (invalidCounter < 1)
                {
                    Messenger.Default.Send<NotificationMessage>(new NotificationMessage("enableNext"));
                }
            }
        }

        /// <summary>
        /// Same flow for the CAM archive folder, writing the model's CamArchiveFolderPath and the
        /// engine variable of the same name.
        /// </summary>
        private void HandleCamArchivePathCommand()
        {
            var dlg = new FolderBrowserDialog();
            dlg.Description = Resources.VelveBexRes.SELECT_CAMARCHIVE_FOLDER_TEXT;
            dlg.SelectedPath = CamArchiveFolderPath;
            DialogResult dlgResult = dlg.ShowDialog();

            if (DialogResult.OK == dlgResult)
            {
                if (ValidatePath(dlg.SelectedPath))
                {
                    BootstrapperApplicationModel.CamArchiveFolderPath = dlg.SelectedPath;
                    BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["CamArchiveFolderPath"] = dlg.SelectedPath;
                    CamArchiveFolderPath = dlg.SelectedPath;
                    ResetCamArchivePathVisibility = Visibility.Visible;

                    if (InvalidCamArchivePathSelected)
                    {
                        if ((invalidCounter > 0))
                        {
                            invalidCounter -= 1;
                        }
                    }
                    InvalidCamArchivePathSelected = false;

                    if (invalidCounter < 1)
                    {
                        Messenger.Default.Send<NotificationMessage>(new NotificationMessage("enableNext"));
                    }
                }
                else
                {
                    if (!InvalidCamArchivePathSelected)
                    {
                        invalidCounter += 1;
                    }
                    Messenger.Default.Send<NotificationMessage>(new NotificationMessage("disableNext"));
                    ResetCamArchivePathVisibility = Visibility.Visible;
                    InvalidCamArchivePathSelected = true;
                    CamArchiveFolderPath = Resources.VelveBexRes.APPLICATION_DESTINATION_VM_INVALIDPATH;
                    return;
                }
            }
            else
            {
                BootstrapperApplicationModel.CamArchiveFolderPath = savedCamArchiveFolderPath;
                BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["CamArchiveFolderPath"] = savedCamArchiveFolderPath;
                CamArchiveFolderPath = savedCamArchiveFolderPath;
                if (InvalidCamArchivePathSelected)
                {
                    if ((invalidCounter > 0))
                    {
                        invalidCounter -= 1;
                    }
                }
                ResetCamArchivePathVisibility = Visibility.Hidden;
                InvalidCamArchivePathSelected = false;
                if (invalidCounter < 1)
                {
                    Messenger.Default.Send<NotificationMessage>(new NotificationMessage("enableNext"));
                }
            }
        }


        /// <summary>
        /// Same flow for the common data folder. Its model property and engine variable are spelled
        /// CommonDataFolderPath with a capital D, unlike the view property.
        /// </summary>
        private void HandleCommondataPathCommand()
        {
            var dlg = new FolderBrowserDialog();
            dlg.Description = Resources.VelveBexRes.SELECT_COMMONDATA_FOLDER_TEXT;
            dlg.SelectedPath = CommondataFolderPath;
            DialogResult dlgResult = dlg.ShowDialog();

            if (DialogResult.OK == dlgResult)
            {
                if (ValidatePath(dlg.SelectedPath))
                {
                    BootstrapperApplicationModel.CommonDataFolderPath = dlg.SelectedPath;
                    BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["CommonDataFolderPath"] = dlg.SelectedPath;
                    CommondataFolderPath = dlg.SelectedPath;
                    ResetCommondataPathVisibility = Visibility.Visible;

                    if (InvalidCommondataPathSelected)
                    {
                        if ((invalidCounter > 0))
                        {
                            invalidCounter -= 1;
                        }
                    }
                    InvalidCommondataPathSelected = false;

                    if (invalidCounter < 1)
                    {
                        Messenger.Default.Send<NotificationMessage>(new NotificationMessage("enableNext"));
                    }
                }
                else
                {
                    if (!InvalidCommondataPathSelected)
                    {
                        invalidCounter += 1;
                    }
                    Messenger.Default.Send<NotificationMessage>(new NotificationMessage("disableNext"));
                    ResetCommondataPathVisibility = Visibility.Visible;
                    InvalidCommondataPathSelected = true;
                    CommondataFolderPath = Resources.VelveBexRes.APPLICATION_DESTINATION_VM_INVALIDPATH;
                    return;
                }
            }
            else
            {
                BootstrapperApplicationModel.CommonDataFolderPath = savedCommondataFolderPath;
                BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["CommonDataFolderPath"] = savedCommondataFolderPath;
                CommondataFolderPath = savedCommondataFolderPath;
                if (InvalidCommondataPathSelected)
                {
                    if ((invalidCounter > 0))
                    {
                        invalidCounter -= 1;
                    }
                }
                ResetCommondataPathVisibility = Visibility.Hidden;
                InvalidCommondataPathSelected = false;
                if (invalidCounter < 1)
                {
                    Messenger.Default.Send<NotificationMessage>(new NotificationMessage("enableNext"));
                }
            }
        }

        /// <summary>
        /// Restores the install folder saved at page load. When data folders follow it, each
        /// non-empty one is rederived, and the counter is decremented once for each flag that was
        /// set. The install flag is released after the data folders so that the folders can be
        /// rebuilt from the restored path. The model's InstallRootPath and InstallPath are restored
        /// with the engine variables.
        /// </summary>
        private void HandleResetInstallPathCommand()
        {
            // The install path is restored first, so the rebuild below combines the folders with
            // the page-load value; a saved D:\Apps\CADCAM\App gives D:\Apps\CADCAM\App\Data.
            InstallDirectoryPath = savedInstallPath;
            BootstrapperApplicationModel.InstallPath = savedInstallPath;
            BootstrapperApplicationModel.InstallRootPath = savedInstallRootPath;
            BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["InstallPath"] = savedInstallPath;
            BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["InstallRootPath"] = savedInstallRootPath;
            BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["INSTALLFOLDER"] = savedInstallRootPath;
            if (IsInstallPathDependent)
            {
                // Folders with an empty path are skipped, so any invalid flag on them keeps its
                // count.
                if (!string.IsNullOrEmpty(DataFolderPath))
                {
                    DataFolderPath = Path.Combine(InstallDirectoryPath, @"Data");
                    BootstrapperApplicationModel.DataFolderPath = DataFolderPath;
                    BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["DataFolderPath"] = DataFolderPath;
                    if (InvalidDataPathSelected)
                    {
                        if (invalidCounter > 0)
                        {
                            invalidCounter -= 1;
                        }
                    }
                    InvalidDataPathSelected = false;
                    ResetDataPathVisibility = Visibility.Hidden;
                }
                if (!string.IsNullOrEmpty(CamdataFolderPath))
                {
                    CamdataFolderPath = Path.Combine(InstallDirectoryPath, @"CAMdata");
                    BootstrapperApplicationModel.CamDataFolderPath = CamdataFolderPath;
                    BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["CamDataFolderPath"] = CamdataFolderPath;
                    if (InvalidCamdataPathSelected)
                    {
                        if (invalidCounter > 0)
                        {
                            invalidCounter -= 1;
                        }
                    }
                    InvalidCamdataPathSelected = false;
                    ResetCamdataPathVisibility = Visibility.Hidden;
                }
                if (!string.IsNullOrEmpty(CamArchiveFolderPath))
                {
                    CamArchiveFolderPath = Path.Combine(InstallDirectoryPath, @"CAMarchive");
                    BootstrapperApplicationModel.CamArchiveFolderPath = CamArchiveFolderPath;
                    BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["CamArchiveFolderPath"] = CamArchiveFolderPath;
                    if (InvalidCamArchivePathSelected)
                    {
                        if (invalidCounter > 0)
                        {
                            invalidCounter -= 1;
                        }
                    }
                    InvalidCamArchivePathSelected = false;
                    ResetCamArchivePathVisibility = Visibility.Hidden;
                }
                if (!string.IsNullOrEmpty(CommondataFolderPath))
                {
                    CommondataFolderPath = Path.Combine(InstallDirectoryPath, @"CommonData");
                    BootstrapperApplicationModel.CommonDataFolderPath = CommondataFolderPath;
                    BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["CommonDataFolderPath"] = CommondataFolderPath;
                    if (InvalidCommondataPathSelected)
                    {
                        if (invalidCounter > 0)
                        {
                            invalidCounter -= 1;
                        }
                    }
                    InvalidCommondataPathSelected = false;
                    ResetCommondataPathVisibility = Visibility.Hidden;
                }
            }
            if (InvalidInstallPathSelected)
            {
                if (invalidCounter > 0)
                {
                    invalidCounter -= 1;
                }
            }
            InvalidInstallPathSelected = false;
            ResetInstallPathVisibility = Visibility.Hidden;

            // Next comes back only once every count is gone. Example: not in dependent mode with
            // the data field invalid, the counter stays at 1 after this reset and no enableNext is
            // sent.
            if (invalidCounter < 1)
            {
                Messenger.Default.Send<NotificationMessage>(new NotificationMessage("enableNext"));
            }
        }

        /// <summary>
        /// Returns the data folder to the page-load snapshot in the view, the model and the engine
        /// variable, and releases its count if it was invalid. Example: with data and CAM data
        /// invalid the counter is 2; resetting data leaves 1, so Next stays disabled.
        /// </summary>
        private void HandleResetDataPathCommand()
        {
            DataFolderPath = savedDataFolderPath;
            BootstrapperApplicationModel.DataFolderPath = savedDataFolderPath;
            BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["DataFolderPath"] = savedDataFolderPath;
            if (InvalidDataPathSelected)
            {
                if ((invalidCounter > 0))
                {
                    invalidCounter -= 1;
                }
            }
            InvalidDataPathSelected = false;
            ResetDataPathVisibility = Visibility.Hidden;
            if (invalidCounter < 1)
            {
                Messenger.Default.Send<NotificationMessage>(new NotificationMessage("enableNext"));
            }
        }


        /// <summary>
        /// Same reset for the CAM data folder, writing the engine variable CamDataFolderPath.
        /// </summary>
        private void HandleResetCamdataPathCommand()
        {
            CamdataFolderPath = savedCamdataFolderPath;
            BootstrapperApplicationModel.CamDataFolderPath = savedCamdataFolderPath;
            BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["CamDataFolderPath"] = savedCamdataFolderPath;
            if (InvalidCamdataPathSelected)
            {
                if ((invalidCounter > 0))
                {
                    invalidCounter -= 1;
                }
            }
            InvalidCamdataPathSelected = false;
            ResetCamdataPathVisibility = Visibility.Hidden;
            if (invalidCounter < 1)
            {
                Messenger.Default.Send<NotificationMessage>(new NotificationMessage("enableNext"));
            }
        }

        /// <summary>
        /// Same reset for the CAM archive folder and its engine variable.
        /// </summary>
        private void HandleResetCamArchivePathCommand()
        {
            CamArchiveFolderPath = savedCamArchiveFolderPath;
            BootstrapperApplicationModel.CamArchiveFolderPath = savedCamArchiveFolderPath;
            BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["CamArchiveFolderPath"] = savedCamArchiveFolderPath;
            if (InvalidCamArchivePathSelected)
            {
                if ((invalidCounter > 0))
                {
                    invalidCounter -= 1;
                }
            }
            InvalidCamArchivePathSelected = false;
            ResetCamArchivePathVisibility = Visibility.Hidden;
            if (invalidCounter < 1)
            {
                Messenger.Default.Send<NotificationMessage>(new NotificationMessage("enableNext"));
            }
        }
        /// <summary>
        /// Same reset for the common data folder, writing the engine variable CommonDataFolderPath.
        /// </summary>
        private void HandleResetCommondataPathCommand()
        {
            CommondataFolderPath = savedCommondataFolderPath;
            BootstrapperApplicationModel.CommonDataFolderPath = savedCommondataFolderPath;
            BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["CommonDataFolderPath"] = savedCommondataFolderPath;
            if (InvalidCommondataPathSelected)
            {
                if ((invalidCounter > 0))
                {
                    invalidCounter -= 1;
                }
            }
            InvalidCommondataPathSelected = false;
            ResetCommondataPathVisibility = Visibility.Hidden;
            if (invalidCounter < 1)
            {
                Messenger.Default.Send<NotificationMessage>(new NotificationMessage("enableNext"));
            }
        }

        /// <summary>
        /// Sets up the page from the model each time it runs: product-based visibility first, then
        /// the dependency mode, then the displayed paths, then the snapshot that every cancel and
        /// reset returns to. A later run replaces the snapshot with the model's values at that
        /// moment.
        /// </summary>
        private void HandleLoadedCommand()
        {
            InitUserdataFolders();

            // When the model flag is true, each folder can be chosen freely; when it is false, the
            // folders are tied to the install path, the same state a checked checkbox produces.
            if (BootstrapperApplicationModel.UseDefaultDataPathes)
            {
                IsInstallPathDependent = false;
                IsPathSelectionEnabled = true;
            }
            else
            {
                IsInstallPathDependent = true;
                IsPathSelectionEnabled = false;
            }
            // The view shows the model's full install path, while the root is kept only in the
            // snapshot so that it can be restored.
            InstallDirectoryPath = BootstrapperApplicationModel.InstallPath;
            DataFolderPath = BootstrapperApplicationModel.DataFolderPath;
            CamdataFolderPath = BootstrapperApplicationModel.CamDataFolderPath;
            CamArchiveFolderPath = BootstrapperApplicationModel.CamArchiveFolderPath;
            CommondataFolderPath = BootstrapperApplicationModel.CommonDataFolderPath;
            // The snapshot fields are written only here; until this runs they are null, and a
            // cancel or reset would restore null.
            savedInstallPath = BootstrapperApplicationModel.InstallPath;
            savedInstallRootPath = BootstrapperApplicationModel.InstallRootPath;
            savedDataFolderPath = BootstrapperApplicationModel.DataFolderPath;
            savedCamdataFolderPath = BootstrapperApplicationModel.CamDataFolderPath;
            savedCamArchiveFolderPath = BootstrapperApplicationModel.CamArchiveFolderPath;
            savedCommondataFolderPath = BootstrapperApplicationModel.CommonDataFolderPath;
        }


        /// <summary>
        /// Reloads texts on "updateResources"; any other notification text is ignored.
        /// </summary>
        private void HandleMessage(NotificationMessage message)
        {
            string notification = message.Notification;
            switch (notification)
            {
                case "updateResources":
                    UpdateResources();
                    break;
            }
        }

        /// <summary>
        /// Stops after the first entry, so large folders are not listed in full. A folder that
        /// may not be listed counts as not empty.
        /// </summary>
        private bool IsDirectoryEmpty(string path)
        {
            // Only UnauthorizedAccessException is caught; any other exception from the enumeration
            // passes to the caller.
            try
            {
                // The using block disposes the enumerator as soon as MoveNext has answered.
                using (var directoryEnumerator = Directory.EnumerateFileSystemEntries(path).GetEnumerator())
                {
                    return !directoryEnumerator.MoveNext();
                }
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Command instances cached by the command properties; each is null until its property is
        /// first read.
        /// </summary>
        private ICommand _loadedCommand;
        private ICommand _userdataFoldersCommand;
        private ICommand _browseInstallPathCommand;
        private ICommand _browseDataPathCommand;
        private ICommand _browseCamdataPathCommand;
        private ICommand _browseCamArchivePathCommand;
        private ICommand _browseCommondataPathCommand;
        private ICommand _resetInstallPathCommand;
        private ICommand _resetDataPathCommand;
        private ICommand _resetCamdataPathCommand;
        private ICommand _resetCamArchivePathCommand;
        private ICommand _resetCommondataPathCommand;
        /// <summary>
        /// Shared bootstrapper model assigned once in the constructor.
        /// </summary>
        private SiBootstrapperApplicationModel _baModel;
        /// <summary>
        /// Visibility backing fields; any not assigned in the constructor start as Visible, the
        /// enum's default value.
        /// </summary>
        private Visibility _dataVisibility;
        private Visibility _camdataVisibility;
        private Visibility _camArchiveVisibility;
        private Visibility _commondataVisibility;
        private Visibility _checkboxVisibility;
        private Visibility _resetInstallPathVisibility;
        private Visibility _resetDataPathVisibility;
        private Visibility _resetCamdataPathVisibility;
        private Visibility _resetCamArchivePathVisibility;
        private Visibility _resetCommondataPathVisibility;
        /// <summary>
        /// Backing fields for the localized texts, refreshed together by UpdateResources.
        /// </summary>
        private string _labelText;
        private string _stepText;
        private string _installDirectoryGroupBoxHeaderText;
        private string _dataDirectoryGroupBoxHeaderText;
        private string _camdataDirectoryGroupBoxHeaderText;
        private string _camArchiveDirectoryGroupBoxHeaderText;
        private string _commondataDirectoryGroupBoxHeaderText;
        private string _userdataCheckboxText;
        /// <summary>
        /// Displayed paths; each holds either a real path or the localized invalid marker.
        /// </summary>
        private string _installDirectoryPath;
        private string _dataFolderPath;
        private string _camdataFolderPath;
        private string _camArchiveFolderPath;
        private string _commondataFolderPath;
        /// <summary>
        /// Page-load snapshot written only by HandleLoadedCommand and read by every cancel and
        /// reset branch.
        /// </summary>
        private string savedInstallPath;
        private string savedInstallRootPath;
        private string savedDataFolderPath;
        private string savedCamdataFolderPath;
        private string savedCamArchiveFolderPath;
        private string savedCommondataFolderPath;
        private bool _isInstallPathDependent;
        private bool _isPathSelectionEnabled;
        /// <summary>
        /// One invalid flag per field; each flag contributes at most one to invalidCounter.
        /// </summary>
        private bool _invalidInstallPathSelected;
        private bool _invalidDataPathSelected;
        private bool _invalidCamdataPathSelected;
        private bool _invalidCamArchivePathSelected;
        private bool _invalidCommondataPathSelected;

        /// <summary>
        /// Number of fields currently marked invalid. Handlers raise it when a flag goes from false
        /// to true and lower it, never below zero, when a flag is cleared, and Next is enabled only
        /// at zero. Trace: install and data invalid give 2; fixing install gives 1; resetting data
        /// gives 0 and sends enableNext. The install browse rebuild in dependent mode sets it
        /// straight to zero.
        /// </summary>
        private int invalidCounter;
    }
}
