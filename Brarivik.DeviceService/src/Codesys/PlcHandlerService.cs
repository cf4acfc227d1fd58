/*
 * Runs an external CLI as a child process, passing quoted user, password, address and command
 * arguments, and collects its standard output and standard error asynchronously until it exits.
 * CallPclHandlerJson parses the output as JSON and throws on any error text, while CallPclHandler
 * wraps the exit code and output or error text in a PlcServiceResponse. HidePassword masks the
 * password in the argument string before it is logged.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Brarivik.DeviceService.Codesys.Model;
using System.Net.NetworkInformation;
using System.Diagnostics;
using System.IO;
using Brarivik.Common.Logging;
using Brarivik.DeviceService.Codesys.Extensions;
using Newtonsoft.Json;
using System.Security.Cryptography;

namespace Brarivik.DeviceService.Codesys
{
    // The PlcHandlerService is meant to call the console application PlcServiceCli.exe
    public class PlcHandlerService
    {
        private static string cli => "PlcServiceCli";

        /// <summary>
        /// Resolves once, when the type is first used, to the PlcServiceCli folder under the
        /// roaming application data folder, for example
        /// &lt;ApplicationData&gt;\PlcServiceCli\PlcServiceCli.exe.
        /// </summary>
        private static string PlcServiceExe = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            cli,
            cli + ".exe");
        /// <summary>
        /// Controls console output in PrintDebugInfo and the -v value sent by CallPclHandlerJson;
        /// CallPclHandler logs regardless.
        /// </summary>
        public bool Verbose = false;

        /// <summary>
        /// Writes to the logger and the console; if either throws, only the exception message goes
        /// to standard error and the caller continues.
        /// </summary>
        protected static void LogString(string message)
        {
            try
            {
                var log = LogManager.GetLogger(typeof(PlcHandlerService));
                log.Info(message);

                Console.WriteLine(message);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
            }
        }

        protected void PrintDebugInfo(String log)
        {
            if (Verbose)
            {
                Console.WriteLine(log);
            }

        }

        /// <summary>
        /// Quotes one argument so the standard Windows command-line parser gives back the original
        /// text: backslashes directly before a quote are doubled and one more is added to escape
        /// the quote, and trailing backslashes are doubled before the closing quote. For example
        /// a"b becomes "a\"b", c:\dir\ becomes "c:\dir\\", and null becomes "".
        /// </summary>
        public static string QuoteArgument(string value)
        {
            var quoted = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value ?? String.Empty)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                quoted.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                backslashes = 0;
                quoted.Append(c);
            }
            quoted.Append('\\', backslashes * 2);
            quoted.Append('"');
            return quoted.ToString();
        }

        /// <summary>
        /// The command comes first and the quoted credentials follow, with -v "1" or "0" from
        /// Verbose. Output lines are joined without separators and parsed as one JSON document.
        /// </summary>
        public async Task<TResult> CallPclHandlerJson<TResult>(String user, String password, String ip,
            String aCommandLine)
        {

            StringBuilder result = new StringBuilder();
            StringBuilder error = new StringBuilder();
            int iVerbose = Verbose ? 1 : 0;

            string commandLine = $"-u {QuoteArgument(user)} -p {QuoteArgument(password)} -a {QuoteArgument(ip)} -v \"{iVerbose}\"";
            ProcessStartInfo si = new ProcessStartInfo(PlcServiceExe, aCommandLine + " " + commandLine)
            {
                CreateNoWindow = true,
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true
            };
            String hiddenPw =
                HidePassword(si.Arguments, password);

            PrintDebugInfo($"Calling PlcServiceCli: {PlcServiceExe} {hiddenPw}");

            var process = Process.Start(si);
            if (process != null)
            {
                process.OutputDataReceived += (sender, e) =>
                {
                    // The final null Data at end of stream appends nothing, and lines are joined
                    // without newlines.
                    result.Append(e.Data);
                };
                process.BeginOutputReadLine();
                process.ErrorDataReceived += (sender, e) =>
                {
                    if (e.Data == null) return;
                    Console.Error.WriteLine(e.Data);
                    error.Append(e.Data);
                };
                process.BeginErrorReadLine();
                await process.MyWaitForExitAsync();
                // Exited can come before the last output lines; this waits for the end of both streams.
                process.WaitForExit();
                PrintDebugInfo($"PlcServiceCli exited with code {process.ExitCode}");
                process.Close();
            }

            // Any standard error text throws, even when the exit code is 0.
            if (error.Length > 0)
            {
                throw new Exception(error.ToString());
            }
            return JsonConvert.DeserializeObject<TResult>(result.ToString());
        }


        /// <summary>
        /// Replaces the quoted password between "-p" and "-a" for logging. For example, -p
        /// "pw" -a becomes -p *-hidden-* -a. The password's own argument is looked for, so a
        /// "-p" or "-a" in the user name, the password or the command does not move it.
        /// </summary>
        private string HidePassword(string pw, string password)
        {
            // Worked example: for -u "bob" -p "pw" -a "" with a leading space, the search hits at
            // 9, so start is 10 (the '-' of -p); searching from 10 + 3 + 4 = 17 finds -a at 18;
            // the substring from 12 with length 6 is " "pw" " with its surrounding spaces.
            int start = pw.IndexOf(" -p " + QuoteArgument(password) + " -a ", StringComparison.Ordinal) + 1;
            int end = pw.IndexOf("-a", start + 3 + QuoteArgument(password).Length, StringComparison.Ordinal);
            var pass = pw.Substring(start + 2,end - start -2);
            // Every occurrence of that substring is replaced, giving -p *-hidden-* -a in the
            // example.
            return pw.Replace(pass, " *-hidden-* ");
        }

        /// <summary>
        /// QuoteArgument turns each null into "", so the CLI gets -u "" -p "" -a "", and
        /// HidePassword still finds -p "" -a.
        /// </summary>
        public async Task<PlcServiceResponse> CallPclHandler(String aCommandLine)
        {
            return await CallPclHandler(null, null, null, aCommandLine);
        }


        /// <summary>
        /// Puts the credentials before the command, the reverse of CallPclHandlerJson, and sends no
        /// -v flag; error text is returned rather than thrown.
        /// </summary>
        public async Task<PlcServiceResponse> CallPclHandler(String user, String password, String ip,
            String aCommandLine)
        {
            // Set only once the process has exited.
            int? exitCode = null; 
            StringBuilder result = new StringBuilder();
            StringBuilder error = new StringBuilder();

            string commandLine = $" -u {QuoteArgument(user)} -p {QuoteArgument(password)} -a {QuoteArgument(ip)}";
            ProcessStartInfo si = new ProcessStartInfo(PlcServiceExe, commandLine + " " + aCommandLine)
            {
                CreateNoWindow = true,
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true
            };
            var hidePassword = HidePassword(si.Arguments, password);

            LogString("Calling PlcServiceCli: " + PlcServiceExe + " " + hidePassword);

            var process = Process.Start(si);
            
            if (process != null)
            {
                process.OutputDataReceived += (_, e) =>
                     {
                         result.Append(e.Data);
                     };
                process.BeginOutputReadLine();
                process.ErrorDataReceived += (_, e) =>
                     {
                         if (e.Data == null) return;
                         Console.Error.WriteLine(e.Data);
                         error.Append(e.Data);
                     };
                process.BeginErrorReadLine();
                await process.MyWaitForExitAsync();
                // Exited can come before the last output lines; this waits for the end of both streams.
                process.WaitForExit();

                LogString($"PlcServiceCli exited with code {process.ExitCode}");
               
                exitCode = process.ExitCode;
                process.Close();
            }

            // When the CLI wrote to standard error, that text is returned as Json and the standard
            // output is dropped.
            if (error.Length > 0)

            {
                return new PlcServiceResponse(exitCode.Value, error.ToString());
            }
            else
            {
                // Output lines joined without separators, so a JSON document split over several
                // lines still parses as one.
                string sResult = result.ToString();    
                return new PlcServiceResponse(exitCode.Value, sResult);
            }
        }
    }
}
