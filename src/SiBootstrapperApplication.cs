/*
 * Hosts the managed bootstrapper for a Burn bundle. Run first checks that the start came through a
 * launcher signal or a registry marker, pauses the Windows Update service on systems whose product
 * name lacks "Windows 10", and wires the model and view model through SimpleIoc. It then picks a
 * product from substrings of the bundle display name and waits for detection to finish. Next it
 * either builds a page list and WPF window for the wizard or, with no UI, plans the action at
 * once. On the UI path the thread blocks in the dispatcher loop until a "close" notification
 * arrives through the messenger; it then restarts the update service, removes the launcher marker
 * and quits with the model's final result. The registry helpers return an empty string on any
 * failure, which callers treat as "not found".
 */
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using CommonServiceLocator;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.Linq;
using System.Management;
using System.ServiceProcess;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Win32;
using RallaLin.Models;
using RallaLin.ViewModels;
using RallaLin.Views;

// Burn's managed host creates the class that this attribute names.
[assembly: BootstrapperApplication( typeof( RallaLin.SiBootstrapperApplication ) )]

namespace RallaLin {
    public class SiBootstrapperApplication : BootstrapperApplication {
        /// <summary>
        /// Set to the dispatcher of the thread that enters Run. The same instance runs the message
        /// loop and is shut down by HandleMessage. Because it is static, it is reachable from any
        /// class in the process.
        /// </summary>
        public static Dispatcher Dispatcher { get; set; }
        /// <summary>
        /// True when the launcher check is bypassed, either by the /SkipLauncherCheck argument or
        /// by any launch action other than Install.
        /// </summary>
        private bool skipLauncherCheck { get; set; }

