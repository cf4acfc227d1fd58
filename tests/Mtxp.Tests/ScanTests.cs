using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using Brarivik.Common.Types;
using Brarivik.Protocols.Mtxp;
using Brarivik.Protocols.Mtxp.Scan;
using Brarivik.Protocols.Tcp;
using MtxpDevice;
using Xunit;

namespace Mtxp.Tests
{
    public class ScanTests
    {
        [Theory]
        [InlineData(0x0100801Fu, 0x80475000u, "BL20-E-GW-EN")]
        [InlineData(0x0100891Fu, 0x80475000u, "BL20-E-GW-EN")]
        [InlineData(0x01110119u, 0x80475000u, "FXEN-IM16-0001-IP-CS30007")]
        [InlineData(0x01110119u, 0x60574400u, "FXEN-IOM88-0001-IP-CS30007")]
        public void Scheduler_IdentifiesTheDeviceModel(uint gatewayId, uint firstModule, string model)
        {
            // The scan always uses port 58554, so the device gets a loopback address of its own.
            var address = Loopback.NewAddress();
            var state = new MtxpDeviceState { GatewayId = gatewayId, ModuleIds = new List<uint> { firstModule } };
            using (var device = new MtxpDeviceServer(state))
            {
                device.ListenTcp(address, 58554);
                var found = new List<Brarivik.Protocols.Mtxp.Scan.MtxpDevice>();
                var scheduler = new MtxpScanScheduler();
                scheduler.FoundNewMtxpDeviceEventHandler += (s, e) => { lock (found) found.Add(e.MtxpDevice); };
                scheduler.AddJob(new MtxpScan(new TcpCommunication()), PhysicalAddress.Parse("000746112233"), address);
                Loopback.WaitFor(() => { lock (found) return found.Count > 0; });
                scheduler.StopProcessing();

                var result = Assert.Single(found);
                Assert.Equal(model, result.OnlineIdString);
                Assert.Equal(IPAddress.Parse("3.2.1.0"), result.Version);
                Assert.Equal(address, result.IpAddress);
            }
        }

        [Fact]
        public void MtxpCommunication_OverTcpCommunication_UsesTheGivenPort()
        {
            using (var device = new MtxpDeviceServer())
            {
                var port = device.ListenTcp(IPAddress.Loopback, 0);
                IHardwareCommunication tcp = new TcpCommunication();
                Assert.True(tcp.Connect(IPAddress.Loopback, port));
                using (var mtxp = new MtxpCommunication(tcp))
                {
                    var reply = mtxp.Send(0x010B, new byte[0], 100);
                    Assert.True(reply.CrcValid);
                    Assert.Equal(new byte[] { 0x1F, 0x80, 0x00, 0x01 }, reply.Data);
                }
            }
        }
    }
}
