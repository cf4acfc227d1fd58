using System;
using System.Net;
using System.Threading;
using Cognex.DataMan.CogNamer.Common;
using Cognex.DataMan.CogNamer.Server;
using Xunit;

namespace CogNamer.Tests
{
    public class CogNamerServerTests : IClassFixture<PeerFixture>
    {
        private readonly PeerFixture _f;
        private readonly IPAddress _peerIp;

        public CogNamerServerTests(PeerFixture fixture)
        {
            _f = fixture;
            _peerIp = IPAddress.Parse(fixture.Veth.PeerAddress);
        }

        [Fact]
        public void IdentifyBroadcastIsAnsweredWithHelloNamingMacIpAndHostName()
        {
            var reply = _f.Server.BroadcastIdentifyPacket(_f.Interface, false, new KnownSystemsList(), _f.HostMac);

            Assert.Equal(CommandType.Hello, reply.Packet.Command);
            Assert.Equal(_f.HostMac, reply.Packet.ExtractMacAddress());
            Assert.Equal(_peerIp, reply.Packet.ExtractIPAddress());
            Assert.Equal(PeerFixture.HostName, reply.Packet.ExtractHostName());
        }

        [Fact]
        public void RequestsGetTheirRepliesMatchedByMacIpOrHostName()
        {
            var byIp = _f.Server.SendUnicastIdentifyPacket(_peerIp, null, waitForResponse: true);
            Assert.Equal(PeerFixture.HostName, byIp.Packet.ExtractHostName());

            var byHostName = _f.Server.BroadcastIdentifyPacket(_f.Interface, true, null, hostName: PeerFixture.HostName);
            Assert.Equal(_f.HostMac, byHostName.Packet.ExtractMacAddress());

            var ipAssign = _f.Server.SendUnicastIPAssignPacket(_peerIp, _f.HostMac, "cam-new", false, IPAddress.Parse("10.20.30.40"),
                IPAddress.Parse("255.255.255.0"), IPAddress.Parse("10.20.30.1"), IPAddress.Any, "lab", "admin", "secret");
            Assert.Equal(CommandType.IPAssign, ipAssign.Packet.Command);
            Assert.Equal(ErrorCode.Success, ipAssign.Packet.Error);
            _f.WaitForHostLine(l => l == "IPASSIGN dhcp=False ip=10.20.30.40 mask=255.255.255.0 host=cam-new");

            Assert.Equal(ErrorCode.Success, _f.Server.SendUnicastRestartPacket(_peerIp, _f.HostMac, "admin", "secret").Packet.Error);
            Assert.Equal(ErrorCode.Success, _f.Server.SendUnicastFlashPacket(_peerIp, _f.HostMac).Packet.Error);
            Assert.Equal(ErrorCode.Success, _f.Server.SendUnicastFactoryResetPacket(_peerIp, _f.HostMac, "admin", "secret").Packet.Error);
        }

        [Theory]
        [InlineData(false, false)]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void BroadcastRequestIsAnsweredTheWayItCame(bool limitedBroadcast, bool requestBroadcastResponse)
        {
            var reply = _f.Server.BroadcastRestartPacket(_f.Interface, limitedBroadcast, _f.HostMac, "admin", "secret", requestBroadcastResponse);

            Assert.Equal(CommandType.Restart, reply.Packet.Command);
            Assert.Equal(ErrorCode.Success, reply.Packet.Error);
            Assert.Equal(_f.HostMac, reply.Packet.ExtractMacAddress());
        }

        [Fact]
        public void ReplyCarriesThePeersErrorAndAnUnknownDeviceGivesNoResponse()
        {
            Assert.Equal(ErrorCode.InvalidPassword, _f.Server.SendUnicastFactoryResetPacket(_peerIp, _f.HostMac, "admin", "wrong").Packet.Error);

            var otherMac = new System.Net.NetworkInformation.PhysicalAddress(new byte[] { 2, 0, 0, 0, 0, 9 });
            Assert.Equal(ErrorCode.NoResponse, _f.Server.BroadcastFlashPacket(_f.Interface, false, otherMac).Packet.Error);
        }

        [Fact]
        public void BootupAndHelloAnnouncementsReachThePeer()
        {
            var bootup = _f.WaitForPacket(p => p.Packet.Command == CommandType.Bootup);
            Assert.Equal(_f.HostMac, bootup.Packet.ExtractMacAddress());
            Assert.Equal(PeerFixture.HostName, bootup.Packet.ExtractHostName());
            Assert.Equal(AddressingType.PhysicalBroadcast, bootup.AddressingType);

            _f.Host.StandardInput.WriteLine("hello");
            var hello = _f.WaitForPacket(p => p.Packet.Command == CommandType.Hello && p.AddressingType == AddressingType.PhysicalBroadcast);
            Assert.Equal(_peerIp, hello.Packet.ExtractIPAddress());
            Assert.Equal("Stand-in", hello.Packet.FindRecord(RecordType.ModelNumber).Text);

            Assert.True(_f.Server.BroadcastHelloPacket(_f.Interface, false, 1, "Tester", "test side", "2.0", "SN-T", "tester", 7, new ServicesList()));
            _f.WaitForHostLine(l => l.StartsWith("RECEIVED Hello LogicalBroadcast") && l.EndsWith("host tester"));
        }

        [Fact]
        public void StoppedServerStartsAgainAndRaisesPackets()
        {
            _f.Server.Stop();
            _f.Server.Start();

            Assert.Equal(PeerFixture.HostName, _f.Server.SendUnicastIdentifyPacket(_peerIp, null, waitForResponse: true).Packet.ExtractHostName());
            using (var hello = new ManualResetEventSlim())
            {
                EventHandler<CogNamerPacketArrivedEventArgs> onPacket = (s, e) => { if (e.PacketInfo.Packet.Command == CommandType.Hello) hello.Set(); };
                _f.Server.PacketArrived += onPacket;
                _f.Host.StandardInput.WriteLine("hello");
                var raised = hello.Wait(15000);
                _f.Server.PacketArrived -= onPacket;
                Assert.True(raised);
            }
        }
    }
}
