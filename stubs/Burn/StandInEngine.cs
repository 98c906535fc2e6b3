// Stand-in for Burn, WiX 3's native bootstrapper engine, which is a Windows host and can't run
// here. It keeps the variables, logs what the application logs and drives the application through
// IBootstrapperApplication the way Burn does, without installing anything.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace RallaLin.Burn
{
    public class StandInEngine : IBootstrapperEngine
    {
        private const int E_NOTFOUND = unchecked((int)0x80070490);
        private const int E_MOREDATA = unchecked((int)0x800700EA);
        private const int E_INVALIDARG = unchecked((int)0x80070057);

        private readonly Dictionary<string, object> variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> packageIds;
        private readonly Dictionary<string, RequestState> requests = new Dictionary<string, RequestState>();
        private readonly ManualResetEvent quit = new ManualResetEvent(false);

        /// <summary>Reads the packages from the application's BootstrapperApplicationData.xml and sets Burn's built-in variables.</summary>
        public StandInEngine(string applicationDataPath)
        {
            XNamespace ns = "http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData";
            packageIds = XDocument.Load(applicationDataPath).Descendants(ns + "WixPackageProperties")
                .Select(p => (string)p.Attribute("Package")).Where(id => id != null).ToList();
            variables["WixBundleInstalled"] = 0L;
            variables["WixBundleTag"] = string.Empty;
            variables["ProgramFiles6432Folder"] = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            variables["TempFolder"] = System.IO.Path.GetTempPath();
        }

        public IBootstrapperApplication Application { get; set; }
        public List<Tuple<string, RelatedOperation, Version>> RelatedBundles { get; } = new List<Tuple<string, RelatedOperation, Version>>();
        public Dictionary<string, PackageState> PackageStates { get; } = new Dictionary<string, PackageState>();
        public IReadOnlyDictionary<string, RequestState> Requests { get { return requests; } }
        public List<string> Executed { get; } = new List<string>();
        public ApplyRestart Restart { get; set; }
        public int ApplyStatus { get; set; }
        public List<string> Messages { get; } = new List<string>();
        public int? ExitCode { get; private set; }

        /// <summary>Fills the command as Burn hands it to the application; it has no public setters.</summary>
        public static Command CreateCommand(LaunchAction action, Display display, string commandLine)
        {
            object command = new Command();
            typeof(Command).GetField("action", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(command, action);
            typeof(Command).GetField("display", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(command, display);
            typeof(Command).GetField("wzCommandLine", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(command, commandLine);
            return (Command)command;
        }

        public void SetVariable(string name, object value)
        {
            variables[name] = value;
        }

        public object GetVariable(string name)
        {
            object value;
            return variables.TryGetValue(name, out value) ? value : null;
        }

        public bool WaitForQuit(int timeout)
        {
            return quit.WaitOne(timeout);
        }

        public void Log(LogLevel level, string message)
        {
            lock (Messages)
            {
                Messages.Add(message);
            }
            Console.WriteLine("[{0}] {1}", level, message);
        }

        /// <summary>
        /// Runs every detect callback on the caller's thread and returns only after they finish.
        /// Burn's Detect instead queues the request and calls back later from its own engine
        /// thread. Plan and Apply below work the same synchronous way.
        /// </summary>
        public void Detect(IntPtr hwndParent)
        {
            Application.OnDetectBegin(false, packageIds.Count);
            foreach (var bundle in RelatedBundles)
            {
                Application.OnDetectRelatedBundle(bundle.Item1, RelationType.Upgrade, string.Empty, false, VersionToLong(bundle.Item3), bundle.Item2);
            }
            foreach (var id in packageIds)
            {
                Application.OnDetectPackageBegin(id);
                Application.OnDetectPackageComplete(id, 0, DetectedState(id));
            }
            Application.OnDetectComplete(0);
        }

        public void Plan(LaunchAction action)
        {
            requests.Clear();
            Application.OnPlanBegin(packageIds.Count);
            foreach (var id in packageIds)
            {
                var state = DefaultRequest(action);
                Application.OnPlanPackageBegin(id, ref state);
                requests[id] = state;
                Application.OnPlanPackageComplete(id, 0, DetectedState(id), state, ActionState.None, ActionState.None);
            }
            Application.OnPlanComplete(0);
        }

        public void Apply(IntPtr hwndParent)
        {
            Application.OnApplyBegin();
            var planned = packageIds.Where(id => requests.ContainsKey(id) && requests[id] != RequestState.None).ToList();
            Application.OnExecuteBegin(planned.Count);
            foreach (var id in planned)
            {
                Application.OnExecutePackageBegin(id, true);
                Executed.Add(id);
                Application.OnExecutePackageComplete(id, 0, ApplyRestart.None, 0);
            }
            Application.OnExecuteComplete(0);
            Application.OnApplyComplete(ApplyStatus, Restart);
        }

        public void Quit(int exitCode)
        {
            ExitCode = exitCode;
            quit.Set();
        }

        public int GetVariableString(string name, IntPtr value, ref int chars)
        {
            object stored;
            if (!variables.TryGetValue(name, out stored))
            {
                return E_NOTFOUND;
            }
            var text = stored is Version ? ((Version)stored).ToString() : Convert.ToString(stored, CultureInfo.InvariantCulture);
            if (value == IntPtr.Zero || chars <= text.Length)
            {
                chars = text.Length + 1;
                return E_MOREDATA;
            }
            var buffer = (text + "\0").ToCharArray();
            Marshal.Copy(buffer, 0, value, buffer.Length);
            chars = text.Length;
            return 0;
        }

        public int GetVariableNumeric(string name, out long value)
        {
            value = 0;
            object stored;
            if (!variables.TryGetValue(name, out stored))
            {
                return E_NOTFOUND;
            }
            if (stored is long)
            {
                value = (long)stored;
                return 0;
            }
            return long.TryParse(Convert.ToString(stored, CultureInfo.InvariantCulture), out value) ? 0 : E_INVALIDARG;
        }

        public int GetVariableVersion(string name, out long value)
        {
            value = 0;
            object stored;
            if (!variables.TryGetValue(name, out stored))
            {
                return E_NOTFOUND;
            }
            Version version = stored as Version;
            if (version == null && !Version.TryParse(Convert.ToString(stored, CultureInfo.InvariantCulture), out version))
            {
                return E_INVALIDARG;
            }
            value = VersionToLong(version);
            return 0;
        }

        public void SetVariableString(string name, IntPtr value)
        {
            variables[name] = Marshal.PtrToStringUni(value);
        }

        public void SetVariableNumeric(string name, long value)
        {
            variables[name] = value;
        }

        public void SetVariableVersion(string name, long value)
        {
            variables[name] = new Version((int)(value >> 48 & 0xFFFF), (int)(value >> 32 & 0xFFFF), (int)(value >> 16 & 0xFFFF), (int)(value & 0xFFFF));
        }

        public void GetPackageCount(out int count)
        {
            count = packageIds.Count;
        }

        /// <summary>
        /// Always fails with E_INVALIDARG and fills nothing. Burn returns the format with its
        /// bracketed variable references replaced.
        /// </summary>
        public int FormatString(string format, StringBuilder result, ref int chars)
        {
            return E_INVALIDARG;
        }

        /// <summary>
        /// Always fails here, whereas Burn returns the input with its formatting characters
        /// escaped.
        /// </summary>
        public int EscapeString(string input, StringBuilder result, ref int chars)
        {
            return E_INVALIDARG;
        }

        /// <summary>
        /// Every condition is false here, whereas Burn evaluates the condition against its
        /// variables.
        /// </summary>
        public void EvaluateCondition(string condition, out bool value)
        {
            value = false;
        }

        public void SendEmbeddedError(int errorCode, string message, int uiHint, out int result)
        {
            result = 0;
        }

        public void SendEmbeddedProgress(int progressPercentage, int overallPercentage, out int result)
        {
            result = 0;
        }

        public void SetUpdate(string localSource, string downloadSource, long size, UpdateHashType hashType, byte[] hash, int hashSize)
        {
        }

        /// <summary>
        /// Ignored here; Burn would take the path as that payload's source.
        /// </summary>
        public void SetLocalSource(string packageOrContainerId, string payloadId, string path)
        {
        }

        public void SetDownloadSource(string packageOrContainerId, string payloadId, string url, string user, string password)
        {
        }

        public void CloseSplashScreen()
        {
        }

        /// <summary>
        /// Reports success without starting anything elevated, unlike Burn, which launches its
        /// elevated process.
        /// </summary>
        public int Elevate(IntPtr hwndParent)
        {
            return 0;
        }

        public void LaunchApprovedExe(IntPtr hwndParent, string approvedExeForElevationId, string arguments, int waitForInputIdleTimeout)
        {
        }

        /// <summary>A package is Absent unless the engine was told otherwise.</summary>
        private PackageState DetectedState(string id)
        {
            PackageState state;
            return PackageStates.TryGetValue(id, out state) ? state : PackageState.Absent;
        }

        private static RequestState DefaultRequest(LaunchAction action)
        {
            switch (action)
            {
                case LaunchAction.Install:
                case LaunchAction.Modify:
                    return RequestState.Present;
                case LaunchAction.Uninstall:
                    return RequestState.Absent;
                case LaunchAction.Repair:
                    return RequestState.Repair;
                default:
                    return RequestState.None;
            }
        }

        private static long VersionToLong(Version version)
        {
            return (long)version.Major << 48 | (long)version.Minor << 32 | (long)Math.Max(version.Build, 0) << 16 | (long)Math.Max(version.Revision, 0);
        }
    }
}
