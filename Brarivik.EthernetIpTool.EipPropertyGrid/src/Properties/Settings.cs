namespace Brarivik.EthernetIpTool.EipPropertyGrid.Properties
{
    /// <summary>
    /// User settings of the control; saved through <see cref="EipPropertyGrid.SaveSettings"/>.
    /// </summary>
    internal sealed class Settings : System.Configuration.ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;
    }
}
