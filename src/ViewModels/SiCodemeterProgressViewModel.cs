/*
 * Backs a wizard page that waits for the version check started elsewhere to report success. When
 * the page loads, it hides the Next button through the messenger and starts a background thread
 * that polls IsCodemeterInstalled on the shared bootstrapper model once a second. On success it
 * shows Next again and asks the wizard to step to the following page. After about five minutes
 * without success, it switches the page to its error texts and visuals. It also reloads its step
 * text on "updateResources".
 */
#region Usings
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using RallaLin.Models;
using RallaLin.Resources;
using System.Windows;
using System.Windows.Input;
#endregion

namespace RallaLin.ViewModels
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
    class SiCodemeterProgressViewModel : ViewModelBase, IPageViewModel
    {
        #region Fields
        private ICommand _loadedCommand;
        private SiBootstrapperApplicationModel _baModel;
        private Visibility _wheelVisibility;
        private Visibility _errorVisibility;
        private string _stepText;
        private string _errorText;
        #endregion

        #region Ctor
        public SiCodemeterProgressViewModel()
        {
            Messenger.Default.Register<NotificationMessage>(this, HandleMessage);

            // Uses the model from the service locator, the same lookup AlsaDexViewModel uses, to
            // read the IsCodemeterInstalled flag that CheckCodemeter sets.
            this.BootstrapperApplicationModel = CommonServiceLocator.ServiceLocator.Current.GetInstance<SiBootstrapperApplicationModel>();

            this.StepText = VelveBexRes.CODEMETER_PROGRESS_VM_STEPTEXT;

            // Start state: the spinner is shown and the error area is collapsed, so it takes no
            // layout space.
            this.WheelVisibility = Visibility.Visible;
            this.ErrorVisibility = Visibility.Collapsed;
        }
        #endregion

        #region Commands
        /// <summary>
        /// Each invocation of this command starts another wait thread.
        /// </summary>
        public ICommand LoadedCommand
        {
            get
            {
                if (_loadedCommand == null)
                {
                    _loadedCommand = new RelayCommand(
                        () => HandleLoadedCommand());
                }
                return _loadedCommand;
            }
        }
        #endregion

        #region Properties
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

        public string Name
        {
            get
            {
                return "CodemeterProgressVM";
            }
        }

        public Visibility WheelVisibility
        {
            get
            {
                return _wheelVisibility;
            }
            private set
            {
                if (_wheelVisibility != value)
                {
                    _wheelVisibility = value;
                    RaisePropertyChanged("WheelVisibility");
                }
            }
        }

        public Visibility ErrorVisibility
        {
            get
            {
                return _errorVisibility;
            }
            private set
            {
                if (_errorVisibility != value)
                {
                    _errorVisibility = value;
                    RaisePropertyChanged("ErrorVisibility");
                }
            }
        }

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

        public string ErrorText
        {
            get
            {
                return _errorText;
            }
            set
            {
                if (_errorText != value)
                {
                    _errorText = value;
                    RaisePropertyChanged("ErrorText");
                }
            }
        }

        #endregion

        #region Methods
        private void UpdateResources()
        {
            this.StepText = VelveBexRes.CODEMETER_PROGRESS_VM_STEPTEXT;
        }

        private void WaitForCodemeterInstallation()
        {
            System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(CheckCodemeterInstallationThread));
            // A background thread does not keep the setup process alive once it is closed.
            thread.IsBackground = true;
            thread.Start();
        }
        /// <summary>
        /// The flag is checked once before the loop, so an already-set flag advances the page at
        /// once. showNext is sent before nextPage because Next was hidden when the page loaded.
        /// </summary>
        private void CheckCodemeterInstallationThread()
        {
            if (this.BootstrapperApplicationModel.IsCodemeterInstalled)
            {
                Messenger.Default.Send(new NotificationMessage("showNext"));
                Messenger.Default.Send(new NotificationMessage("nextPage"));
            }
            else
            {
                // waitCounter is 5000 * 60 = 300000 and i rises by 1000 per pass, so the flag is
                // checked 300 times with a one-second sleep between checks, about five minutes in
                // all.
                int waitCounter = 5000 * 60;
                for (int i = 0; i < waitCounter; i += 1000)
                {
                    if (this.BootstrapperApplicationModel.IsCodemeterInstalled)
                    {
                        Messenger.Default.Send(new NotificationMessage("showNext"));
                        Messenger.Default.Send(new NotificationMessage("nextPage"));
                        return;
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(1000);
                    }
                }
                // On timeout, Next stays hidden, because only the success path sends showNext.
                // These properties are set from the worker thread.
                this.StepText = VelveBexRes.CODEMETER_PROGRESS_VM_ERROR_STEPTEXT;
                this.ErrorText = VelveBexRes.CODEMETER_PROGRESS_VM_ERRORTEXT;
                this.WheelVisibility = Visibility.Collapsed;
                this.ErrorVisibility = Visibility.Visible;
            }
        }
        #endregion

        /// <summary>
        /// Next is hidden first; only the success path of the wait shows it again.
        /// </summary>
        private void HandleLoadedCommand()
        {
            Messenger.Default.Send(new NotificationMessage("hideNext"));
            this.WaitForCodemeterInstallation();
        }

        /// <summary>
        /// Only "updateResources" is handled. It resets StepText to the normal text, even after a
        /// timeout has set the error step text.
        /// </summary>
        private void HandleMessage(NotificationMessage message)
        {
            switch (message.Notification)
            {
                case "updateResources":
                    this.UpdateResources();
                    break;
                default:
                    break;
            }
        }
    }
}
