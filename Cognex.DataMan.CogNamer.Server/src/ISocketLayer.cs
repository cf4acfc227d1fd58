/*
 * Declares a disposable transport bound to a Port. It raises packet-arrival and interface-change
 * events and sends a CogNamerPacket either to one IPEndPoint or as a broadcast on a
 * NetworkInterfaceInfo's logical or physical subnet. Each send returns a bool.
 */
using Cognex.DataMan.CogNamer.Common;
using System;
using System.Collections.Generic;
using System.Net;

namespace Cognex.DataMan.CogNamer.Server
{
    public interface ISocketLayer : IDisposable
    {
        event EventHandler<CogNamerPacketArrivedEventArgs> PacketArrived;
        event EventHandler<NetworkInterfacesChangedEventArgs> NetworkInterfacesChanged;

        int Port { get; }
        IEnumerable<NetworkInterfaceInfo> AvailableNetworkInterfaces { get; }

        void Start();
        void Stop();
        bool SendUnicastPacket(CogNamerPacket packet, IPEndPoint targetEP);
        bool BroadcastPacketOnLogicalSubnet(CogNamerPacket packet, NetworkInterfaceInfo targetInterface);
        bool BroadcastPacketOnPhysicalSubnet(CogNamerPacket packet, NetworkInterfaceInfo targetInterface);
    }
}
