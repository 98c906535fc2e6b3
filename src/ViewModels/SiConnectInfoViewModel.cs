/*
 * Supplies the three localized strings of a connect-info setup page and keeps them current. The
 * constructor subscribes to the default Messenger, resolves the shared bootstrapper model and
 * copies the label, step and info texts from the VelveBexRes resource class. A later
 * "updateResources" notification reads the same keys again, and each changed value reaches bound
 * views through RaisePropertyChanged. LoadedCommand is built on first access and wraps
 * HandleLoadedCommand.
 */
namespace RallaLin.ViewModels
{
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.CommandWpf;
    using GalaSoft.MvvmLight.Messaging;
    using System.Windows.Input;
    using CommonServiceLocator;
    using RallaLin.ViewModels;
    using RallaLin.Models;
    using RallaLin.Resources;
    class SiConnectInfoViewModel: ViewModelBase, IPageViewModel
    {
        #region fields

        #region backing fields
        /// <summary>
        /// Created on the first read of LoadedCommand and reused afterwards.
        /// </summary>
        private ICommand _loadedCommand;
        private SiBootstrapperApplicationModel _baModel;
        private string _labelText;
        private string _stepText;
        private string _infoText;
        #endregion

        #endregion

        /// <summary>
        /// The backing string fields start as null, so each text assignment below raises
        /// PropertyChanged unless the resource value is itself null.
        /// </summary>
        public SiConnectInfoViewModel()
        {
            // Register for Messages from other ViewModels e.g. to update UI
            Messenger.Default.Register<NotificationMessage>(this, HandleMessage);

            // ServiceLocator.Current must already have a provider set before this view model is
            // constructed, or this line throws.
            BootstrapperApplicationModel = ServiceLocator.Current.GetInstance<SiBootstrapperApplicationModel>();

            LabelText = VelveBexRes.CONNECTINFO_VM_LABEL;
            StepText = VelveBexRes.CONNECTINFO_VM_STEPTEXT;
            InfoText = VelveBexRes.CONNECTINFO_VM_INFOTEXT;

        }

        #region public commands

        public ICommand LoadedCommand
        {
            get
            {
                // Because of the lazy creation, every binding that reads LoadedCommand gets the
                // same RelayCommand instance.
                if (_loadedCommand == null)
                {
                    _loadedCommand = new RelayCommand(HandleLoadedCommand);
                }

                return _loadedCommand;
            }
        }

        #endregion public commands

        #region public properties



        public SiBootstrapperApplicationModel BootstrapperApplicationModel
        {
            get
            {
                return _baModel;
            }

            private set
            {
                // This is a reference comparison, so assigning the instance already held raises no
                // notification.
                if (_baModel != value)
                {
                    _baModel = value;
                    RaisePropertyChanged(nameof(BootstrapperApplicationModel));
                }
            }
        }

        public string Name
        {
            get
            {
                // Fixed identifier returned for IPageViewModel; it never changes, so no change
                // notification is needed.
                return "ConnectInfoVM";
            }
        }

        public string LabelText
        {
            get
            {
                return _labelText;
            }
            set
            {
                // String != compares by value, so a refresh that yields identical text raises no
                // PropertyChanged; the same guard applies to StepText and InfoText.
                if (_labelText != value)
                {
                    _labelText = value;
                    RaisePropertyChanged(nameof(LabelText));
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
                    RaisePropertyChanged(nameof(StepText));
                }
            }
        }
        public string InfoText
        {
            get
            {
                return _infoText;
            }
            set
            {
                if (_infoText != value)
                {
                    _infoText = value;
                    RaisePropertyChanged(nameof(InfoText));
                }
            }
        }

        #endregion public properties

        #region private methods

        private void UpdateResources()
        {
            // this method is called when resources are updated so we get updated
            // strings on screen

            LabelText = VelveBexRes.CONNECTINFO_VM_LABEL;
            // The keys match the constructor's, but the values are read from VelveBexRes at call
            // time, so a changed resource lookup yields new text.
            StepText = VelveBexRes.CONNECTINFO_VM_STEPTEXT;
            InfoText = VelveBexRes.CONNECTINFO_VM_INFOTEXT;
        }

        #endregion private

        #region command handler

        private void HandleLoadedCommand()
        {
        }

        #endregion command handler

        #region message handler

        private void HandleMessage(NotificationMessage message)
        {
            // Only the exact, case-sensitive "updateResources" notification is handled; every
            // other NotificationMessage is ignored.
            switch (message.Notification)
            {
                case "updateResources":
                    UpdateResources();
                    break;
            }
        }

        #endregion message handler
    }
}
