using Cognex.DataMan.CogNamer.Common;
using Cognex.DataMan.CogNamer.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Cognex.DataMan.CogNamer.Server
{
	#region Class SocketLayer.

	/// <summary>
	/// Implementation of the <see cref="ISocketLayer"/> interface.
	/// </summary>
	public class SocketLayer : ISocketLayer, IDisposable
	{
		#region Private fields.

		/// <summary>
		/// Used for logging.
		/// </summary>
		private readonly ILogger _logger = CogNamerEnvironment.Logger.ForType<SocketLayer>();

		/// <summary>
		/// A list of <see cref="Socket"/> instances, one per network interface.
		/// </summary>
		private readonly List<Socket> _perNetworkInterfaceSockets = new List<Socket>();

		/// <summary>
		/// Flag indicating if listening sockets are valid.
		/// </summary>
		private bool _listenSocketValid = false;

		/// <summary>
		/// Socket used for unicast (point-to-point) send/receive communication.
		/// </summary>
		private Socket _unicastSendReceiveSocket = null;

		/// <summary>
		/// Socket listening for incoming UDP packets on <see cref="IPAddress.Any"/>.
		/// </summary>
		/// <remarks>
		/// On Linux creating a UDP socket listening on <see cref="IPAddress.Any"/> results
		/// in the packet information of received packets to be populated with interface
		/// corresponding to the default gateway interface, hence a per-network interface
		/// address listening socket muste be created there.
		/// On Windows 10 it somehow manages to get around that limitation, as of when those
		/// lines are written.
		/// </remarks>
		private Socket _anyAddrListenerSocket = null;

		/// <summary>
		/// Our <see cref="INetworkInterfaceManager"/> instance.
		/// </summary>
		private readonly INetworkInterfaceManager _networkInterfaceManager;

		/// <summary>
		/// Socket listener thread.
		/// </summary>
		private Thread _listenThread = null;

		/// <summary>
		/// For interlocked flag indicating that the component has been started.
		/// </summary>
		private int _running = 0;

		/// <summary>
		/// Indicates if the application is running on a Linux environment.
		/// </summary>
		private readonly bool _isLinuxEnvironment;

		/// <summary>
		/// The size of the receive buffer used for CogNamer communication sockets.
		/// </summary>
		private const int _receiveBufferLength = 0x40000; // 256k

		#endregion

		#region Events.

		/// <summary>
		/// PacketArrived event.
		/// </summary>
		public event EventHandler<CogNamerPacketArrivedEventArgs> PacketArrived;

		/// <summary>
		/// NetworkInterfacesChanged event.
		/// </summary>
		public event EventHandler<NetworkInterfacesChangedEventArgs> NetworkInterfacesChanged;

		#endregion

		#region Constructor.

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="port">The port on which to listen - it is also the port to which packets will be sent.</param>
		/// <param name="networkInterfaceManager">A <see cref="INetworkInterfaceManager"/> instance.</param>
		/// <param name="isLinuxEnvironment">Indicates if the host environment is Linux.</param>
		public SocketLayer(int port, INetworkInterfaceManager networkInterfaceManager, bool isLinuxEnvironment)
		{
			// The same port is used for every listening socket and as the destination port for
			// broadcasts.
			Port = port;
			_isLinuxEnvironment = isLinuxEnvironment;
			_networkInterfaceManager = networkInterfaceManager;
			// Events that arrive before Start are ignored by the handler's _running check.
			_networkInterfaceManager.NetworkInterfacesChanged += NetworkInterfaceManager_NetworkInterfacesChanged;
		}

		#endregion

		#region Properties.

		/// <summary>
		/// The port on which to listen - it is also the port to which packets will be sent.
		/// </summary>
		public int Port
		{
			get;
			private set;
		}

		#endregion

		#region ISocketLayer implementation.

		/// <summary>
		/// Starts the socket layer.
		/// <para />
		/// Callers should hook up the
		/// <see cref="ISocketLayer.PacketArrived"/> event before calling this method,
		/// because asynchronous incoming CogNamer packet notifications may arrive
		/// immediately
		/// and the <see cref="ISocketLayer.PacketArrived"/> will not be raised.
		/// </summary>
		public void Start()
		{
			// Only the first call after construction or after Stop does any work. A repeated Start
			// while already running does nothing.
			if (Interlocked.CompareExchange(ref _running, 1, 0) == 0)
			{
				_logger.Info("Initializing.");

				// The manager is started first because RecreateListenerSockets creates one socket
				// per entry in its AvailableInterfaces.
				_networkInterfaceManager.Start();

				RecreateListenerSockets();
			}
		}

		/// <summary>
		/// Stops the socket layer.
		/// </summary>
		public void Stop()
		{
			// Only a running instance is cleaned up, so repeated Stop or Dispose calls do nothing.
			if (Interlocked.CompareExchange(ref _running, 0, 1) == 1)
			{
				_logger.Info("Cleaning up.");

				// _running is already 0 at this point, so an interface change event raised during
				// cleanup is ignored by the handler.
				_networkInterfaceManager.Stop();

				CleanupListenerSockets();
			}
		}

		/// <summary>
		/// Dispose this instance.
		/// </summary>
		public void Dispose()
		{
			// Stop is guarded by the running flag, so calling Dispose more than once is harmless.
			Stop();
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Send a CogNamer packet to a specified target endpoint.
		/// </summary>
		/// <param name="packet">The <see cref="CogNamerPacket"/> to send.</param>
		/// <param name="targetEP">The target endpoint to which the packet should be delivered.</param>
		/// <returns><value>true</value> if the send operation succeeded.</returns>
		public bool SendUnicastPacket(CogNamerPacket packet, IPEndPoint targetEP)
		{
			// If the unicast socket could not be created it is null here. The resulting exception
			// is caught below and reported as false.
			if (_running == 0)
			{
				return false;
			}

			_logger.Debug($"Sending unicast {packet.Command} packet to {targetEP}.");

			try
			{
				var packetBytes = packet.Serialize();

				_unicastSendReceiveSocket.SendTo(packetBytes, targetEP);
			}
			catch (Exception ex)
			{
				_logger.Error($"Failed to send unicast {packet.Command} packet to {targetEP}. ({ex.Message})");

				return false;
			}

			return true;
		}

		/// <summary>
		/// Send a CogNamer packet by logical subnet broadcast via specified network interface.
		/// </summary>
		/// <param name="packet">The <see cref="CogNamerPacket"/> to broadcast.</param>
		/// <param name="targetInterface">Identifies the target network interface via which the packet should be broadcast.</param>
		/// <returns><value>true</value> if the broadcast operation succeeded.</returns>
		/// <remarks>
		/// This operation will not succeed if the network interface does not have an IPv4 address assigned to it.
		/// </remarks>
		public bool BroadcastPacketOnLogicalSubnet(CogNamerPacket packet, NetworkInterfaceInfo targetInterface)
		{
			if (_running == 0)
			{
				return false;
			}

			var subnetBroadcastAddress = targetInterface.GetSubnetBroadcastAddress();
			var targetEP = new IPEndPoint(subnetBroadcastAddress, Port);

			_logger.Debug($"Broadcasting {packet.Command} packet to logical subnet {subnetBroadcastAddress} via {targetInterface.Name}.");

			try
			{
				var packetBytes = packet.Serialize();

				if (_isLinuxEnvironment)
				{
					/* Sending on the existing shared socket will result in the delivery occuring only via the default route interface.
					 * We need a socket bound *specifically* to the targeted network interface to send the packet out to the 
					 * requested subnet via the requested interface. */

					using (var tempSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
					{
						tempSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);
						tempSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.IpTimeToLive, true);
						// Binding to the interface's own address makes the packet leave through
						// that interface. Port 0 lets the OS choose the source port.
						tempSocket.Bind(new IPEndPoint(targetInterface.IpAddress, 0));

						tempSocket.SendTo(packetBytes, targetEP);
					}
				}
				else
				{
					/* On Windows, the shared socket will send via the targeted network interface just fine. */
					_unicastSendReceiveSocket.SendTo(packetBytes, targetEP);
				}

			}
			catch (Exception ex)
			{
				_logger.Error($"Failed to broadcast {packet.Command} packet to logical subnet {subnetBroadcastAddress} via {targetInterface.Name}. ({ex.Message})");

				return false;
			}

			return true;
		}

		/// <summary>
		/// Send a CogNamer packet by broadcast on the entire physical network via specified network interface.
		/// </summary>
		/// <param name="packet">The <see cref="CogNamerPacket"/> to broadcast.</param>
		/// <param name="targetInterface">Identifies the target network interface via which the packet should be broadcast.</param>
		/// <returns><value>true</value> if the broadcast operation succeeded.</returns>
		/// <remarks>
		/// This operation will not succeed if the network interface does not have an IPv4 address assigned to it.
		/// </remarks>
		public bool BroadcastPacketOnPhysicalSubnet(CogNamerPacket packet, NetworkInterfaceInfo targetInterface)
		{
			if (_running == 0)
			{
				return false;
			}

			var targetEP = new IPEndPoint(IPAddress.Broadcast, Port);

			_logger.Debug($"Broadcasting {packet.Command} packet to physical network via {targetInterface.Name}.");

			try
			{
				var packetBytes = packet.Serialize();

				/* On Linux, sending will happen only via the default gateway interface on the 
				 * shared socket. 
				 * We need a socket bound specifically to the targeted network interface to send the
				 * packet out via the requested interface. The OS will then pick a source port for us. */

				if (_isLinuxEnvironment)
				{
					using (var tempSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
					{
						tempSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);
						tempSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.IpTimeToLive, true);

						// Port 0 lets the OS choose the source port, unlike the Windows branch
						// below, which binds to Port.
						tempSocket.Bind(new IPEndPoint(targetInterface.IpAddress, 0));

						// DontRoute sends the packet straight out of the bound interface without a
						// routing table lookup.
						tempSocket.SendTo(packetBytes, SocketFlags.DontRoute, targetEP);
					}
				}
				else
				{
					using (var tempSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
					{
						tempSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);
						tempSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.IpTimeToLive, true);
						// On Windows DontRoute is set both as a socket option and as a send flag.
						tempSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.DontRoute, true);

						tempSocket.Bind(new IPEndPoint(targetInterface.IpAddress, Port));

						tempSocket.SendTo(packetBytes, SocketFlags.DontRoute, targetEP);
					}
				}
			}
			catch (Exception ex)
			{
				_logger.Error($"Failed to broadcast {packet.Command} packet to physical network via {targetInterface.Name}. ({ex.Message})");

				return false;
			}

			return true;
		}

		/// <summary>
		/// Gets the currently available network interfaces found on the system.
		/// </summary>
		public IEnumerable<NetworkInterfaceInfo> AvailableNetworkInterfaces
		{
			get
			{
				return _networkInterfaceManager.AvailableInterfaces;
			}
		}

		#endregion

		#region NetworkInterfaceChanged event handler.

		/// <summary>
		/// Handles NetworkInterfaceChanged event raised by our <see cref="INetworkInterfaceManager"/> instance.
		/// </summary>
		private void NetworkInterfaceManager_NetworkInterfacesChanged(object sender, NetworkInterfacesChangedEventArgs e)
		{
			// Change events that arrive while stopped are ignored, so sockets are never recreated
			// after Stop.
			if (_running == 0)
			{
				// Incorrect coding if this happens.
				return;
			}

			// Every socket is rebuilt, because each per-interface socket is bound to a single
			// interface address. The call blocks until the old listener thread exits, which can
			// take up to one Select timeout.
			_logger.Info($"Network interfaces changed (new: {e.NewInterfaces?.Count()}; removed: {e.RemovedInterfaces?.Count()}) " + $"Recreating listener sockets.");

			// Cleanup existing sockets (if any).
			CleanupListenerSockets();

			// Recreate sockets.
			RecreateListenerSockets();

			// Notify parent that the available network interfaces have changed.
			OnNetworkInterfacesChanged(this, e);
		}

		#endregion

		#region Private support methods.

		/// <summary>
		/// Called internally to raise the <see cref="PacketArrived"/> event.
		/// </summary>
		/// <param name="packetInfo">The <see cref="PacketInfo"/> describing the packet that just arrived.</param>
		private void RaisePacketArrived(PacketInfo packetInfo)
		{
			// This runs on the listener thread.
			OnPacketArrived(this, new CogNamerPacketArrivedEventArgs(packetInfo));
		}

		private void OnNetworkInterfacesChanged(object sender, NetworkInterfacesChangedEventArgs args)
		{
			NetworkInterfacesChanged?.Invoke(sender, args);
		}

		private void OnPacketArrived(object sender, CogNamerPacketArrivedEventArgs args)
		{
			// Handlers run synchronously on the listener thread, so a slow handler delays reading
			// every socket. An exception thrown by a handler is caught in ProcessIncomingData and
			// logged as a parse error.
			PacketArrived?.Invoke(sender, args);
		}

        #endregion

        #region Listener socket thread.

        /// <summary>
        /// <see cref="Thread"/> proc responsible for listening on the available sockets for incoming packets.
        /// </summary>
        private void ListenerThread()
        {
            _logger.Debug("CogNamer listener thread started.");

            var socketList = new List<Socket>();

            while (_listenSocketValid)
            {
                // The list is rebuilt on every pass from the current fields, and null sockets are
                // left out. A socket that failed to be created is therefore simply not listened
                // on.
                socketList.Clear();

                if (_anyAddrListenerSocket != null)
                {
                    /* On Linux, we need a socket listening on the ANY address to 
                     * be able to receive broadcasts on the physical network. Since 
                     * this socket will not receive data received on the specific
                     * interfaces, we need a socket per network interface as well. The 
                     * code responsible for receiving data will filter packets accordingly. */
                    socketList.Add(_anyAddrListenerSocket);
                }

                if (_unicastSendReceiveSocket != null)
                {
                    socketList.Add(_unicastSendReceiveSocket);
                }

                socketList.AddRange(_perNetworkInterfaceSockets);

                try
                {
                    // Block on the list of sockets. Set a timeout of 100ms.
                    Socket.Select(socketList, null, null, 100000);

                    foreach (var socketToRead in socketList)
                    {
                        // Any exception here other than the two shutdown cases ends the loop and
                        // the thread. A new listener thread is only started by
                        // RecreateListenerSockets.
                        ReadSocketAndProcessIncomingData(socketToRead);
                    }
                }
                catch (SocketException ex) when (ex.SocketErrorCode == SocketError.Interrupted)
                {
                    // We interrupted the call by closing the socket.
                    break;
                }
                catch (ObjectDisposedException)
                {
                    // Socket was disposed before we interrupted the call.
                    break;
                }
                catch (Exception ex)
                {
                    _logger.Error("Error occured while listening on socket: " + ex.Message);
                    break;
                }
            }

            _logger.Debug("CogNamer listener thread exited.");
        }

        /// <summary>
        /// Read one packet from a specified <see cref="Socket"/> instance and 
        /// process it (determine if the packet originated from a CogNamer server or
        /// a CogNamer client, and call the appropriate method.
        /// </summary>
        /// <param name="socketToRead">The <see cref="Socket"/> instance to read.</param>
        private void ReadSocketAndProcessIncomingData(Socket socketToRead)
        {
            // The endpoint must be an IPv4 EndPoint for ReceiveMessageFrom to fill in the sender.
            // A new 1024-byte buffer is allocated for every read, so the array passed on is not
            // overwritten by the next read.
            EndPoint remoteEP = new IPEndPoint(IPAddress.None, 0);
            var buffer = new byte[1024];

            int bytesRead;
            SocketFlags socketFlags = SocketFlags.None;

            // Obtain packet information associated with the received packet:
            IPAddress destinationAddress;
            int interfaceIndex;

            /* ReceiveMessageFrom will block on the socket until some data arrives,
             * an error occurs on the socket (such as the socket being interrupted by
             * being closed) or unless there is a packet queued on the receiving socket
             * which will be returned while providing the additional information 
             * in the 'ipPacketInformation' parameter. */
            // Mono has no ReceiveMessageFrom; on Linux the packet information comes from recvmsg.
            if (CogNamerEnvironment.RunningOnLinux)
            {
                bytesRead = NativeSocketMethods.ReceiveMessageFrom(socketToRead, buffer, ref remoteEP, out destinationAddress, out interfaceIndex);
            }
            else
            {
                bytesRead = socketToRead.ReceiveMessageFrom(buffer, 0, buffer.Length, ref socketFlags, ref remoteEP, out var ipPacketInformation);
                destinationAddress = ipPacketInformation.Address;
                interfaceIndex = ipPacketInformation.Interface;
            }

            // A zero-length datagram is dropped. A packet read after Stop has cleared _running is
            // dropped too.
            if (_running == 0 || bytesRead == 0)
            {
                // Are we shutting down? Ignore the packet, if one arrived.
                return;
            }

            // Identify the interface on which we received the packet.
            var interfaceOnWhichPacketArrived = _networkInterfaceManager.AvailableInterfaces.FirstOrDefault(p => p.Index == interfaceIndex);

            if (interfaceOnWhichPacketArrived == null)
            {
                // We did not find the network interface. Should never occur...
                return;
            }

            // The addressing type is taken from the packet's destination address, not from the
            // sender's address.
            var addressingType = GetAddressingType(destinationAddress, interfaceOnWhichPacketArrived);

            ProcessIncomingData(buffer, bytesRead, addressingType, (IPEndPoint)remoteEP, interfaceOnWhichPacketArrived);
        }

        /// <summary>
        /// Processes incoming data, raising appropriate events with 
        /// parsed, provided and inferred information.
        /// </summary>
        /// <param name="buffer">Buffer containing the packet data.</param>
        /// <param name="bytesReceived">Byte count of valid data in the buffer.</param>
        /// <param name="addressingType">Method via which the packet was delivered (\see <see cref="CogNamerPacket.AddressingType"/></param>
        /// <param name="senderEP">Sender endpoint.</param>
        /// <param name="sourceInterface">The network via which the packet was received.</param>
        private void ProcessIncomingData(byte[] buffer, int bytesReceived, AddressingType addressingType, IPEndPoint senderEP, NetworkInterfaceInfo sourceInterface)
        {
            try
            {
                // A null result means the bytes did not parse as a CogNamer packet, and the packet
                // is dropped without logging.
                var packet = CogNamerPacket.CreateFromPacketBytes(buffer, bytesReceived);

                if (packet == null)
                {
                    return;
                }

                RaisePacketArrived(new PacketInfo(packet, addressingType, senderEP, sourceInterface));
            }
            catch (Exception ex)
            {
                _logger.Error("Error occured parsing incoming data as CogNamer packet: " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        #endregion

        #region Listener socket management.

        /// <summary>
        /// Recreate all listener sockets.
        /// </summary>
        private void RecreateListenerSockets()
        {
            _logger.Info($"Creating and setting up listener sockets...");

            /* One socket used for sending and receiving unicast data (used to communicated directly to 
             * devices - to request discovery or to request changing parameters on a device. */

            _unicastSendReceiveSocket = CreateUnicastSendRecieveSocket();

            // One socket listening on any address receiving packets on specific destination port
            // we specified. On Linux, we neet this socket to receive broadcast packets on the 
            // physical network, but will ignore other packets received on this socket.

            _anyAddrListenerSocket = CreateAnyAddressListenerSocket();

            /* On Linux we create a socket per network interface, the packets appropriate for the subnet
                * they arrived on are processed, otherwise the packet is ignored. */

            _logger.Info($"Creating and setting up per network interface sockets...");

            // An interface whose socket still fails after all retries is skipped with a warning.
            // Listening continues on the other sockets.
            foreach (var networkInterface in _networkInterfaceManager.AvailableInterfaces)
            {
                _logger.Info($"Creating socket for network interface {networkInterface.Name}...");

                var socket = CreatePerNetworkInterfaceSocket(networkInterface);

                if (socket != null)
                {
                    _perNetworkInterfaceSockets.Add(socket);
                }
                else
                {
                    _logger.Warning($"Failed to create socket for network interface {networkInterface.Name}.");
                }
            }

            // The flag must be set before the thread starts, otherwise the listener loop would
            // exit on its first check.
            _listenSocketValid = true;

            _logger.Info($"Creating and starting socket listener thread.");

            // Create and start listener thread.
            _listenThread = new Thread(ListenerThread);
            // A new thread is started on every recreate. Threads are foreground by default, so
            // this one keeps the process alive until Stop.
            _listenThread.Start();
        }

        /// <summary>
        /// Cleanup all the listener sockets.
        /// </summary>
        private void CleanupListenerSockets()
        {
            if (_anyAddrListenerSocket != null)
            {
                _logger.Info($"Closing listener socket.");
                _anyAddrListenerSocket.Close();
            }

            if (_unicastSendReceiveSocket != null)
            {
                _logger.Info($"Closing listener socket.");
                _unicastSendReceiveSocket.Close();
            }

            _logger.Info($"Closing sockets for each network interface.");

            foreach (var socket in _perNetworkInterfaceSockets)
            {
                socket.Close();
            }

            // Closing the sockets above makes a pending Select throw, which ends the loop through
            // its catch blocks. Clearing this flag also ends the loop when Select had just
            // returned by timeout.
            _listenSocketValid = false;

            // Wait for listener thread to stop.
            _logger.Info($"Waiting for socket listener thread to stop.");

            // Cleanup can run on the listener thread itself, because PacketArrived handlers are
            // invoked there and may call Stop. Joining the current thread would never return, so
            // the wait is skipped in that case.
            if (Thread.CurrentThread.ManagedThreadId != _listenThread.ManagedThreadId)
            {
                _listenThread.Join();
            }

            // The fields are reset only after the join, so the listener thread never rebuilds its
            // socket list from half-cleared fields.
            _anyAddrListenerSocket = null;
            _unicastSendReceiveSocket = null;
            _perNetworkInterfaceSockets.Clear();
            _listenThread = null;
        }

        /// <summary>
        /// Creates a <see cref="Socket"/> instance used for unicast send/receive
        /// communication, bound to <see cref="IPAddress.Any"/>.
        /// </summary>
        /// <returns>A <see cref="Socket"/> instance.</returns>
        private Socket CreateUnicastSendRecieveSocket()
        {
            // There are up to 10 attempts 200 ms apart, and the sleep also follows the last
            // failure, so the worst case is 10 × 200 = 2000 ms before null is returned.
            const int retryCount = 10;
            int retried = 0;

            while (retried++ < retryCount)
            {
                try
                {
                    var tempSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

                    // Do not enable broadcast on this socket.

                    tempSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.IpTimeToLive, true);

                    // Enable reception of packet information including interface on which we receive packets.
                    tempSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.PacketInformation, true);

                    // Set receive buffer length.
                    tempSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, _receiveBufferLength);

                    // Turn off reporting UDP connection loss due to ICMP port unreachable messages to the application:
                    ConfigureUdpResetConnectionOption(tempSocket);

                    // Port 0 gives an OS-assigned port. Replies to unicast requests arrive on that
                    // port, which is why this socket is also in the listener set.
                    tempSocket.Bind(new IPEndPoint(IPAddress.Any, 0));

                    return tempSocket;
                }
                catch
                {
                    // No problem, failed to create.
                }

                Thread.Sleep(200);
            }

            _logger.Error($"Could not create unicast send/recieve socket.");
            return null;
        }

        /// <summary>
        /// Creates a <see cref="Socket"/> instance listening for UDP packets on 
        /// <see cref="IPAddress.Any"/>.
        /// </summary>
        /// <returns>A <see cref="Socket"/> instance.</returns>
        private Socket CreateAnyAddressListenerSocket()
        {
            // Off Linux this returns null at once, and the listener loop skips the null socket.
            if (CogNamerEnvironment.RunningOnLinux)
            {
                const int retryCount = 10;
                int retried = 0;

                while (retried++ < retryCount)
                {
                    try
                    {
                        var tempSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

                        if (!CogNamerEnvironment.RunningOnLinux)
                        {
                            // On Linux it is not possible to bind to the broadcast address - so it is enabled lower,
                            // on the sockets specific to network interfaces.
                            tempSocket.EnableBroadcast = true;
                        }

                        // Enable full broadcast on Linux - including on interfaces with broadcast address == ANY.
                        tempSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);

                        tempSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.IpTimeToLive, true);

                        // Enable reception of packet information including interface on which we receive packets.
                        tempSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.PacketInformation, true);

                        // Set receive buffer length.
                        tempSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, _receiveBufferLength);

                        // This socket shares Port with the per-interface sockets but is bound to
                        // the any address.
                        tempSocket.Bind(new IPEndPoint(IPAddress.Any, Port));

                        return tempSocket;
                    }
                    catch
                    {
                        // No problem if failed to create.
                    }

                    Thread.Sleep(200);
                }

                _logger.Error($"Could not create 'any address' listener socket.");
            }
            return null;
        }

        /// <summary>
        /// Creates a <see cref="Socket"/> instance bound to a specific network interface.
        /// </summary>
        /// <returns>A <see cref="Socket"/> instance.</returns>
        private Socket CreatePerNetworkInterfaceSocket(NetworkInterfaceInfo networkInterface)
        {
            const int retryCount = 10;
            int retried = 0;

            while (retried++ < retryCount)
            {
                try
                {
                    var tempSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

                    // ExclusiveAddressUse can only be changed before Bind, so it must stay ahead
                    // of the Bind call below.
                    if (!CogNamerEnvironment.RunningOnLinux)
                    {
                        // On Linux it is not possible to bind to the broadcast address - so it is enabled lower,
                        // on the sockets specific to network interfaces.
                        tempSocket.EnableBroadcast = true;

                        // If we bind to a specific network interface's address, this will throw on .NET:
                        tempSocket.ExclusiveAddressUse = false;
                    }

                    tempSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.IpTimeToLive, true);

                    // Enable reception of packet information including interface on which we receive packets.
                    tempSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.PacketInformation, true);

                    // Set receive buffer length.
                    tempSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, _receiveBufferLength);

                    // Turn off reporting UDP connection loss due to ICMP port unreachable messages to the application:
                    ConfigureUdpResetConnectionOption(tempSocket);

                    // Each interface address gets its own socket on Port. That is how the packet
                    // information reports the interface on Linux.
                    tempSocket.Bind(new IPEndPoint(networkInterface.IpAddress, Port));

                    return tempSocket;
                }
                catch
                {
                    // No problem if failed to create.
                }

                Thread.Sleep(200);
            }

            _logger.Error($"Could not create 'per NIC' socket.");

            return null;
        }

        /// <summary>
        /// By default, sockets created by .NET will indicate UDP connection resets due to
        /// ICMP port unreachable packets (which for purposes of our application are expected and
        /// we don't want to abort communication on db them). This is specific to Windows.
        /// </summary>
        /// <param name="socket">The socket for which to turn the option off (if it is on).</param>
        private void ConfigureUdpResetConnectionOption(Socket socket)
        {
            /*  
            SIO_UDP_CONNRESET:
                Windows    : Param is Boolean, False stops the "den" of WSAECONNRESET 10054.    
                Vista      : Param is Int32, 0 = Silent Behaviour, 1 = Throw Exception
                SIO_UDP_CONNRESET removed from MSDN 
                Silent Behavior:
                If the returned error code is WSAENETRESET (host unreachable) or WSAECONNRESET (connection reset), the call fails and the socket's connection state is not affected.
                If the returned error code is WSAEMSGSIZE (message is too large), the call is successful but the message is being truncated (partially delivered).
                Exception Behavior:
                If the port is not open, the call fails with WSAECONNRESET.
                As for ICMP based errors:
                If a WSAENETRESET (host unreachable) is received, the socket is closed and further receives fail with WSAENOTCONN.
                If a WSAECONNRESET  is received, the error is returned to the caller and the socket stays open for further receives.
            */

            if (!CogNamerEnvironment.RunningOnLinux)
            {
                try
                {
                    // The input buffer is the single byte Convert.ToByte(false) = 0. A failure is
                    // only logged, and the socket is still returned and used.
                    socket.IOControl(-1744830452, new byte[] { Convert.ToByte(false) }, null);
                }
                catch
                {
                    _logger.Error($"Could not set SIO_UDP_CONNRESET.");
                }
            }
        }


        #endregion

        #region Private utility methods.

        /// <summary>
        /// Determines the <see cref="AddressingType"/> parameter value for
        /// a received <see cref="CogNamerPacket"/> based on the target 
        /// address to which the packet was delivered.
        /// </summary>
        /// <param name="targetIP">The target address to which the packet was delivered.</param>
        /// <param name="sourceInterface">The interface on which the packet arrived.</param>
        /// <returns></returns>
        private static AddressingType GetAddressingType(IPAddress targetIP, NetworkInterfaceInfo sourceInterface)
        {
            // 255.255.255.255 reaches the whole link; the interface's subnet broadcast address only
            // its logical subnet.
            if (targetIP.Equals(IPAddress.Broadcast))
            {
                return AddressingType.PhysicalBroadcast;
            }

            if (targetIP.Equals(sourceInterface.GetSubnetBroadcastAddress()))
            {
                return AddressingType.LogicalBroadcast;
            }

            return AddressingType.Unicast;
        }

        #endregion
    }
    #endregion
}
