using System;
using System.IO;
using System.Linq;

namespace TrayServer.SysInfo
{
    /// <summary>
    /// Operating system and processor lines for the log header.
    /// </summary>
    public static class SystemInfo
    {
        public static string getOperatingSystemInfo()
        {
            var runtime = Type.GetType("Mono.Runtime") != null ? "Mono" : ".NET Framework " + Environment.Version;
            return string.Format("Operating system: {0} ({1}-bit), {2}", Environment.OSVersion.VersionString,
                Environment.Is64BitOperatingSystem ? 64 : 32, runtime);
        }

        public static string getProcessorInfo()
        {
            var name = Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER");
            if (string.IsNullOrEmpty(name) && File.Exists("/proc/cpuinfo"))
            {
                name = File.ReadLines("/proc/cpuinfo").Where(l => l.StartsWith("model name"))
                    .Select(l => l.Substring(l.IndexOf(':') + 1).Trim()).FirstOrDefault();
            }
            return string.Format("Processor: {0}, {1} cores", name ?? "unknown", Environment.ProcessorCount);
        }
    }
}
