using System;
using System.Threading.Tasks;
using IOLinkMasterService.Model;

namespace IOLinkMasterService
{
    /// <summary>
    /// Which master the tray server talks to: the IO-Link USB master or its simulation.
    /// </summary>
    public enum IolinkServiceType
    {
        UsbMaster,
        Mock
    }

    /// <summary>
    /// Base of the IO-Link master services. ServiceType picks the one Create returns.
    /// </summary>
    public abstract class BaseIoLinkService
    {
        public static IolinkServiceType ServiceType { get; set; } = IolinkServiceType.UsbMaster;

        public static BaseIoLinkService Create()
        {
            return ServiceType == IolinkServiceType.Mock ? (BaseIoLinkService)new IoLinkMockService() : new IoLinkService();
        }

        public ConnectionState State { get; private set; } = ConnectionState.MasterDisconnected;

        public bool IsConnected => State == ConnectionState.Connected;

        public abstract Task<bool> Connect();

        public virtual void Disconnect()
        {
            SetState(ConnectionState.MasterDisconnected, null);
        }

        /// <summary>
        /// Records the state and master version and reports them through IoLinkService.ServiceStartStopped.
        /// </summary>
        protected void SetState(ConnectionState state, string masterVersion)
        {
            State = state;
            IoLinkService.MasterVersion = masterVersion;
            IoLinkService.OnServiceStartStopped(state);
        }
    }

    /// <summary>
    /// The IO-Link USB master. It is reached through the vendor's Windows USB driver, which this
    /// system does not have, so no master is ever found here.
    /// </summary>
    public class IoLinkService : BaseIoLinkService
    {
        /// <summary>
        /// Version of the connected master; null while none is connected.
        /// </summary>
        public static string MasterVersion { get; internal set; }

        public static event Action<ConnectionState> ServiceStartStopped;

        internal static void OnServiceStartStopped(ConnectionState state)
        {
            ServiceStartStopped?.Invoke(state);
        }

        public override Task<bool> Connect()
        {
            SetState(ConnectionState.MasterDisconnected, null);
            return Task.FromResult(false);
        }
    }
}
