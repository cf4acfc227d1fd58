using Cognex.DataMan.CogNamer.Common;
using Cognex.DataMan.CogNamer.Logging;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;

namespace Cognex.DataMan.CogNamer.Server
{
    /// <summary>
    /// Implements CogNamer protocol functionality.
    /// </summary>
    public class CogNamerServer : ICogNamerServer, IDisposable
    {
        #region Private fields

        private const int _retryNumber = 3;

        /// <summary>
        /// Logger object.
        /// </summary>
        private readonly ILogger _logger = CogNamerEnvironment.Logger.ForType<CogNamerServer>();

        /// <summary>
        /// Handles communication between CogNamer server and the outside thread.
        /// </summary>
        private readonly ISocketLayer _socketLayer;

        /// <summary>
        /// Handles initializing packet processors for asynchronous packets.
        /// </summary>
        private readonly IPacketProcessorManager _packetProcessorManager;

        /// <summary>
        /// Thread that raises PacketArrived event asynchronously.
        /// </summary>
        private Thread _packetDispatcherThread;

        /// <summary>
        /// Queue of packets for packet dispatcher thread.
        /// </summary>
        private readonly ConcurrentQueue<PacketInfo> _packetsToDispatch;

        /// <summary>
        /// Unblocks the packet dispatcher thread when a packet to dispatch arrives.
        /// </summary>
        private readonly AutoResetEvent _packetAddedToDispatchQueue;

        /// <summary>
        /// Unblocks the packet dispatcher thread for termination.
        /// </summary>
        private CancellationTokenSource _dispatchThreadCancellationSource;

        /// <summary>
        /// Flag to indicate if _socketLayer and _packetDispatcherThread have been started.
        /// </summary>
        private int _running = 0;

        #endregion Private fields

        public CogNamerServer(ISocketLayer socketLayer, IPacketProcessorManager packetProcessorManager)
        {
            _socketLayer = socketLayer ?? throw new ArgumentNullException(nameof(socketLayer));
            _packetProcessorManager = packetProcessorManager ?? throw new ArgumentNullException(nameof(packetProcessorManager));

            _packetsToDispatch = new ConcurrentQueue<PacketInfo>();
            _packetAddedToDispatchQueue = new AutoResetEvent(initialState: false);

            _dispatchThreadCancellationSource = new CancellationTokenSource();
            // A background thread does not keep the process alive if Stop is never called.
            _packetDispatcherThread = new Thread(PacketDispatcherThread)
            {
                Name = "CogNamerServer Event Dispatcher",
                IsBackground = true
            };

            // By default, packets from this computer's own interfaces are ignored.
            IgnorePacketsFromLocalhost = true;
        }

        /// <summary>
        /// IP addresses and names of all network interfaces on this computer that can be used for communication with devices.
        /// </summary>
        public System.Collections.Generic.IEnumerable<NetworkInterfaceInfo> AvailableNetworkInterfaces
        {
            get { return _socketLayer.AvailableNetworkInterfaces; }
        }

        /// <summary>
        /// If true, server will ignore all packets that were sent by processes on this computer.
        /// </summary>
        public bool IgnorePacketsFromLocalhost { get; set; }

        #region ICogNamerServer members

        public event EventHandler<CogNamerPacketArrivedEventArgs> PacketArrived;

        public event EventHandler<NetworkInterfacesChangedEventArgs> NetworkInterfacesChanged;

        /// <summary>
        /// Starts CogNamerServer by starting the socket layer and the packet dispatcher thread.
        /// </summary>
        public void Start()
        {
            // The compare-and-swap lets only the first of several concurrent Start calls subscribe
            // and start, so handlers are never attached twice. The dispatcher thread object is
            // created in the constructor and again by each Stop, so a later Start can run it.
            if (Interlocked.CompareExchange(ref _running, 1, 0) == 0)
            {
                _socketLayer.PacketArrived += SocketLayer_PacketArrived;
                _socketLayer.NetworkInterfacesChanged += SocketLayer_NetworkInterfacesChanged;

                _socketLayer.Start();

                _packetDispatcherThread.Start();
            }
        }

        /// <summary>
        /// Stops CogNamerServer by stopping the socket layer and the packet dispatcher thread.
        /// </summary>
        public void Stop()
        {
            // Stop only acts after a successful Start. Repeated or concurrent calls do nothing
            // after the first one.
            if (Interlocked.CompareExchange(ref _running, 0, 1) == 1)
            {
                _socketLayer.PacketArrived -= SocketLayer_PacketArrived;
                _socketLayer.NetworkInterfacesChanged -= SocketLayer_NetworkInterfacesChanged;

                // Handlers are detached before the socket layer stops, so no new packets get
                // queued while shutdown is in progress.
                _socketLayer.Stop();

                _logger.Info("Notifying packet dispatcher thread to stop.");
                _dispatchThreadCancellationSource.Cancel();

                _logger.Info("Waiting for the packet dispatcher thread to stop.");
                // Join blocks until the dispatcher loop exits. Stop must therefore not be called
                // from a PacketArrived handler, because that handler runs on the thread being
                // joined.
                _packetDispatcherThread.Join();

                _dispatchThreadCancellationSource = new CancellationTokenSource();
                _packetDispatcherThread = new Thread(PacketDispatcherThread)
                {
                    Name = "CogNamerServer Event Dispatcher",
                    IsBackground = true
                };
            }
        }

