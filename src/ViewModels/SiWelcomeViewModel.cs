/*
 * Presents the welcome page of a setup bundle and decides, once the page is loaded, whether setup
 * may continue. The constructor resolves the shared bootstrapper model, hides the skip checkbox
 * and fills the texts, formatting the label with the bundle's display name. HandleLoadedCommand
 * reads the model's Product and install flags. For a service-pack install of inLab, or a pending
 * uninstall for CERECPremium or EvvovikConnect, it sends a notification and swaps in alternative
 * texts. The checkbox command flips the model's UninstallRequested flag between those states, and
 * an "updateResources" message reloads the default strings.
 */
namespace RallaLin.ViewModels
{
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.CommandWpf;
    using GalaSoft.MvvmLight.Messaging;
    using System;
    using System.Windows;
    using System.Windows.Input;
    using CommonServiceLocator;
    using RallaLin.Enums;
    using RallaLin.ViewModels;
    using RallaLin.Models;
    using RallaLin.Resources;
    class SiWelcomeViewModel: ViewModelBase, IPageViewModel
    {
        #region fields

        #region backing fields
        private ICommand _loadedCommand;
        private ICommand _skipUninstallCommand;
        private SiBootstrapperApplicationModel _baModel;
        /// <summary>
        /// Visibility.Visible is the enum's zero value, so this field starts as Visible until the
        /// constructor sets it to Hidden.
        /// </summary>
        private Visibility _checkBoxVisibility;
        /// <summary>
        /// This is the view model's own flag; HandleLoadedCommand reads the model's SkipUninstall
        /// instead, and nothing here copies one to the other.
        /// </summary>
        private bool _skipUninstall;
        private string _labelText;
        private string _stepText;
        private string _setupInstruction;
        private string _setupWarning;
        private string _skipCBText;
        #endregion
    
        #endregion

        public SiWelcomeViewModel()
        {
            // Register for Messages from other ViewModels e.g. to update UI
            Messenger.Default.Register<NotificationMessage>(this, HandleMessage);

            BootstrapperApplicationModel = ServiceLocator.Current.GetInstance<SiBootstrapperApplicationModel>();

            // Hidden rather than Collapsed keeps the checkbox's layout space reserved, so showing
            // it later does not shift the page.
            CheckboxVisibility = Visibility.Hidden;
            // The SkipUninstall setter has no equality check, so this raises PropertyChanged even
            // though the field is already false.
            SkipUninstall = false;
            // The display name fills the format item of the label resource; if it is null,
            // String.Format inserts an empty string.
            LabelText = String.Format(VelveBexRes.WELCOME_VM_LABEL, BootstrapperApplicationModel.BundleDisplayName);
            StepText = VelveBexRes.WELCOME_VM_STEPTEXT;
            SetupInstruction = VelveBexRes.WELCOME_VM_SETUPINSTRUCTION;
            SetupWarning = VelveBexRes.WELCOME_VM_SETUPWARNING;
            SkipCBText = VelveBexRes.WELCOME_VM_SKIPUNINSTALL_CHECKBOXTEXT;
        }

        #region public commands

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

        public ICommand SkipUninstallCommand
        {
            get
            {
                if (_skipUninstallCommand == null)
                {
                    // The command parameter is taken as the checked state: true skips the
                    // uninstall, and false requires it again.
                    _skipUninstallCommand = new RelayCommand<bool>((p) => { this.HandleCheckboxCommand(p); return; });
                }

                return _skipUninstallCommand;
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
                if (_baModel != value)
                {
                    _baModel = value;
                    RaisePropertyChanged(nameof(BootstrapperApplicationModel));
                }
            }
        }

        public Visibility CheckboxVisibility
        {
            get
            {
                return _checkBoxVisibility;
            }
            set
            {
                if (_checkBoxVisibility != value)
                {
                    _checkBoxVisibility = value;
                    RaisePropertyChanged(nameof(CheckboxVisibility));
                }
            }
        }

        public string Name
        {
            get
            {
                return "WelcomeVM";
            }
        }

