using System;
using System.Threading.Tasks;
using IOLinkMasterService;
using IOLinkMasterService.Model;
using RestService.Controller;

namespace RestService
{
    /// <summary>
    /// Starts and stops the IO-Link master service of the kind BaseIoLinkService.ServiceType names.
    /// </summary>
    public class UsbMasterController : BaseController
    {
        private static readonly object Sync = new object();
        private static BaseIoLinkService _service;

        /// <summary>
        /// Raised with MasterDisconnected when the service is stopped.
        /// </summary>
        public static event Action<ConnectionState> ServiceStartStopped;

        public static bool ServiceIsConnected()
        {
            lock (Sync)
            {
                return _service != null && _service.IsConnected;
            }
        }

        public static async Task<bool> StartService()
        {
            BaseIoLinkService service;
            lock (Sync)
            {
                service = _service = _service ?? BaseIoLinkService.Create();
            }
            return service.IsConnected || await service.Connect();
        }

        public static void StopService()
        {
            BaseIoLinkService service;
            lock (Sync)
            {
                service = _service;
                _service = null;
            }
            if (service == null)
                return;
            service.Disconnect();
            ServiceStartStopped?.Invoke(ConnectionState.MasterDisconnected);
        }
    }
}
