/*
 * Offers two independent checks for whether something named is installed on Windows.
 * DoesDriverExist queries WMI for every signed Plug and Play driver and compares each DeviceName
 * with the given text. DoesDriverExistCmd runs "sc query" with the quoted name and takes a zero
 * exit code as found. Neither method keeps state between calls.
 */
using System;
using System.Diagnostics;
using System.Management;
using Brarivik.Common.Logging;

namespace Brarivik.Protocols.Dcp.Helper
{
    public class WindowsDriverHelper
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WindowsDriverHelper));

        public bool DoesDriverExist(string searchedDriverName)
        {
            log.Debug("Beginning of DoesDriverExist(" + searchedDriverName + ")");

            bool driverFound = false;
            ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM Win32_PnPSignedDriver"); // Win32_PnPSignedDriver returns all locally installed driver on the system
            foreach (var driver in mos.Get())
            {
                object deviceName = ((ManagementObject)driver)?.GetPropertyValue("DeviceName"); //returns name of the driver
                if (deviceName != null)
                {
                    log.Debug(deviceName.ToString()); // search only by DeviceName, there could also be a display name but it is not relevant here
                    // Exact, case-sensitive match on the whole name; the loop stops at the first
                    // hit.
                    if (deviceName.ToString() == searchedDriverName)
                    {
                        driverFound = true;
                        break;
                    }
                }
            }

            log.Debug("Return value of DoesDriverExist = " + driverFound);
            return driverFound;
        }

        public bool DoesDriverExistCmd(string searchedDriverName)
        {
            log.Debug("Beginning of DoesDriverExistCmd(" + searchedDriverName + ")");

            // Quotes are stripped so the name cannot close the surrounding quotes; a null name
            // produces query "".
            string arguments = "query \"" + searchedDriverName?.Replace("\"", "") + "\"";
            ProcessStartInfo processStartInfo = new ProcessStartInfo("sc", arguments) { RedirectStandardOutput = true, UseShellExecute = false, CreateNoWindow = true };

            Process process = new Process { StartInfo = processStartInfo };
            try
            {
                process.Start();
            }
            catch (Exception e)
            {
                log.Error("Starting process failed in DoesDriverExistCmd(" + searchedDriverName + ")");
                log.Error(e.Message);
                throw;
            }

            try
            {
                // Output is drained before waiting because a redirected output pipe that fills up
                // can block the child process so it never exits.
                process.StandardOutput.ReadToEnd();
            }
            catch (Exception e)
            {
                log.Error("process.StandardOutput.ReadToEnd() failed in DoesDriverExistCmd(" + searchedDriverName + ")");
                log.Error(e.Message);
                throw;
            }

            process.WaitForExit();

            // sc returns 0 only when the query succeeded, so any error code, such as an unknown
            // name, gives false.
            bool driverExists = process.ExitCode == 0;
            log.Debug("Result of DoesDriverExistCmd = " + driverExists);
            return driverExists;
        }
    }
}
