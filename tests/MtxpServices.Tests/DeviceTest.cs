using System;
using System.Net;
using Brarivik.Protocols.Mtxp.Connector;
using Brarivik.Protocols.Mtxp.Connector.Interface;
using MtxpDevice;

// DebusService keeps its received messages in one static collection, as one download runs at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace MtxpServices.Tests
{
    /// <summary>An MTXP device stand-in on a free loopback port and a connector opened to it as programs open it.</summary>
    public abstract class DeviceTest : IDisposable
    {
        protected readonly MtxpDeviceServer _device = new MtxpDeviceServer();
        protected readonly IMtxpConnector _mtxp;

        protected DeviceTest()
        {
            var port = _device.ListenTcp(IPAddress.Loopback, 0);
            _mtxp = MtxpConnector.OpenConnector($"type:ETHERNET;address:127.0.0.1;port:{port}");
            _mtxp.Connect();
        }

        public virtual void Dispose()
        {
            _mtxp.Dispose();
            _device.Dispose();
        }
    }
}
