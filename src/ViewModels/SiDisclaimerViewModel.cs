/*
 * Drives the disclaimer page. It shows localized label, step, instruction and checkbox texts, and
 * it loads a disclaimer body chosen by the shared model's setup language when the view fires
 * LoadedCommand. It controls the wizard's Next button through Messenger notifications: loading
 * sends "disableNext", and each checkbox change sends "enableNext" or "disableNext". It listens
 * for "updateResources" so it can re-read its texts after the language page changes
 * VelveBexRes.Culture.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using CommonServiceLocator;
using RallaLin.Models;
using RallaLin.Resources;
using System.Windows.Input;

namespace RallaLin.ViewModels {
    class SiDisclaimerViewModel : ViewModelBase, IPageViewModel {
        #region private member
        private ICommand _loadedCommand;
        private ICommand _disclaimerCommand;

        SiBootstrapperApplicationModel _baModel;
        string _labelText;
        string _stepText;
        string _disclaimer;
        string _disclaimerInstruction;
        string _disclaimerCheckboxText;
        #endregion private member

        public SiDisclaimerViewModel()
            : base() {
            // Registered in the constructor, so language broadcasts reach this instance from then
            // on, whether or not its view has loaded.
            Messenger.Default.Register<NotificationMessage>(this, HandleMessage);
            this.BootstrapperApplicationModel = ServiceLocator.Current.GetInstance<SiBootstrapperApplicationModel>();
            this.LabelText = VelveBexRes.DISCLAIMER_VM_LABEL;
            this.StepText = VelveBexRes.DISCLAIMER_VM_STEPTEXT;
            this.DisclaimerInstruction = VelveBexRes.DISCLAIMER_VM_INSTRUCTION;
            // DisclaimerText holds the checkbox caption, not the disclaimer body; the body goes
            // into Document when the view loads.
            this.DisclaimerText = VelveBexRes.DISCLAIMER_VM_CHECKBOX_TEXT;
        }

        #region public properties

        public ICommand LoadedCommand {
            get {
                if (_loadedCommand == null) {
                    _loadedCommand = new RelayCommand(() => this.HandleLoadedCommand(), () => true);
                }
                return _loadedCommand;
            }
        }
        public ICommand DisclaimerCommand {
            get {
                if (_disclaimerCommand == null) {
                    // The bool parameter is the checkbox state passed from the view; can-execute
                    // always returns true.
                    _disclaimerCommand = new RelayCommand<bool>((p) => this.HandleCheckboxCommand(p), (p) => true);
                }
                return _disclaimerCommand;
            }
        }

        public SiBootstrapperApplicationModel BootstrapperApplicationModel {
            get { return _baModel; }
            private set {
                if (_baModel != value) {
                    _baModel = value;
                    RaisePropertyChanged("BootstrapperApplicationModel");
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged, unlike LabelText
        /// and StepText.
        /// </summary>
        public string Document {
            get { return _disclaimer; }
            set {
                _disclaimer = value;
                RaisePropertyChanged("Document");
            }
        }

        public string DisclaimerInstruction {
            get { return _disclaimerInstruction; }
            set {
                _disclaimerInstruction = value;
                RaisePropertyChanged("DisclaimerInstruction");
            }
        }

        public string DisclaimerText {
            get { return _disclaimerCheckboxText; }
            set {
                _disclaimerCheckboxText = value;
                RaisePropertyChanged("DisclaimerText");
            }
        }

        public string Name {
            get { return "DisclaimerVM"; }
        }

        public string LabelText {
            get { return _labelText; }
            set {
                if (_labelText != value) {
                    _labelText = value;
                    RaisePropertyChanged("LabelText");
                }
            }
        }
        public string StepText {
            get { return _stepText; }
            set {
                if (_stepText != value) {
                    _stepText = value;
                    RaisePropertyChanged("StepText");
                }
            }
        }
        #endregion public properties

        #region private helpers

        /// <summary>
        /// Picks the body by the setup language code at load time: de-DE reads Disclaimer_de_DE,
        /// the other five listed codes all read Disclaimer_en_US, and any other value, including
        /// null, leaves Document as it was.
        /// </summary>
        private void InitDocument() {
            switch (BootstrapperApplicationModel.SetupLanguage) {
                case "de-DE":
                    Document = VelveBexRes.Disclaimer_de_DE;
                    break;
                case "en-GB":
                    Document = VelveBexRes.Disclaimer_en_US;
                    break;
                case "en-US":
                    Document = VelveBexRes.Disclaimer_en_US;
                    break;
                case "fr-FR":
                    Document = VelveBexRes.Disclaimer_en_US;
                    break;
                case "it-IT":
                    Document = VelveBexRes.Disclaimer_en_US;
                    break;
                case "es-ES":
                    Document = VelveBexRes.Disclaimer_en_US;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Runs on "updateResources" and re-reads the same keys after VelveBexRes.Culture has
        /// changed. Document is not refreshed here, so the disclaimer body keeps the language it
        /// had when the page loaded.
        /// </summary>
        private void UpdateResources() {
            this.LabelText = VelveBexRes.DISCLAIMER_VM_LABEL;
            this.StepText = VelveBexRes.DISCLAIMER_VM_STEPTEXT;
            this.DisclaimerInstruction = VelveBexRes.DISCLAIMER_VM_INSTRUCTION;
            this.DisclaimerText = VelveBexRes.DISCLAIMER_VM_CHECKBOX_TEXT;
        }

        private void HandleCheckboxCommand(bool isChecked) {
            if (isChecked) {
                // enable the NEXT button
                Messenger.Default.Send(new NotificationMessage("enableNext"));
            } else {
                Messenger.Default.Send(new NotificationMessage("disableNext"));
            }
        }

        private void HandleLoadedCommand() {
            this.InitDocument();
            // Each load sends disableNext after the document is set, so Next starts disabled
            // regardless of any earlier checkbox state; only a later checkbox command with true
            // enables it again.
            Messenger.Default.Send(new NotificationMessage("disableNext"));
        }

        private void HandleMessage(NotificationMessage message) {
            // Only "updateResources" is handled; every other notification on the shared Messenger
            // channel, such as enableNext, falls through.
            switch (message.Notification) {
                case "updateResources":
                    this.UpdateResources();
                    break;
            }
        }
        #endregion private helpers
    }
}
