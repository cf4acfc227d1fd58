/*
 * Starts a tray-hosted web server. Main parses the command line and, if another copy is already
 * running, only reports it or opens the browser. Otherwise it sets up culture, logging and
 * exception handlers, and StartServer copies option values into static settings of the service
 * classes. StartServer then checks subnets and the firewall, picks a free port and starts the OWIN
 * host, after which the tray icon's message loop runs. Static fields collect diagnostic text that
 * GetSystemInformation turns into the log header, which is rewritten when the adapter list or a
 * browser connection arrives. Options must be assigned before StartServer or StartLogger run,
 * since both read it without null checks.
 */
using CommandLine;
using CommandLine.Text;
using IOLinkMasterService;
using Microsoft.Owin.Hosting;
using Newtonsoft.Json.Linq;
using RestService.Controller;
using RestService.Service;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Multilanguage;
using SPIGenTool;
using TrayServer.SysInfo;
using Brarivik.Common.Logging;
using Brarivik.Common.Logging.SimpleLogger;
using Brarivik.DeviceService.Base;
using Brarivik.DeviceService.Base.Model;
using Brarivik.Tas.Common;
using Brarivik.Tas.Dcp.Restservice;
using Brarivik.Tas.Dhcp.Restservice;
using Brarivik.Tas.Resources;
using USBMasterRestService;
using WindowsFirewallHelper;

using IOLinkService = IOLinkMasterService.IoLinkService;
using Settings = TrayServer.Properties.Settings;

namespace TrayServer
{
    public class Program
    {
        /// <summary>
        /// Null until Main's WithParsed handler assigns it, after the help and device-list
        /// branches. StartServer later overwrites its ServerUrl with the address actually used.
        /// </summary>
        public static CommandLineOptions Options = null;

        //information to write into log
        private static string CommandLineOptionsDebugString = null;

        /// <summary>
        /// Address the web host listens on, as chosen by GetNextFreeAddress; GetSystemInformation
        /// compares it with BaseAddressConfigured.
        /// </summary>
        private static string BaseAddressInUse = null;
        /// <summary>
        /// ServerUrl from the options before any port substitution.
        /// </summary>
        private static string BaseAddressConfigured = null;
        /// <summary>
        /// Latest browser client description; empty until the first connection, which both
        /// WaitForFirstClientRequest and the log header test for.
        /// </summary>
        private static string LastClientInfo = "";
        /// <summary>
        /// Built once from the first adapter list; the non-empty check in
        /// BaseIbtpService_OnAdapterListRetrieved keeps later scans from rebuilding it.
        /// </summary>
        private static string NetworkAdapterInfo = "";
        /// <summary>
        /// Rule report from CheckFirewall; keeps its previous value if that method fails before
        /// assigning it.
        /// </summary>
        private static string FirewallInfo = "";

        /// <summary>
        /// Handle returned by WebApp.Start; OnExit disposes it to stop the host.
        /// </summary>
        private static IDisposable _owinServerInstance;

        /// <summary>
        /// The instances are not kept, so any effect comes from their constructors; the DHCP
        /// controller is created only when DHCP is enabled, the DCP controller every time.
        /// </summary>
        private static void IncludePlugin()
        {
            if (Options.DhcpEnabled)
            {
                Logger.Info("DHCP included");
                new DhcpController();
            }
            new DcpController();
        }

