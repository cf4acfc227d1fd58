namespace RestService.Controller
{
    /// <summary>
    /// Settings of the pass-through to an opened device's web pages.
    /// </summary>
    public class ProxyController : BaseController
    {
        /// <summary>
        /// Name of the cookie that holds the opened device's URL.
        /// </summary>
        public const string DeviceCookie = "DeviceUrl";

        /// <summary>
        /// Timeout in ms of the calls to the device (--timeout).
        /// </summary>
        public static int NetworkTimeout { get; set; } = 4000;
    }
}
