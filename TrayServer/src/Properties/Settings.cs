using System.Configuration;

namespace TrayServer.Properties
{
    /// <summary>
    /// Application settings: the names the program shows and uses for its firewall rules.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Also the product name of the executable, by which a running instance is recognised.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("TAS Tray Server")]
        public string AppName => (string)this["AppName"];

        [ApplicationScopedSetting]
        [DefaultSettingValue("TAS")]
        public string AppNameShort => (string)this["AppNameShort"];
    }
}
