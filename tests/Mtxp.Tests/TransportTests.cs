using System;
using System.IO;
using System.Text;
using Brarivik.Protocols.Mtxp.Connector;
using Brarivik.Protocols.Mtxp.Connector.Adapter;
using MtxpDevice;
using Xunit;

namespace Mtxp.Tests
{
    public class TransportTests
    {
        [Fact]
        public void SerialAdapter_OverPtyPair_ReadsAndWritesTheDevice()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "mtxp-serial-" + Guid.NewGuid().ToString("N"))).FullName;
            var socat = Loopback.Start("socat", $"pty,raw,echo=0,link={dir}/client pty,raw,echo=0,link={dir}/device");
            var device = new MtxpDeviceServer();
            try
            {
                Loopback.WaitFor(() => File.Exists($"{dir}/client") && File.Exists($"{dir}/device"));
                device.ServeSerial($"{dir}/device");
                using (var mtxp = MtxpConnector.OpenConnector($"type:COM;comport:{dir}/client;baudRate:115200"))
                {
                    mtxp.Connect();
                    mtxp.SetGatewayOperationMode(0);
                    Assert.Equal("BL20-E-GW-EN", mtxp.GetGatewayIdString());
                    Assert.Equal(0, mtxp.GetGatewayOperationMode());
                }
                Assert.Equal(0, device.State.OperatingMode);
            }
            finally
            {
                device.Dispose();
                Loopback.Stop(socat);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ProxyAdapter_ThroughLoopbackBroker_ReadsAndWritesTheDevice()
        {
            var address = Loopback.NewAddress().ToString();
            var config = Path.GetTempFileName();
            File.WriteAllText(config, $"listener 1883 {address}\nallow_anonymous true\n");
            var broker = Loopback.Start("mosquitto", $"-c {config}");
            var device = new MtxpDeviceServer();
            try
            {
                Loopback.WaitFor(() => { try { new System.Net.Sockets.TcpClient(address, 1883).Close(); return true; } catch { return false; } });
                device.ServeMqtt(address, "group1", "s3cret", "gateway1");
                using (var mtxp = new GenericMtxpConnector<ComAdapterProxy>(new ComAdapterProxy(address, "client1", "gateway1", "group1", "s3cret")))
                {
                    mtxp.Connect();
                    Assert.Equal("BL20-E-GW-EN", mtxp.GetGatewayIdString());
                    mtxp.SetObj(0x2D0001, 0, Encoding.ASCII.GetBytes("via-proxy"));
                    Assert.Equal("via-proxy", Encoding.ASCII.GetString(mtxp.GetObjAsync(0x2D0001, 0, 1).Result));
                }
            }
            finally
            {
                device.Dispose();
                Loopback.Stop(broker);
                File.Delete(config);
            }
        }
    }
}