        /// <summary>
        /// Everything below runs on one thread in order. On the UI path the method does not return
        /// until the dispatcher loop ends.
        /// </summary>
        protected override void Run( ) {

            // Must be captured before Dispatcher.Run further down, which pumps messages for this
            // same thread.
            Dispatcher = Dispatcher.CurrentDispatcher;

            Engine.Log( LogLevel.Verbose, "Running the SiBootstrapperApplication." );

            // The argument can only set the skip flag, never clear it. The action test below skips
            // for every non-Install action regardless.
            parseCommandLine( Command.GetCommandLineArgs( ) );

            // Repair, uninstall and any other non-install action bypass the launcher check.
            if ( Command.Action != LaunchAction.Install ) {
                skipLauncherCheck = true;
            }

            if ( !skipLauncherCheck ) {
                Engine.Log( LogLevel.Verbose, "Checking if started from SetupLauncher." );
                // Waits up to 3000 ms for the named launcher event. A null result falls back to
                // the registry marker below.
                var launcherHandle = NamedEvents.OpenOrWait( "DSSetupLauncher", 3000 );
                if ( launcherHandle == null ) {
                    bool keyBool;
                    // An absent key or value makes the helper return an empty string, which
                    // TryParse rejects, leaving keyBool false so the run quits. The text "True" in
                    // any casing passes. keyExists is not consulted.
                    var keyExists = bool.TryParse( GetHKCURegistryString( "SOFTWARE\\Lorsatra\\CADCAM\\Setup\\LauncherHandle", "Started" ), out keyBool );
                    if ( keyBool ) {
                        Engine.Log( LogLevel.Verbose, "Started from SetupLauncher." );
                    } else {
                        Engine.Log( LogLevel.Verbose, "Not started from SetupLauncher!" );
                        Engine.Log( LogLevel.Verbose, "Closing the SiBootstrapperApplication." );
                        // Exit code 1 marks a start that did not come through the launcher.
                        // Returning here skips all later setup, so the update service is never
                        // touched.
                        Engine.Quit( 1 );
                        return;
                    }
                } else {
                    // Blocks with no timeout until the launcher signals the event, then releases
                    // the handle.
                    launcherHandle.WaitOne( );
                    Engine.Log( LogLevel.Verbose, "Started from SetupLauncher." );
                    launcherHandle.Close( );
                }
            }

            // If the ProductName read fails, the helper yields an empty string, Contains is false,
            // and the service is stopped as on any non-matching system. The match is ordinal and
            // case-sensitive.
            if ( !GetHKLMRegistryString( "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", "ProductName" ).Contains( "Windows 10" ) ) {
                using ( var serviceController = new ServiceController( "wuauserv" ) ) {
                    Engine.Log( LogLevel.Verbose, "Stopping the Windows Update Service." );
                    // Only a running service is stopped. WaitForStatus has no timeout, so this
                    // blocks until the stop completes. An InvalidOperationException from Stop or
                    // the wait is only logged, and the run continues.
                    if ( serviceController.Status == ServiceControllerStatus.Running ) {
                        try {
                            serviceController.Stop( );
                            serviceController.WaitForStatus( ServiceControllerStatus.Stopped );
                        } catch ( InvalidOperationException ) {
                            Engine.Log( LogLevel.Verbose, "Exception while trying to stop Windows Update Service!" );
                        }
                    }
                    // Status is re-read after the attempt to decide the log line. A failed stop
                    // leaves no success message.
                    if ( serviceController.Status == ServiceControllerStatus.Stopped ) {
                        Engine.Log( LogLevel.Verbose, "Windows Update Service stopped!" );
                    }
                }

            }

            //set registry keys if they are not present
            var registryModel = new SiRegistryModel( );
            registryModel.UpdateSetupDefaults( );

            // The provider must be set before ServiceLocator.Current is read on the next lines;
            // otherwise the lookups have no container to ask.
            ServiceLocator.SetLocatorProvider( ( ) => SimpleIoc.Default );

            // The factory captures this instance, giving the model access to the engine. SimpleIoc
            // creates the model on the first GetInstance and returns that same object afterwards.
            SimpleIoc.Default.Register<SiBootstrapperApplicationModel>( ( ) => new SiBootstrapperApplicationModel( this ) );
            var appModel = ServiceLocator.Current.GetInstance<SiBootstrapperApplicationModel>( );

            SimpleIoc.Default.Register<AlsaDexViewModel>( );
            // Resolved from the same container as the model. This one instance receives the page
            // list in InitDialogs and becomes the window's DataContext.
            var appViewModel = ServiceLocator.Current.GetInstance<AlsaDexViewModel>( );

            var burnSettingsModel = new SiBurnSettingsModel( appModel );

            // Starts as unkown and stays so if no substring below matches. On the UI path no
            // window is then chosen, and the run quits with -1.
            appModel.Product = Enums.Products.unkown;

            // The checks are independent ifs, not else-if, so when a name holds several product
            // substrings the last matching one wins. The Beta, RC and Materialpack flags are added
            // on top of the product rather than replacing it. For example, a name with a product
            // substring plus "Beta" gets that product and both ShowDisclaimer and IsBetaSetup.
            if ( !string.IsNullOrEmpty( appModel.BundleDisplayName ) ) {
                if ( appModel.BundleDisplayName.Contains( "CEREC SW" ) ) {
                    appModel.Product = Enums.Products.CEREC;
                    Engine.Log( LogLevel.Verbose, "Setup product is CEREC" );
                }
                if ( appModel.BundleDisplayName.Contains( "CEREC Premium SW" ) ) {
                    appModel.Product = Enums.Products.CERECPremium;
                    Engine.Log( LogLevel.Verbose, "Setup product is CERECPremium" );
                }
                if ( appModel.BundleDisplayName.Contains( "CEREC Premium CAM SW" ) ) {
                    appModel.Product = Enums.Products.CERECPremiumCAM;
                    Engine.Log( LogLevel.Verbose, "Setup product is CERECPremiumCAM" );
                }
                if ( appModel.BundleDisplayName.Contains( "CEREC Ortho SW" ) ) {
                    appModel.Product = Enums.Products.CERECOrtho;
                    Engine.Log( LogLevel.Verbose, "Setup product is CERECOrtho" );
                }
                if ( appModel.BundleDisplayName.Contains( "Evvovik Connect SW" ) ) {
                    appModel.Product = Enums.Products.EvvovikConnect;
                    Engine.Log( LogLevel.Verbose, "Setup product is EvvovikConnect" );
                }
                if ( appModel.BundleDisplayName.Contains( "inLab SW" ) ) {
                    appModel.Product = Enums.Products.inLab;
                    Engine.Log( LogLevel.Verbose, "Setup product is inLab" );
                }
                if ( appModel.BundleDisplayName.Contains( "inLab CAM SW" ) ) {
                    appModel.Product = Enums.Products.inLabCAM;
                    Engine.Log( LogLevel.Verbose, "Setup product is inLabCAM" );
                }
                if ( appModel.BundleDisplayName.Contains( "MyCrown Design" ) ) {
                    appModel.Product = Enums.Products.Calronor;
                    Engine.Log( LogLevel.Verbose, "Setup product is CALRONOR" );
                }
                // Beta sets both flags, while RC below sets only ShowDisclaimer. A release
                // candidate therefore shows the disclaimer page without being marked as beta.
                if ( appModel.BundleDisplayName.Contains( "Beta" ) ) {
                    appModel.ShowDisclaimer = true;
                    appModel.IsBetaSetup = true;
                    Engine.Log( LogLevel.Verbose, "Setup product is a Beta Version" );
                }
                // Contains is case-sensitive and not word-bounded, so any uppercase "RC" pair
                // anywhere in the name counts.
                if ( appModel.BundleDisplayName.Contains( "RC" ) ) {
                    appModel.ShowDisclaimer = true;
                    Engine.Log( LogLevel.Verbose, "Setup product is a Release Candidate" );
                }
                if ( appModel.BundleDisplayName.Contains( "Materialpack" ) ) {
                    appModel.IsMaterialpack = true;
                    Engine.Log( LogLevel.Verbose, "Setup is a Materialpack" );
                }
            }

            //while the detection is not finished sleep for a while
            while ( !appModel.DetectFinished ) {
                // Polls every 15 ms with no timeout. The flag is set elsewhere by the model, and
                // this thread keeps waiting until it becomes true.
                Thread.Sleep( 15 );
            }

            // These three calls run only after detection has finished, in this order, on both the
            // UI and the quiet path.
            appModel.ResolvePathes( );
            appModel.CheckDefaultDirectories( );
            appModel.ConfigureAutoUpdate( );


            //if display is set to none, run headless
            if ( appModel.BootstrapperApplicationCommand.Display == Display.Passive
                 || appModel.BootstrapperApplicationCommand.Display == Display.Full ) {
                // Registered before the window opens, so the "close" notification that ends the
                // dispatcher loop is already handled.
                Messenger.Default.Register<NotificationMessage>( this, HandleMessage );
                // RunMode is passed as the launch action. Only Install and Uninstall build pages,
                // so any other action leaves the page list empty.
                InitDialogs( appModel, appViewModel, appModel.Product, appModel.RunMode );

                Window productWindow = null;
                // The window type follows the detected product. unkown has no case and leaves
                // productWindow null.
                switch ( appModel.Product ) {
                    case Enums.Products.CEREC:
                        productWindow = new CERECSetupWindow( );
                        appModel.SetWindowHandle( productWindow );
                        break;
                    case Enums.Products.CERECOrtho:
                        productWindow = new CERECOrthoSetupWindow( );
                        appModel.SetWindowHandle( productWindow );
                        break;
                    case Enums.Products.CERECPremium:
                        productWindow = new CERECPremiumSetupWindow( );
                        appModel.SetWindowHandle( productWindow );
                        break;
                    case Enums.Products.CERECPremiumCAM:
                        productWindow = new CERECPremiumCAMSetupWindow( );
                        appModel.SetWindowHandle( productWindow );
                        break;
                    case Enums.Products.Calronor:
                        productWindow = new CALRONORSetupWindow( );
                        appModel.SetWindowHandle( productWindow );
                        break;
                    case Enums.Products.inLab:
                        productWindow = new inLabSetupWindow( );
                        appModel.SetWindowHandle( productWindow );
                        break;
                    case Enums.Products.inLabCAM:
                        productWindow = new inLabCAMSetupWindow( );
                        appModel.SetWindowHandle( productWindow );
                        break;
                    case Enums.Products.EvvovikConnect:
                        productWindow = new EvvovikConnectSetupWindow( );
                        appModel.SetWindowHandle( productWindow );
                        break;
                }

                if ( productWindow != null ) {
                    // The window binds to the same view model whose pages InitDialogs has just
                    // filled.
                    productWindow.DataContext = appViewModel;
                    productWindow.Show( );

                } else {
                    Engine.Log( LogLevel.Verbose, "No product window found!" );
                    Engine.Log( LogLevel.Verbose, "Closing the SiBootstrapperApplication." );
                    // Quits with -1 and returns, so the update service stopped earlier is not
                    // restarted here and the launcher marker is left in place.
                    Engine.Quit( -1 );
                    return;
                }

                // The named event stays open for as long as the dispatcher loop runs and is closed
                // right after it.
                var cbaVisibility = NamedEvents.OpenOrCreate( "DSCbaVisibility", true, EventResetMode.ManualReset );

                // Blocks here, pumping WPF messages, until HandleMessage calls InvokeShutdown on
                // the close notification.
                Dispatcher.Run( );

                cbaVisibility.Close( );

                // Runs after the UI closes on every system, whether or not the service was stopped
                // above. Only a stopped service is started, and WaitForStatus blocks without a
                // timeout.
                using ( var serviceController = new ServiceController( "wuauserv" ) ) {
                    Engine.Log( LogLevel.Verbose, "Starting the Windows Update Service." );
                    if ( serviceController.Status == ServiceControllerStatus.Stopped ) {
                        try {
                            serviceController.Start( );
                            serviceController.WaitForStatus( ServiceControllerStatus.Running );
                        } catch ( InvalidOperationException ) {
                            Engine.Log( LogLevel.Verbose, "Exception while trying to start Windows Update Service!" );
                        }
                    }
                    if ( serviceController.Status == ServiceControllerStatus.Running ) {
                        Engine.Log( LogLevel.Verbose, "Windows Update Service started!" );
                    }
                }

                // The marker that the launcher check reads from HKEY_CURRENT_USER is removed
                // before quitting.
                clearLauncherHandle( );

                Engine.Log( LogLevel.Verbose, "Closing the SiBootstrapperApplication." );
                // The exit code is whatever the model recorded as its final result during the run.
                Engine.Quit( appModel.FinalResult );
            } else {
                // The launcher marker has served its check, so it is removed here as on the UI path.
                clearLauncherHandle( );

                // Run returns right after planning, and no Quit is issued on this path.
                appModel.PlanAction( );
            }



        }

