using System;

namespace RestService.Controller
{
    /// <summary>
    /// Controller of the serial-port routes (api/serialport/...); the tray shows its notifications.
    /// </summary>
    public class SerialPortController : BaseController
    {
        public static event Action<string> Notification;
    }
}
