/*
 * Runs a bundled CodeMeter runtime installer from a Redist folder beside the executing assembly,
 * but only when the installer's file version is at least the required version. The constructor
 * blocks until the setup process exits. The outcome is stored in IsCodemeterInstalled, whose
 * setter copies it to the shared bootstrapper application model. The model's IsCodemeterInstalling
 * flag is raised for the duration of the run.
 */
using System;
using System.Diagnostics;
using System.IO;
using CommonServiceLocator;

namespace RallaLin.Models
{
    internal class SiCodemeterModel
    {
        private readonly Version requiredVersion;
        private bool _isCodemeterInstalled;

        public SiCodemeterModel(Version reqVersion)
        {
            requiredVersion = reqVersion;
            // AppModel is resolved before installCodemeter runs because that method logs through
            // it and the IsCodemeterInstalled setter mirrors into it.
            AppModel = ServiceLocator.Current.GetInstance<SiBootstrapperApplicationModel>();
            IsCodemeterInstalled = installCodemeter();
        }
        public Version RequiredVersion { get { return requiredVersion; } }
        public SiBootstrapperApplicationModel AppModel { get; private set; }
        public bool IsCodemeterInstalled
        {
            get { return _isCodemeterInstalled; }
            private set
            {
                _isCodemeterInstalled = value;
                if (AppModel != null)
                {
                    AppModel.IsCodemeterInstalled = _isCodemeterInstalled;
                }
            }
        }   

        /// <summary>
        /// Returns true only when the setup process was started and has exited; a missing
        /// installer, an older bundled version or any exception returns false after logging.
        /// </summary>
        private bool installCodemeter()
        {
            String codeMeterRedistLocation = @"Redist\CodemeterRuntime64.exe";
            // The path is relative to the folder of the assembly containing this type, e.g.
            // C:\Setup\Redist\CodemeterRuntime64.exe when that assembly sits in C:\Setup.
            string installerFilePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(this.GetType().Assembly.Location), codeMeterRedistLocation);
            try
            {  
                if (new FileInfo(installerFilePath).Exists == false)
                {
                    AppModel.LogMessage("No codemeter redist installer package found!");
                    return false;
                }

                // If the file carries no version string, constructing Version throws and the outer
                // catch returns false.
                Version containedCodeMeterVersion = new Version(FileVersionInfo.GetVersionInfo(installerFilePath).FileVersion);

                if (containedCodeMeterVersion.CompareTo(this.RequiredVersion) >= 0)
                {
                    try
                    {                       
                        ProcessStartInfo processStartInfo = new ProcessStartInfo(installerFilePath);
                        // Asks the installer and, through ComponentArgs, all of its components for
                        // quiet operation, with logging enabled.
                        processStartInfo.Arguments = "/q /Log /ComponentArgs \"*\":\"/qn\"";
                        processStartInfo.RedirectStandardOutput = false;
                        processStartInfo.UseShellExecute = false;
                        processStartInfo.Verb = "runas";
                        DirectoryInfo currentDirInfo = new DirectoryInfo(installerFilePath);
                        // DirectoryInfo on the file path makes Parent the Redist folder, which
                        // becomes the process working directory.
                        processStartInfo.WorkingDirectory = currentDirInfo.Parent.FullName;
                        
                        //Starting the codemeter redistributable executable
                        using (var setupProcess = new Process() { StartInfo = processStartInfo })
                        {
                            AppModel.LogMessage("Starting codemeter runtime installation!");
                            // The catch below resets IsCodemeterInstalling if Start or WaitForExit
                            // throws.
                            AppModel.IsCodemeterInstalling = true;
                            setupProcess.Start();
                            // WaitForExit blocks the calling thread, so the constructor does not
                            // return until setup has finished.
                            setupProcess.WaitForExit();
                            AppModel.IsCodemeterInstalling = false;
                        }
                        AppModel.LogMessage("Codemeter runtime installation finished!");
                    }
                    catch (Exception exception)
                    {
                        AppModel.IsCodemeterInstalling = false;
                        AppModel.LogMessage("Exception while trying to start codemeter runtime setup process! Message: " + exception.Message);
                        return false;
                    }
                    return true;
                }

                AppModel.LogMessage("Contained codemeter runtime installation is not newer!");
                return false;
            }
            catch(Exception Ex)
            {
                AppModel.LogMessage("Exception while trying to install codemeter runtime! Message: " + Ex.Message);
                return false;
            }
        }        
    }
}