        /// <summary>
        /// Appends pages to PageViewModels in the order the wizard shows them, without clearing the
        /// list first. It then points CurrentPageViewModel at index 0 and NextPageViewModel at
        /// index 1.
        /// </summary>
        private void InitDialogs(SiBootstrapperApplicationModel appModel, AlsaDexViewModel appViewModel, Enums.Products product,
                                 LaunchAction action) {
            if ( action == LaunchAction.Install ) {
                // A material pack takes priority over the product. It gets a fixed list of six
                // pages, or seven with the disclaimer, and returns before the product switch.
                if ( appModel.IsMaterialpack ) {
                    appViewModel.PageViewModels.Add( new RallaLinLanguageSelectionViewModel( ) );
                    appViewModel.PageViewModels.Add( new SiWelcomeViewModel( ) );
                    appViewModel.PageViewModels.Add( new RallaLinConditionsViewModel( ) );
                    appViewModel.PageViewModels.Add( new SiLicenseAgreementViewModel( ) );

                    if ( appModel.ShowDisclaimer ) {
                        appViewModel.PageViewModels.Add( new SiDisclaimerViewModel( ) );
                    }

                    appViewModel.PageViewModels.Add( new SiInstallProgressViewModel( ) );
                    appViewModel.PageViewModels.Add( new SiResultViewModel( ) );
                    // Index 1 is the welcome page here, so the wizard opens on language selection
                    // with welcome queued next.
                    appViewModel.CurrentPageViewModel = appViewModel.PageViewModels[0];
                    appViewModel.NextPageViewModel = appViewModel.PageViewModels[1];
                    return;
                }

                // Every product case builds the same frame: language, welcome and conditions
                // first, install progress and result last. The destination page appears only on a
                // fresh install, when none of IsReinstall, IsUpgrade or IsUpdate is set. For the
                // first four cases, a fresh install without disclaimer gives 11 pages; a reinstall
                // drops that to 10, and the disclaimer adds one back.
                switch ( product ) {
                    case Enums.Products.CEREC:
                        appViewModel.PageViewModels.Add( new RallaLinLanguageSelectionViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiWelcomeViewModel( ) );
                        appViewModel.PageViewModels.Add( new RallaLinConditionsViewModel( ) );
                        appViewModel.PageViewModels.Add( new AlsaDexSettingsViewModel( ) );
                        if ( !( appModel.IsReinstall || appModel.IsUpgrade || appModel.IsUpdate ) ) {
                            appViewModel.PageViewModels.Add( new AlsaDexDestinationViewModel( ) );
                        }
                        appViewModel.PageViewModels.Add( new SiLicenseAgreementViewModel( ) );
                        if ( appModel.ShowDisclaimer ) {
                            appViewModel.PageViewModels.Add( new SiDisclaimerViewModel( ) );
                        }
                        appViewModel.PageViewModels.Add( new SiSoftwareImprovementViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiCodemeterProgressViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiLicenseCheckViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiInstallProgressViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiResultViewModel( ) );
                        appViewModel.CurrentPageViewModel = appViewModel.PageViewModels[0];
                        appViewModel.NextPageViewModel = appViewModel.PageViewModels[1];
                        break;
                    case Enums.Products.CERECOrtho:
                        appViewModel.PageViewModels.Add( new RallaLinLanguageSelectionViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiWelcomeViewModel( ) );
                        appViewModel.PageViewModels.Add( new RallaLinConditionsViewModel( ) );
                        appViewModel.PageViewModels.Add( new AlsaDexSettingsViewModel( ) );
                        if ( !( appModel.IsReinstall || appModel.IsUpgrade || appModel.IsUpdate ) ) {
                            appViewModel.PageViewModels.Add( new AlsaDexDestinationViewModel( ) );
                        }
                        appViewModel.PageViewModels.Add( new SiLicenseAgreementViewModel( ) );
                        if ( appModel.ShowDisclaimer ) {
                            appViewModel.PageViewModels.Add( new SiDisclaimerViewModel( ) );
                        }
                        appViewModel.PageViewModels.Add( new SiSoftwareImprovementViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiCodemeterProgressViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiLicenseCheckViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiInstallProgressViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiResultViewModel( ) );
                        appViewModel.CurrentPageViewModel = appViewModel.PageViewModels[0];
                        appViewModel.NextPageViewModel = appViewModel.PageViewModels[1];
                        break;
                    case Enums.Products.CERECPremium:
                        appViewModel.PageViewModels.Add( new RallaLinLanguageSelectionViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiWelcomeViewModel( ) );
                        appViewModel.PageViewModels.Add( new RallaLinConditionsViewModel( ) );
                        appViewModel.PageViewModels.Add( new AlsaDexSettingsViewModel( ) );
                        if ( !( appModel.IsReinstall || appModel.IsUpgrade || appModel.IsUpdate ) ) {
                            appViewModel.PageViewModels.Add( new AlsaDexDestinationViewModel( ) );
                        }
                        appViewModel.PageViewModels.Add( new SiLicenseAgreementViewModel( ) );
                        if ( appModel.ShowDisclaimer ) {
                            appViewModel.PageViewModels.Add( new SiDisclaimerViewModel( ) );
                        }
                        appViewModel.PageViewModels.Add( new SiSoftwareImprovementViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiCodemeterProgressViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiLicenseCheckViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiInstallProgressViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiResultViewModel( ) );
                        appViewModel.CurrentPageViewModel = appViewModel.PageViewModels[0];
                        appViewModel.NextPageViewModel = appViewModel.PageViewModels[1];
                        break;
                    case Enums.Products.CERECPremiumCAM:
                        appViewModel.PageViewModels.Add( new RallaLinLanguageSelectionViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiWelcomeViewModel( ) );
                        appViewModel.PageViewModels.Add( new RallaLinConditionsViewModel( ) );
                        appViewModel.PageViewModels.Add( new AlsaDexSettingsViewModel( ) );
                        if ( !( appModel.IsReinstall || appModel.IsUpgrade || appModel.IsUpdate ) ) {
                            appViewModel.PageViewModels.Add( new AlsaDexDestinationViewModel( ) );
                        }
                        appViewModel.PageViewModels.Add( new SiLicenseAgreementViewModel( ) );
                        if ( appModel.ShowDisclaimer ) {
                            appViewModel.PageViewModels.Add( new SiDisclaimerViewModel( ) );
                        }
                        appViewModel.PageViewModels.Add( new SiSoftwareImprovementViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiCodemeterProgressViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiLicenseCheckViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiInstallProgressViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiResultViewModel( ) );
                        appViewModel.CurrentPageViewModel = appViewModel.PageViewModels[0];
                        appViewModel.NextPageViewModel = appViewModel.PageViewModels[1];
                        break;
                    // Calronor has no CodeMeter and no licence check pages.
                    case Enums.Products.Calronor:
                        // A fresh install without disclaimer yields 9 pages here, with the
                        // software improvement page placed just before install progress.
                        appViewModel.PageViewModels.Add( new RallaLinLanguageSelectionViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiWelcomeViewModel( ) );
                        appViewModel.PageViewModels.Add( new RallaLinConditionsViewModel( ) );
                        appViewModel.PageViewModels.Add( new AlsaDexSettingsViewModel( ) );
                        if ( !( appModel.IsReinstall || appModel.IsUpgrade || appModel.IsUpdate ) ) {
                            appViewModel.PageViewModels.Add( new AlsaDexDestinationViewModel( ) );
                        }
                        appViewModel.PageViewModels.Add( new SiLicenseAgreementViewModel( ) );
                        if ( appModel.ShowDisclaimer ) {
                            appViewModel.PageViewModels.Add( new SiDisclaimerViewModel( ) );
                        }
                        appViewModel.PageViewModels.Add( new SiSoftwareImprovementViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiInstallProgressViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiResultViewModel( ) );
                        appViewModel.CurrentPageViewModel = appViewModel.PageViewModels[0];
                        appViewModel.NextPageViewModel = appViewModel.PageViewModels[1];
                        break;
                    // This case and the next have the SiCodemeterProgressViewModel page but
                    // neither a software improvement nor a licence check page. That gives 9 pages
                    // on a fresh install without disclaimer.
                    case Enums.Products.inLab:
                        appViewModel.PageViewModels.Add( new RallaLinLanguageSelectionViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiWelcomeViewModel( ) );
                        appViewModel.PageViewModels.Add( new RallaLinConditionsViewModel( ) );
                        appViewModel.PageViewModels.Add( new AlsaDexSettingsViewModel( ) );
                        if ( !( appModel.IsReinstall || appModel.IsUpgrade || appModel.IsUpdate ) ) {
                            appViewModel.PageViewModels.Add( new AlsaDexDestinationViewModel( ) );
                        }
                        appViewModel.PageViewModels.Add( new SiLicenseAgreementViewModel( ) );
                        if ( appModel.ShowDisclaimer ) {
                            appViewModel.PageViewModels.Add( new SiDisclaimerViewModel( ) );
                        }
                        appViewModel.PageViewModels.Add( new SiCodemeterProgressViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiInstallProgressViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiResultViewModel( ) );
                        appViewModel.CurrentPageViewModel = appViewModel.PageViewModels[0];
                        appViewModel.NextPageViewModel = appViewModel.PageViewModels[1];
                        break;
                    case Enums.Products.inLabCAM:
                        appViewModel.PageViewModels.Add( new RallaLinLanguageSelectionViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiWelcomeViewModel( ) );
                        appViewModel.PageViewModels.Add( new RallaLinConditionsViewModel( ) );
                        appViewModel.PageViewModels.Add( new AlsaDexSettingsViewModel( ) );
                        if ( !( appModel.IsReinstall || appModel.IsUpgrade || appModel.IsUpdate ) ) {
                            appViewModel.PageViewModels.Add( new AlsaDexDestinationViewModel( ) );
                        }
                        appViewModel.PageViewModels.Add( new SiLicenseAgreementViewModel( ) );
                        if ( appModel.ShowDisclaimer ) {
                            appViewModel.PageViewModels.Add( new SiDisclaimerViewModel( ) );
                        }
                        appViewModel.PageViewModels.Add( new SiCodemeterProgressViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiInstallProgressViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiResultViewModel( ) );
                        appViewModel.CurrentPageViewModel = appViewModel.PageViewModels[0];
                        appViewModel.NextPageViewModel = appViewModel.PageViewModels[1];
                        break;
                    // EvvovikConnect adds a connect info page before settings and has no software
                    // improvement page.
                    case Enums.Products.EvvovikConnect:
                        // A fresh install without disclaimer yields 11 pages here, the connect
                        // info page sitting at index 3 between conditions and settings.
                        appViewModel.PageViewModels.Add( new RallaLinLanguageSelectionViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiWelcomeViewModel( ) );
                        appViewModel.PageViewModels.Add( new RallaLinConditionsViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiConnectInfoViewModel( ) );
                        appViewModel.PageViewModels.Add( new AlsaDexSettingsViewModel( ) );
                        if ( !( appModel.IsReinstall || appModel.IsUpgrade || appModel.IsUpdate ) ) {
                            appViewModel.PageViewModels.Add( new AlsaDexDestinationViewModel( ) );
                        }
                        appViewModel.PageViewModels.Add( new SiLicenseAgreementViewModel( ) );
                        if ( appModel.ShowDisclaimer ) {
                            appViewModel.PageViewModels.Add( new SiDisclaimerViewModel( ) );
                        }
                        appViewModel.PageViewModels.Add( new SiCodemeterProgressViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiLicenseCheckViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiInstallProgressViewModel( ) );
                        appViewModel.PageViewModels.Add( new SiResultViewModel( ) );
                        appViewModel.CurrentPageViewModel = appViewModel.PageViewModels[0];
                        appViewModel.NextPageViewModel = appViewModel.PageViewModels[1];
                        break;
                }
            } else if ( action == LaunchAction.Uninstall ) {
                // Uninstall uses one list for every product, with no welcome, licence or
                // disclaimer page. There are five pages in all, and index 1, queued next, is the
                // conditions page.
                appViewModel.PageViewModels.Add( new RallaLinLanguageSelectionViewModel( ) );
                appViewModel.PageViewModels.Add( new RallaLinConditionsViewModel( ) );
                appViewModel.PageViewModels.Add( new SiUninstallSettingsViewModel( ) );
                appViewModel.PageViewModels.Add( new SiInstallProgressViewModel( ) );
                appViewModel.PageViewModels.Add( new SiUninstallResultViewModel( ) );
                appViewModel.CurrentPageViewModel = appViewModel.PageViewModels[0];
                appViewModel.NextPageViewModel = appViewModel.PageViewModels[1];

            }
        }

