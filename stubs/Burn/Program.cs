// Stand-in for Burn's part in a setup run: reads a Burn-like command line, creates the bootstrapper
// application through BootstrapperCore's factory (BootstrapperCore.config names RallaLin), starts it,
// waits for its Quit and exits with that code. Under Mono it stops where Run needs WPF.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace RallaLin.Burn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var action = LaunchAction.Install;
            var display = Display.Full;
            var passThrough = new List<string>();
            var engine = new StandInEngine(Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "BootstrapperApplicationData.xml"));
            foreach (var arg in args)
            {
                switch (arg.ToLowerInvariant())
                {
                    case "/quiet":
                        display = Display.None;
                        break;
                    case "/passive":
                        display = Display.Passive;
                        break;
                    case "/uninstall":
                        action = LaunchAction.Uninstall;
                        break;
                    case "/repair":
                        action = LaunchAction.Repair;
                        break;
                    default:
                        int separator = arg.IndexOf('=');
                        if (separator > 0)
                        {
                            engine.SetVariable(arg.Substring(0, separator), arg.Substring(separator + 1));
                        }
                        else
                        {
                            passThrough.Add(arg);
                        }
                        break;
                }
            }

            // Mono's Command.GetCommandLineArgs fails on a non-empty command line (it calls shell32).
            var commandLine = Type.GetType("Mono.Runtime") == null ? string.Join(" ", passThrough) : string.Empty;
            var command = StandInEngine.CreateCommand(action, display, commandLine);
            engine.Application = new BootstrapperApplicationFactory().Create(engine, ref command);
            // The application runs on its own thread; what stops it there ends the run.
            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
            {
                Console.Error.WriteLine("The setup stopped: " + ((Exception)e.ExceptionObject).Message);
                Environment.Exit(1);
            };
            engine.Application.OnStartup();
            engine.WaitForQuit(Timeout.Infinite);
            engine.Application.OnShutdown();
            return engine.ExitCode.Value;
        }
    }
}
