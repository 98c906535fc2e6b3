/*
 * Drives the setup page that lists running applications: loading the page sends a "hideNext"
 * notification and refills OpenApps with the names of running processes that pass one of four
 * fixed name tests. The bootstrapper model is fetched from the service locator once, in the
 * constructor, and is only exposed here. The label and step texts come from resource properties,
 * and they are read again whenever any sender broadcasts an "updateResources" notification.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using CommonServiceLocator;
using RallaLin.Models;


namespace RallaLin.ViewModels
{
    internal class RallaLinConditionsViewModel: ViewModelBase, IPageViewModel
    {
        private ICommand _loadedCommand;
        private SiBootstrapperApplicationModel _baModel;
        private string _labelText;
        private string _stepText;
        /// <summary>
        /// Created with the field, so a binding never sees null. The private setter is never called
        /// here, so the view always watches this one instance, and Clear/Add report their changes
        /// to it directly.
        /// </summary>
        private ObservableCollection<string> _openApps = new ObservableCollection<string>();

        /// <summary>
        /// Registers for notifications first and then assigns the texts through their setters, so
        /// the view sees the initial values as property changes.
        /// </summary>
        public RallaLinConditionsViewModel()
        {
            //register for messages
            Messenger.Default.Register<NotificationMessage>(this, HandleMessage);
            this.BootstrapperApplicationModel = ServiceLocator.Current.GetInstance<SiBootstrapperApplicationModel>();
            
            this.LabelText = RallaLin.Resources.VelveBexRes.SETUPCONDITIONS_VM_LABEL;
            this.StepText = RallaLin.Resources.VelveBexRes.SETUPCONDITIONS_VM_APPOPEN_STEPTEXT;
        }

        /// <summary>
        /// Created on first read and cached, so every later binding gets the same command instance.
        /// </summary>
        public ICommand LoadedCommand
        {
            get
            {
                if (this._loadedCommand == null)
                    this._loadedCommand = new RelayCommand(this.HandleLoadedCommand);
                return this._loadedCommand;
            }
        }

        public ObservableCollection<string> OpenApps
        {
            get
            {
                return this._openApps;
            }
            private set
            {
                if (this._openApps == value)
                    return;
                this._openApps = value;
                this.RaisePropertyChanged<ObservableCollection<string>>(() => this.OpenApps);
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
                if (this._baModel == value)
                    return;
                this._baModel = value;
                this.RaisePropertyChanged<SiBootstrapperApplicationModel>(() => this.BootstrapperApplicationModel);
            }
        }

        public string Name
        {
            get
            {
                return "SetupConditionsVM";
            }
        }

        public string LabelText
        {
            get
            {
                return this._labelText;
            }
            set
            {
                // Skips the change event when the text is unchanged, so re-applying identical
                // resource text after "updateResources" raises nothing.
                if (this._labelText == value)
                    return;
                this._labelText = value;
                this.RaisePropertyChanged<string>(() => this.LabelText);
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
                if (this._stepText == value)
                    return;
                this._stepText = value;
                this.RaisePropertyChanged<string>(() => this.StepText);
            }
        }

        private void HandleLoadedCommand()
        {
            // Goes to every NotificationMessage recipient registered with the default messenger,
            // including the page view models in this document, which ignore any text other than
            // "updateResources".
            Messenger.Default.Send<NotificationMessage>(new NotificationMessage("hideNext"));

            // Each load lists the running products anew. Every running instance adds its own
            // entry, and a name that matches more than one test is added once.
            OpenApps.Clear();
            // A snapshot taken at the moment of loading: applications started afterwards appear
            // only after the next load.
            Process[] processlist = Process.GetProcesses();
            foreach (Process process in processlist)
            {
                // The tests run in order and are case-sensitive. Three are substring tests and one
                // requires the whole name to be equal. A name containing the first substring is
                // caught by the first branch even if it also contains a later one. ProcessName
                // carries no ".exe" extension, so the equality test compares the bare name only.
                if (process.ProcessName.Contains("CEREC"))
                {
                    OpenApps.Add(process.ProcessName);
                }
                else if (process.ProcessName.Equals("EvvovikConnect"))
                {
                    OpenApps.Add(process.ProcessName);
                }
                else if (process.ProcessName.Contains("inLab"))
                {
                    OpenApps.Add(process.ProcessName);
                }
                else if (process.ProcessName.Contains("MyCrown"))
                {
                    OpenApps.Add(process.ProcessName);
                }
            }
        }

        /// <summary>
        /// Re-reads the same two resource properties as the constructor, so the view picks up
        /// whatever values they return now.
        /// </summary>
        private void UpdateResources()
        {
            this.LabelText = RallaLin.Resources.VelveBexRes.SETUPCONDITIONS_VM_LABEL;
            this.StepText = RallaLin.Resources.VelveBexRes.SETUPCONDITIONS_VM_APPOPEN_STEPTEXT;
        }

        /// <summary>
        /// Every other notification text, including "hideNext" sent by this class itself, falls
        /// through and is ignored.
        /// </summary>
        private void HandleMessage(NotificationMessage message)
        {
            string notification = message.Notification;

            if (notification == "updateResources")
            {
                this.UpdateResources();
            }
        }
    }
}