        /// <summary>
        /// Returns the value as text, or an empty string when the key is absent or anything throws.
        /// A missing value makes GetValue return null, so ToString throws and the catch returns
        /// empty as well. Non-string values come back through ToString; a DWORD, for example,
        /// becomes its decimal digits.
        /// </summary>
        private string GetHKLMRegistryString(string path, string key) {
            try {
                using ( RegistryKey registryKey = Registry.LocalMachine.OpenSubKey( path ) ) {
                    if ( registryKey == null ) {
                        return string.Empty;
                    }
                    string value = registryKey.GetValue( key ).ToString( );
                    return value;
                }
            } catch {
                Engine.Log( LogLevel.Verbose, "GetHKLMRegistryString: ERROR while reading value from registry key" );
                return string.Empty;
            }
        }

        /// <summary>
        /// Works like the HKLM helper but reads under HKEY_CURRENT_USER. The launcher check relies
        /// on its empty-string result for an absent marker.
        /// </summary>
        private string GetHKCURegistryString(string path, string key) {
            try {
                using ( RegistryKey registryKey = Registry.CurrentUser.OpenSubKey( path ) ) {
                    if ( registryKey == null ) {
                        return string.Empty;
                    }
                    string value = registryKey.GetValue( key ).ToString( );
                    return value;
                }
            } catch {
                Engine.Log( LogLevel.Verbose, "GetHKCURegistryString: ERROR while reading value from registry key" );
                return string.Empty;
            }
        }

