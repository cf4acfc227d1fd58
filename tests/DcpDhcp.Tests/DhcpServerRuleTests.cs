using System.Linq;
using System.Net;
using Brarivik.Tas.Dhcp.Service;
using Xunit;

namespace DcpDhcp.Tests
{
    public class DhcpServerRuleTests
    {
        private static byte[] Message(byte type, byte client, string requested = null, string server = null)
        {
            var p = new byte[240];
            p[0] = 1; p[1] = 1; p[2] = 6; p[4] = client;
            p[28] = 0x02; p[33] = client;
            new byte[] { 99, 130, 83, 99 }.CopyTo(p, 236);
            var options = new System.Collections.Generic.List<byte> { 53, 1, type };
            if (requested != null)
                options.AddRange(new byte[] { 50, 4 }.Concat(IPAddress.Parse(requested).GetAddressBytes()));
            if (server != null)
                options.AddRange(new byte[] { 54, 4 }.Concat(IPAddress.Parse(server).GetAddressBytes()));
            options.Add(255);
            return p.Concat(options).ToArray();
        }

        /// <summary>
        /// "OFFER 127.0.0.2", "ACK …", "NAK 0.0.0.0", or "none".
        /// </summary>
        private static string Answer(DhcpServer server, byte[] message)
        {
            byte[] reply = server.Answer(message, out _);
            if (reply == null)
                return "none";
            string type = reply[242] == 2 ? "OFFER" : reply[242] == 5 ? "ACK" : reply[242] == 6 ? "NAK" : "?";
            return type + " " + new IPAddress(reply.Skip(16).Take(4).ToArray());
        }

        [Fact]
        public void AddressesGoToOneClientAtATime()
        {
            var assigned = new System.Collections.Generic.Dictionary<string, DhcpLease>
            {
                ["02-00-00-00-00-09"] = new DhcpLease { Mac = "02-00-00-00-00-09", Ip = IPAddress.Parse("127.0.0.3"), SubnetMask = IPAddress.Parse("255.0.0.0"), Assigned = true }
            };
            var server = new DhcpServer(IPAddress.Loopback, 600, assigned);

            Assert.Equal("OFFER 127.0.0.2", Answer(server, Message(1, 1)));
            Assert.Equal("ACK 127.0.0.2", Answer(server, Message(3, 1, "127.0.0.2", "127.0.0.1")));
            Assert.Equal("OFFER 127.0.0.4", Answer(server, Message(1, 2, "127.0.0.2")));
            Assert.Equal("NAK 0.0.0.0", Answer(server, Message(3, 2, "127.0.0.2", "127.0.0.1")));
            Assert.Equal("none", Answer(server, Message(3, 2, "127.0.0.5", "127.0.0.99")));
            Assert.Equal("OFFER 127.0.0.3", Answer(server, Message(1, 9, "127.0.0.2")));
            Assert.Equal("none", Answer(server, Message(7, 1)));
            Assert.Equal("OFFER 127.0.0.2", Answer(server, Message(1, 2, "127.0.0.2")));
        }
    }
}
