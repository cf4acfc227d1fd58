using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace TrayServer
{
    /// <summary>
    /// Component versions of devices by MAC address, kept in %APPDATA%/TrayServer/ComponentVersions.json.
    /// </summary>
    public static class ComponentVersionRegistry
    {
        public static string FileName => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "TrayServer", "ComponentVersions.json");

        public static Dictionary<string, Dictionary<string, string>> Versions { get; private set; } =
            new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Loads the stored versions; without a file the registry stays empty.
        /// </summary>
        public static void Restore()
        {
            if (File.Exists(FileName))
            {
                Versions = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(FileName))
                           ?? new Dictionary<string, Dictionary<string, string>>();
            }
        }
    }
}
