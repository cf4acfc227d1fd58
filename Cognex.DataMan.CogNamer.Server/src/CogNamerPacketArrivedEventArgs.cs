using Cognex.DataMan.CogNamer.Common;
using System;

namespace Cognex.DataMan.CogNamer.Server
{
    /// <summary>
    /// Carries a received packet with how and where it arrived.
    /// </summary>
    public class CogNamerPacketArrivedEventArgs : EventArgs
    {
        public CogNamerPacketArrivedEventArgs(PacketInfo packetInfo)
        {
            PacketInfo = packetInfo;
        }

        public PacketInfo PacketInfo { get; private set; }
    }
}
