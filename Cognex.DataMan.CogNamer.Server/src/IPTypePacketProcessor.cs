using Cognex.DataMan.CogNamer.Common;
using System;
using System.Net;
using System.Threading;

namespace Cognex.DataMan.CogNamer.Server
{
    /// <summary>
    /// Waits for one reply to a request of a given command type from the device with a given IP
    /// address. It is finished by the first matching reply or when its timeout passes, whichever
    /// comes first.
    /// </summary>
    public class IPTypePacketProcessor : IPacketProcessor
    {
        private ManualResetEvent _processorCompletedEvent;
        private PacketInfo _packetInfo;

        private readonly int _expiresAt;
        private readonly CommandType _commandType;
        private readonly IPAddress _targetIPAddress;
        private readonly int _timeout;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="commandType">Command (request) packet type that this packet processing object waits response packets to.</param>
        /// <param name="targetIPAddress">The response packets that this packet processing object accepts must have this IP address.</param>
        /// <param name="timeout">Response packet processing timeout.</param>
        public IPTypePacketProcessor(CommandType commandType, IPAddress targetIPAddress, int timeout)
        {
            _timeout = timeout;
            // Deadline in Environment.TickCount milliseconds. For example, TickCount 5000 with
            // timeout 2000 gives 7000, and IsExpired turns true from 7001 on.
            _expiresAt = Environment.TickCount + timeout;
            _commandType = commandType;
            _targetIPAddress = targetIPAddress;
            // Starts unsignalled. It is set by the first accepted reply and never reset, so this
            // object serves a single reply.
            _processorCompletedEvent = new ManualResetEvent(false);
        }

        public CommandType CommandType
        {
            get { return _commandType; }
        }

        public IPAddress IPAddress
        {
            get { return _targetIPAddress; }
        }

        public string Description
        {
            get { return $"{_commandType} reply from IP {_targetIPAddress}"; }
        }

        public int Timeout
        {
            get
            {
                return _timeout;
            }
        }

        /// <summary>
        /// Processes complete packet.
        /// </summary>
        /// <param name="packetInfo">Structure describing received packet.</param>
        /// <returns>False if packet was not processed.</returns>
        public bool ProcessResponsePacket(PacketInfo packetInfo)
        {
            //The packet must be a proper response to the command posted by this 
            //processor and it's IP address must be same as the targeted one.
            if (packetInfo.Packet.IsResponsePacketTo(_commandType) &&
                packetInfo.Packet.ExtractIPAddress().Equals(_targetIPAddress))
            {
                //packetInfo must be assigned before signalling completed event
                _packetInfo = packetInfo;

                //Unblock client calling GetResponsePacket()
                _processorCompletedEvent.Set();

                return true; //Packet has been processed
            }
            else
            {
                return false; //Packet hasn't been processed
            }
        }

        /// <summary>
        /// Checks if packet processing has already been completed.
        /// </summary>
        /// <returns>True if processing has been completed.</returns>
        public bool IsCompleted()
        {
            // A zero wait polls the event without blocking. Once a reply has been accepted this
            // stays true for the rest of the object's life.
            return _processorCompletedEvent.WaitOne(0, false);
        }

        /// <summary>
        /// Checks if timeout has expired waiting response packet.
        /// </summary>
        /// <returns>True if timeout has expired waiting response packet.</returns>
        public bool IsExpired()
        {
            // Strictly-less comparison: at exactly the deadline tick the processor is not yet
            // expired.
            return _expiresAt < Environment.TickCount;
        }

        /// <summary>
        /// Waits for complete response packet. If response packet is not received until timeout expires 
        /// then empty packet is returned.
        /// </summary>
        /// <returns>Received complete packet.</returns>
        public PacketInfo GetResponsePacket()
        {
            //Block caller thread waiting packet processing to be completed or timeout to expire
            _processorCompletedEvent.WaitOne(_timeout, false);

            //Return packet received (or empty if none was received within timeout)
            return _packetInfo;
        }
    }
}
