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

                // Test projects that run beside this one add and remove interfaces of their own: wait for the event that names this one.
                NetworkInterfacesChangedEventArgs Next(System.Func<NetworkInterfacesChangedEventArgs, bool> namesIt)
                {
                    NetworkInterfacesChangedEventArgs e;
                    while (changes.TryTake(out e, 10000) && !namesIt(e)) { }
                    return e;
                }

                string name = null;
                using (var veth = new VethPair())
                {
                    name = veth.RootEnd;
                    var added = Next(e => e.NewInterfaces.Any(i => i.Name == name));
                    Assert.NotNull(added);
                    var info = Assert.Single(added.NewInterfaces, i => i.Name == name);
                    Assert.Equal(veth.RootAddress, info.IpAddress.ToString());
                    Assert.Equal("255.255.255.0", info.SubnetMask.ToString());
                    Assert.Contains(server.AvailableNetworkInterfaces, i => i.Name == name);
                }

                var removed = Next(e => e.RemovedInterfaces.Any(i => i.Name == name));
                Assert.NotNull(removed);
                Assert.DoesNotContain(server.AvailableNetworkInterfaces, i => i.Name == name);
            }
        }
    }
}
