using System;
using System.Net;
using System.Net.Http;
using System.Text;
using MtxpDevice;
using Newtonsoft.Json.Linq;
using Xunit;

namespace TrayServer.Tests
{
    /// <summary>
    /// The tray server reads a device (the MTXP stand-in on an address of 127/8 of its own) as its
    /// scan does, and names its type from the gateway list the program ships (gw_db.json).
    /// </summary>
    [Collection("tray")]
    public class DeviceTypeJobTests
    {
        [Fact]
        public void ReadDeviceNamesTheTypeByTheShippedGatewayList()
        {
            var random = new Random();
            var ip = new IPAddress(new byte[] { 127, 24, (byte)random.Next(1, 255), (byte)random.Next(2, 255) });
            using (var device = new MtxpDeviceServer())
            using (var host = new TrayHost($"--serverUrl http://127.0.0.1:{TrayHost.FreePort()}/"))
            {
                device.ListenTcp(ip, 58554);
                var body = "{\"SessionId\":\"" + host.Login("tester") + "\",\"Ip\":\"" + ip + "\"}";
                var info = JObject.Parse(host.Http.PostAsync("api/ibtp/ReadDeviceInfo", new StringContent(body, Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result);
                Assert.Equal("6814100", (string)info["OrderNumber"]);
                Assert.Equal("BL20-E-GW-EN", (string)info["DeviceType"]);
            }
        }
    }
}
