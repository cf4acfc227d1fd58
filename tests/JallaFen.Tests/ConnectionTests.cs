using System;
using System.Net;
using System.Threading;
using JallaFenBox;
using TorvoTo.JallaFen.Api;
using TorvoTo.JallaFen.Api.Connection;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;
using TorvoTo.JallaFen.Api.ResponseMessages.Miscellaneous;
using TorvoTo.JallaFen.Api.ResponseMessages.ProductInformation;
using Xunit;

namespace JallaFen.Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void TcpLinkReadsProductInformationAndDisconnects()
        {
            using (var host = Host.OverTcp())
            {
                Assert.True(host.Connector.IsConnected);

                var sw = host.Ask<ReadSoftwareInfoResponseMessage>(new ReadSoftwareInfoRequestMessage());
                Assert.Equal((2, 7), (sw.FwVersionMajor, sw.FwVersionMinor));

                var hw = host.Ask<ReadHardwareInfoResponseMessage>(new ReadHardwareInfoRequestMessage());
                Assert.Equal((1, 2, 0x464A), (hw.HwId, hw.VariantId, hw.ProductId));
                Assert.Equal((1, 3), (hw.HwVersionMajor, hw.HwVersionMinor));

                var sn = host.Ask<ReadSerialNumberResponseMessage>(new ReadSerialNumberRequestMessage());
                Assert.Equal(20240117u, sn.SerialNumber);

                host.Connector.Disconnect();
                Assert.False(host.Connector.IsConnected);
            }
        }

        [Fact]
        public void LinkClosedByTheBoxDisconnects()
        {
            using (var host = new Host())
            {
                var link = new TcpLink(host.Box, IPAddress.Loopback, 0);
                host.Own(link).Connector = new Connector(InterfaceType.Ethernet);
                host.Connector.EthernetConnectionInterface.IPAddressStr = "127.0.0.1";
                host.Connector.EthernetConnectionInterface.EthernetPort = (ushort)link.Port;
                host.Connect();
                host.Ask<ReadSoftwareInfoResponseMessage>(new ReadSoftwareInfoRequestMessage());
                var disconnected = new ManualResetEventSlim();
                host.Connector.Disconnected += disconnected.Set;

                link.Dispose();
                Assert.True(disconnected.Wait(3000));
                Assert.False(host.Connector.IsConnected);
            }
        }

        [Fact]
        public void TwentyReconnectsOnOneConnectorAllAnswer()
        {
            using (var host = Host.OverTcp())
            {
                for (int i = 0; i < 20; i++)
                {
                    host.Connector.Disconnect();
                    Assert.True(host.Connector.Connect().Result);
                    System.Threading.Thread.Sleep(50);
                    host.Ask<ReadSoftwareInfoResponseMessage>(new ReadSoftwareInfoRequestMessage());
                    Assert.True(host.Connector.IsConnected);
                }
            }
        }
    }
}
