namespace RallaLin.ViewModels
{
    using System;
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
    /// Viewmodel for InstallProgress page.
    /// </summary>
    internal class SiInstallProgressViewModel : ViewModelBase, IPageViewModel
    {
        /// <summary>
        /// Command to handle loaded command
        /// </summary>
        private ICommand _loadedCommand;

        /// <summary>
        /// Bootstrapper application model
        /// </summary>
        private SiBootstrapperApplicationModel _baModel;

        /// <summary>
        /// Application settings model
        /// </summary>
        private AlsaDexSettingsModel _appSettings;

        /// <summary>
        /// True if progress is visible
        /// </summary>
        private Visibility _progressVisibility;

        /// <summary>
        /// Max value of the installation progress
        /// </summary>
        private int _maxProgress;

        /// <summary>
        /// Value of the installation progress
        /// </summary>
        private int _progress;

        /// <summary>
        /// Step text for install progress page.
        /// </summary>
        private string _stepText;

        /// <summary>
        /// Text for the installation progress.
        /// </summary>
        private string _progressText;

        /// <summary>
        /// Initializes a new instance of the <see cref="SiInstallProgressViewModel" /> class.
        /// </summary>
        public SiInstallProgressViewModel()
        {
            Messenger.Default.Register<NotificationMessage>(this, this.HandleMessage);
            this.BootstrapperApplicationModel = ServiceLocator.Current.GetInstance<SiBootstrapperApplicationModel>();
            this.ApplicationSettings = ServiceLocator.Current.GetInstance<AlsaDexSettingsModel>();

            // Only Modify and Uninstall set a step text. For any other run mode StepText stays
            // null until updated.
            switch (this.BootstrapperApplicationModel.RunMode)
            {
                case LaunchAction.Modify:
                    this.StepText = VelveBexRes.INSTALL_PROGRESS_VM_STEPTEXT;
                    break;

                case LaunchAction.Uninstall:
                    this.StepText = VelveBexRes.INSTALL_PROGRESS_VM_UNINSTALL_STEPTEXT;
                    break;
            }

            // Progress stays hidden until the first update that carries a non-empty progress text.
            this.ProgressVisibility = Visibility.Hidden;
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
        /// Gets a value indicating whether progress is visible
        /// </summary>
        public Visibility ProgressVisibility
        {
            get
            {
                return this._progressVisibility;
            }

            private set
            {
                if (this._progressVisibility != value)
                {
                    this._progressVisibility = value;
                    this.RaisePropertyChanged("ProgressVisibility");
                }
            }
        }

        /// <summary>
        /// Gets the maximum value of installation progress.
        /// </summary>
        public int MaxProgress
        {
            get
            {
                return this._maxProgress;
            }

            private set
            {
                if (this._maxProgress != value)
                {
                    this._maxProgress = value;
                    this.RaisePropertyChanged("MaxProgress");
                }
            }
        }

        /// <summary>
        /// Gets the value of installation progress.
        /// </summary>
        public int Progress
        {
            get
            {
                return this._progress;
            }

            private set
            {
                if (this._progress != value)
                {
                    this._progress = value;
                    this.RaisePropertyChanged("Progress");
                }
            }
        }

        /// <summary>
        /// Gets the name of the page.
        /// </summary>
        public string Name
        {
            get { return "InstallProgressVM"; }
        }

        /// <summary>
        /// Gets the step text for InstallProgress page.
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
        /// Gets the text for progress bar of install progress page.
        /// </summary>
        public string ProgressText
        {
            get
            {
                return this._progressText;
            }
            set
            {
                if (this._progressText != value)
                {
                    this._progressText = value;
                    this.RaisePropertyChanged("ProgressText");
                }
            }
        }

        /// <summary>
        /// Sets the resources according to laguage settings
        /// </summary>
        private void UpdateResources()
        {
            // Mirrors the constructor so that a language change refreshes the step text for the
            // current run mode.
            switch (this.BootstrapperApplicationModel.RunMode)
            {
                case LaunchAction.Modify:
                    this.StepText = VelveBexRes.INSTALL_PROGRESS_VM_STEPTEXT;
                    break;

                case LaunchAction.Uninstall:
                    this.StepText = VelveBexRes.INSTALL_PROGRESS_VM_UNINSTALL_STEPTEXT;
                    break;
            }
        }

        /// <summary>
        /// Sets the installation values according to product
        /// </summary>
        private void UpdateProgress()
        {
            // Copies the values from the shared bootstrapper model. This is driven by
            // "updateProgress" messages, so the values shown are only as fresh as the last
            // message.
            this.MaxProgress = this.BootstrapperApplicationModel.MaxProgress;
            this.Progress = this.BootstrapperApplicationModel.Progress;
            this.ProgressText = this.BootstrapperApplicationModel.ProgressText;

            // Visibility only ever switches to Visible here; an empty text later does not hide the
            // progress again.
            if (!String.IsNullOrEmpty(this.ProgressText))
            {
                this.ProgressVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Handles the LoadedCommand. The command is launched after the install progress page view is loaded
        /// </summary>
        private void HandleLoadedCommand()
        {
            // Next and Close are hidden before planning starts, so the user cannot leave the page
            // while the engine runs.
            Messenger.Default.Send(new NotificationMessage("hideNext"));
            Messenger.Default.Send(new NotificationMessage("hideClose"));

            // MaxProgress is set before PlanAction so the progress bar has its range before any
            // progress update arrives.
            this.MaxProgress = this.BootstrapperApplicationModel.MaxProgress;
            // Planning starts on page load; progress updates then arrive through "updateProgress"
            // messages.
            this.BootstrapperApplicationModel.PlanAction();
        }

        /// <summary>
        /// Handles received messages
        /// </summary>
        /// <param name="message">received message</param>
        private void HandleMessage(NotificationMessage message)
        {
            string action = message.Notification;

            // Unknown notifications are ignored, since every page view model receives all
            // broadcasts on the default messenger.
            switch (action)
            {
                case "updateResources":
                    this.UpdateResources();
                    break;

                case "updateProgress":
                    this.UpdateProgress();
                    break;
            }
        }
    }
}