        public bool SkipUninstall
        {
            get
            {
                return _skipUninstall;
            }
            set
            {
                // Unlike the other setters, this one assigns and notifies even when the value is
                // unchanged.
                _skipUninstall = value;
                RaisePropertyChanged(nameof(SkipUninstall));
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
        public string SetupInstruction
        {
            get
            {
                return _setupInstruction;
            }
            set
            {
                if (_setupInstruction != value)
                {
                    _setupInstruction = value;
                    RaisePropertyChanged(nameof(SetupInstruction));
                }
            }
        }
        public string SetupWarning
        {
            get
            {
                return _setupWarning;
            }
            set
            {
                if (_setupWarning != value)
                {
                    _setupWarning = value;
                    RaisePropertyChanged(nameof(SetupWarning));
                }
            }
        }
        public string SkipCBText
        {
            get
            {
                return _skipCBText;
            }
            set
            {
                if (_skipCBText != value)
                {
                    _skipCBText = value;
                    RaisePropertyChanged(nameof(SkipCBText));
                }
            }
        }

        #endregion public properties

        #region private methods

        /// <summary>
        /// Only the default strings are restored. Product and UninstallRequested are not consulted
        /// and CheckboxVisibility is left alone, so texts set by HandleLoadedCommand or
        /// HandleCheckboxCommand are replaced by the normal welcome texts.
        /// </summary>
        private void UpdateResources()
        {
            // this method is called when resources are updated so we get updated
            // strings on screen

            LabelText = String.Format(VelveBexRes.WELCOME_VM_LABEL, BootstrapperApplicationModel.BundleDisplayName);
            StepText = VelveBexRes.WELCOME_VM_STEPTEXT;
            SetupInstruction = VelveBexRes.WELCOME_VM_SETUPINSTRUCTION;
            SetupWarning = VelveBexRes.WELCOME_VM_SETUPWARNING;
            SkipCBText = VelveBexRes.WELCOME_VM_SKIPUNINSTALL_CHECKBOXTEXT;
        }

        #endregion private

        #region command handler

        private void HandleLoadedCommand()
        {
            // Only inLab, CERECPremium and EvvovikConnect change the page; the remaining products
            // keep the default texts.
            switch (BootstrapperApplicationModel.Product)
            {
                // A fresh install (neither a reinstall nor an update) whose BundleTag contains the
                // case-sensitive text "Service Pack" is stopped. For example, with IsReinstall
                // false, IsUpdate false and a tag ending in "Service Pack 2", the page sends
                // "hideNext" and switches to the close texts. Any reinstall or update keeps the
                // default page.
                case Products.inLab:
                    // A service pack may not be applied here: deny the setup by hiding the "Next"-button
                    if (!BootstrapperApplicationModel.IsReinstall
                     && !BootstrapperApplicationModel.IsUpdate
                     && BootstrapperApplicationModel.BundleTag.Contains("Service Pack"))
                    {
                        Messenger.Default.Send(new NotificationMessage("hideNext"));
                        StepText = VelveBexRes.WELCOME_VM_CLOSE_STEPTEXT;
                        SetupInstruction = VelveBexRes.WELCOME_VM_SETUPDENIED_INLAB160_INSTRUCTION;
                    }
                    break;
                // All three conditions must hold: with SkipUninstall false, IsReinstall false and
                // UninstallRequested true, the page switches to the uninstall instruction. If the
                // model already marks the uninstall as skipped, or this is a reinstall, the
                // defaults stay.
                case Products.CERECPremium:
                    // Uninstall old version is mandatory!
                    if (!BootstrapperApplicationModel.SkipUninstall
                     && !BootstrapperApplicationModel.IsReinstall
                     && BootstrapperApplicationModel.UninstallRequested)
                    {
                        // The notification goes out before the texts change, and
                        // Messenger.Default.Send calls its recipients synchronously, so they run
                        // while this view model still shows the previous texts.
                        Messenger.Default.Send(new NotificationMessage("start"));

                        // CERECPremium shows the skip checkbox; the EvvovikConnect branch keeps it
                        // hidden, so the uninstall cannot be skipped there.
                        CheckboxVisibility = Visibility.Visible;
                        // The step text and warning are cleared so that only the uninstall
                        // instruction is left on the page.
                        StepText = string.Empty;
                        SetupInstruction = VelveBexRes.WELCOME_VM_SETUPDENIED_CERECPREMIUM44X_INSTRUCTION;
                        SetupWarning = string.Empty;
                    }
                    break;
                case Products.CERECPremiumCAM:
                    break;
                case Products.CERECOrtho:
                    break;
                // This is the same test as for CERECPremium, but with its own instruction text.
                case Products.EvvovikConnect:
                    // Uninstall old version is mandatory!
                    if (!BootstrapperApplicationModel.SkipUninstall
                     && !BootstrapperApplicationModel.IsReinstall
                     && BootstrapperApplicationModel.UninstallRequested)
                    {
                        Messenger.Default.Send(new NotificationMessage("start"));

                        // This equals the constructor's value, so normally no change notification
                        // is raised here.
                        CheckboxVisibility = Visibility.Hidden;
                        StepText = string.Empty;
                        SetupInstruction = VelveBexRes.WELCOME_VM_SETUPDENIED_OLDCONNECT_INSTRUCTION;
                        SetupWarning = string.Empty;
                    }
                    break;
            }
        }

        /// <summary>
        /// Each branch reverses the other. Checked clears UninstallRequested and restores the
        /// constructor's step, instruction and warning texts; unchecked sets the flag again and
        /// reproduces the CERECPremium texts from HandleLoadedCommand. CheckboxVisibility is not
        /// touched, so the checkbox stays visible for toggling back.
        /// </summary>
        private void HandleCheckboxCommand(bool isChecked)
        {
            if(isChecked)
            {
                // This is sent before UninstallRequested is updated, and Send runs recipients
                // synchronously, so any recipient reading the flag still sees its previous value.
                Messenger.Default.Send(new NotificationMessage("next"));

                BootstrapperApplicationModel.UninstallRequested = false;

                StepText = VelveBexRes.WELCOME_VM_STEPTEXT;
                SetupInstruction = VelveBexRes.WELCOME_VM_SETUPINSTRUCTION;
                SetupWarning = VelveBexRes.WELCOME_VM_SETUPWARNING;
            }
            else
            {
                Messenger.Default.Send(new NotificationMessage("start"));

                // Marks the uninstall as required again, matching the state in which
                // HandleLoadedCommand first showed the checkbox.
                BootstrapperApplicationModel.UninstallRequested = true;

                StepText = string.Empty;
                // The checkbox only appears for CERECPremium, so its load instruction comes back.
                SetupInstruction = VelveBexRes.WELCOME_VM_SETUPDENIED_CERECPREMIUM44X_INSTRUCTION;
                SetupWarning = string.Empty;
            }

        }
        #endregion command handler

        #region message handler

        private void HandleMessage(NotificationMessage message)
        {
            // Any notification other than the exact "updateResources", including those this class
            // sends itself, falls through the switch unchanged.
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
