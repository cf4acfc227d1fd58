/*
 * Declares a list of IPacketProcessor objects. Factories create a processor for a command, keyed
 * by MAC, IP or host name, and callers then register it. RunPacketProcessors hands a PacketInfo to
 * the list and returns a bool, and UnregisterExpiredPacketProcessors removes those that have
 * expired.
 */
using Cognex.DataMan.CogNamer.Common;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;

namespace Cognex.DataMan.CogNamer.Server
{
    public interface IPacketProcessorManager
    {
        List<IPacketProcessor> PacketProcessorList { get; }

        IPacketProcessor CreateMacTypePacketProcessor(
            CommandType commandType,
            PhysicalAddress targetDeviceMac,
            int timeout);

        IPacketProcessor CreateIPTypePacketProcessor(
            CommandType commandType,
            IPAddress targetIPAddress,
            int timeout);

        IPacketProcessor CreateHostNameTypePacketProcessor(
            CommandType commandType,
            string targetHostName,
            int timeout);

        void RegisterPacketProcessor(IPacketProcessor packetProcessor);

        void UnregisterExpiredPacketProcessors();

        bool RunPacketProcessors(PacketInfo packetInfo);
    }
}