        /// <summary>
        /// Stops all listening and sending.
        /// </summary>
        public void Dispose()
        {
            // Stop runs before the socket layer is disposed, so the event handlers are detached
            // and the dispatcher has exited before the sockets go away.
            Stop();

            _socketLayer.Dispose();

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Sends a CogNamer Flash command to the specified device.
        /// </summary>
        public PacketInfo SendUnicastFlashPacket(IPAddress targetDeviceIP, PhysicalAddress targetDeviceMac, bool requestBroadcastResponse = false)
        {
            var requestPacket = CreateFlashPacket(targetDeviceMac, requestBroadcastResponse);

            // We use a retry mechanism here because we want the operation to finish as quickly as possible
            // by using short timeout while still allowing for a moderate amount of packet losses.
            for (int i = 0; i < _retryNumber; i++)
            {
                _logger.Debug($"Sending unicast {requestPacket.Command} packet to {targetDeviceIP}, requestBroadcastResponse = {requestBroadcastResponse}");
                // Each attempt registers a fresh MAC-matched processor and waits up to 1000 ms.
                // With three attempts, the caller waits at most about 3 seconds. If sending fails,
                // null comes back at once and the next attempt starts without waiting.
                var packetInfo = SendPacketAndWaitResponse(requestPacket, targetDeviceIP, CommandType.Flash, targetDeviceMac, timeout: 1000);
                if (packetInfo != null)
                {
                    _logger.Debug($"Received response to unicast {requestPacket.Command} packet sent to {targetDeviceIP}.");
                    return packetInfo;
                }
            }

            _logger.Warning($"No response to unicast {requestPacket.Command} packet sent to {targetDeviceIP}.");
            // On failure a placeholder PacketInfo is returned, never null, so callers must check
            // Packet.Error for NoResponse.
            return CreatePacketInfo(CommandType.Flash, ErrorCode.NoResponse);
        }

        /// <summary>
        /// Sends a CogNamer IPAssign command to the specified device.
        /// </summary>
        public PacketInfo SendUnicastIPAssignPacket(IPAddress targetDeviceIP, PhysicalAddress targetDeviceMac, string hostName, bool isDhcpEnabled,
                                                    IPAddress newDeviceIP, IPAddress subnetMask, IPAddress gateway, IPAddress dnsServer, string domain,
                                                    string userName, string password, bool requestBroadcastResponse = false)
        {
            var requestPacket = CreateIpAssignPacket(targetDeviceMac, hostName, isDhcpEnabled, newDeviceIP, subnetMask, gateway, dnsServer, domain, userName, password, requestBroadcastResponse);

            // We use a retry mechanism here because we want the operation to finish as quickly as possible
            // by using short timeout while still allowing for a moderate amount of packet losses.
            for (int i = 0; i < _retryNumber; i++)
            {
                _logger.Debug($"Sending unicast {requestPacket.Command} packet to {targetDeviceIP}, requestBroadcastResponse = {requestBroadcastResponse}");
                // The response is matched by the target MAC and the IPAssign command, not by IP
                // address, since the device may answer from a new address.
                var packetInfo = SendPacketAndWaitResponse(requestPacket, targetDeviceIP, CommandType.IPAssign, targetDeviceMac, timeout: 1000);
                if (packetInfo != null)
                {
                    _logger.Debug($"Received response to unicast {requestPacket.Command} packet sent to {targetDeviceIP}. Error = {packetInfo.Packet.Error}");
                    return packetInfo;
                }
            }

            _logger.Warning($"No response to unicast {requestPacket.Command} packet sent to {targetDeviceIP}.");
            return CreatePacketInfo(CommandType.IPAssign, ErrorCode.NoResponse);
        }

        /// <summary>
        /// Sends a CogNamer Restart command to the specified device.
        /// </summary>
        public PacketInfo SendUnicastRestartPacket(IPAddress targetDeviceIP, PhysicalAddress targetDeviceMac,
                                                   string userName, string password, bool requestBroadcastResponse = false)
        {
            var requestPacket = CreateRestartPacket(targetDeviceMac, userName, password, requestBroadcastResponse);

            // We use a retry mechanism here because we want the operation to finish as quickly as possible
            // by using short timeout while still allowing for a moderate amount of packet losses.
            for (int i = 0; i < _retryNumber; i++)
            {
                _logger.Debug($"Sending unicast {requestPacket.Command} packet to {targetDeviceIP}, requestBroadcastResponse = {requestBroadcastResponse}");
                var packetInfo = SendPacketAndWaitResponse(requestPacket, targetDeviceIP, CommandType.Restart, targetDeviceMac, timeout: 1000);
                if (packetInfo != null)
                {
                    _logger.Debug($"Received response to unicast {requestPacket.Command} packet sent to {targetDeviceIP}. Error = {packetInfo.Packet.Error}");
                    return packetInfo;
                }
            }

            _logger.Warning($"No response to unicast {requestPacket.Command} packet sent to {targetDeviceIP}.");
            return CreatePacketInfo(CommandType.Restart, ErrorCode.NoResponse);
        }

        /// <summary>
        /// Sends a CogNamer FactoryReset command to the specified device.
        /// </summary>
        public PacketInfo SendUnicastFactoryResetPacket(IPAddress targetDeviceIP, PhysicalAddress targetDeviceMac,
                                                        string userName, string password, bool requestBroadcastResponse = false)
        {
            var requestPacket = CreateFactoryResetPacket(targetDeviceMac, userName, password, requestBroadcastResponse);

            // We use a retry mechanism here because we want the operation to finish as quickly as possible
            // by using short timeout while still allowing for a moderate amount of packet losses.
            for (int i = 0; i < _retryNumber; i++)
            {
                _logger.Debug($"Sending unicast {requestPacket.Command} packet to {targetDeviceIP}, requestBroadcastResponse = {requestBroadcastResponse}");
                var packetInfo = SendPacketAndWaitResponse(requestPacket, targetDeviceIP, CommandType.FactoryReset, targetDeviceMac, timeout: 1000);
                if (packetInfo != null)
                {
                    _logger.Debug($"Received response to unicast {requestPacket.Command} packet sent to {targetDeviceIP}. Error = {packetInfo.Packet.Error}");
                    return packetInfo;
                }
            }

            _logger.Warning($"No response to unicast {requestPacket.Command} packet sent to {targetDeviceIP}.");
            return CreatePacketInfo(CommandType.FactoryReset, ErrorCode.NoResponse);
        }

        /// <summary>
        /// Sends a CogNamer Identify command to the specified device.
        /// </summary>
        public PacketInfo SendUnicastIdentifyPacket(IPAddress targetDeviceIP, KnownSystemsList knownSystems,
                                                    bool waitForResponse = false, bool requestBroadcastResponse = false)
        {
            IPacketProcessor packetProcessor = null;

            if (waitForResponse)
            {
                // A single IP-matched Hello processor is registered before the loop and reused for
                // all three attempts. Its 1000 ms timeout bounds the total wait, not each attempt.
                packetProcessor = _packetProcessorManager.CreateIPTypePacketProcessor(CommandType.Hello, targetDeviceIP, timeout: 1000);
                _packetProcessorManager.RegisterPacketProcessor(packetProcessor);
            }

            var requestPacket = CreateIdentifyPacket(knownSystems, requestBroadcastResponse);

            // We use a retry mechanism here because we want the operation to finish as quickly as possible
            // by using short timeout while still allowing for small packet losses.
            for (int i = 0; i < _retryNumber; i++)
            {
                _logger.Debug($"Sending unicast {requestPacket.Command} packet to {targetDeviceIP}, requestBroadcastResponse = {requestBroadcastResponse}");
                bool status = false;
                // When waiting for a response, the send result is ignored and the attempt still
                // waits for a reply.
                status = _socketLayer.SendUnicastPacket(requestPacket, new IPEndPoint(targetDeviceIP, _socketLayer.Port));

                if (waitForResponse)
                {
                    var packetResult = packetProcessor.GetResponsePacket();
                    if (packetResult != null)
                    {
                        return packetResult;
                    }
                }
                else if (status)
                {
                    // Without waitForResponse, the first successful send counts as success. A
                    // failed send is retried up to three times.
                    return CreatePacketInfo(CommandType.Identify, ErrorCode.Success);
                }
            }

            // If all three attempts fail, a NoResponse placeholder is returned, whether or not
            // waitForResponse was set.
            return CreatePacketInfo(CommandType.Identify, ErrorCode.NoResponse);
        }

        /// <summary>
        /// Sends a CogNamer Hello packet to the specified device.
        /// </summary>
        public bool SendUnicastHelloPacket(IPAddress targetDeviceIP, int cogNamerDeviceType, string modelNumber, string description,
                                           string firmwareVersion, string serialNumber, string hostName, int productId, NetworkInterfaceInfo networkInterface,
                                           ServicesList services, IPAddress overrideIpAddress = null)
        {
            // Hello packet is an exception because this is the only asynchronous packet that we send as a response to 
            // another packet instead of sending ourselves.

            var response = CreateHelloPacket(cogNamerDeviceType, modelNumber, description, firmwareVersion, serialNumber, hostName, productId, networkInterface, services, overrideIpAddress);

            _logger.Debug($"Sending unicast {response.Command} packet to {targetDeviceIP}");
            // This is sent once, with no retry and no wait for a reply.
            return _socketLayer.SendUnicastPacket(response, new IPEndPoint(targetDeviceIP, _socketLayer.Port));
        }

        /// <summary>
        /// Sends a CogNamer Flash command to the specified physical subnet of the specified network interface.
        /// </summary>
        public PacketInfo BroadcastFlashPacket(NetworkInterfaceInfo networkInterface, bool limitedBroadcast, PhysicalAddress targetDeviceMac, bool requestBroadcastResponse = false)
        {
            // Broadcast methods return NoResponse at once while the server is not started. The
            // unicast methods have no such check.
            if (_running == 0)
                return CreatePacketInfo(CommandType.Flash, ErrorCode.NoResponse);

            var requestPacket = CreateFlashPacket(targetDeviceMac, requestBroadcastResponse);

            // We use a retry mechanism here because we want the operation to finish as quickly as possible
            // by using short timeout while still allowing for a moderate amount of packet losses.
            for (int i = 0; i < _retryNumber; i++)
            {
                _logger.Debug("Broadcasting {0} packet via {1} using {2} broadcast. Target device MAC = {3}",
                    requestPacket.Command, networkInterface.Name, limitedBroadcast ? "limited" : "logical", targetDeviceMac);
                // Broadcast responses are also matched by target MAC, so one device's reply is
                // picked out of all replies on the subnet.
                var packetInfo = BroadcastPacketAndWaitResponse(requestPacket, networkInterface, limitedBroadcast, CommandType.Flash, targetDeviceMac, timeout: 1000);
                if (packetInfo != null)
                {
                    _logger.Debug($"Received response to broadcast {requestPacket.Command} packet sent via {networkInterface.Name}.");
                    return packetInfo;
                }
            }

            _logger.Warning($"No response to broadcast {requestPacket.Command} packet sent via {networkInterface.Name}.");
            return CreatePacketInfo(CommandType.Flash, ErrorCode.NoResponse);
        }

        /// <summary>
        /// Sends a CogNamer IPAssign command to the specified physical subnet of the specified network interface.
        /// </summary>
        public PacketInfo BroadcastIPAssignPacket(NetworkInterfaceInfo networkInterface, bool limitedBroadcast, PhysicalAddress targetDeviceMac, string hostName, bool isDhcpEnabled,
                                                  IPAddress newDeviceIP, IPAddress subnetMask, IPAddress gateway, IPAddress dnsServer, string domain, string userName, string password, 
                                                  bool requestBroadcastResponse = false)
        {
            if (_running == 0)
                return CreatePacketInfo(CommandType.IPAssign, ErrorCode.NoResponse);

            var requestPacket = CreateIpAssignPacket(targetDeviceMac, hostName, isDhcpEnabled, newDeviceIP, subnetMask, gateway, dnsServer, domain, userName, password, requestBroadcastResponse);

            // We use a retry mechanism here because we want the operation to finish as quickly as possible
            // by using short timeout while still allowing for a moderate amount of packet losses.
            for (int i = 0; i < _retryNumber; i++)
            {
                _logger.Debug("Broadcasting {0} packet via {1} using {2} broadcast. Target device MAC = {3}",
                    requestPacket.Command, networkInterface.Name, limitedBroadcast ? "limited" : "logical", targetDeviceMac);
                var packetInfo = BroadcastPacketAndWaitResponse(requestPacket, networkInterface, limitedBroadcast, CommandType.IPAssign, targetDeviceMac, timeout: 1000);
                if (packetInfo != null)
                {
                    _logger.Debug($"Received response to broadcast {requestPacket.Command} packet sent via {networkInterface.Name}. Error = {packetInfo.Packet.Error}");
                    return packetInfo;
                }
            }

            _logger.Warning($"No response to broadcast {requestPacket.Command} packet sent via {networkInterface.Name}. Target device MAC was {targetDeviceMac}");
            return CreatePacketInfo(CommandType.IPAssign, ErrorCode.NoResponse);
        }

        /// <summary>
        /// Sends a CogNamer Restart command to the specified physical subnet of the specified network interface.
        /// </summary>
        public PacketInfo BroadcastRestartPacket(NetworkInterfaceInfo networkInterface, bool limitedBroadcast, PhysicalAddress targetDeviceMac,
                                                 string userName, string password, bool requestBroadcastResponse = false)
        {
            if (_running == 0)
                return CreatePacketInfo(CommandType.Restart, ErrorCode.NoResponse);

            var requestPacket = CreateRestartPacket(targetDeviceMac, userName, password, requestBroadcastResponse);

            // We use a retry mechanism here because we want the operation to finish as quickly as possible
            // by using short timeout while still allowing for a moderate amount of packet losses.
            for (int i = 0; i < _retryNumber; i++)
            {
                _logger.Debug("Broadcasting {0} packet via {1} using {2} broadcast. Target device MAC = {3}",
                    requestPacket.Command, networkInterface.Name, limitedBroadcast ? "limited" : "logical", targetDeviceMac);
                var packetInfo = BroadcastPacketAndWaitResponse(requestPacket, networkInterface, limitedBroadcast, CommandType.Restart, targetDeviceMac, timeout: 1000);
                if (packetInfo != null)
                {
                    _logger.Debug($"Received response to broadcast {requestPacket.Command} packet sent via {networkInterface.Name}. Error = {packetInfo.Packet.Error}");
                    return packetInfo;
                }
            }

            _logger.Warning($"No response to broadcast {requestPacket.Command} packet sent via {networkInterface.Name}. Target device MAC was {targetDeviceMac}");
            return CreatePacketInfo(CommandType.Restart, ErrorCode.NoResponse);
        }

        /// <summary>
        /// Sends a CogNamer FactoryReset command to the specified physical subnet of the specified network interface.
        /// </summary>
        public PacketInfo BroadcastFactoryResetPacket(NetworkInterfaceInfo networkInterface, bool limitedBroadcast, PhysicalAddress targetDeviceMac,
                                                      string userName, string password, bool requestBroadcastResponse = false)
        {
            if (_running == 0)
                return CreatePacketInfo(CommandType.FactoryReset, ErrorCode.NoResponse);

            var requestPacket = CreateFactoryResetPacket(targetDeviceMac, userName, password, requestBroadcastResponse);

            // We use a retry mechanism here because we want the operation to finish as quickly as possible
            // by using short timeout while still allowing for a moderate amount of packet losses.
            for (int i = 0; i < _retryNumber; i++)
            {
                _logger.Debug("Broadcasting {0} packet via {1} using {2} broadcast. Target device MAC = {3}",
                    requestPacket.Command, networkInterface.Name, limitedBroadcast ? "limited" : "logical", targetDeviceMac);
                var packetInfo = BroadcastPacketAndWaitResponse(requestPacket, networkInterface, limitedBroadcast, CommandType.FactoryReset, targetDeviceMac, timeout: 1000);
                if (packetInfo != null)
                {
                    _logger.Debug($"Received response to broadcast {requestPacket.Command} packet sent via {networkInterface.Name}. Error = {packetInfo.Packet.Error}");
                    return packetInfo;
                }
            }

            _logger.Warning($"No response to broadcast {requestPacket.Command} packet sent via {networkInterface.Name}. Target device MAC was {targetDeviceMac}");
            return CreatePacketInfo(CommandType.FactoryReset, ErrorCode.NoResponse);
        }

        /// <summary>
        /// Sends a CogNamer Identify command to the specified physical subnet of the specified network interface.
        /// </summary>
        public PacketInfo BroadcastIdentifyPacket(NetworkInterfaceInfo networkInterface, bool limitedBroadcast,
                                                  KnownSystemsList knownSystems, PhysicalAddress physicalAddress = null,
                                                  string hostName = null, bool requestBroadcastResponse = false)
        {
            if (_running == 0)
                return CreatePacketInfo(CommandType.Identify, ErrorCode.NoResponse);

            var requestPacket = CreateIdentifyPacket(knownSystems, requestBroadcastResponse);

            IPacketProcessor packetProcessor = null;

            if (physicalAddress != null)
            {
                // With a MAC given, only that device is expected to answer, and its Hello is
                // awaited by MAC.
                requestPacket.AddRecord(new MacAddressRecord(physicalAddress));

                packetProcessor = _packetProcessorManager.CreateMacTypePacketProcessor(CommandType.Hello, physicalAddress, timeout: 1000);
                _packetProcessorManager.RegisterPacketProcessor(packetProcessor);
            }

            if (hostName != null)
            {
                requestPacket.AddRecord(new HostNameRecord(hostName));

                // When both a MAC and a host name are given, the host-name processor replaces the
                // MAC one in the variable, so the host-name match is the reply awaited. The MAC
                // processor stays registered until it expires.
                packetProcessor = _packetProcessorManager.CreateHostNameTypePacketProcessor(CommandType.Hello, hostName, timeout: 1000);
                _packetProcessorManager.RegisterPacketProcessor(packetProcessor);
            }

            // We use a retry mechanism here because we want the operation to finish as quickly as possible
            // by using short timeout while still allowing for small packet losses.
            for (int i = 0; i < _retryNumber; i++)
            {
                _logger.Debug("Broadcasting {0} packet via {1} using {2} broadcast.",
                        requestPacket.Command, networkInterface.Name, limitedBroadcast ? "limited" : "logical");

                bool status = false;
                // A link-local interface address always uses the physical-subnet broadcast,
                // whatever limitedBroadcast says.
                if (limitedBroadcast || CogNamerUtils.IsLinkLocal(networkInterface.IpAddress))
                {
                    status = _socketLayer.BroadcastPacketOnPhysicalSubnet(requestPacket, networkInterface);
                }
                else
                {
                    status = _socketLayer.BroadcastPacketOnLogicalSubnet(requestPacket, networkInterface);
                }

                if (status)
                {
                    // Just sending is enough if we don't have a specific device specified, 
                    // because we are not expecting a response for this type of identify messages
                    if (physicalAddress == null && hostName == null)
                    {
                        return CreatePacketInfo(CommandType.Identify, ErrorCode.Success);
                    }

                    // The processor is non-null here because the check above returns early when
                    // neither a MAC nor a host name was set.
                    var packetResult = packetProcessor.GetResponsePacket();
                    if (packetResult != null)
                    {
                        return packetResult;
                    }
                }
            }

            return CreatePacketInfo(CommandType.Identify, ErrorCode.NoResponse);
        }

        /// <summary>
        /// Sends a CogNamer Bootup packet to the specified physical subnet of the specified network interface.
        /// </summary>
        public bool BroadcastBootupPacket(NetworkInterfaceInfo networkInterface, int cogNamerDeviceType, string modelNumber, string description, string firmwareVersion, string serialNumber, string hostName, int productId,
                                          ServicesList services, IPAddress overrideIpAddress = null)
        {
            if (_running == 0)
                return false;

            var bootupPacket = CreateBootupPacket(cogNamerDeviceType, modelNumber, description, firmwareVersion, serialNumber, hostName, productId, networkInterface, services, overrideIpAddress);

            _logger.Debug("Broadcasting {0} packet via {1} using limited broadcast.", bootupPacket.Command, networkInterface.Name);
            // Bootup is always sent as a physical-subnet broadcast, sent once and not awaited.
            return _socketLayer.BroadcastPacketOnPhysicalSubnet(bootupPacket, networkInterface);
        }

        /// <summary>
        /// Sends a CogNamer Hello packet to the specific physical or logical subnet of the specified network interface.
        /// </summary>
        public bool BroadcastHelloPacket(NetworkInterfaceInfo networkInterface, bool limitedBroadcast,
                                         int cogNamerDeviceType, string modelNumber, string description, string firmwareVersion,
                                         string serialNumber, string hostName, int productId, ServicesList services, 
                                         IPAddress overrideIpAddress = null)
        {
            if (_running == 0)
                return false;

            var helloPacket = CreateHelloPacket(cogNamerDeviceType, modelNumber, description, firmwareVersion, serialNumber, hostName, productId, networkInterface, services, overrideIpAddress);

            _logger.Debug("Broadcasting {0} packet via {1} using {2} broadcast.",
                    helloPacket.Command, networkInterface.Name, (limitedBroadcast || CogNamerUtils.IsLinkLocal(networkInterface.IpAddress)) ? "limited" : "logical");

            // This uses the same link-local rule as the Identify broadcast, so the logged mode
            // matches the path taken.
            if (limitedBroadcast || CogNamerUtils.IsLinkLocal(networkInterface.IpAddress))
            {
                return _socketLayer.BroadcastPacketOnPhysicalSubnet(helloPacket, networkInterface);
            }
            else
            {
                return _socketLayer.BroadcastPacketOnLogicalSubnet(helloPacket, networkInterface);
            }
        }

        /// <summary>
        /// Sends a simple response to the device that sent the specified packet.
        /// </summary>
        public bool SendSimpleResponse(PacketInfo originalPacketInfo, ErrorCode responseErrorCode)
        {
            // Construct a simple response with the same command and error field specified in the response packet.
            var responsePacket = new CogNamerPacket(originalPacketInfo.Packet.Command, FlagType.Response, responseErrorCode);

            // Include the Mac address for packet processing, since these are not included by default.
            responsePacket.AddRecord(new MacAddressRecord(originalPacketInfo.SourceInterface.MacAddress));

            // We send the response using the same addressing type as we received the request.
            // Or broadcast if there's no question.
            if (originalPacketInfo.Packet.Flags.HasFlag(FlagType.Broadcast))
            {
                // A request flagged Broadcast is always answered by physical-subnet
                // broadcast, before any addressing rule is applied.
                return _socketLayer.BroadcastPacketOnPhysicalSubnet(responsePacket, originalPacketInfo.SourceInterface);
            }
            // If the source IP address is the link local then follow the recommendation to follow the request source
            else if (CogNamerUtils.IsLinkLocal(originalPacketInfo.SourceInterface.IpAddress))
            {
                return _socketLayer.BroadcastPacketOnPhysicalSubnet(responsePacket, originalPacketInfo.SourceInterface);
            }
            else
            {
                // The reply follows the addressing type of the request. It is sent unicast back to
                // the sender endpoint, or broadcast on the interface that received it.
                switch (originalPacketInfo.AddressingType)
                {
                    case AddressingType.Unicast:
                        return _socketLayer.SendUnicastPacket(responsePacket, originalPacketInfo.SenderEndPoint);
                    case AddressingType.LogicalBroadcast:
                        return _socketLayer.BroadcastPacketOnLogicalSubnet(responsePacket, originalPacketInfo.SourceInterface);
                    case AddressingType.PhysicalBroadcast:
                        return _socketLayer.BroadcastPacketOnPhysicalSubnet(responsePacket, originalPacketInfo.SourceInterface);
                    default:
                        // Any addressing type not listed here throws instead of sending.
                        throw new InvalidOperationException();
                }
            }
        }

        #endregion ICogNamerServer members

        /// <summary>
        /// Creates a CogNamer packet identical to the standard CogNamer packet containing only the specified type
        /// and only the specified error code.
        /// </summary>
        private PacketInfo CreatePacketInfo(CommandType commandType, ErrorCode errorCode)
        {
            // The placeholder carries no real device data. The endpoint is Any on port 0, the IP
            // fields are IPAddress.None and the MAC is six zero bytes. Only the command and the
            // error code are meaningful.
            var cognexPacket = new CogNamerPacket(commandType, FlagType.None, errorCode);

            var endpoint = new IPEndPoint(IPAddress.Any, 0);
            var deviceId = "DummyID";
            var deviceType = 0;
            var hostName = "DummyName";
            var ipAddress = IPAddress.None;
            var macAddress = new PhysicalAddress(new byte[6]);
            var isDhcpEnabled = false;
            var domain = "DummyDomain";

            var networkInterface = new NetworkInterfaceInfo(deviceType, deviceId, hostName, ipAddress, ipAddress, macAddress, isDhcpEnabled, ipAddress, ipAddress, domain);

            // Unicast is set only so the placeholder has a valid addressing type.
            return new PacketInfo(cognexPacket, AddressingType.Unicast, endpoint, networkInterface);
        }

        /// <summary>
        /// Sends a packet to the specified device and registers a packet processor for getting the response,
        /// and then waits for the response.
        /// </summary>
        private PacketInfo SendPacketAndWaitResponse(CogNamerPacket packet, IPAddress targetDeviceIP, CommandType commandType, PhysicalAddress targetDeviceMac, int timeout)
        {
            // The processor is registered before sending, so a reply that arrives immediately is
            // not missed.
            var packetProcessor = _packetProcessorManager.CreateMacTypePacketProcessor(commandType, targetDeviceMac, timeout);
            _packetProcessorManager.RegisterPacketProcessor(packetProcessor);

            if (_socketLayer.SendUnicastPacket(packet, new IPEndPoint(targetDeviceIP, _socketLayer.Port)))
            {
                return packetProcessor.GetResponsePacket();
            }
            // Null means the send failed, as distinct from a wait that timed out inside
            // GetResponsePacket.
            return null;
        }

        /// <summary>
        /// Sends a packet from the specified network interface and registers a packet processor for getting the response,
        /// and then waits for the response.
        /// </summary>
        private PacketInfo BroadcastPacketAndWaitResponse(CogNamerPacket packet, NetworkInterfaceInfo networkInterface, bool limitedBroadcast, 
                                                          CommandType commandType, PhysicalAddress targetDeviceMac, int timeout)
        {
            // As with unicast, the processor is registered before the broadcast goes out.
            var packetProcessor = _packetProcessorManager.CreateMacTypePacketProcessor(commandType, targetDeviceMac, timeout);
            _packetProcessorManager.RegisterPacketProcessor(packetProcessor);

            bool status = false;
            // Link-local interfaces always use the physical-subnet broadcast.
            if (limitedBroadcast || CogNamerUtils.IsLinkLocal(networkInterface.IpAddress))
            {
                status = _socketLayer.BroadcastPacketOnPhysicalSubnet(packet, networkInterface);
            }
            else
            {
                status = _socketLayer.BroadcastPacketOnLogicalSubnet(packet, networkInterface);
            }

            if (status)
            {
                return packetProcessor.GetResponsePacket();
            }
            return null;
        }

        private CogNamerPacket CreateFlashPacket(PhysicalAddress targetDeviceMac, bool requestBroadcastResponse)
        {
            // requestBroadcastResponse sets the Broadcast flag. A receiver of this library
            // answers such requests by physical-subnet broadcast.
            var packet = new CogNamerPacket(CommandType.Flash, requestBroadcastResponse ? FlagType.Broadcast : FlagType.None, ErrorCode.Success);

            packet.AddRecord(new MacAddressRecord(targetDeviceMac));

            return packet;
        }

        private CogNamerPacket CreateIpAssignPacket(PhysicalAddress targetDeviceMac, string hostName, bool isDhcpEnabled,
                                                    IPAddress targetDeviceIP, IPAddress subnetMask, IPAddress gateway, IPAddress dnsServer, string domain, string userName, string password,
                                                    bool requestBroadcastResponse)
        {
            var packet = new CogNamerPacket(CommandType.IPAssign, requestBroadcastResponse ? FlagType.Broadcast : FlagType.None, ErrorCode.Success);

            // The MAC record comes first in every command, and receivers filter on it.
            packet.AddRecord(new MacAddressRecord(targetDeviceMac));
            packet.AddRecord(new HostNameRecord(hostName));
            packet.AddRecord(new NetworkSettingsRecord(isDhcpEnabled, false, subnetMask, gateway, dnsServer, domain));
            // The IP record is sent only for a static configuration. With DHCP, newDeviceIP is
            // left out of the packet.
            if (!isDhcpEnabled)
            {
                packet.AddRecord(new IPAddressRecord(targetDeviceIP));
            }
            // Credentials are added only when a user name is given. An empty or null user name
            // sends no credentials, whatever the password holds.
            if (!string.IsNullOrEmpty(userName))
            {
                packet.AddRecord(new CredentialsRecord(userName, password));
            }

            return packet;
        }

        private CogNamerPacket CreateRestartPacket(PhysicalAddress targetDeviceMac,
                                                   string userName, string password, bool requestBroadcastResponse)
        {
            var packet = new CogNamerPacket(CommandType.Restart, requestBroadcastResponse ? FlagType.Broadcast : FlagType.None, ErrorCode.Success);

            packet.AddRecord(new MacAddressRecord(targetDeviceMac));
            // The same credential rule applies as for IPAssign.
            if (!string.IsNullOrEmpty(userName))
            {
                packet.AddRecord(new CredentialsRecord(userName, password));
            }

            return packet;
        }

        private CogNamerPacket CreateFactoryResetPacket(PhysicalAddress targetDeviceMac,
                                                        string userName, string password, bool requestBroadcastResponse)
        {
            var packet = new CogNamerPacket(CommandType.FactoryReset, requestBroadcastResponse ? FlagType.Broadcast : FlagType.None, ErrorCode.Success);

            packet.AddRecord(new MacAddressRecord(targetDeviceMac));
            if (!string.IsNullOrEmpty(userName))
            {
                packet.AddRecord(new CredentialsRecord(userName, password));
            }

            return packet;
        }

        private CogNamerPacket CreateIdentifyPacket(KnownSystemsList knownSystems, bool requestBroadcastResponse)
        {
            var packet = new CogNamerPacket(CommandType.Identify, requestBroadcastResponse ? FlagType.Broadcast : FlagType.None, ErrorCode.Success);

            // A null list sends no KnownSystems record.
            if (knownSystems != null)
            {
                packet.AddRecord(new KnownSystemsRecord(knownSystems));
            }

            return packet;
        }

        private CogNamerPacket CreateBootupPacket(int cogNamerDeviceType, string modelNumber, string description,
                                                  string firmwareVersion, string serialNumber, string hostName, int productId, 
                                                  NetworkInterfaceInfo networkInterface, ServicesList services, IPAddress overrideIpAddress = null)
        {
            // These argument checks make a Hello or Bootup call with a null interface or service
            // list throw, instead of returning false.
            if (null == networkInterface)
                throw new ArgumentNullException(nameof(networkInterface));
            if (null == services)
                throw new ArgumentNullException(nameof(services));

            // Multicast port 0 is passed for every Bootup packet built here.
            var packet = new BootupPacket(cogNamerDeviceType, modelNumber, description,
                                          firmwareVersion, serialNumber, hostName,
                                          multicastPort: 0,
                                          productId, networkInterface, services, overrideIpAddress);

            return packet;
        }

        private CogNamerPacket CreateHelloPacket(int cogNamerDeviceType, string modelNumber, string description,
                                                 string firmwareVersion, string serialNumber, string hostName, int productId, 
                                                 NetworkInterfaceInfo networkInterface, ServicesList services, 
                                                 IPAddress overrideIpAddress = null)
        {
            if (null == networkInterface)
                throw new ArgumentNullException(nameof(networkInterface));
            if (null == services)
                throw new ArgumentNullException(nameof(services));

            // Hello uses the same fields and the same port 0 as Bootup, so both announcements
            // describe the device the same way.
            var packet = new HelloPacket(cogNamerDeviceType, modelNumber, description,
                                         firmwareVersion, serialNumber, hostName,
                                         multicastPort: 0,
                                         productId, networkInterface, services, overrideIpAddress);

            return packet;
        }

        /// <summary>
        /// Thread which raises packet arrived events as packets arrive.
        /// This has to be done in the separate thread in order to avoid asynchronous events to stall
        /// packet receive thread, which is necessary to receive packets that will end waiting
        /// for the requested packets.
        /// </summary>
        private void PacketDispatcherThread()
        {
            // The cancellation handle must stay at index 0, because the loop condition treats
            // index 0 as the stop signal.
            WaitHandle[] waitHandles = { _dispatchThreadCancellationSource.Token.WaitHandle, _packetAddedToDispatchQueue };

            // WaitAny returns the lowest signalled index, so cancellation (index 0) wins even when
            // a packet was queued at the same moment. Packets still queued at that point are never
            // raised.
            while (WaitHandle.WaitAny(waitHandles) != 0)
            {
                // The inner loop drains the whole queue on each wake-up. The AutoResetEvent merges
                // several Set calls into one signal, so handling a single packet per wake-up would
                // leave packets stranded.
                while (_packetsToDispatch.TryDequeue(out PacketInfo packet))
                {
                    OnPacketArrived(this, new CogNamerPacketArrivedEventArgs(packet));
                }
            }
        }

        /// <summary>
        /// Adds packet to the packet processing queue and notifies the packet processor thread to start processing.
        /// </summary>
        private void EnqueuePacket(PacketInfo packetInfo)
        {
            _packetsToDispatch.Enqueue(packetInfo);
            // Set comes after Enqueue, so a woken dispatcher always finds the new packet in the
            // queue.
            _packetAddedToDispatchQueue.Set();
        }

        /// <summary>
        /// Is called when new packet is available for processing.
        /// </summary>
        private void SocketLayer_PacketArrived(object sender, CogNamerPacketArrivedEventArgs args)
        {
            var packetInfo = args.PacketInfo;

            LogPacket(packetInfo);

            // Only unsolicited broadcast requests are checked against the target MAC. Responses,
            // unicast packets, and Bootup and Hello announcements skip this filter.
            if ((packetInfo.Packet.Flags & FlagType.Response) != FlagType.Response &&
                packetInfo.AddressingType != AddressingType.Unicast &&
                packetInfo.Packet.Command != CommandType.Bootup &&
                packetInfo.Packet.Command != CommandType.Hello)
            {
                var targetDeviceMac = packetInfo.Packet.ExtractMacAddress();
                // A packet whose extracted MAC equals PhysicalAddress.None targets no particular
                // device and is accepted. A packet with any other MAC is accepted only if it
                // matches the receiving interface.
                if (!targetDeviceMac.Equals(PhysicalAddress.None) && !targetDeviceMac.Equals(packetInfo.SourceInterface.MacAddress))
                {
                    _logger.Debug($"Ignoring {packetInfo.Packet.Command} from {packetInfo.SenderEndPoint} because this packet is not intended for us.");
                    return;
                }
            }

            // This compares the sender address against every local interface, so a packet sent by
            // any process on this computer is dropped while the flag is set.
            if (IgnorePacketsFromLocalhost && _socketLayer.AvailableNetworkInterfaces.Any(p => p.IpAddress.Equals(packetInfo.SenderEndPoint.Address)))
            {
                _logger.Debug("Ignoring packet that originated from ourselves.");
                return;
            }

            // Expired processors are removed before matching, so a response arriving after its
            // wait ran out finds no processor and is handled as unmatched.
            _packetProcessorManager.UnregisterExpiredPacketProcessors();
            // A packet consumed by a waiting processor is not raised as an event. Only unmatched
            // packets continue.
            if (!_packetProcessorManager.RunPacketProcessors(args.PacketInfo))
            {
                // Unmatched responses are dropped. Only unmatched requests and announcements reach
                // the PacketArrived listeners.
                if ((packetInfo.Packet.Flags & FlagType.Response) == FlagType.Response)
                {
                    // Ignore received responses to packets that weren't sent by this application
                    // (because this application pushed the 'expired' packet processors out of the list).

                    _logger.Debug($"Ignoring response packet to command {packetInfo.Packet.Command} from {packetInfo.SenderEndPoint} because it either arrived too late or is a response to a command that originates from another CogNamer-enabled application.");
                    return;
                }

                // Events are raised on the dispatcher thread, not on the socket thread, so a slow
                // listener cannot hold back the responses that waiting senders depend on.
                EnqueuePacket(args.PacketInfo);
            }
        }

        /// <summary>
        /// Is called when network interfaces are changed.
        /// </summary>
        private void SocketLayer_NetworkInterfacesChanged(object sender, NetworkInterfacesChangedEventArgs args)
        {
            OnNetworkInterfacesChanged(this, args);
        }

        /// <summary>
        /// Raises an event to notify listeners about the packet that arrived.
        /// </summary>
        private void OnPacketArrived(object sender, CogNamerPacketArrivedEventArgs args)
        {
            PacketArrived?.Invoke(sender, args);
        }

        /// <summary>
        /// Raises an event to notify listeners about changes in available network interfaces.
        /// </summary>
        private void OnNetworkInterfacesChanged(object sender, NetworkInterfacesChangedEventArgs args)
        {
            NetworkInterfacesChanged?.Invoke(sender, args);
        }

        private void LogPacket(PacketInfo packetInfo)
        {
            var stringBuilder = new StringBuilder();

            stringBuilder.Append("Packet arrived: ");
            stringBuilder.Append("[" + (packetInfo.Packet.Flags.HasFlag(FlagType.Response) ? "R" : "C") + "] ");
            stringBuilder.Append($"[{packetInfo.Packet.Command}] via ");
            stringBuilder.Append("[" + packetInfo.SourceInterface.Name + "] by ");
            stringBuilder.Append($"[{packetInfo.SenderEndPoint}] using ");
            stringBuilder.Append($"[{packetInfo.AddressingType}]");

            // Only Bootup and Hello announcements carry the connection IP record that is checked
            // here.
            if (packetInfo.Packet.Command == CommandType.Bootup || packetInfo.Packet.Command == CommandType.Hello)
            {
                var connectionIpAddressRecord = (IPAddressRecord)packetInfo.Packet.FindRecord(RecordType.IPAddress);
                if (connectionIpAddressRecord != null)
                {
                    // A unicast announcement whose sender address differs from its advertised
                    // connection address is logged as coming through NAT. Broadcasts are never
                    // marked this way.
                    if (packetInfo.AddressingType == AddressingType.Unicast && !packetInfo.SenderEndPoint.Address.Equals(connectionIpAddressRecord.Address))
                    {
                        stringBuilder.Append($" [Behind NAT router [private IP: {connectionIpAddressRecord.Address}]]");
                    }
                }
            }

            _logger.Debug(stringBuilder.ToString());
        }
    }
}
