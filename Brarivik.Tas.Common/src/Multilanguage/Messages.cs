using System.Globalization;
using System.Resources;

namespace Multilanguage
{
    /// <summary>
    /// The texts of Messages.resx (English) and Messages.de.resx (German) by key. CommandLineParser reads
    /// the Helptext* properties through ResourceType.
    /// </summary>
    public class Messages
    {
        private static ResourceManager _resourceManager;

        public static ResourceManager ResourceManager => _resourceManager ?? (_resourceManager = new ResourceManager("Multilanguage.Messages", typeof(Messages).Assembly));

        /// <summary>
        /// Null follows the current UI culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        public static string HelptextDisplayHelp => ResourceManager.GetString("HelptextDisplayHelp", Culture);
        public static string HelptextWebRoot => ResourceManager.GetString("HelptextWebRoot", Culture);
        public static string HelptextServerUrl => ResourceManager.GetString("HelptextServerUrl", Culture);
        public static string HelptextNetworkTimeout => ResourceManager.GetString("HelptextNetworkTimeout", Culture);
        public static string HelptextDeviceList => ResourceManager.GetString("HelptextDeviceList", Culture);
        public static string HelptextNumberOfThreadsInIBTPScan => ResourceManager.GetString("HelptextNumberOfThreadsInIBTPScan", Culture);
        public static string HelptextLogFile => ResourceManager.GetString("HelptextLogFile", Culture);
        public static string HelptextLogLevel => ResourceManager.GetString("HelptextLogLevel", Culture);
        public static string HelptextLogSize => ResourceManager.GetString("HelptextLogSize", Culture);
        public static string HelptextIBTPScanTimeout => ResourceManager.GetString("HelptextIBTPScanTimeout", Culture);
        public static string HelptextLocale => ResourceManager.GetString("HelptextLocale", Culture);
        public static string HelpTextDhcpEnabled => ResourceManager.GetString("HelpTextDhcpEnabled", Culture);
        public static string HelptextAdapters => ResourceManager.GetString("HelptextAdapters", Culture);
        public static string HelptextConfigureFirewall => ResourceManager.GetString("HelptextConfigureFirewall", Culture);
        public static string HelptextEnableSimulation => ResourceManager.GetString("HelptextEnableSimulation", Culture);
        public static string HelptextSimDeviceId => ResourceManager.GetString("HelptextSimDeviceId", Culture);
        public static string HelptextSimVendorId => ResourceManager.GetString("HelptextSimVendorId", Culture);
        public static string HelptextSimIolinkVersion => ResourceManager.GetString("HelptextSimIolinkVersion", Culture);
        public static string labelAbout => ResourceManager.GetString("labelAbout", Culture);
        public static string labelExit => ResourceManager.GetString("labelExit", Culture);
        public static string labelNotConnected => ResourceManager.GetString("labelNotConnected", Culture);
        public static string labelOpenInBrowser => ResourceManager.GetString("labelOpenInBrowser", Culture);
        public static string labelOpenLogFile => ResourceManager.GetString("labelOpenLogFile", Culture);
        public static string labelSimulateUsbMaster => ResourceManager.GetString("labelSimulateUsbMaster", Culture);
        public static string msgAjaxLoginNotSupported => ResourceManager.GetString("msgAjaxLoginNotSupported", Culture);
        public static string msgApplicationAlreadyStarted => ResourceManager.GetString("msgApplicationAlreadyStarted", Culture);
        public static string msgApplicationFailedToStart => ResourceManager.GetString("msgApplicationFailedToStart", Culture);
        public static string msgApplicationFailedWithException => ResourceManager.GetString("msgApplicationFailedWithException", Culture);
        public static string msgArgeeNoName => ResourceManager.GetString("msgArgeeNoName", Culture);
        public static string msgArgeeScanFailed => ResourceManager.GetString("msgArgeeScanFailed", Culture);
        public static string msgArgeeScanNotCompleted => ResourceManager.GetString("msgArgeeScanNotCompleted", Culture);
        public static string msgArgeeScanRetrievingInfo => ResourceManager.GetString("msgArgeeScanRetrievingInfo", Culture);
        public static string msgArgeeScanStarted => ResourceManager.GetString("msgArgeeScanStarted", Culture);
        public static string msgArgeeScanSuccessful => ResourceManager.GetString("msgArgeeScanSuccessful", Culture);
        public static string msgBeepScanFailed => ResourceManager.GetString("msgBeepScanFailed", Culture);
        public static string msgBeepScanNotCompleted => ResourceManager.GetString("msgBeepScanNotCompleted", Culture);
        public static string msgBeepScanRetrievingInfo => ResourceManager.GetString("msgBeepScanRetrievingInfo", Culture);
        public static string msgBeepScanStarted => ResourceManager.GetString("msgBeepScanStarted", Culture);
        public static string msgBeepScanSuccessful => ResourceManager.GetString("msgBeepScanSuccessful", Culture);
        public static string msgBrowserNotStarted => ResourceManager.GetString("msgBrowserNotStarted", Culture);
        public static string msgCodesysScanFailed => ResourceManager.GetString("msgCodesysScanFailed", Culture);
        public static string msgCodesysScanRetrievingInfo => ResourceManager.GetString("msgCodesysScanRetrievingInfo", Culture);
        public static string msgCodesysScanScanCodesysFirst => ResourceManager.GetString("msgCodesysScanScanCodesysFirst", Culture);
        public static string msgCodesysScanStarted => ResourceManager.GetString("msgCodesysScanStarted", Culture);
        public static string msgCodesysScanSuccessful => ResourceManager.GetString("msgCodesysScanSuccessful", Culture);
        public static string msgCouldNotDisplayLogfile => ResourceManager.GetString("msgCouldNotDisplayLogfile", Culture);
        public static string msgDiagnoseScanNotCompleted => ResourceManager.GetString("msgDiagnoseScanNotCompleted", Culture);
        public static string msgFirewallApplicationBlockedRestart => ResourceManager.GetString("msgFirewallApplicationBlockedRestart", Culture);
        public static string msgFirewallConfiguredAutomatically => ResourceManager.GetString("msgFirewallConfiguredAutomatically", Culture);
        public static string msgFirewallContinue => ResourceManager.GetString("msgFirewallContinue", Culture);
        public static string msgFirewallExit => ResourceManager.GetString("msgFirewallExit", Culture);
        public static string msgFirmwareErrorDuringDownload => ResourceManager.GetString("msgFirmwareErrorDuringDownload", Culture);
        public static string msgNetworkScanErrorWhileRetrievingMac => ResourceManager.GetString("msgNetworkScanErrorWhileRetrievingMac", Culture);
        public static string msgNetworkScanNotCompleted => ResourceManager.GetString("msgNetworkScanNotCompleted", Culture);
        public static string msgSessionInvalid => ResourceManager.GetString("msgSessionInvalid", Culture);
        public static string msgSimulationSwitchOff => ResourceManager.GetString("msgSimulationSwitchOff", Culture);
        public static string msgSimulationSwitchOn => ResourceManager.GetString("msgSimulationSwitchOn", Culture);
        public static string msgUsbMasterConnected => ResourceManager.GetString("msgUsbMasterConnected", Culture);
        public static string msgUsbMasterDisconnected => ResourceManager.GetString("msgUsbMasterDisconnected", Culture);
        public static string msgUsbMasterNoDevice => ResourceManager.GetString("msgUsbMasterNoDevice", Culture);
    }
}
