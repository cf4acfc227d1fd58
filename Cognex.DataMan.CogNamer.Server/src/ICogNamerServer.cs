/*
 * Declares the contract for a disposable CogNamer server that has Start and Stop, raises events
 * when a packet arrives and when the network interfaces change, and builds and sends CogNamer
 * commands to devices. Most commands come in a unicast form, addressed by IP address, and a
 * broadcast form, sent through a chosen NetworkInterfaceInfo. The command senders return a
 * PacketInfo, while the Hello and Bootup announcements and SendSimpleResponse return only a bool.
 */
using Cognex.DataMan.CogNamer.Common;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;

namespace Cognex.DataMan.CogNamer.Server
{
    public interface ICogNamerServer : IDisposable
    {
        event EventHandler<CogNamerPacketArrivedEventArgs> PacketArrived;
        event EventHandler<NetworkInterfacesChangedEventArgs> NetworkInterfacesChanged;

        IEnumerable<NetworkInterfaceInfo> AvailableNetworkInterfaces { get; }
        bool IgnorePacketsFromLocalhost { get; set; }

        void Start();
        void Stop();

        /// <summary>
        /// The unicast Flash, IPAssign, Restart and FactoryReset senders pair the target IP with
        /// the target MAC, and every unicast command sender leaves requestBroadcastResponse false
        /// unless the caller sets it.
        /// </summary>
        PacketInfo SendUnicastFlashPacket(
            IPAddress targetDeviceIP,
            PhysicalAddress targetDeviceMac,
            bool requestBroadcastResponse = false);

        /// <summary>
        /// newDeviceIP, subnetMask, gateway, dnsServer and domain travel together with
        /// isDhcpEnabled and hostName, and userName and password are passed as they are for Restart
        /// and FactoryReset.
        /// </summary>
        PacketInfo SendUnicastIPAssignPacket(
            IPAddress targetDeviceIP,
            PhysicalAddress targetDeviceMac,
            string hostName,
            bool isDhcpEnabled,
            IPAddress newDeviceIP,
            IPAddress subnetMask,
            IPAddress gateway,
            IPAddress dnsServer,
            string domain,
            string userName,
            string password,
            bool requestBroadcastResponse = false);

        PacketInfo SendUnicastRestartPacket(
            IPAddress targetDeviceIP,
            PhysicalAddress targetDeviceMac,
            string userName,
            string password,
            bool requestBroadcastResponse = false);

        PacketInfo SendUnicastFactoryResetPacket(
            IPAddress targetDeviceIP,
            PhysicalAddress targetDeviceMac,
            string userName,
            string password,
            bool requestBroadcastResponse = false);

        /// <summary>
        /// Identify addresses the device by IP alone and carries a KnownSystemsList;
        /// waitForResponse must be asked for, since it defaults to false.
        /// </summary>
        PacketInfo SendUnicastIdentifyPacket(
            IPAddress targetDeviceIP,
            KnownSystemsList knownSystems,
            bool waitForResponse = false,
            bool requestBroadcastResponse = false);

        /// <summary>
        /// Hello returns a bool, not a PacketInfo, and describes the sending side by device type,
        /// model, description, firmware, serial number, host name, product id and services. It
        /// takes a NetworkInterfaceInfo even though it is unicast, and overrideIpAddress defaults
        /// to null.
        /// </summary>
        bool SendUnicastHelloPacket(
            IPAddress targetDeviceIP,
            int cogNamerDeviceType,
            string modelNumber,
            string description,
            string firmwareVersion,
            string serialNumber,
            string hostName,
            int productId,
            NetworkInterfaceInfo networkInterface,
            ServicesList services,
            IPAddress overrideIpAddress = null);

        /// <summary>
        /// Broadcast senders take the NetworkInterfaceInfo to send through and a limitedBroadcast
        /// flag choosing the kind of broadcast; those aimed at one device also pass its MAC.
        /// </summary>
        PacketInfo BroadcastFlashPacket(
            NetworkInterfaceInfo networkInterface,
            bool limitedBroadcast,
            PhysicalAddress targetDeviceMac,
            bool requestBroadcastResponse = false);

        PacketInfo BroadcastIPAssignPacket(
            NetworkInterfaceInfo networkInterface,
            bool limitedBroadcast,
            PhysicalAddress targetDeviceMac,
            string hostName,
            bool isDhcpEnabled,
            IPAddress newDeviceIP,
            IPAddress subnetMask,
            IPAddress gateway,
            IPAddress dnsServer,
            string domain,
            string userName,
            string password,
            bool requestBroadcastResponse = false);

        PacketInfo BroadcastRestartPacket(
            NetworkInterfaceInfo networkInterface,
            bool limitedBroadcast,
            PhysicalAddress targetDeviceMac,
            string userName,
            string password,
            bool requestBroadcastResponse = false);

        PacketInfo BroadcastFactoryResetPacket(
            NetworkInterfaceInfo networkInterface,
            bool limitedBroadcast,
            PhysicalAddress targetDeviceMac,
            string userName,
            string password,
            bool requestBroadcastResponse = false);

        /// <summary>
        /// The broadcast form of Identify can narrow its target by physicalAddress and hostName,
        /// both of which default to null.
        /// </summary>
        PacketInfo BroadcastIdentifyPacket(
            NetworkInterfaceInfo networkInterface,
            bool limitedBroadcast,
            KnownSystemsList knownSystems,
            PhysicalAddress physicalAddress = null,
            string hostName = null, 
            bool requestBroadcastResponse = false);

        /// <summary>
        /// Bootup, unlike Hello, has no limitedBroadcast flag and no unicast form.
        /// </summary>
        bool BroadcastBootupPacket(
            NetworkInterfaceInfo networkInterface,
            int cogNamerDeviceType,
            string modelNumber,
            string description,
            string firmwareVersion,
            string serialNumber,
            string hostName,
            int productId,
            ServicesList services,
            IPAddress overrideIpAddress = null);

        bool BroadcastHelloPacket(
            NetworkInterfaceInfo networkInterface,
            bool limitedBroadcast,
            int cogNamerDeviceType,
            string modelNumber,
            string description,
            string firmwareVersion,
            string serialNumber,
            string hostName,
            int productId,
            ServicesList services,
            IPAddress overrideIpAddress = null);

        /// <summary>
        /// Replies to a packet received earlier, identified by its PacketInfo, with just an
        /// ErrorCode.
        /// </summary>
        bool SendSimpleResponse(PacketInfo originalPacketInfo, ErrorCode responseErrorCode);
    }
}