        /// <summary>
        /// Returns false only when GetNextFreeAddress yields null, i.e. the blocked-port dialog was
        /// cancelled. A failed browser launch is logged but still counts as a successful start.
        /// </summary>
        private static async Task<bool> StartServer(string webRoot)
        {
            BaseService.IsDhcpEnabled = Options.DhcpEnabled;
            IncludePlugin();
            Logger.Info("Starting server");

            ProxyController.NetworkTimeout = Options.NetworkTimeout;

            Startup.AppName = Settings.Default.AppName;
            Startup.AppNameShort = Settings.Default.AppNameShort;
            Startup.WebRoot = webRoot;
            Startup.FlashBytes = Brarivik.Tas.Resources.Resources.flashcontent;

            var ip4List = Options.Adapters?.Split(',')
                .Select(x => x.Trim())
                .Where(x => IPAddress.TryParse(x, out _));

            BaseIbtpService.NumberOfThreads = Options.NumberOfThreadsInIBTPScan;
            BaseIbtpService.IbtpScanTimeout = Options.IBTPScanTimeout;
            // The handler fills NetworkAdapterInfo only on the first list it receives.
            BaseIbtpService.OnAdapterListRetrieved += BaseIbtpService_OnAdapterListRetrieved;

            // register for Restart
            UpdateController.ProgramVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            UpdateController.CurrentExe = GetMainFileName(Process.GetCurrentProcess());
            // Environment.Exit(0) ends this process once Application.Restart has launched the new
            // one.
            UpdateController.RestartAction = () =>
            {
                Application.Restart();
                Environment.Exit(0);
            };

            Startup.Adapters = ip4List?.ToArray();

            // These checks run before the address is chosen; CheckFirewall can end the process
            // with code 1 if the user chooses to exit after a rule error.
            ReadBlackList();
            ReadGatewayList();
            ComponentVersionRegistry.Restore();
            // Startup.Adapters may be null here and is passed on as is.
            CheckSubnets(Startup.Adapters);
            CheckFirewall();

            BaseAddressConfigured = Options.ServerUrl;
            // A null result means the user cancelled the port dialog, so no host is started.
            BaseAddressInUse = await GetNextFreeAddress();
            if (BaseAddressInUse == null)
            {
                return false;
            }

            // From here Options.ServerUrl holds the address in use; both the license link and
            // WebApp.Start below are built from it.
            Options.ServerUrl = BaseAddressInUse;
            // update license.html with changed baseaddress
            AboutBox.LicenseLink = Options.ServerUrl.TrimEnd('/') +
                                   "/Devices/Device/index.html?Action=TasteDocumentationWebPartController&selected=DocumentationWebPartController-0-0";


            _owinServerInstance = WebApp.Start<Startup>(Options.ServerUrl); 

            // Runs on the thread pool without being awaited, so its 10 second wait does not delay
            // startup.
            Task.Run(async () => { await WaitForFirstClientRequest(); });

            try
            {
                Logger.Info("Opening Browser");

                ShellStarter.Start(Options.StartIndexUrl);
            }
            catch (Exception ex)
            {
                Logger.Error("Error while opening browser", ex);
            }

            Logger.Info("Server started");

            return true;
        }

        private static void BaseIbtpService_OnAdapterListRetrieved(NetworkInterface[] obj)
        {
            if (!string.IsNullOrEmpty(NetworkAdapterInfo)) return;
            var sb = new StringBuilder();
            sb.AppendLine("Network adapters in use");
            foreach (var adapter in obj)
            {
                // Set the IP:
                var ip =
                    string.Join(", ", adapter.GetIPProperties().UnicastAddresses
                        .Where(u => u.Address.AddressFamily == AddressFamily.InterNetwork)
                        .Select(i => i.Address.ToString())
                        .ToArray());
                sb.AppendLine(string.Concat("  ", ip, " : ", adapter.Description));
            }
            NetworkAdapterInfo = sb.ToString();
            SimpleFileLogger.LogInit(GetSystemInformation());
        }

        /// <summary>
        /// Waits 10 seconds and, if no browser has reported in through
        /// LoggingController_OnBrowserConnected, logs an error and shows a message naming the app
        /// URL.
        /// </summary>
        private static async Task WaitForFirstClientRequest()
        {
            //disabled in web mode
            if (!string.IsNullOrEmpty(Options.WebRoot)) return;

            Logger.Info("Waiting for client request");

            await Task.Delay(10000);

            if (string.IsNullOrEmpty(LastClientInfo))
            {
                Logger.Error("No client connected!");
                MessageBox.Show(Localized.Message("msgBrowserNotStarted", Options.AppUrl));
            }
        }

        private static void OnExit(object sender, EventArgs e)
        {
            if (_owinServerInstance != null)
            {
                _owinServerInstance.Dispose();
            }

        }

