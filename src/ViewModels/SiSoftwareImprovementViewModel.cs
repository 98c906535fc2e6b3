/*
 * Drives the software-improvement page. It shows localized texts, loads a language-specific
 * document and reflects the user's participation choice in AgreementIsChecked. On load it reads a
 * per-product DWORD value from the current user's 64-bit registry view and uses it to set the
 * checkbox. When that value cannot be read as a DWORD, it calls the shared model's
 * ToggleSoftwareImprovementKey with true and checks the box. Each checkbox change goes straight to
 * ToggleSoftwareImprovementKey, and the four texts are re-read on the "updateResources" broadcast.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using CommonServiceLocator;
using Microsoft.Win32;
using RallaLin.Enums;
using RallaLin.Models;
using RallaLin.Resources;
using System.Windows.Input;

namespace RallaLin.ViewModels {
    class SiSoftwareImprovementViewModel : ViewModelBase, IPageViewModel {
        #region private member
        private ICommand _loadedCommand;
        private ICommand _softwareImprovementCommand;

        SiBootstrapperApplicationModel _baModel;
        /// <summary>
        /// Set in this class only by HandleLoadedCommand, either from the registry value or from
        /// the default of true.
        /// </summary>
        bool _agreementIsChecked;

        string _labelText;
        string _stepText;
        string _softwareImprovement;
        string _softwareImprovementInstruction;
        string _softwareImprovementCheckboxText;

        #endregion private member

        public SiSoftwareImprovementViewModel()
            : base() {
            Messenger.Default.Register<NotificationMessage>(this, HandleMessage);
            this.BootstrapperApplicationModel = ServiceLocator.Current.GetInstance<SiBootstrapperApplicationModel>();
            this.LabelText = VelveBexRes.SOFTWARE_IMPROVEMENT_VM_LABEL;
            this.StepText = VelveBexRes.SOFTWARE_IMPROVEMENT_VM_STEPTEXT;
            this.SoftwareImprovementInstruction = VelveBexRes.SOFTWARE_IMPROVEMENT_VM_INSTRUCTION;
            this.SoftwareImprovementText = VelveBexRes.SOFTWARE_IMPROVEMENT_VM_CHECKBOX_TEXT;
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
        public ICommand SoftwareImprovementCommand {
            get {
                if (_softwareImprovementCommand == null) {
                    // The bool parameter is the new checkbox state; it is forwarded to the model
                    // and is not stored in AgreementIsChecked here.
                    _softwareImprovementCommand = new RelayCommand<bool>((p) => this.HandleCheckboxCommand(p), (p) => true);
                }
                return _softwareImprovementCommand;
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

        public bool AgreementIsChecked {
            get { return _agreementIsChecked; }
            set {
                _agreementIsChecked = value;
                RaisePropertyChanged("AgreementIsChecked");
            }
        }

        public string Document {
            get { return _softwareImprovement; }
            set {
                _softwareImprovement = value;
                RaisePropertyChanged("Document");
            }
        }

        public string SoftwareImprovementInstruction {
            get { return _softwareImprovementInstruction; }
            set {
                _softwareImprovementInstruction = value;
                RaisePropertyChanged("SoftwareImprovementInstruction");
            }
        }

        public string SoftwareImprovementText {
            get { return _softwareImprovementCheckboxText; }
            set {
                _softwareImprovementCheckboxText = value;
                RaisePropertyChanged("SoftwareImprovementText");
            }
        }

        public string Name {
            get { return "SoftwareImprovementVM"; }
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
        /// Each of the six codes has its own resource; any other value, including null, leaves
        /// Document unchanged.
        /// </summary>
        private void InitDocument() {
            switch (BootstrapperApplicationModel.SetupLanguage) {
                case "de-DE":
                    Document = VelveBexRes.softwareimprovement_de_DE;
                    break;
                case "en-GB":
                    Document = VelveBexRes.softwareimprovement_en_GB;
                    break;
                case "en-US":
                    Document = VelveBexRes.softwareimprovement_en_US;
                    break;
                case "fr-FR":
                    Document = VelveBexRes.softwareimprovement_fr_FR;
                    break;
                case "it-IT":
                    Document = VelveBexRes.softwareimprovement_it_IT;
                    break;
                case "es-ES":
                    Document = VelveBexRes.softwareimprovement_es_ES;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Document is not re-read here, so it keeps the language it was loaded with.
        /// </summary>
        private void UpdateResources() {
            this.LabelText = VelveBexRes.SOFTWARE_IMPROVEMENT_VM_LABEL;
            this.StepText = VelveBexRes.SOFTWARE_IMPROVEMENT_VM_STEPTEXT;
            this.SoftwareImprovementInstruction = VelveBexRes.SOFTWARE_IMPROVEMENT_VM_INSTRUCTION;
            this.SoftwareImprovementText = VelveBexRes.SOFTWARE_IMPROVEMENT_VM_CHECKBOX_TEXT;
        }

        private void HandleCheckboxCommand(bool isChecked) {
            BootstrapperApplicationModel.ToggleSoftwareImprovementKey(isChecked);
        }

        private void HandleLoadedCommand() {
            // The document is set first, so it is shown even when the registry read below throws.
            this.InitDocument();
            try {
                // Opens the 64-bit view explicitly, so the same key is read whether the process
                // runs as 32-bit or 64-bit.
                using (RegistryKey key64bit = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64)) {
                    var registryPath = string.Empty;

                    // One settings path per listed product, with a shared path for every product
                    // not listed.
                    switch (this.BootstrapperApplicationModel.Product) {
                        case Products.CERECOrtho:
                            registryPath = "Software\\Evvovik Dental Systems\\CADCAM\\CEREC Ortho\\Settings";
                            break;
                        case Products.Calronor:
                            registryPath = "Software\\CALRONOR Dental\\CADCAM\\MyCrown Design\\Settings";
                            break;
                        default:
                            registryPath = "Software\\Evvovik Dental Systems\\CADCAM\\Common\\Settings";
                            break;
                    }
                    // A missing key makes OpenSubKey return null and the next call throw, and a
                    // missing value makes GetValueKind throw; both land in the empty catch, and
                    // the defaults below apply.
                    using (RegistryKey softwareImprovementKey = key64bit.OpenSubKey(registryPath)) {
                        if (softwareImprovementKey.GetValueKind("ParticipateSoftwareImprovement") == RegistryValueKind.DWord) {
                            // A DWORD comes back as int, so 1 gives checked and 0 gives unchecked,
                            // and a value above 0x7FFFFFFF reads as negative and also gives
                            // unchecked. Either way the early return skips writing to the model.
                            if ((int)softwareImprovementKey.GetValue("ParticipateSoftwareImprovement") > 0) {
                                AgreementIsChecked = true;
                                return;
                            } else {
                                AgreementIsChecked = false;
                                return;
                            }
                        }
                    }
                }
            } catch {
            }
            // Reached when the value is absent, is not a DWORD or cannot be read:
            // ToggleSoftwareImprovementKey gets true and the box is checked to match that call.
            this.BootstrapperApplicationModel.ToggleSoftwareImprovementKey(true);
            AgreementIsChecked = true;
            return;
        }

        private void HandleMessage(NotificationMessage message) {
            // Only "updateResources" is handled; other notifications are ignored.
            switch (message.Notification) {
                case "updateResources":
                    this.UpdateResources();
                    break;
            }
        }
        #endregion private helpers
    }
}
