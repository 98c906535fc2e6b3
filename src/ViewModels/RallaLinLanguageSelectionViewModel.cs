/*
 * Builds the setup-language page. At construction it fills a fixed list of six cultures and marks
 * at most one of them as selected. It writes that choice to the shared bootstrapper model, which
 * comes from the service locator so every page sees the same instance, and to VelveBexRes.Culture.
 * The pick follows the machine's installed UI culture, is forced to en-GB for one product, and
 * falls back to en-US when nothing was set. Later, the UpdateSetupLanguage command takes a culture
 * code from the view, switches the resource culture and the model, refreshes this page's texts and
 * broadcasts "updateResources" so the other page view models re-read their strings.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using CommonServiceLocator;
using RallaLin.Enums;
using RallaLin.Models;
using RallaLin.Resources;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Input;


namespace RallaLin.ViewModels {
    class RallaLinLanguageSelectionViewModel : ViewModelBase, IPageViewModel {
        #region private member
        private ICommand _updateSetupLanguage;

        SiBootstrapperApplicationModel _baModel;
        /// <summary>
        /// Filled once by InitSetupLanguages in the fixed order de-DE, en-GB, en-US, fr-FR, it-IT,
        /// es-ES; nothing in this class removes entries.
        /// </summary>
        ObservableCollection<RallaLinLanguageModel> _setupLanguages = new ObservableCollection<RallaLinLanguageModel>();
        string _labelText = string.Empty;
        string _stepText = string.Empty;
        #endregion private member

        public RallaLinLanguageSelectionViewModel()
            : base() {
            // Must be resolved before InitSetupLanguages runs, because that method reads Product
            // and writes SetupLanguage on this model.
            this.BootstrapperApplicationModel = ServiceLocator.Current.GetInstance<SiBootstrapperApplicationModel>();
            this.InitSetupLanguages();
        }

        #region public properties

        public ICommand UpdateSetupLanguage {
            get {
                if (_updateSetupLanguage == null) {
                    // Created on first read and cached so every binding gets the same instance;
                    // the parameter is a culture code such as "fr-FR", and can-execute always
                    // returns true.
                    _updateSetupLanguage = new RelayCommand<string>((p) => this.UpdateResourceCulture(p), (p) => true);
                }
                return _updateSetupLanguage;
            }
        }

        public ObservableCollection<RallaLinLanguageModel> SetupLanguages {
            get { return _setupLanguages; }
            private set {
                if (_setupLanguages != value) {
                    _setupLanguages = value;
                    RaisePropertyChanged("SetupLanguages");
                }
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

        public string Name {
            get { return "LanguageSelectionVM"; }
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
        /// Each block builds an entry from the culture's name and display names, and selects it
        /// only when that name equals the installed UI culture; since the six names differ, at most
        /// one block matches. Example: on an fr-FR system the fr-FR entry is selected,
        /// SetupLanguage becomes "fr-FR" and VelveBexRes.Culture becomes fr-FR.
        /// </summary>
        private void InitSetupLanguages() {
            CultureInfo cultureInfo = CultureInfo.GetCultureInfo("de-DE");
            RallaLinLanguageModel language = new RallaLinLanguageModel(cultureInfo.Name, cultureInfo.DisplayName, cultureInfo.NativeName);
            if (CultureInfo.InstalledUICulture.Name == cultureInfo.Name) {
                language.IsSelected = true;
                BootstrapperApplicationModel.SetupLanguage = cultureInfo.Name;
                VelveBexRes.Culture = CultureInfo.GetCultureInfo("de-DE");
            }
            SetupLanguages.Add(language);

            cultureInfo = CultureInfo.GetCultureInfo("en-GB");
            language = new RallaLinLanguageModel(cultureInfo.Name, cultureInfo.DisplayName, cultureInfo.NativeName);
            // Kept so the product override below can select en-GB without searching the
            // collection.
            var englishGB = language;
            if (CultureInfo.InstalledUICulture.Name == cultureInfo.Name) {
                language.IsSelected = true;
                BootstrapperApplicationModel.SetupLanguage = cultureInfo.Name;
                VelveBexRes.Culture = CultureInfo.GetCultureInfo("en-GB");
            }
            SetupLanguages.Add(language);

            cultureInfo = CultureInfo.GetCultureInfo("en-US");
            language = new RallaLinLanguageModel(cultureInfo.Name, cultureInfo.DisplayName, cultureInfo.NativeName);
            // Kept for the en-US fallback at the end of this method.
            var englishUS = language;
            if (CultureInfo.InstalledUICulture.Name == cultureInfo.Name) {
                language.IsSelected = true;
                BootstrapperApplicationModel.SetupLanguage = cultureInfo.Name;
                VelveBexRes.Culture = CultureInfo.GetCultureInfo("en-US");
            }
            SetupLanguages.Add(language);

            cultureInfo = CultureInfo.GetCultureInfo("fr-FR");
            language = new RallaLinLanguageModel(cultureInfo.Name, cultureInfo.DisplayName, cultureInfo.NativeName);
            if (CultureInfo.InstalledUICulture.Name == cultureInfo.Name) {
                language.IsSelected = true;
                BootstrapperApplicationModel.SetupLanguage = cultureInfo.Name;
                VelveBexRes.Culture = CultureInfo.GetCultureInfo("fr-FR");
            }
            SetupLanguages.Add(language);

            cultureInfo = CultureInfo.GetCultureInfo("it-IT");
            language = new RallaLinLanguageModel(cultureInfo.Name, cultureInfo.DisplayName, cultureInfo.NativeName);
            if (CultureInfo.InstalledUICulture.Name == cultureInfo.Name) {
                language.IsSelected = true;
                BootstrapperApplicationModel.SetupLanguage = cultureInfo.Name;
                VelveBexRes.Culture = CultureInfo.GetCultureInfo("it-IT");
            }
            SetupLanguages.Add(language);

            cultureInfo = CultureInfo.GetCultureInfo("es-ES");
            language = new RallaLinLanguageModel(cultureInfo.Name, cultureInfo.DisplayName, cultureInfo.NativeName);
            if (CultureInfo.InstalledUICulture.Name == cultureInfo.Name) {
                language.IsSelected = true;
                BootstrapperApplicationModel.SetupLanguage = cultureInfo.Name;
                VelveBexRes.Culture = CultureInfo.GetCultureInfo("es-ES");
            }
            SetupLanguages.Add(language);

            // Calronor always forces en-GB, even over a matched installed culture, which is then
            // no longer marked selected.
            if (BootstrapperApplicationModel.Product == Products.Calronor) {
                // Cleared in a loop so no earlier match stays selected alongside en-GB, which
                // keeps at most one entry selected.
                foreach (var setupLanguage in SetupLanguages) {
                    setupLanguage.IsSelected = false;
                }
                englishGB.IsSelected = true;
                this.BootstrapperApplicationModel.SetupLanguage = englishGB.LanguageCode;
                VelveBexRes.Culture = CultureInfo.GetCultureInfo("en-GB");
            }

            // Applies when SetupLanguage is still null here, for example when the installed UI
            // culture is nl-NL: none of the six blocks matched and the product override did not
            // apply, so en-US is selected.
            if (BootstrapperApplicationModel.SetupLanguage == null) {
                englishUS.IsSelected = true;
                this.BootstrapperApplicationModel.SetupLanguage = englishUS.LanguageCode;
                VelveBexRes.Culture = CultureInfo.GetCultureInfo("en-US");
            }
            // Read after VelveBexRes.Culture is settled, so the page texts match the chosen
            // language.
            this.LabelText = VelveBexRes.SETUP_LANGUAGE_SELECTION_VM_LABEL;
            this.StepText = VelveBexRes.SETUP_LANGUAGE_SELECTION_VM_STEPTEXT;
        }

        /// <summary>
        /// The culture must be set before UpdateResources and the broadcast, since every receiver
        /// re-reads VelveBexRes under it. An unknown or null code throws from GetCultureInfo
        /// before anything changes.
        /// </summary>
        private void UpdateResourceCulture(string requestedLanguage) {
            VelveBexRes.Culture = CultureInfo.GetCultureInfo(requestedLanguage);
            this.BootstrapperApplicationModel.SetupLanguage = requestedLanguage;
            // This view model does not register with the Messenger, so it refreshes its own texts
            // directly before the broadcast reaches the other pages.
            UpdateResources();
            Messenger.Default.Send(new NotificationMessage("updateResources"));
        }

        /// <summary>
        /// Reads the same two keys as the end of InitSetupLanguages, under whatever
        /// VelveBexRes.Culture is current at the time of the call.
        /// </summary>
        public void UpdateResources() {
            this.LabelText = VelveBexRes.SETUP_LANGUAGE_SELECTION_VM_LABEL;
            this.StepText = VelveBexRes.SETUP_LANGUAGE_SELECTION_VM_STEPTEXT;
        }

        #endregion private helpers
    }
}