        private static async Task<string> GetNextFreeAddress()
        {
            string address;
            var url = new Uri(Options.AppUrl);
            var originalPort = url.Port;

            if (TcpPortService.IsPortLocked(originalPort))
            {
                using (BlockedPortForm form = new BlockedPortForm(Options.AppUrl))
                {
                    if (form.ShowDialog() != DialogResult.OK)
                    {
                        return null; //Close Server!
                    }
                    // The port typed in the dialog replaces the original the same textual way as
                    // the automatic branch.
                    return Options.ServerUrl.Replace(originalPort.ToString(), form.Port.ToString());
                }
            }
            else
            {
                var port = (await TcpPortService.GetNextAvailablePort(Options.AppUrl)).ToString();
                address = Options.ServerUrl.Replace(originalPort.ToString(), port);
            }

            // return the next available port for given base address
            return address;
        }

        /// <summary>
        /// Force the system to more or less establish a diagnostic firewall rule by listening
        /// to some port for a while.
        /// </summary>
        private static void ForceFirewall()
        {
            // Only Ethernet adapters are tried, in enumeration order; the first one where both
            // calls below succeed ends the loop.
            var interfaces = NetworkInterface.GetAllNetworkInterfaces()
                .Where(i => i.NetworkInterfaceType == NetworkInterfaceType.Ethernet).ToArray();
            foreach (var adapter in interfaces)
            {
                TcpListener listener = null;
                try
                {
                    // If this throws, the catch swallows it and the next adapter is tried.
                    adapter.GetIPv4Statistics();     //provoke Exception if required

                    // FirstOrDefault gives null for an adapter without an IPv4 address;
                    // TcpListener's constructor then throws ArgumentNullException and the adapter
                    // is skipped.
                    listener = new TcpListener(
                        adapter.GetIPProperties().UnicastAddresses.Where(
                                ip => ip.Address.AddressFamily == AddressFamily.InterNetwork).Select(ip => ip.Address)
                            .FirstOrDefault(), 58553);
                    listener.Start();                          // start listening
                    break;                                      // if this succeeds here, don't look at the other adapters
                }
                catch (Exception)
                {
                    // ignored
                }
                finally
                {
                    // Finally also runs after the break, so the listener is stopped right after it
                    // starts.
                    listener?.Stop();
                }
            }
        }

