/*
 * Keeps a list of usable network interfaces current and reports when they come and go. The
 * constructor enumerates once, so AvailableInterfaces is filled before Start. Start hooks the
 * NetworkChange events and starts a background thread that rescans every three seconds. Each
 * trigger replaces _availableInterfaces, then diffs it against _lastAvailableInterfaces under a
 * lock and raises NetworkInterfacesChanged on whichever thread did the scan. Stop signals and
 * joins that thread, then unhooks the events. SetNetworkSettings works through the configuration
 * file manager and fails when there is none.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using Cognex.DataMan.CogNamer.Logging;

namespace Cognex.DataMan.CogNamer.Common
{
	public class NetworkInterfaceManager : INetworkInterfaceManager
	{
		private readonly Logging.ILogger _logger = CogNamerEnvironment.Logger.ForType<NetworkInterfaceManager>();
		private readonly ManualResetEvent _threadStopEvent;
		private readonly INetworkConfigurationFileManager _networkInterfacesFileManager;

		/// <summary>
		/// Replaced as a whole on each rescan rather than edited, so readers of AvailableInterfaces
		/// hold a complete list.
		/// </summary>
		private List<NetworkInterfaceInfo> _availableInterfaces = new List<NetworkInterfaceInfo>();
		/// <summary>
		/// Baseline for change detection; UpdateUsableInterfacesList adds and removes entries here
		/// under _interfacesLock.
		/// </summary>
		private List<NetworkInterfaceInfo> _lastAvailableInterfaces = new List<NetworkInterfaceInfo>();
		private readonly object _interfacesLock = new object();
		private Thread _interfaceStateScannerThread;

		/// <summary>
		/// 1 while started, 0 otherwise; changed only through Interlocked.CompareExchange so Start
		/// and Stop each take effect once per transition.
		/// </summary>
		private int _running = 0;

		public NetworkInterfaceManager(INetworkConfigurationFileManager networkInterfacesFileManager)
		{
			_networkInterfacesFileManager = networkInterfacesFileManager;
			_threadStopEvent = new ManualResetEvent(false);

			UpdateAvailableInterfacesList();
		}

		public IEnumerable<NetworkInterfaceInfo> AvailableInterfaces => _availableInterfaces;

		public bool SetNetworkSettings(NetworkInterfaceInfo networkInterface, string hostName, bool isDhcpEnabled, IPAddress staticIp, IPAddress subnetMask, IPAddress defaultGateway)
		{
			if (_networkInterfacesFileManager == null)
			{
				_logger.Warning("Configuring network interfaces is not supported on this platform.");
				return false;
			}

			// Settings go only to an interface that already has a saved definition with the same
			// name; otherwise nothing changes and false is returned.
			var networkInterfaceDefinition = _networkInterfacesFileManager.InterfaceDefinitions
				.FirstOrDefault(p => p.Name == networkInterface.Name);
			if (networkInterfaceDefinition == null)
			{
				return false;
			}

			_logger.Debug("Setting network interface settings for " + networkInterfaceDefinition.Name + ".");

			// The definition is edited before the try, so if SetHostName or Save throws, the new
			// values stay in memory without being saved.
			networkInterfaceDefinition.IsDhcpEnabled = isDhcpEnabled;
			networkInterfaceDefinition.IpAddress = staticIp;
			networkInterfaceDefinition.SubnetMask = subnetMask;
			networkInterfaceDefinition.DefaultGateway = defaultGateway;

			try
			{
				// A null, empty or whitespace host name leaves the host name as it is.
				if (!string.IsNullOrWhiteSpace(hostName))
				{
					SetHostName(hostName);
				}

				_networkInterfacesFileManager.Save();
				return true;
			}
			catch (Exception ex)
			{
				_logger.Error("Exception while configuring network interface " + networkInterfaceDefinition.Name + ". (" + ex.Message + ")");
				return false;
			}
		}

		private void SetHostName(string hostName)
		{
			// Writes the name to etc/hostname under SystemRoot, then runs hostname -F on that file
			// to apply it; the process output goes to the debug log.
			var hostNameFile = CogNamerEnvironment.SystemRoot + "/etc/hostname";
			File.WriteAllText(hostNameFile, hostName);

			_logger.Debug(CommandExecutionUtils.RunProcess(CogNamerEnvironment.SystemRoot + "/bin/hostname", "-F " + hostNameFile, out var exitCode));
		}

		public event EventHandler<NetworkInterfacesChangedEventArgs> NetworkInterfacesChanged;

		public bool Start()
		{
			// Only a call that finds _running at 0 starts; while running, further calls return
			// false.
			if (Interlocked.CompareExchange(ref _running, 1, 0) == 0)
			{
				_logger.Info("Initializing.");

				UpdateAvailableInterfacesList();
				// Setting the baseline to a fresh scan keeps interfaces that already exist from
				// being reported as new on the first diff.
				_lastAvailableInterfaces = NetworkInterfaceInfo.GetSupportedInterfaces(GetNetworkInterfaceDefinitions());

				NetworkChange.NetworkAvailabilityChanged += NetworkChange_NetworkAvailabilityChanged;
				NetworkChange.NetworkAddressChanged += NetworkChange_NetworkAddressChanged;

				_interfaceStateScannerThread = new Thread(InterfaceStateScannerThread) { IsBackground = true, Name = "Network interface change detector thread" };
				// Clears a stop signal left by an earlier Stop, which would otherwise end the new
				// thread at once.
				_threadStopEvent.Reset();
				_interfaceStateScannerThread.Start();

				return true;
			}

			return false;
		}

		public bool Stop()
		{
			if (Interlocked.CompareExchange(ref _running, 0, 1) == 1)
			{
				_logger.Info("Cleaning up.");

				_threadStopEvent.Set();

				// Stop can run on the scanner thread itself, from a NetworkInterfacesChanged
				// handler, and a thread cannot join itself.
				if (Thread.CurrentThread.ManagedThreadId != _interfaceStateScannerThread.ManagedThreadId)
				{
					_interfaceStateScannerThread.Join();
				}

				NetworkChange.NetworkAvailabilityChanged -= NetworkChange_NetworkAvailabilityChanged;
				NetworkChange.NetworkAddressChanged -= NetworkChange_NetworkAddressChanged;

				return true;
			}

			return false;
		}

		private void NetworkChange_NetworkAddressChanged(object sender, EventArgs e)
		{
			// Events that arrive after Stop do nothing.
			if (_running != 0)
			{
				_logger.Info("Network address changed. Re-enumerating usable network interfaces.");

				UpdateAvailableInterfacesList();
				UpdateUsableInterfacesList();
			}
		}

		private void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
		{
			if (_running != 0)
			{
				_logger.Info("Network availability changed. Re-enumerating usable network interfaces.");

				UpdateAvailableInterfacesList();
				UpdateUsableInterfacesList();
			}
		}

		private void InterfaceStateScannerThread()
		{
			_logger.Debug("Interface state scanner thread started.");

			while (true)
			{
				// WaitOne returns true when Stop sets the event and false after three seconds,
				// which starts another rescan.
				if (_threadStopEvent.WaitOne(3000))
				{
					break;
				}

				UpdateAvailableInterfacesList();
				UpdateUsableInterfacesList();
			}

			_logger.Debug("Interface state scanner thread stopped.");
		}

		private void UpdateAvailableInterfacesList()
		{
			_availableInterfaces = NetworkInterfaceInfo.GetSupportedInterfaces(GetNetworkInterfaceDefinitions());
		}

		private IEnumerable<NetworkInterfaceDefinition> GetNetworkInterfaceDefinitions()
		{
			return _networkInterfacesFileManager == null
				? new List<NetworkInterfaceDefinition>()
				: _networkInterfacesFileManager.InterfaceDefinitions;
		}

		private void UpdateUsableInterfacesList()
		{
			var newInterfaces = new List<NetworkInterfaceInfo>();
			var removedInterfaces = new List<NetworkInterfaceInfo>();

			lock (_interfacesLock)
			{
				// ToArray takes a copy because the loop removes entries from the list it reads.
				foreach (var removedInterface in _lastAvailableInterfaces
					.Where(p => !IsInterfaceConnected(p)).ToArray())
				{
					_logger.Info("Interface " + removedInterface.Name + " became unavailable.");
					_lastAvailableInterfaces.Remove(removedInterface);
					removedInterfaces.Add(removedInterface);
				}

				// Interfaces are matched by name. Example on a non-Linux host: baseline {eth0,
				// eth1} and available {eth0, wlan0} give removed [eth1] and new [wlan0].
				foreach (var newInterface in _availableInterfaces.Where(p =>
					!_lastAvailableInterfaces.Any(q => p.Name == q.Name)))
				{
					_logger.Info("Interface " + newInterface.Name + " became available.");
					_lastAvailableInterfaces.Add(newInterface);
					newInterfaces.Add(newInterface);
				}
			}

			// The event is raised outside the lock and only when something changed.
			if (newInterfaces.Any() || removedInterfaces.Any())
			{
				RaiseNetworkInterfacesChangedEvent(newInterfaces, removedInterfaces);
			}
		}

		private void RaiseNetworkInterfacesChangedEvent(
			List<NetworkInterfaceInfo> newInterfaces, List<NetworkInterfaceInfo> removedInterfaces)
		{
			// The sleep blocks the scanning thread before handlers run.
			if (newInterfaces.Any())
			{
				// Sleep two seconds to allow for possible event flurry when new network interface is added
				// to avoid generating too many events that might otherwise occur.
				Thread.Sleep(2000);
			}

			OnNetworkInterfacesChanged(this, new NetworkInterfacesChangedEventArgs(newInterfaces, removedInterfaces));
		}

		private void OnNetworkInterfacesChanged(object sender, NetworkInterfacesChangedEventArgs args)
		{
			NetworkInterfacesChanged?.Invoke(sender, args);
		}

		private bool IsInterfaceConnected(NetworkInterfaceInfo networkInterface)
		{
			// On Linux the native online check by name decides; elsewhere, being present in the
			// latest scan counts as connected.
			if (CogNamerEnvironment.RunningOnLinux)
			{
				return NativeMethods.IsInterfaceOnline(networkInterface.Name);
			}

			return _availableInterfaces.Any(p => p.Name == networkInterface.Name);
		}
	}
}
