using System.Collections.Concurrent;
using System.Linq;
using Cognex.DataMan.CogNamer.Common;
using Cognex.DataMan.CogNamer.Logging;
using Cognex.DataMan.CogNamer.Server;
using Xunit;

namespace CogNamer.Tests
{
    public class NetworkInterfaceTests
    {
        [Fact]
        public void InterfaceListAndChangeEventFollowAnInterfaceComingAndGoing()
        {
            CogNamerEnvironment.Logger = new ConsoleLogger(LogLevel.Error);
            var changes = new BlockingCollection<NetworkInterfacesChangedEventArgs>();
            using (var server = new CogNamerServer(new SocketLayer(PeerFixture.Port + 1, new NetworkInterfaceManager(null), true), new PacketProcessorManager()))
            {
                server.NetworkInterfacesChanged += (s, e) => changes.Add(e);
                server.Start();

                string name;
                using (var veth = new VethPair())
                {
                    name = veth.RootEnd;
                    Assert.True(changes.TryTake(out var added, 10000));
                    var info = Assert.Single(added.NewInterfaces, i => i.Name == name);
                    Assert.Equal(veth.RootAddress, info.IpAddress.ToString());
                    Assert.Equal("255.255.255.0", info.SubnetMask.ToString());
                    Assert.Contains(server.AvailableNetworkInterfaces, i => i.Name == name);
                }

                Assert.True(changes.TryTake(out var removed, 10000));
                Assert.Contains(removed.RemovedInterfaces, i => i.Name == name);
                Assert.DoesNotContain(server.AvailableNetworkInterfaces, i => i.Name == name);
            }
        }
    }
}