        /// <summary>
        /// Deletes the LauncherHandle subtree, then walks up and removes Setup, CADCAM and
        /// Lorsatra, each one only when it has no subkeys left. Any exception is logged and
        /// ignored.
        /// </summary>
        private void clearLauncherHandle( ) {
            // A failure anywhere on the path lands in the catch, leaving any keys not yet deleted
            // as they were.
            try {
                // Each key is opened writable, because DeleteSubKeyTree and DeleteSubKey need
                // write access on the parent.
                using ( var regSub = Registry.CurrentUser.OpenSubKey( "SOFTWARE\\Lorsatra\\CADCAM\\Setup", true ) ) {
                    if ( regSub != null ) {
                        // Removes the marker and everything below it. The steps that follow only
                        // prune parents that have become empty.
                        regSub.DeleteSubKeyTree( "LauncherHandle" );
                    }
                    using ( var regMod = Registry.CurrentUser.OpenSubKey( "SOFTWARE\\Lorsatra\\CADCAM", true ) ) {
                        // Counts are read after the delete, so each level sees the removal just
                        // done. If Setup held only LauncherHandle, its count is 0 and Setup is
                        // deleted; the next level is then counted with Setup gone, and so on up to
                        // the key under SOFTWARE. If Setup had one other subkey, its count is 1,
                        // and nothing above it is removed either.
                        if ( regSub.SubKeyCount < 1 ) {
                            regMod.DeleteSubKey( "Setup" );
                        }
                        using ( var regDs = Registry.CurrentUser.OpenSubKey( "SOFTWARE\\Lorsatra", true ) ) {
                            // Only subkeys are counted, so a level that still holds values but no
                            // subkeys is deleted together with those values.
                            if ( regMod.SubKeyCount < 1 ) {
                                regDs.DeleteSubKey( "CADCAM" );
                            }
                            using ( var regSoft = Registry.CurrentUser.OpenSubKey( "SOFTWARE", true ) ) {
                                if ( regDs.SubKeyCount < 1 ) {
                                    regSoft.DeleteSubKey( "Lorsatra" );
                                }
                            }
                        }

                    }
                }
            } catch {
                Engine.Log( LogLevel.Verbose, "clearLauncherHandle: ERROR while clearing LauncherHandle key" );
            }
        }

        private void parseCommandLine(string[] args) {
            // Sets the flag if any argument equals /SkipLauncherCheck, ignoring case. Other
            // arguments are ignored, and a repeated switch changes nothing.
            foreach ( var arg in args ) {
                if ( string.Equals( arg, "/SkipLauncherCheck", StringComparison.InvariantCultureIgnoreCase ) ) {
                    skipLauncherCheck = true;
                }
            }
        }

        private void HandleMessage(NotificationMessage message) {
            var state = message.Notification;
            // Only the exact lowercase "close" notification ends the dispatcher loop; any other
            // text is ignored. InvokeShutdown makes Dispatcher.Run return, which starts the
            // cleanup in Run.
            switch ( state ) {
                case "close":
                    Dispatcher.InvokeShutdown( );
                    break;
            }
        }
    }
}
