/*
 * Backs the license agreement page: it shows the license text for the bootstrapper's setup
 * language and ties the Next button to the agreement checkbox. The constructor resolves the shared
 * bootstrapper model and reads the captions, but the license text itself is loaded only when the
 * view raises LoadedCommand, which also sends disableNext. After that, the checkbox command sends
 * enableNext or disableNext to match its state. An updateResources notification reads the captions
 * again but leaves the license text unchanged.
 */
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using CommonServiceLocator;
using RallaLin.Enums;
using RallaLin.Models;
using RallaLin.Resources;

namespace RallaLin.ViewModels
{
    internal class SiLicenseAgreementViewModel : ViewModelBase, IPageViewModel
    {
        #region Fields

        private ICommand _loadedCommand;
        private ICommand _licenseAgreementCommand;
        private SiBootstrapperApplicationModel _baModel;

        private string _labelText;
        private string _stepText;

        private string _licenseAgreement;
        private string _licenseAgreementInstruction;
        private string _licenseAgreementCheckboxText;

        #endregion

        #region Constructors

        public SiLicenseAgreementViewModel()
        {
            // Registering with this instance as recipient routes updateResources notifications to
            // HandleMessage.
            Messenger.Default.Register<NotificationMessage>(this, HandleMessage);

            // Must be assigned before LoadedCommand runs, because InitDocument reads SetupLanguage
            // from it.
            BootstrapperApplicationModel = ServiceLocator.Current.GetInstance<SiBootstrapperApplicationModel>();

            LabelText = VelveBexRes.LICENSE_AGREEMENT_VM_LABEL;
            StepText = VelveBexRes.LICENSE_AGREEMENT_VM_STEPTEXT;
            LicenseAgreementInstruction = VelveBexRes.LICENSE_AGREEMENT_VM_INSTRUCTION;
            // LicenseAgreementText holds the checkbox caption; the license itself goes into
            // Document.
            LicenseAgreementText = VelveBexRes.LICENSE_AGREEMENT_VM_CHECKBOX_TEXT;
        }

        #endregion

        #region Properties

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
        /// The view passes the checkbox state as a bool. True sends enableNext and false sends
        /// disableNext.
        /// </summary>
        public ICommand LicenseAgreementCommand
        {
            get
            {
                if (this._licenseAgreementCommand == null)
                {
                    this._licenseAgreementCommand = new RelayCommand<bool>((p) => { this.HandleCheckboxCommand(p); });
                }
                return this._licenseAgreementCommand;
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
                if (this._baModel != value)
                {
                    this._baModel = value;
                    this.RaisePropertyChanged("BootstrapperApplicationModel");
                }
            }
        }

        /// <summary>
        /// Stays null until InitDocument finds a matching language, and raises PropertyChanged on
        /// every set, even with the same value.
        /// </summary>
        public string Document
        {
            get
            {
                return this._licenseAgreement;
            }
            set
            {
                this._licenseAgreement = value;
                this.RaisePropertyChanged("Document");
            }
        }

        public string LicenseAgreementInstruction
        {
            get
            {
                return this._licenseAgreementInstruction;
            }

            set
            {
                this._licenseAgreementInstruction = value;
                this.RaisePropertyChanged("LicenseAgreementInstruction");
            }
        }

        public string LicenseAgreementText
        {
            get
            {
                return this._licenseAgreementCheckboxText;
            }

            set
            {
                this._licenseAgreementCheckboxText = value;
                this.RaisePropertyChanged("LicenseAgreementText");
            }
        }
        #endregion

        #region Implementation of IPageViewModel

        public string Name
        {
            get { return "LicenseAgreementVM"; }
        }

        public string LabelText
        {
            get
            {
                return this._labelText;
            }

            set
            {
                if (this._labelText != value)
                {
                    this._labelText = value;
                    this.RaisePropertyChanged("LabelText");
                }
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
                if (this._stepText != value)
                {
                    this._stepText = value;
                    this.RaisePropertyChanged("StepText");
                }
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Picks the license resource for the setup language. For a language outside these six
        /// cases the previous value is kept, which is null on the first load.
        /// </summary>
        private void InitDocument()
        {
            switch (this.BootstrapperApplicationModel.SetupLanguage)
            {
                case SiDEDECultureInfo.DEDECultureName:
                    this.Document = VelveBexRes.license_de_DE;
                    break;
                case SiEnGBCultureInfo.EnGBCultureName:
                    this.Document = VelveBexRes.license_en_GB;
                    break;
                case SiEnUSCultureInfo.EnUSCultureName:
                    this.Document = VelveBexRes.license_en_US;
                    break;
                case SiFRFRCultureInfo.FRFRCultureName:
                    this.Document = VelveBexRes.license_fr_FR;
                    break;
                case SiITITCultureInfo.ITITCultureName:
                    this.Document = VelveBexRes.license_it_IT;
                    break;
                case SiESESCultureInfo.ESESCultureName:
                    this.Document = VelveBexRes.license_es_ES;
                    break;
            }
        }

        /// <summary>
        /// Rereads the four captions at the current VelveBexRes culture; Document is not touched,
        /// so the license stays in the setup language.
        /// </summary>
        private void UpdateResources()
        {
            this.LabelText = VelveBexRes.LICENSE_AGREEMENT_VM_LABEL;
            this.StepText = VelveBexRes.LICENSE_AGREEMENT_VM_STEPTEXT;
            this.LicenseAgreementInstruction = VelveBexRes.LICENSE_AGREEMENT_VM_INSTRUCTION;
            this.LicenseAgreementText = VelveBexRes.LICENSE_AGREEMENT_VM_CHECKBOX_TEXT;
        }

        private void HandleCheckboxCommand(bool isChecked)
        {
            if (isChecked)
            {
                Messenger.Default.Send(new NotificationMessage("enableNext"));
            }
            else
            {
                Messenger.Default.Send(new NotificationMessage("disableNext"));
            }
        }

        /// <summary>
        /// Each load sends disableNext again, so after the view reloads, Next stays off until the
        /// checkbox command runs with true.
        /// </summary>
        private void HandleLoadedCommand()
        {
            this.InitDocument();

            Messenger.Default.Send(new NotificationMessage("disableNext"));
        }

        /// <summary>
        /// Only the updateResources notification triggers any action; any other notification text
        /// is ignored.
        /// </summary>
        private void HandleMessage(NotificationMessage message)
        {
            switch (message.Notification)
            {
                case "updateResources":
                    this.UpdateResources();
                    break;
            }
        }

        #endregion
    }
}
