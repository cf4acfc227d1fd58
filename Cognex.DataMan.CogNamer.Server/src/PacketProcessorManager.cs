/*
 * Keeps a shared list of processors that wait for reply packets. The factory methods only build
 * MAC, IP or host-name matchers, so the caller must register each one. Each received packet goes
 * through RunPacketProcessors, which offers it to the registered processors in order.
 * UnregisterExpiredPacketProcessors prunes the list, and every method that reads or changes it
 * locks on the list itself.
 */
using Cognex.DataMan.CogNamer.Common;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;

namespace Cognex.DataMan.CogNamer.Server
{
    public class PacketProcessorManager : IPacketProcessorManager
    {
        private readonly List<IPacketProcessor> _packetProcessors;

        public PacketProcessorManager()
        {
            _packetProcessors = new List<IPacketProcessor>();
        }

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public List<IPacketProcessor> PacketProcessorList
        {
            get { return _packetProcessors; }
        }

        //Factory methods
        public IPacketProcessor CreateMacTypePacketProcessor(CommandType commandType, PhysicalAddress targetDeviceMac, int timeout)
        {
            // Construction starts the processor's expiry clock, so a late RegisterPacketProcessor
            // call shortens the wait window.
            return new MacTypePacketProcessor(commandType, targetDeviceMac, timeout);
        }

        public IPacketProcessor CreateIPTypePacketProcessor(CommandType commandType, IPAddress targetIPAddress, int timeout)
        {
            return new IPTypePacketProcessor(commandType, targetIPAddress, timeout);
        }

        public IPacketProcessor CreateHostNameTypePacketProcessor(CommandType commandType, string targetHostName, int timeout)
        {
            return new HostNameTypePacketProcessor(commandType, targetHostName, timeout);
        }

        //Operations on Packet Processors
        public void RegisterPacketProcessor(IPacketProcessor packetProcessor)
        {
            lock (_packetProcessors)
            {
                _packetProcessors.Add(packetProcessor);
            }
        }

        public void UnregisterExpiredPacketProcessors()
        {
            lock (_packetProcessors)
            {
                // Processors that already got their reply are removed as well; a waiter in
                // GetResponsePacket keeps its own reference and still reads the stored packet.
                _packetProcessors.RemoveAll(x => x.IsCompleted() || x.IsExpired());
            }
        }

        /// <summary>
        /// Runs packet processors on received packet.
        /// Synchronized.
        /// </summary>
        /// <param name="packetInfo">Structure containing received packet.</param>
        /// <returns>True if any packet processor correctly processed packet.</returns>
        public bool RunPacketProcessors(PacketInfo packetInfo)
        {
            //Packet processors list accessed by multiple threads
            lock (_packetProcessors)
            {
                foreach (IPacketProcessor p in _packetProcessors)
                {
                    // Skipping completed processors lets a second matching reply reach a later
                    // processor. The first one that accepts the packet stops the loop, so at most
                    // one processor takes each packet.
                    if (p.IsCompleted() == false && p.ProcessResponsePacket(packetInfo))
                    {
                        return true; //Packet was processed by some packet processor
                    }
                }
            }

            // Also returned for an empty list or when no processor's command type and address
            // match.
            return false;
        }
    }
}
