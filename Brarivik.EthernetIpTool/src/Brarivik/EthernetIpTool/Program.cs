/*
 * Starts the Windows Forms tool. It installs handlers that log unhandled exceptions, reads a
 * language, a startup message and a list of IP addresses from the command line, and passes them to
 * the main window. The value flags and the IP list are both located through SearchIndexOfFlag.
 */
using Brarivik.Common.Logging;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace Brarivik.EthernetIpTool
{
    internal static class Program
    {
        private static ILog log = LogManager.GetLogger(typeof(Program));

        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.ThreadException += UiThreadException;
            // The exception mode has to be set before any window is created, so it comes before
            // Application.Run.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            // The first element of GetCommandLineArgs is the program path, which is searched along
            // with the other arguments.
            ParseCommandLineArguments(Environment.GetCommandLineArgs(), out var ipAddresses, out var language, out var startupMessage);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new EipToolUI(ipAddresses, language, startupMessage));
        }

        private static void ParseCommandLineArguments(string[] args, out List<IPAddress> ipAddresses, out string language, out string startupMessage)
        {
            // get language
            language = GetValueOfFlag(args, "language");

            // get startupmessage
            startupMessage = GetValueOfFlag(args, "startupmessage");

            // get ip
            var index_of_ip = SearchIndexOfFlag(args, "ip");

            ipAddresses = new List<IPAddress>();

            // Arguments after the ip flag are collected for as long as they parse as addresses.
            // Example: "-ip A B -language en" with A and B valid addresses yields A and B, and
            // stops at "-language".
            if (index_of_ip != -1)
            {
                for (var i = index_of_ip + 1; i < args.Length; i++)
                {
                    if (IPAddress.TryParse(args[i].Trim(), out var ip))
                    {
                        ipAddresses.Add(ip);
                    }
                    else
                    {
                        i = args.Length; // exit loop
                    }
                }
            }
        }

        /// <summary>
        /// The value is the next argument, trimmed, even when it is itself a flag: "-language -ip"
        /// gives "-ip".
        /// </summary>
        private static string GetValueOfFlag(string[] arguments, string flagToSearch)
        {
            var index = SearchIndexOfFlag(arguments, flagToSearch);

            // A missing flag, or a flag given as the last argument, has no value.
            return index != -1 && index + 1 < arguments.Length ? arguments[index + 1].Trim() : string.Empty;
        }

        /// <summary>
        /// Arguments are lowercased before comparing, so "-IP", "/ip" and "ip" all match the flag
        /// "ip". The index of the first match is returned, or -1 when none matches.
        /// </summary>
        private static int SearchIndexOfFlag(string[] arguments, string flagToSearch)
        {
            var index = -1;

            for (var i = 0; i < arguments.Length; i++)
            {
                var arg = arguments[i].ToLower();
                if (arg == "-" + flagToSearch | arg == "/" + flagToSearch | arg == flagToSearch)
                {
                    index = i;
                    i = arguments.Length; // exit loop
                }
            }

            return index;
        }

        /// <summary>
        /// Logs the exception raised on the UI thread, then throws a new exception that carries it
        /// as the inner exception.
        /// </summary>
        private static void UiThreadException(object sender, ThreadExceptionEventArgs t)
        {
            log.Error("Unhandeled Exception : " + t.Exception);
            throw new Exception("Unhandeled Exception. See inner Exception for more information.", t.Exception);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var ex = (Exception)e.ExceptionObject;
            log.Error("Unhandeled Exception : " + ex);
            log.Error("Is terminating? " + e.IsTerminating.ToString());
            throw new Exception("Unhandeled Exception. See inner Exception for more information.", ex);
        }
    }
}
