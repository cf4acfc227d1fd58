/*
 * Declares a handler bound to one CommandType, with a Timeout, that takes response packets and
 * reports whether it is completed or expired and which response it holds.
 */
using Cognex.DataMan.CogNamer.Common;

namespace Cognex.DataMan.CogNamer.Server
{
    public interface IPacketProcessor
    {
        CommandType CommandType { get; }
        int Timeout { get; }
        string Description { get; }

        bool ProcessResponsePacket(PacketInfo packetInfo);

        bool IsCompleted();

        bool IsExpired();

        PacketInfo GetResponsePacket();
    }
}
