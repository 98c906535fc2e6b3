/*
 * Backs the installer page where the user picks the application language and, for most products, a
 * region. On construction it resolves the shared bootstrapper and settings models and builds the
 * language list with a preselection. It then writes that language code at once both to the
 * settings model and to the engine string variable APP_LANGUAGE. Later language picks arrive
 * through ApplicationLanguageChanged and make the same two writes. The region list is built only
 * when the view raises LoadedCommand, and region picks send enableNext or disableNext through the
 * default Messenger; page captions come from VelveBexRes and are read again whenever an
 * updateResources notification arrives.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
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
    /// <summary>
    /// Every property here raises PropertyChanged with a hand-written name string, so renaming a
    /// property also means changing the matching string or bindings stop updating.
    /// </summary>
    internal class AlsaDexSettingsViewModel : ViewModelBase, IPageViewModel
    {
        #region Fields

        /// <summary>
        /// The three commands are created on the first read of their property and reused
        /// afterwards, so each binding gets the same instance.
        /// </summary>
        private ICommand _appLanguageChanged;
        private ICommand _appRegionChanged;
        private ICommand _loadedCommand;
        /// <summary>
        /// Filled in place by InitAppLanguages. The region collection below is instead replaced as
        /// a whole by InitAppRegions each time it runs.
        /// </summary>
        private ObservableCollection<AlsaDexLanguageModel> _appLanguages = new ObservableCollection<AlsaDexLanguageModel>();
        private ObservableCollection<AlsaDexRegionModel> _appRegions = new ObservableCollection<AlsaDexRegionModel>();
        /// <summary>
        /// Resolved from the service locator in the constructor. Its Product decides which
        /// languages are listed and whether regions are shown, and its SetupLanguage decides how
        /// regions are named and sorted.
        /// </summary>
        private SiBootstrapperApplicationModel _baModel;
        private AlsaDexLanguageModel _appLanguage;
        private AlsaDexRegionModel _appRegion;
        /// <summary>
        /// Receives the chosen language code and region code; it is also resolved from the service
        /// locator.
        /// </summary>
        private AlsaDexSettingsModel _appSettings;
        /// <summary>
        /// Starts as Visible and becomes Hidden only in HandleLoadedCommand.
        /// </summary>
        private Visibility _regionVisibility;

        private string _labelText;
        private string _stepText;
        private string _selectLanguageText;
        private string _selectLanguageLabel;
        private string _selectRegionText;
        private string _selectRegionLabel;

        #endregion

        #region Constructors

        public AlsaDexSettingsViewModel()
        {
            // Registering with this instance as recipient lets HandleMessage receive
            // updateResources notifications for as long as the registration lasts.
            Messenger.Default.Register<NotificationMessage>(this, HandleMessage);

            // Must be assigned before InitAppLanguages runs, because that method reads Product
            // from this model.
            BootstrapperApplicationModel = ServiceLocator.Current.GetInstance<SiBootstrapperApplicationModel>();
            ApplicationSettings = ServiceLocator.Current.GetInstance<AlsaDexSettingsModel>();

            RegionVisibility = Visibility.Visible;

            // Always leaves ApplicationLanguage non-null because of its en-US fallback, which the
            // dereference on the next line depends on.
            InitAppLanguages();

            // The preselected language is pushed out right away, so settings and the engine hold a
            // code even if the user never touches the language choice.
            ApplicationSettings.ApplicationLanguage = ApplicationLanguage.LanguageCode;
            BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["APP_LANGUAGE"] = ApplicationSettings.ApplicationLanguage;

            // Captions are read at whatever culture VelveBexRes has at this point; UpdateResources
            // repeats exactly these six reads later.
            LabelText = VelveBexRes.APPLICATION_SETTINGS_VM_LABEL;
            StepText = VelveBexRes.APPLICATION_SETTINGS_VM_STEPTEXT;
            SelectLanguageText = VelveBexRes.APPLICATION_SETTINGS_VM_SELECTLANGUAGETEXT;
            SelectLanguageLabel = VelveBexRes.APPLICATION_SETTINGS_VM_SELECTLANGUAGELABEL;
            SelectRegionText = VelveBexRes.APPLICATION_SETTINGS_VM_SELECTREGIONTEXT;
            SelectRegionLabel = VelveBexRes.APPLICATION_SETTINGS_VM_SELECTREGIONLABEL;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The view passes the language code as a string. The command only writes that code to
        /// settings and the engine variable; it does not change ApplicationLanguage or the
        /// captions.
        /// </summary>
        public ICommand ApplicationLanguageChanged
        {
            get
            {
                if (this._appLanguageChanged == null)
                {
                    this._appLanguageChanged = new RelayCommand<string>((p) => { this.UpdateApplicationLanguage(p); });
                }
                return this._appLanguageChanged;
            }
        }

        /// <summary>
        /// The view passes the region code as a string. A null or empty code sends disableNext, and
        /// any other code sends enableNext.
        /// </summary>
        public ICommand ApplicationRegionChanged
        {
            get
            {
                if (this._appRegionChanged == null)
                {
                    this._appRegionChanged = new RelayCommand<string>((p) => { this.UpdateApplicationRegion(p); });
                }
                return this._appRegionChanged;
            }
        }

        /// <summary>
        /// Raised by the view when the page is loaded. Region visibility and the region list are
        /// both set up here, so ApplicationRegions stays empty until this runs.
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

        public ObservableCollection<AlsaDexLanguageModel> ApplicationLanguages
        {
            get
            {
                return this._appLanguages;
            }
            private set
            {
                if (this._appLanguages != value)
                {
                    this._appLanguages = value;
                    this.RaisePropertyChanged("ApplicationLanguages");
                }
            }
        }

        /// <summary>
        /// InitAppRegions assigns a new collection, so the reference changes and this setter raises
        /// PropertyChanged for the view to pick up the new list.
        /// </summary>
        public ObservableCollection<AlsaDexRegionModel> ApplicationRegions
        {
            get
            {
                return this._appRegions;
            }
            private set
            {
                if (this._appRegions != value)
                {
                    this._appRegions = value;
                    this.RaisePropertyChanged("ApplicationRegions");
                }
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
        /// Unlike most setters in this class, it raises PropertyChanged on every assignment, even
        /// when the value is the same. This includes each match and override made in
        /// InitAppLanguages.
        /// </summary>
        public AlsaDexLanguageModel ApplicationLanguage
        {
            get
            {
                return this._appLanguage;
            }
            set
            {
                this._appLanguage = value;
                this.RaisePropertyChanged("ApplicationLanguage");
            }
        }

        /// <summary>
        /// InitAppRegions sets this to the placeholder entry. Like ApplicationLanguage, it notifies
        /// on every set.
        /// </summary>
        public AlsaDexRegionModel ApplicationRegion
        {
            get
            {
                return this._appRegion;
            }
            set
            {
                this._appRegion = value;
                this.RaisePropertyChanged("ApplicationRegion");
            }
        }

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

        public Visibility RegionVisibility
        {
            get
            {
                return this._regionVisibility;
            }
            set 
            {
                if (this._regionVisibility != value)
                {
                    this._regionVisibility = value;
                    this.RaisePropertyChanged("RegionVisibility");
                }
            }
        }

        #endregion

        #region Implementation of IPageViewModel

        /// <summary>
        /// A fixed identifier that does not depend on culture, unlike the captions below.
        /// </summary>
        public string Name
        {
            get { return "ApplicationSettingsVM"; }
        }

        /// <summary>
        /// The caption setters skip notification when the string is unchanged, so rereading
        /// captions at the same culture raises no events.
        /// </summary>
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

        public string SelectLanguageText
        {
            get
            {
                return this._selectLanguageText;
            }
            set
            {
                if (this._selectLanguageText != value)
                {
                    this._selectLanguageText = value;
                    this.RaisePropertyChanged("SelectLanguageText");
                }
            }
        }

        public string SelectLanguageLabel
        {
            get
            {
                return this._selectLanguageLabel;
            }
            set
            {
                if (this._selectLanguageLabel != value)
                {
                    this._selectLanguageLabel = value;
                    this.RaisePropertyChanged("SelectLanguageLabel");
                }
            }
        }

        public string SelectRegionText
        {
            get
            {
                return this._selectRegionText;
            }
            set
            {
                if (this._selectRegionText != value)
                {
                    this._selectRegionText = value;
                    this.RaisePropertyChanged("SelectRegionText");
                }
            }
        }

        public string SelectRegionLabel
        {
            get
            {
                return this._selectRegionLabel;
            }
            set
            {
                if (this._selectRegionLabel != value)
                {
                    this._selectRegionLabel = value;
                    this.RaisePropertyChanged("SelectRegionLabel");
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the language list in a fixed display order and preselects the entry whose culture
        /// name exactly matches the installed UI culture. For example, "de-AT" matches nothing and
        /// falls back to en-US. Some entries depend on the product: pl-PL and ro-RO appear only for
        /// Calronor, pt-PT appears for every product except EvvovikConnect, and sv-SE appears only for
        /// EvvovikConnect.
        /// </summary>
        private void InitAppLanguages()
        {
            AlsaDexLanguageModel appLanguage;

            // Each block follows the same pattern. It builds the model from the culture's Name,
            // DisplayName and NativeName, makes it the preselection on an exact case-sensitive
            // match with the installed UI culture's name, then appends it, so the list order is
            // the order of these blocks.
            var deCulture = CultureInfo.GetCultureInfo(SiDEDECultureInfo.DEDECultureName);
            appLanguage = new AlsaDexLanguageModel(deCulture.Name, deCulture.DisplayName, deCulture.NativeName);
            if (CultureInfo.InstalledUICulture.Name == deCulture.Name)
            {
                this.ApplicationLanguage = appLanguage;
            }
            this.ApplicationLanguages.Add(appLanguage);

            var engbCulture = CultureInfo.GetCultureInfo(SiEnGBCultureInfo.EnGBCultureName);
            appLanguage = new AlsaDexLanguageModel(engbCulture.Name, engbCulture.DisplayName, engbCulture.NativeName);
            // Kept aside for the Calronor override near the end of the method.
            var engbLanguage = appLanguage;
            if (CultureInfo.InstalledUICulture.Name == engbCulture.Name)
            {
                this.ApplicationLanguage = appLanguage;
            }
            this.ApplicationLanguages.Add(appLanguage);

            var enusCulture = CultureInfo.GetCultureInfo(SiEnUSCultureInfo.EnUSCultureName);
            appLanguage = new AlsaDexLanguageModel(enusCulture.Name, enusCulture.DisplayName, enusCulture.NativeName);
            // Kept aside as the fallback when no entry matched the installed UI culture.
            var enusLanguage = appLanguage;
            if (CultureInfo.InstalledUICulture.Name == enusCulture.Name)
            {
                this.ApplicationLanguage = appLanguage;
            }
            this.ApplicationLanguages.Add(appLanguage);

            var frCulture = CultureInfo.GetCultureInfo(SiFRFRCultureInfo.FRFRCultureName);
            appLanguage = new AlsaDexLanguageModel(frCulture.Name, frCulture.DisplayName, frCulture.NativeName);
            if (CultureInfo.InstalledUICulture.Name == frCulture.Name)
            {
                this.ApplicationLanguage = appLanguage;
            }
            this.ApplicationLanguages.Add(appLanguage);

            var itCulture = CultureInfo.GetCultureInfo(SiITITCultureInfo.ITITCultureName);
            appLanguage = new AlsaDexLanguageModel(itCulture.Name, itCulture.DisplayName, itCulture.NativeName);
            if (CultureInfo.InstalledUICulture.Name == itCulture.Name)
            {
                this.ApplicationLanguage = appLanguage;
            }
            this.ApplicationLanguages.Add(appLanguage);

            var esCulture = CultureInfo.GetCultureInfo(SiESESCultureInfo.ESESCultureName);
            appLanguage = new AlsaDexLanguageModel(esCulture.Name, esCulture.DisplayName, esCulture.NativeName);
            if (CultureInfo.InstalledUICulture.Name == esCulture.Name)
            {
                this.ApplicationLanguage = appLanguage;
            }
            this.ApplicationLanguages.Add(appLanguage);

            var jaCulture = CultureInfo.GetCultureInfo("ja-JP");
            appLanguage = new AlsaDexLanguageModel(jaCulture.Name, jaCulture.DisplayName, jaCulture.NativeName);
            if (CultureInfo.InstalledUICulture.Name == jaCulture.Name)
            {
                this.ApplicationLanguage = appLanguage;
            }
            this.ApplicationLanguages.Add(appLanguage);

            var koCulture = CultureInfo.GetCultureInfo("ko-KR");
            appLanguage = new AlsaDexLanguageModel(koCulture.Name, koCulture.DisplayName, koCulture.NativeName);
            if (CultureInfo.InstalledUICulture.Name == koCulture.Name)
            {
                this.ApplicationLanguage = appLanguage;
            }
            this.ApplicationLanguages.Add(appLanguage);

            // The preselection inside this block can be replaced further down, because Calronor always
            // ends on en-GB.
            if (this.BootstrapperApplicationModel.Product == Products.Calronor)
            {
                var plCulture = CultureInfo.GetCultureInfo("pl-PL");
                appLanguage = new AlsaDexLanguageModel(plCulture.Name, plCulture.DisplayName, plCulture.NativeName);
                if (CultureInfo.InstalledUICulture.Name == plCulture.Name)
                {
                    this.ApplicationLanguage = appLanguage;
                }
                this.ApplicationLanguages.Add(appLanguage);
            }

            var ptBRCulture = CultureInfo.GetCultureInfo("pt-BR");
            appLanguage = new AlsaDexLanguageModel(ptBRCulture.Name, ptBRCulture.DisplayName, ptBRCulture.NativeName);
            if (CultureInfo.InstalledUICulture.Name == ptBRCulture.Name)
            {
                this.ApplicationLanguage = appLanguage;
            }
            this.ApplicationLanguages.Add(appLanguage);

            // Worked example: for EvvovikConnect with an installed UI culture of pt-PT, this block
            // is skipped and no entry matches, so the en-US fallback is chosen. The list then
            // holds 13 entries for EvvovikConnect, 15 for Calronor and 14 for any other product.
            if (this.BootstrapperApplicationModel.Product != Products.EvvovikConnect)
            {
                var ptPTCulture = CultureInfo.GetCultureInfo("pt-PT");
                appLanguage = new AlsaDexLanguageModel(ptPTCulture.Name, ptPTCulture.DisplayName, ptPTCulture.NativeName);
                if (CultureInfo.InstalledUICulture.Name == ptPTCulture.Name)
                {
                    this.ApplicationLanguage = appLanguage;
                }
                this.ApplicationLanguages.Add(appLanguage);
            }

            if (this.BootstrapperApplicationModel.Product == Products.Calronor)
            {
                var roCulture = CultureInfo.GetCultureInfo("ro-RO");
                appLanguage = new AlsaDexLanguageModel(roCulture.Name, roCulture.DisplayName, roCulture.NativeName); if (CultureInfo.InstalledUICulture.Name == roCulture.Name)
                {
                    this.ApplicationLanguage = appLanguage;
                }
                this.ApplicationLanguages.Add(appLanguage);
            }

            var ruCulture = CultureInfo.GetCultureInfo("ru-RU");
            appLanguage = new AlsaDexLanguageModel(ruCulture.Name, ruCulture.DisplayName, ruCulture.NativeName);
            if (CultureInfo.InstalledUICulture.Name == ruCulture.Name)
            {
                this.ApplicationLanguage = appLanguage;
            }
            this.ApplicationLanguages.Add(appLanguage);

            if (this.BootstrapperApplicationModel.Product == Products.EvvovikConnect)
            {
                var svCulture = CultureInfo.GetCultureInfo("sv-SE");
                appLanguage = new AlsaDexLanguageModel(svCulture.Name, svCulture.DisplayName, svCulture.NativeName);
                if (CultureInfo.InstalledUICulture.Name == svCulture.Name)
                {
                    this.ApplicationLanguage = appLanguage;
                }
                this.ApplicationLanguages.Add(appLanguage);
            }

            var zhCNCulture = CultureInfo.GetCultureInfo("zh-CN");
            appLanguage = new AlsaDexLanguageModel(zhCNCulture.Name, zhCNCulture.DisplayName, zhCNCulture.NativeName);
            if (CultureInfo.InstalledUICulture.Name == zhCNCulture.Name)
            {
                this.ApplicationLanguage = appLanguage;
            }
            this.ApplicationLanguages.Add(appLanguage);

            var zhTWCulture = CultureInfo.GetCultureInfo("zh-TW");
            appLanguage = new AlsaDexLanguageModel(zhTWCulture.Name, zhTWCulture.DisplayName, zhTWCulture.NativeName);
            if (CultureInfo.InstalledUICulture.Name == zhTWCulture.Name)
            {
                this.ApplicationLanguage = appLanguage;
            }
            this.ApplicationLanguages.Add(appLanguage);

            // For Calronor, en-GB is the preselection whatever the system language is. This overrides
            // any match made above.
            if (this.BootstrapperApplicationModel.Product == Products.Calronor)
            {
                this.ApplicationLanguage = engbLanguage;
            }

            // Null here means no exact match was found, for example nl-NL, which has no entry, and
            // en-US is used instead. For Calronor this check never applies, because the override
            // above always sets a language.
            if (this.ApplicationLanguage == null)
            {
                this.ApplicationLanguage = enusLanguage;
            }
        }

        /// <summary>
        /// Rebuilds the region list with a placeholder first, followed by the regions from
        /// SyvoNexModel, sorted and named in the setup language. The placeholder is preselected. As
        /// a side effect the method changes VelveBexRes.Culture and leaves it set to SetupLanguage.
        /// </summary>
        private void InitAppRegions()
        {
            // A fresh collection on each run, so repeated Loaded events replace the list instead
            // of appending duplicates.
            this.ApplicationRegions = new ObservableCollection<AlsaDexRegionModel>();

            var placeholderRegion = new AlsaDexRegionModel();
            // The resource culture is switched six times to collect the placeholder text in each
            // supported language. Each read depends on the culture set just before it, so every
            // assignment must stay paired with the read that follows it.
            VelveBexRes.Culture = CultureInfo.GetCultureInfo(SiDEDECultureInfo.DEDECultureName);
            placeholderRegion.DeDEName = VelveBexRes.REGION_COMBOBOX_DEFAULT_ITEMTEXT;
            VelveBexRes.Culture = CultureInfo.GetCultureInfo(SiEnGBCultureInfo.EnGBCultureName);
            placeholderRegion.EnGBName = VelveBexRes.REGION_COMBOBOX_DEFAULT_ITEMTEXT;
            VelveBexRes.Culture = CultureInfo.GetCultureInfo(SiEnUSCultureInfo.EnUSCultureName);
            placeholderRegion.EnUSName = VelveBexRes.REGION_COMBOBOX_DEFAULT_ITEMTEXT;
            VelveBexRes.Culture = CultureInfo.GetCultureInfo(SiFRFRCultureInfo.FRFRCultureName);
            placeholderRegion.FrFRName = VelveBexRes.REGION_COMBOBOX_DEFAULT_ITEMTEXT;
            VelveBexRes.Culture = CultureInfo.GetCultureInfo(SiITITCultureInfo.ITITCultureName);
            placeholderRegion.ItITName = VelveBexRes.REGION_COMBOBOX_DEFAULT_ITEMTEXT;
            VelveBexRes.Culture = CultureInfo.GetCultureInfo(SiESESCultureInfo.ESESCultureName);
            placeholderRegion.EsESName = VelveBexRes.REGION_COMBOBOX_DEFAULT_ITEMTEXT;
            // Selects the placeholder's display name; a SetupLanguage outside these six cases
            // leaves Name unassigned.
            switch (this.BootstrapperApplicationModel.SetupLanguage)
            {
                case SiDEDECultureInfo.DEDECultureName:
                    placeholderRegion.Name = placeholderRegion.DeDEName;
                    break;
                case SiEnGBCultureInfo.EnGBCultureName:
                    placeholderRegion.Name = placeholderRegion.EnGBName;
                    break;
                case SiEnUSCultureInfo.EnUSCultureName:
                    placeholderRegion.Name = placeholderRegion.EnUSName;
                    break;
                case SiFRFRCultureInfo.FRFRCultureName:
                    placeholderRegion.Name = placeholderRegion.FrFRName;
                    break;
                case SiITITCultureInfo.ITITCultureName:
                    placeholderRegion.Name = placeholderRegion.ItITName;
                    break;
                case SiESESCultureInfo.ESESCultureName:
                    placeholderRegion.Name = placeholderRegion.EsESName;
                    break;
            }
            this.ApplicationRegions.Add(placeholderRegion);

            // With the placeholder preselected, no real region is chosen until the user picks one.
            // This fits the disableNext that HandleLoadedCommand sends right after this method
            // returns.
            this.ApplicationRegion = placeholderRegion;

            // Resets the resource culture to the setup language after the switches above, so later
            // resource reads use it unless something else changes it. GetCultureInfo throws for a
            // null or unrecognised name.
            VelveBexRes.Culture = CultureInfo.GetCultureInfo(this.BootstrapperApplicationModel.SetupLanguage);

            // Each call creates a new SyvoNexModel, so sorting and renaming here work on a list
            // owned by this call.
            var regionList = new SyvoNexModel().EvvovikRegions;
            // Sorts by the name in the setup language using string.CompareTo, which compares under
            // the current culture's rules. For a SetupLanguage outside these six cases, the list
            // keeps the order SyvoNexModel gives it.
            switch (this.BootstrapperApplicationModel.SetupLanguage)
            {
                case SiDEDECultureInfo.DEDECultureName:
                    regionList.Sort((x, y) => x.DeDEName.CompareTo(y.DeDEName)); break;
                case SiEnGBCultureInfo.EnGBCultureName:
                    regionList.Sort((x, y) => x.EnGBName.CompareTo(y.EnGBName)); break;
                case SiEnUSCultureInfo.EnUSCultureName:
                    regionList.Sort((x, y) => x.EnUSName.CompareTo(y.EnUSName)); break;
                case SiFRFRCultureInfo.FRFRCultureName:
                    regionList.Sort((x, y) => x.FrFRName.CompareTo(y.FrFRName)); break;
                case SiITITCultureInfo.ITITCultureName:
                    regionList.Sort((x, y) => x.ItITName.CompareTo(y.ItITName)); break;
                case SiESESCultureInfo.ESESCultureName:
                    regionList.Sort((x, y) => x.EsESName.CompareTo(y.EsESName)); break;
            }
            // Each region's Name is overwritten with its setup-language name before the region is
            // added, so Name holds the text to display whatever the language.
            foreach (var siRegion in regionList)
            {
                switch (this.BootstrapperApplicationModel.SetupLanguage)
                {
                    case SiDEDECultureInfo.DEDECultureName:
                        siRegion.Name = siRegion.DeDEName;
                        break;
                    case SiEnGBCultureInfo.EnGBCultureName:
                        siRegion.Name = siRegion.EnGBName;
                        break;
                    case SiEnUSCultureInfo.EnUSCultureName:
                        siRegion.Name = siRegion.EnUSName;
                        break;
                    case SiFRFRCultureInfo.FRFRCultureName:
                        siRegion.Name = siRegion.FrFRName;
                        break;
                    case SiITITCultureInfo.ITITCultureName:
                        siRegion.Name = siRegion.ItITName;
                        break;
                    case SiESESCultureInfo.ESESCultureName:
                        siRegion.Name = siRegion.EsESName;
                        break;
                }
                this.ApplicationRegions.Add(siRegion);
            }
        }

        /// <summary>
        /// Rereads the six captions at the current VelveBexRes culture. The language list and the
        /// region names built earlier are not changed here.
        /// </summary>
        private void UpdateResources()
        {
            this.LabelText = VelveBexRes.APPLICATION_SETTINGS_VM_LABEL;
            this.StepText = VelveBexRes.APPLICATION_SETTINGS_VM_STEPTEXT;
            this.SelectLanguageText = VelveBexRes.APPLICATION_SETTINGS_VM_SELECTLANGUAGETEXT;
            this.SelectLanguageLabel = VelveBexRes.APPLICATION_SETTINGS_VM_SELECTLANGUAGELABEL;
            this.SelectRegionText = VelveBexRes.APPLICATION_SETTINGS_VM_SELECTREGIONTEXT;
            this.SelectRegionLabel = VelveBexRes.APPLICATION_SETTINGS_VM_SELECTREGIONLABEL;
        }

        /// <summary>
        /// Makes the same pair of writes the constructor makes for the preselection. Example: if
        /// the view passes "fr-FR", both the settings model and APP_LANGUAGE become "fr-FR".
        /// </summary>
        private void UpdateApplicationLanguage(string languageCode)
        {
            this.ApplicationSettings.ApplicationLanguage = languageCode;
            this.BootstrapperApplicationModel.BootstrapperApplication.Engine.StringVariables["APP_LANGUAGE"] = languageCode;
        }

        /// <summary>
        /// The code is stored even when it is null or empty, so clearing the choice overwrites a
        /// previously chosen region in the settings model.
        /// </summary>
        private void UpdateApplicationRegion(string regionCode)
        {
            this.ApplicationSettings.ApplicationRegion = regionCode;

            // Force selection of application region
            if (string.IsNullOrEmpty(regionCode))
            {
                Messenger.Default.Send(new NotificationMessage("disableNext"));
            }
            else
            {
                Messenger.Default.Send(new NotificationMessage("enableNext"));
            }
        }

        /// <summary>
        /// CERECOrtho and Calronor hide the region choice and return before any disableNext. For them,
        /// the region does not gate the Next button.
        /// </summary>
        private void HandleLoadedCommand()
        {
            if (this.BootstrapperApplicationModel.Product == Products.CERECOrtho || this.BootstrapperApplicationModel.Product == Products.Calronor)
            {
                this.RegionVisibility = Visibility.Hidden;
                return;
            }

            this.InitAppRegions();

            // Force user to select region if necessary
            Messenger.Default.Send(new NotificationMessage("disableNext"));
        }

        /// <summary>
        /// Only the updateResources notification triggers any action; every other notification text
        /// falls through the switch and is ignored.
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
