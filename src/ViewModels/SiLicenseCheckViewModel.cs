/*
 * Drives the license-check page, whose texts and checkbox visibility follow the license check
 * result held in the shared bootstrapper model. The page starts with the generic texts and a
 * visible checkbox, then rewrites them each time an "updateLicenseCheckView" notification arrives.
 * An "updateResources" notification instead restores the four generic texts under the current
 * resource culture. For several results it also writes back to the model, resetting the result to
 * unkown and setting LicenseCheckState to RunLicenseManager when the license manager is not
 * running. The checkbox command only broadcasts "skipLicenseCheck".
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using CommonServiceLocator;
using RallaLin.Enums;
using RallaLin.Models;
using RallaLin.Resources;
using System.Windows;
using System.Windows.Input;

namespace RallaLin.ViewModels {
    class SiLicenseCheckViewModel : ViewModelBase, IPageViewModel {
        #region private member
        private ICommand _skipLicenseCheckCommand;

        SiBootstrapperApplicationModel _baModel;

        Visibility _checkboxVisibility;

        string _labelText;
        string _stepText;
        string _infoText;
        string _licenseCheckCheckboxText;
        #endregion private member


        public SiLicenseCheckViewModel()
            : base() {
            // Registered at construction, so broadcasts reach this instance from then on, whether
            // or not its view is shown.
            Messenger.Default.Register<NotificationMessage>(this, HandleMessage);
            this.BootstrapperApplicationModel = ServiceLocator.Current.GetInstance<SiBootstrapperApplicationModel>();
            this.LabelText = VelveBexRes.LICENSE_CHECK_VM_LABEL;
            this.StepText = VelveBexRes.LICENSE_CHECK_VM_STEPTEXT;
            this.InfoText = VelveBexRes.LICENSE_CHECK_VM_INFOTEXT;
            this.LicenseCheckCheckboxText = VelveBexRes.LICENSE_CHECK_VM_CHECKBOXTEXT;
            // Starts visible; only the ArgesDongle, NoBaseLicense and FullLicenses branches below
            // hide it, and nothing in this class makes it visible again.
            this.CheckboxVisibility = Visibility.Visible;
        }

        #region public properties
        public ICommand SkipLicenseCheckCommand {
            get {
                if (_skipLicenseCheckCommand == null) {
                    _skipLicenseCheckCommand = new RelayCommand<bool>((p) => this.HandleCheckboxCommand(p), (p) => true);
                }
                return _skipLicenseCheckCommand;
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

        public Visibility CheckboxVisibility {
            get { return _checkboxVisibility; }
            set {
                if (_checkboxVisibility != value) {
                    _checkboxVisibility = value;
                    RaisePropertyChanged("CheckboxVisibility");
                }
            }
        }

        public string InfoText {
            get { return _infoText; }
            set {
                _infoText = value;
                RaisePropertyChanged("InfoText");
            }
        }

        public string LicenseCheckCheckboxText {
            get { return _licenseCheckCheckboxText; }
            set {
                _licenseCheckCheckboxText = value;
                RaisePropertyChanged("LicenseCheckCheckboxText");
            }
        }

        public string Name {
            get { return "LicenseCheckVM"; }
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
        /// Restores the generic keys, so after a language change any result-specific InfoText or
        /// StepText, and the cleared LabelText, are replaced until the next updateLicenseCheckView
        /// message.
        /// </summary>
        private void UpdateResources() {
            this.LabelText = VelveBexRes.LICENSE_CHECK_VM_LABEL;
            this.StepText = VelveBexRes.LICENSE_CHECK_VM_STEPTEXT;
            this.InfoText = VelveBexRes.LICENSE_CHECK_VM_INFOTEXT;
            this.LicenseCheckCheckboxText = VelveBexRes.LICENSE_CHECK_VM_CHECKBOXTEXT;
        }

        /// <summary>
        /// Maps the model's current result to page texts, and every branch clears LabelText.
        /// Example: with NoBaseLicense and the license manager not running, the NOBASE texts are
        /// shown, the checkbox is hidden, the result goes back to unkown and LicenseCheckState
        /// becomes RunLicenseManager. With the manager running, only the texts and the visibility
        /// change.
        /// </summary>
        private void UpdateLicenseCheckView() {
            switch (this.BootstrapperApplicationModel.LicenseCheckResult) {
                case LicenseCheckResult.unkown:
                    // For unkown the texts depend on whether the license manager is running: its
                    // run texts if so, otherwise a checking message with an empty step text.
                    if (this.BootstrapperApplicationModel.IsLicenseManagerRunning) {
                        this.LabelText = string.Empty;
                        this.InfoText = VelveBexRes.LICENSE_CHECK_VM_RUNLM_INFOTEXT;
                        this.StepText = VelveBexRes.LICENSE_CHECK_VM_RUNLM_STEPTEXT;
                    } else {
                        this.LabelText = string.Empty;
                        this.InfoText = VelveBexRes.LICENSE_CHECK_VM_CHECKING_INFOTEXT;
                        this.StepText = string.Empty;
                    }
                    break;
                case LicenseCheckResult.NoDongle:
                    this.LabelText = string.Empty;
                    this.InfoText = VelveBexRes.LICENSE_CHECK_VM_NODONGLE_INFOTEXT;
                    this.StepText = VelveBexRes.LICENSE_CHECK_VM_NODONGLE_STEPTEXT;
                    // Reset unconditionally, so a later updateLicenseCheckView with no new result
                    // in the model shows the unkown texts.
                    this.BootstrapperApplicationModel.LicenseCheckResult = LicenseCheckResult.unkown;
                    break;
                case LicenseCheckResult.ArgesDongle:
                    this.LabelText = string.Empty;
                    this.InfoText = VelveBexRes.LICENSE_CHECK_VM_ARGES_INFOTEXT;
                    this.StepText = VelveBexRes.LICENSE_CHECK_VM_ARGES_STEPTEXT;
                    this.CheckboxVisibility = Visibility.Hidden;
                    // Writes back to the model only while the license manager is not running: the
                    // result is reset to unkown and LicenseCheckState moves to RunLicenseManager.
                    if (!this.BootstrapperApplicationModel.IsLicenseManagerRunning && this.BootstrapperApplicationModel.LicenseCheckResult != LicenseCheckResult.FullLicenses) {
                        this.BootstrapperApplicationModel.LicenseCheckResult = LicenseCheckResult.unkown;
                        this.BootstrapperApplicationModel.LicenseCheckState = LicenseCheckState.RunLicenseManager;
                    }
                    break;
                case LicenseCheckResult.NoBaseLicense:
                    this.LabelText = string.Empty;
                    this.InfoText = VelveBexRes.LICENSE_CHECK_VM_NOBASE_INFOTEXT;
                    this.StepText = VelveBexRes.LICENSE_CHECK_VM_NOBASE_STEPTEXT;
                    this.CheckboxVisibility = Visibility.Hidden;
                    if (!this.BootstrapperApplicationModel.IsLicenseManagerRunning && this.BootstrapperApplicationModel.LicenseCheckResult != LicenseCheckResult.FullLicenses) {
                        this.BootstrapperApplicationModel.LicenseCheckResult = LicenseCheckResult.unkown;
                        this.BootstrapperApplicationModel.LicenseCheckState = LicenseCheckState.RunLicenseManager;
                    }
                    break;
                case LicenseCheckResult.DemoLicense:
                    this.LabelText = string.Empty;
                    this.InfoText = VelveBexRes.LICENSE_CHECK_VM_DEMO_INFOTEXT;
                    // This is the only branch that swaps the checkbox caption, and it leaves the
                    // checkbox's visibility as it was.
                    this.LicenseCheckCheckboxText = VelveBexRes.LICENSE_CHECK_VM_DEMO_CHECKBOXTEXT;
                    this.StepText = VelveBexRes.LICENSE_CHECK_VM_DEMO_STEPTEXT;
                    if (!this.BootstrapperApplicationModel.IsLicenseManagerRunning && this.BootstrapperApplicationModel.LicenseCheckResult != LicenseCheckResult.FullLicenses) {
                        this.BootstrapperApplicationModel.LicenseCheckResult = LicenseCheckResult.unkown;
                        this.BootstrapperApplicationModel.LicenseCheckState = LicenseCheckState.RunLicenseManager;
                    }
                    break;
                // FullLicenses is not reset in the model, so repeated updateLicenseCheckView
                // messages keep showing these texts.
                case LicenseCheckResult.FullLicenses:
                    this.LabelText = string.Empty;
                    this.InfoText = VelveBexRes.LICENSE_CHECK_VM_FULL_LICENSES_INFOTEXT;
                    this.StepText = VelveBexRes.LICENSE_CHECK_VM_FULL_LICENSES_STEPTEXT;
                    this.CheckboxVisibility = Visibility.Hidden;
                    break;
                default:
                    break;
            }
        }

        private void HandleCheckboxCommand(bool isChecked) {
            // Sends skipLicenseCheck on every invocation, whether the box was checked or cleared.
            Messenger.Default.Send(new NotificationMessage("skipLicenseCheck"));
        }

        private void HandleMessage(NotificationMessage message) {
            // Unknown notifications are ignored.
            switch (message.Notification) {
                case "updateResources":
                    this.UpdateResources();
                    break;
                case "updateLicenseCheckView":
                    this.UpdateLicenseCheckView();
                    break;
                default:
                    break;
            }
        }
        #endregion private helpers
    }
}