        /// <summary>
        /// Asks NetworkCheckService for conflicting adapter pairs among the given addresses, which
        /// may be null. Each conflict adds two lines naming both adapters with address and mask,
        /// and the text is logged and shown as a warning. Nothing is shown when there are no
        /// conflicts.
        /// </summary>
        private static void CheckSubnets(IEnumerable<string> iplist)
        {
            var service = new NetworkCheckService();
            var conflicts = service.CheckNetworks(iplist);
            if (conflicts.Any())
            {
                var sb = new StringBuilder();
                sb.AppendLine(
                    "Please note that addressing conflicts may occur with the following network adapters:");
                sb.AppendLine();
                foreach (var conflict in conflicts)
                {
                    sb.AppendLine(string.Format("Adapter {0} ({1}/{2})", conflict.TestedNetwork.AdapterName,
                        conflict.TestedNetwork.AdapterAddress,
                        conflict.TestedNetwork.SubnetMask));
                    sb.AppendLine(string.Format("with the adapter {0} ({1}/{2})",
                        conflict.ConflictingNetwork.AdapterName,
                        conflict.ConflictingNetwork.AdapterAddress, conflict.ConflictingNetwork.SubnetMask));
                    sb.AppendLine();
                }

                Logger.Warn($"Checksubnets failed with following warnings");
                Logger.Warn(sb.ToString());
                MessageBox.Show(sb.ToString(), Settings.Default.AppName, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Looks for an enabled inbound UDP allow rule for this executable. If one exists, the
        /// matches are only logged. Otherwise the related rules are logged and a listen is provoked
        /// when there are none. When configuring is requested or related rules exist, this exe's
        /// rules are replaced by inbound TCP and UDP allow rules for all profiles. Errors outside
        /// the rule writing are logged and ignored.
        /// </summary>
        private static void CheckFirewall()
        {
            try
            {
                var exeName = GetMainFileName(Process.GetCurrentProcess());

                var sb = new StringBuilder();
                var rulesAllApps = FirewallManager.Instance.Rules.ToList();
                // Related rules: enabled, with an ApplicationName containing AppNameShort in any
                // case, so rules for copies at other paths count too.
                var firewallRules = rulesAllApps.Where(ru =>
                    !string.IsNullOrEmpty(ru.ApplicationName) && ru.ApplicationName.ToUpper()
                        .Contains(Settings.Default.AppNameShort.ToUpper()) && ru.IsEnable).ToList();
                // A match needs the same path as this exe ignoring case, plus UDP, inbound and
                // allow; a TCP-only rule does not count.
                var allMatchingRules = firewallRules.Where(ru =>
                        ru.ApplicationName.ToLower() == exeName.ToLower() && ru.Protocol == FirewallProtocol.UDP &&
                        ru.Direction == FirewallDirection.Inbound &&
                        ru.Action == FirewallAction.Allow)
                    .ToList();
                if (!allMatchingRules.Any())
                {
                    sb.AppendLine(
                        $"No firewall rule allows incoming UDP packets for application {exeName}. Create a rule in your firewall that allows incoming UDP packets.");
                    sb.AppendLine($"Rules for other {Settings.Default.AppName} instances:");
                    foreach (var rule in firewallRules)
                        sb.AppendLine(string.Format(" {0}:{1} {2} on {3} ({4},{5})", rule.FriendlyName, rule.Action,
                            rule.Direction,
                            rule.ApplicationName, rule.Protocol, rule.Profiles));

                    Logger.Warn(sb.ToString());

                    // With no related rule at all, ForceFirewall briefly opens a listening socket.
                    if (!firewallRules.Any())
                    {
                        ForceFirewall();
                    }

                    // Non-empty firewallRules here means related rules exist but none is a
                    // matching UDP rule, so the rules are rewritten even without the
                    // ConfigureFirewall option.
                    if (Options.ConfigureFirewall || firewallRules.Any())
                    {
                        try
                        {
                            //remove all matching rules (remove old app names)
                            foreach (var rule in firewallRules.Where(ru =>
                                ru.ApplicationName.ToLower() == exeName.ToLower()).ToList())
                                FirewallManager.Instance.Rules.Remove(rule);
                            //create new rules
                            var fwRuleTcp = FirewallManager.Instance.CreateApplicationRule(FirewallProfiles.Domain
                                                                                           | FirewallProfiles.Private |
                                                                                           FirewallProfiles.Public,
                                Settings.Default.AppName ?? "", FirewallAction.Allow, exeName, FirewallProtocol.TCP);
                            // Direction is set before Add so the stored rule is inbound.
                            fwRuleTcp.Direction = FirewallDirection.Inbound;
                            FirewallManager.Instance.Rules.Add(fwRuleTcp);
                            var fwRuleUdp = FirewallManager.Instance.CreateApplicationRule(FirewallProfiles.Domain
                                                                                           | FirewallProfiles.Private |
                                                                                           FirewallProfiles.Public,
                                Settings.Default.AppName ?? "", FirewallAction.Allow, exeName, FirewallProtocol.UDP);
                            fwRuleUdp.Direction = FirewallDirection.Inbound;
                            FirewallManager.Instance.Rules.Add(fwRuleUdp);
                            MessageBox.Show(
                                Localized.Message("msgFirewallConfiguredAutomatically"),
                                Settings.Default.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        catch (Exception ex)
                        {
                            // Abort ends the process with code 1; Ignore continues startup without
                            // the new rules.
                            Logger.Error("Error while configuring firewall rules. Run this app as admin!", ex);
                            string exitButtonText = Localized.Message("msgFirewallExit");
                            string ignoreButtonText = Localized.Message("msgFirewallContinue");
                            if (DialogHelper.DialogBox(Settings.Default.AppName,
                                    Localized.Message("msgFirewallApplicationBlockedRestart", Settings.Default.AppName),
                                    exitButtonText, DialogResult.Abort, ignoreButtonText, DialogResult.Ignore) ==
                                DialogResult.Abort)
                            {
                                Environment.Exit(1);
                            }
                        }
                    }
                }
                else
                {
                    sb.AppendLine($"All matching rules for application {exeName}:");
                    foreach (var rule in allMatchingRules)
                        sb.AppendLine(string.Format(" {0}:{1} {2} on {3} ({4},{5})", rule.FriendlyName, rule.Action,
                            rule.Direction,
                            rule.ApplicationName, rule.Protocol, rule.Profiles));

                    Logger.Info(sb.ToString());
                }

                // Kept for the log header built by GetSystemInformation.
                FirewallInfo = sb.ToString();
            }
            catch (Exception ex)
            {
                Logger.Error("Error while adding to firewall", ex);
            }
        }


        /// <summary>
        /// Windows Forms dialogs and the message loop need a single-threaded apartment.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            // Parsed once up front; the result serves both the already-running branch and the
            // normal start.
            var parserResult = CommandLine.Parser.Default.ParseArguments<CommandLineOptions>(args);

            // A second matching process means this is a second start. If a copy of another version
            // runs, an error is shown; otherwise only the browser is opened at StartIndexUrl, and
            // this process returns in both cases.
            if (TrayServerRunning())
            {
                if (!string.IsNullOrEmpty(CheckRunningTrayserverVersion()))
                {
                    MessageBox.Show(Localized.Message("msgApplicationAlreadyStarted"),
                        Settings.Default.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // Stays empty if parsing failed, and ShellStarter then gets an empty string.
                    string appUrl = "";
                    parserResult
                        .WithParsed(options => // Evaluate options before proceeding

                        {
                            appUrl = options.StartIndexUrl;
                        });
                    ShellStarter.Start(appUrl);
                }

                return;
            }

            // The helper tool is written out on every start, overwriting any existing copy.
            ExtractPlcServiceCli();
            Application.EnableVisualStyles();
            // OnExit disposes the web host when the message loop ends.
            Application.ApplicationExit += OnExit;
            Application.SetCompatibleTextRenderingDefault(false);
            //Handle Exceptions
            Application.ThreadException += Application_ThreadException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            // Exceptions from the parse handlers land here, including those from
            // StartServer(...).Result, which wraps them in an AggregateException; that is why
            // InnerException is inspected below.
            try
            {
                parserResult
                    .WithNotParsed(errs => // Exit program if arguments are not valid

                    {
                        // Invalid arguments only produce help text; Main then returns and the
                        // process ends.
                        ParseErrorCustomHelp(parserResult);
                    })
                    .WithParsed(options => // Evaluate options before proceeding
                    {
                        if (options.DisplayHelp)
                        {
                            ParseErrorCustomHelp(parserResult);
                            return;
                        }
                        if (options.DeviceList)
                        {
                            DisplayDeviceList();
                            return;
                        }

                        // Options is assigned only here, after the help and device-list paths have
                        // returned without starting anything.
                        Options = options;
                        // The culture is applied before logging starts and before any later dialog
                        // is shown.
                        if (Program.Options.locale != null)
                        {
                            var cultureInfo = Localized.GetCultureInfoFromLanguage(Program.Options.locale.Value);
                            CultureInfo.CurrentCulture = cultureInfo;
                            CultureInfo.CurrentUICulture = cultureInfo;
                        }

                        CommandLineOptionsDebugString = options.LogDebugString;
                        // Subscribed before the server starts so the first browser connection is
                        // recorded.
                        LoggingController.OnBrowserConnected += LoggingController_OnBrowserConnected;
                        // StartLogger reads Options, so it must follow the assignment above.
                        StartLogger();

                        // "flash" is the default web root; a WebRoot option replaces it and also
                        // turns off the client wait.
                        var webRoot = "flash";
                        if (!string.IsNullOrEmpty(Options.WebRoot))
                        {
                            webRoot = Options.WebRoot;
                        }

                        // The casts truncate values that don't fit, e.g. a SimVendorId of 70000
                        // becomes 4464 as ushort.
                        IoLinkMockService.ConfiguredVendorId = (ushort) options.SimVendorId;
                        IoLinkMockService.ConfiguredDeviceId = (uint) options.SimDeviceId;
                        IoLinkMockService.ConfiguredIoLinkVersion = (byte) options.SimIolinkVersion;
                        // .Result blocks this thread until StartServer completes; false means the
                        // port dialog was cancelled and Main ends.
                        if (!StartServer(webRoot).Result)
                        {
                            //the start was not completed
                            return;
                        }

                        // A startup error from the USB master service is shown, and Main then
                        // returns without a tray icon or message loop.
                        if (!string.IsNullOrEmpty(USBMasterRestService.Startup.ErrorWhileStarting))
                        {
                            MessageBox.Show(USBMasterRestService.Startup.ErrorWhileStarting);
                        }
                        else
                        {
                            using (var processIcon = new ProcessIcon())
                            {
                                // Application.Run without a form keeps the message loop going
                                // until the application exits; the icon is disposed when it
                                // returns.
                                processIcon.Display();

                                // Make sure the application runs!
                                Application.Run();
                            }
                        }
                    });
            }
            catch (Exception ex)
            {
                // Rewrites the log header before logging the failure.
                SimpleFileLogger.LogInit(GetSystemInformation());
                Logger.Error("Error while starting taste", ex.InnerException ?? ex);
                // An HttpListenerException two levels down, e.g. under the AggregateException from
                // .Result and one more wrapper, gets the failed-to-start message; anything else
                // shows the inner message, which may be null.
                if (ex.InnerException?.InnerException != null &&
                    ex.InnerException.InnerException is HttpListenerException)
                {
                    MessageBox.Show(Localized.Message("msgApplicationFailedToStart", Settings.Default.AppName),
                        Settings.Default.AppName + ":");
                }
                else
                {
                    MessageBox.Show(
                        Localized.Message("msgApplicationFailedWithException", ex.InnerException?.Message),
                        Settings.Default.AppName + ":");
                }
            }
        }

        /// <summary>
        /// Single throws when no resource name, or more than one, ends with filename. A null stream
        /// yields an empty array.
        /// </summary>
        private static byte[] ReadResourceFile(string filename)
        {
            var runningAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            string resource = runningAssembly.GetManifestResourceNames()
                .Single(str => str.EndsWith(filename));

            using (Stream stream = runningAssembly.GetManifestResourceStream(resource))
            using (var memoryStream = new MemoryStream())
            {
                stream?.CopyTo(memoryStream);
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Writes the embedded PlcServiceCli.exe into a folder of the same name under the roaming
        /// application data folder, creating the folder if needed; FileMode.Create truncates an
        /// existing file.
        /// </summary>
        static void ExtractPlcServiceCli()
        {
            var toolName = "PlcServiceCli";
            var createPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), toolName);
            DirectoryInfo directoryInfo = new DirectoryInfo(createPath);
            if (!directoryInfo.Exists)
                directoryInfo.Create();
            using (FileStream outstream = new FileStream(Path.Combine(createPath, toolName + ".exe"), FileMode.Create, FileAccess.Write))
            {
                var data = ReadResourceFile(toolName + ".exe");
                outstream.Write(data, 0, data.Length);
            }

        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // The sender's type selects the logger; an ExceptionObject that is not an Exception is
            // passed on as null.
            LogManager.GetLogger(sender.GetType()).Error("Unhandled Exception in current domain", e.ExceptionObject as Exception);
        }

        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            LogManager.GetLogger(sender.GetType()).Error("Unhandled Exception in thread", e.Exception);
        }

        /// <summary>
        /// Storing obj changes the log header, which is then rewritten, and keeps
        /// WaitForFirstClientRequest from showing its warning.
        /// </summary>
        private static void LoggingController_OnBrowserConnected(string obj)
        {
            Logger.Info("Client connected: " + obj);
            LastClientInfo = obj;
            SimpleFileLogger.LogInit(GetSystemInformation());
        }

        private static ILog Logger
        {
            // Fetched from LogManager on every access; nothing is cached here, so loggers obtained
            // after StartLogger use the factory it sets.
            get { return LogManager.GetLogger(typeof(Program)); }
        }

        /// <summary>
        /// Size, file name and level are set before LogInit writes the first header.
        /// OnHeaderRequested lets the logger ask for a fresh header later, and only after the last
        /// line are new loggers created as SimpleFileLogger.
        /// </summary>
        private static void StartLogger()
        {
            SimpleFileLogger.MaxLength = Options.LogSize;
            SimpleFileLogger.LogFilename = Options.LogFileExpanded;
            SimpleFileLogger.UptoLevel = Options.LogLevel;
            SimpleFileLogger.LogInit(GetSystemInformation());
            SimpleFileLogger.OnHeaderRequested = () => { return GetSystemInformation(); };

            LogManager.InstantiateLoggerFunc = (t) => new SimpleFileLogger(t);
        }

        private static string GetTasteInfo()
        {
            var sb = new StringBuilder();
            sb.AppendLine(AboutBox.AssemblyProduct);
            sb.AppendLine("Version " + AboutBox.AssemblyVersion + ", USB-Master " + (IOLinkService.MasterVersion ?? Messages.labelNotConnected));
            sb.AppendLine(AboutBox.AssemblyCopyright);
            sb.AppendLine(AboutBox.AssemblyCompany);
            return sb.ToString();
        }

        private static string GetSystemInformation()
        {
            var sb = new StringBuilder();
            sb.AppendLine(GetTasteInfo());
            sb.AppendLine(SystemInfo.getOperatingSystemInfo());
            sb.AppendLine(SystemInfo.getProcessorInfo());
            sb.AppendLine();
            if (!string.IsNullOrEmpty(LastClientInfo))
            {
                sb.AppendLine("Webclient connected:");
                sb.AppendLine(LastClientInfo);
            }
            else
            {
                sb.AppendLine("Webclient not connected (yet)");
            }

            sb.AppendLine();
            sb.AppendLine(CommandLineOptionsDebugString);
            sb.AppendLine();
            if (BaseAddressConfigured != BaseAddressInUse)
                sb.AppendLine("Blocked port resolved to " + BaseAddressInUse + " from " + BaseAddressConfigured);
            if (string.IsNullOrEmpty(NetworkAdapterInfo))
                sb.AppendLine("Network adapters will be retrieved with first scan");
            else
                sb.AppendLine(NetworkAdapterInfo);
            sb.AppendLine(FirewallInfo);

            return sb.ToString();
        }

        private static void DisplayDeviceList()
        {
            DeviceList list = new DeviceList();
            list.ExportDevices();
        }

        /// <summary>
        /// Builds help text with AppName as heading and a 72-column option layout for parse errors,
        /// then writes it to the console and shows it in a message box.
        /// </summary>
        private static void ParseErrorCustomHelp(ParserResult<CommandLineOptions> parserResult)
        {
            var helpText = HelpText.AutoBuild(parserResult,
                onError =>
                {
                    var customHelpText = new HelpText(SentenceBuilder.Create(), Settings.Default.AppName)
                    {
                        AdditionalNewLineAfterOption = false,
                        AddDashesToOption = true,
                        MaximumDisplayWidth = 72,
                        AddEnumValuesToHelpText = true,
                        Heading = Settings.Default.AppName
                    };
                    customHelpText.AddOptions(parserResult);
                    return HelpText.DefaultParsingErrorsHandler(parserResult, customHelpText);
                },
                onExample => onExample, false, 80);

            Console.WriteLine(helpText);
            MessageBox.Show(helpText);
        }

        private static string GetAppNameFromProcess(Process process)
        {
            try
            {
                // Any failure, e.g. MainModule throwing for a process this user cannot inspect,
                // gives an empty string.
                return FileVersionInfo.GetVersionInfo(GetMainFileName(process)).ProductName;
            }
            catch (Exception)
            {
                return "";
            }
        }

        private static string GetVersionFromProcess(Process process)
        {
            try
            {
                // Same fallback as GetAppNameFromProcess: an empty string when the file version
                // cannot be read.
                return FileVersionInfo.GetVersionInfo(GetMainFileName(process)).FileVersion;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// The program file of a process. Under Mono the main module is the runtime, so the
        /// program is the first .exe on the process's command line.
        /// </summary>
        private static string GetMainFileName(Process process)
        {
            // MainModule can throw for inaccessible processes; the callers catch that.
            var fileName = process.MainModule.FileName;
            if (!Path.GetFileName(fileName).StartsWith("mono"))
                return fileName;
            // For this process the entry assembly's path is used instead of reading /proc.
            if (process.Id == Process.GetCurrentProcess().Id)
                return Assembly.GetEntryAssembly().Location;
            // /proc/<pid>/cmdline separates arguments with NUL; the first one ending in .exe wins,
            // e.g. "mono\0--debug\0TrayServer.exe" yields TrayServer.exe, which is relative and so
            // is joined to /proc/<pid>/cwd.
            var exe = File.ReadAllText("/proc/" + process.Id + "/cmdline").Split('\0')
                .FirstOrDefault(a => a.EndsWith(".exe", StringComparison.OrdinalIgnoreCase));
            if (exe == null)
                return fileName;
            return Path.IsPathRooted(exe) ? exe : Path.Combine("/proc/" + process.Id + "/cwd", exe);
        }

        /// <summary>
        /// Under Mono other processes are named after the runtime; their name is then the
        /// program file's.
        /// </summary>
        private static string GetProcessName(Process process)
        {
            try
            {
                // Under Mono the runtime's process name is replaced by the program file name
                // without extension; any failure yields "", which matches no assembly name.
                return process.ProcessName.StartsWith("mono")
                    ? Path.GetFileNameWithoutExtension(GetMainFileName(process))
                    : process.ProcessName;
            }
            catch (Exception)
            {
                return "";
            }
        }

        private static bool TrayServerRunning()
        {
            // More than one match is needed because the current process normally matches as well.
            return AllTrayserverProcesses().Count() > 1;
        }

        /// <summary>
        /// Matches processes whose name starts with this assembly's name in any case and whose
        /// product name equals AppName. The query is lazy and is enumerated anew by each caller.
        /// </summary>
        private static IEnumerable<Process> AllTrayserverProcesses()
        {
            var assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
            var processes = Process.GetProcesses().Where(p => GetProcessName(p).ToLower().StartsWith(assemblyName.ToLower()))
                .Where(p => GetAppNameFromProcess(p) == Settings.Default.AppName);
            return processes;
        }

        private static string CheckRunningTrayserverVersion()
        {
            // FileVersion of each match is compared with this assembly's version. An unreadable
            // version is "", which differs and so can be returned, and Main then treats it like a
            // same-version copy.
            var versions = AllTrayserverProcesses()
                .Select(p => GetVersionFromProcess(p))
                .Where(v => v != Assembly.GetExecutingAssembly().GetName().Version.ToString())
                .ToList();
            if (versions.Any())
            {
                //at least a different version is running
                return versions.FirstOrDefault();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Returns early when the flash content can't be parsed or has no non-empty blacklist file.
        /// </summary>
        private static void ReadBlackList()
        {
            var contents = SPIGenTool.SpiFlashContent.FromBytes(Brarivik.Tas.Resources.Resources.flashcontent);
            if (contents == null) return;
            var blacklist = contents.GetFlashContent("/devices/device/Resource/blacklisted-devices.json");
            if (blacklist == null || blacklist.Length <= 0) return;

            BaseIbtpService.ReadBlackList(blacklist);
        }

        private static void ReadGatewayList()
        {
            // Passes the gateway entry straight through, without the null and length checks that
            // ReadBlackList makes.
            BaseIbtpService.ReadGatewayList(SPIGenTool.SpiFlashContent.FromBytes(Brarivik.Tas.Resources.Resources.flashcontent).GetFlashContent("/devices/device/Resource/gw_db.json"));
        }
    }
}
