using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading;
using JallaFenBox;
using TorvoTo.JallaFen.Api.Connection;
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;
using TorvoTo.JallaFen.Api.ResponseMessages;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JallaFen.Tests
{
    /// <summary>
    /// A connector joined to a box stand-in, collecting what the port delivers.
    /// </summary>
    public sealed class Host : IDisposable
    {
        public readonly BoxDevice Box = new BoxDevice();
        public Connector Connector;
        private readonly List<ResponseMessage> responses = new List<ResponseMessage>();
        private readonly List<IDisposable> owned = new List<IDisposable>();

        public IPort Port => Connector.SelectedConnectionInterface.SelectedConnection;

        public static Host OverTcp()
        {
            var host = new Host();
            var link = new TcpLink(host.Box, IPAddress.Loopback, 0);
            host.owned.Add(link);
            host.Connector = new Connector(InterfaceType.Ethernet);
            host.Connector.EthernetConnectionInterface.IPAddressStr = "127.0.0.1";
            host.Connector.EthernetConnectionInterface.EthernetPort = (ushort)link.Port;
            host.Connect();
            return host;
        }

        public Host Own(IDisposable d)
        {
            owned.Add(d);
            return this;
        }

        public void Connect()
        {
            Assert.True(Connector.Connect().Result);
            Port.ResponseReceived += r => { lock (responses) { responses.Add(r); Monitor.PulseAll(responses); } };
        }

        public T Ask<T>(RequestMessage request, Func<T, bool> match = null) where T : ResponseMessage
        {
            request.SendTo(Port);
            return Next(match);
        }

        /// <summary>Takes the first collected response of type T (that matches), waiting up to 3 s.</summary>
        public T Next<T>(Func<T, bool> match = null) where T : ResponseMessage
        {
            var watch = Stopwatch.StartNew();
            lock (responses)
            {
                while (true)
                {
                    var found = responses.OfType<T>().FirstOrDefault(r => match == null || match(r));
                    if (found != null)
                    {
                        responses.Remove(found);
                        return found;
                    }
                    var left = 3000 - (int)watch.ElapsedMilliseconds;
                    Assert.True(left > 0, $"no {typeof(T).Name} arrived");
                    Monitor.Wait(responses, left);
                }
            }
        }

        public void Dispose()
        {
            Connector?.Disconnect();
            foreach (var d in owned) d.Dispose();
        }
    }
}
