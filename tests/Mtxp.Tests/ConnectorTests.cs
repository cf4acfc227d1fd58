using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading.Tasks;
using Brarivik.Protocols.Mtxp.Connector;
using Brarivik.Protocols.Mtxp.Connector.Enums;
using Brarivik.Protocols.Mtxp.Connector.Exceptions;
using Brarivik.Protocols.Mtxp.Connector.Interface;
using Brarivik.Protocols.Mtxp.FrameConverter;
using MtxpDevice;
using Xunit;

namespace Mtxp.Tests
{
    public class ConnectorTests : IDisposable
    {
        readonly MtxpDeviceServer _device = new MtxpDeviceServer();
        readonly IMtxpConnector _mtxp;

        public ConnectorTests()
        {
            var port = _device.ListenTcp(IPAddress.Loopback, 0);
            _mtxp = MtxpConnector.OpenConnector($"type:ETHERNET;address:127.0.0.1;port:{port}");
        }

        public void Dispose()
        {
            _mtxp.Dispose();
            _device.Dispose();
        }

        [Fact]
        public async Task OpenConnector_ReadsIdentityVersionsModulesAndInfo()
        {
            _mtxp.Connect();
            Assert.Equal("BL20-E-GW-EN", _mtxp.GetGatewayIdString());
            Assert.Equal(0x0100801Fu, _mtxp.GetGatewayId());
            Assert.Equal(new uint[] { 0x80475000, 0x807A0500 }, _mtxp.GetModuleList());
            Assert.Equal(new byte[] { 1, 4, 0, 0 }, _mtxp.GetGatewayBootVersion());

            var info = await _mtxp.GetMtxpInformationAsync(true);
            Assert.Equal(MtxpResponseStatus.Success, info.Status);
            Assert.Equal("16810015", info.Data.OnlineId);
            Assert.Equal("8406864", info.Data.ModuleId1);
            Assert.Equal("000746112233", info.Data.Mac);
            Assert.Equal("3.2.1.0", info.Data.Version);
            Assert.Equal("BL20-E-GW-EN", info.Data.DeviceType);

            Assert.Equal(6814100u, await _mtxp.GetOrderNumberAsync());
            var protocols = await _mtxp.GetActiveProtocols(PhysicalAddress.Parse("000746112233"));
            Assert.Equal(new[] { FieldBusProtocol.EthernetIp, FieldBusProtocol.Profinet, FieldBusProtocol.Webserver }, protocols.Data.ToArray());
        }

        [Fact]
        public async Task SetObj_ReadsBack_AndRawServiceAndRawBlockReachTheDevice()
        {
            _mtxp.Connect();
            await _mtxp.SetProfinetNameAsync("line-7");
            Assert.Equal("line-7", (await _mtxp.GetProfinetNameAsync()).TrimEnd('\0'));
            _mtxp.SetArgeeLockbit(true);
            Assert.True(_mtxp.GetArgeeLockbit());

            _mtxp.DoService(MtxpServiceId.SetGatewayOperatingMode, new byte[] { 0 });
            Assert.Equal(0, _mtxp.GetGatewayOperationMode());

            var converter = new MtxpFrameConverter();
            _mtxp.WriteRawBlock(converter.ConvertMtxpFrameToByteArray(converter.CreateMtxpFrame((ushort)MtxpServiceId.GetGatewayCurrentSystemTime, new byte[0])));
            var reply = converter.ConvertByteArrayToMtxpFrame(_mtxp.ReadRawBlock(11));
            Assert.True(reply.CrcValid);
            Assert.Equal(MtxpFrame.ResponseStatusType.Ok, reply.ResponseStatus);
            Assert.Equal(4, reply.DataLength);
        }

        [Theory]
        [InlineData(MtxpServiceId.GetStatistics, typeof(BrarivikUnknownCommandException))]
        [InlineData(MtxpServiceId.SrvObjGet, typeof(BrarivikProtocolException))]
        public void ReplyFlags_BecomeTheirExceptions(MtxpServiceId service, Type expected)
        {
            // The device does not know the service (0x8000), or fails it for an unknown object (0xC000).
            _mtxp.Connect();
            var ex = Assert.ThrowsAny<BrarivikException>(() => _mtxp.DoService(service, new byte[] { 0x99, 0x99, 0x99, 0, 0, 0, 1, 0 }));
            Assert.Equal(expected, ex.GetType());
        }

        [Fact]
        public void Ethernet_ReadsAReplyThatArrivesInTwoParts()
        {
            var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task.Run(() =>
            {
                using (var client = listener.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    var request = new byte[256];
                    var reply = _device.Process(request.Take(stream.Read(request, 0, request.Length)).ToArray());
                    // The header and three data bytes come first, the rest 100 ms later.
                    stream.Write(reply, 0, 8);
                    System.Threading.Thread.Sleep(100);
                    stream.Write(reply, 8, reply.Length - 8);
                }
            });
            using (var mtxp = MtxpConnector.OpenConnector($"type:ETHERNET;address:127.0.0.1;port:{((IPEndPoint)listener.LocalEndpoint).Port}"))
            {
                mtxp.Connect();
                Assert.Equal("BL20-E-GW-EN", mtxp.GetGatewayIdString());
            }
            listener.Stop();
        }

        [Fact]
        public void PrivilegedMode_NamesTheClient()
        {
            _mtxp.Connect();
            _mtxp.EnterPrivilegedMode("tester");
            Assert.Equal("tester", _mtxp.GetPrivilegedName());
        }

        [Theory]
        [InlineData("password", "password", 1, 3)]
        [InlineData("password", "readonly", 255, 2)]
        [InlineData("password", "wrong", 255, 0)]
        [InlineData("", "anything", 2, 0)]
        public async Task LoginCheckAndUserLevel(string devicePassword, string password, int login, int level)
        {
            _device.State.Password = devicePassword;
            Assert.Equal(login, await _mtxp.CheckLoginAsync(password));
            Assert.Equal(level, await _mtxp.GetAgreeUserLevelAsync(password));
            Assert.Equal(0, _device.State.LoginResult);
        }
    }
}
