using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using Brarivik.Protocols.Ibtp;

namespace Brarivik.Features.BEEP.Communication
{
    /// <summary>
    /// BEEP master/slave queries of one device, addressed by MAC and IP address.
    /// </summary>
    public interface IBeepCommunication
    {
        event FoundNewBeepDeviceEventDelegate FoundNewBeepDeviceEventHandler;

        event ErrorMessagesEventDelegate ErrorMessagesEventHandler;

        bool IsBeepAvalible(PhysicalAddress macAddress, IPAddress deviceIpAddress);

        bool GetNumOfSlaves(PhysicalAddress macAddress, IPAddress deviceIpAddress, out int numOfSlaves);

        bool TryGetSlaves(PhysicalAddress macAddress, IPAddress deviceIpAddress, out List<BeepCommunication.BeepSlaves> beepOfSlaves);

        Boolean TryGetBeepMasterMac(PhysicalAddress macAddress, IPAddress deviceIpAddress, out PhysicalAddress beepMasterIpAddress);

        Boolean TryGetSlaveId(PhysicalAddress macAddress, IPAddress deviceIpAddress, out int beepSlaveId);

        Boolean TryGetBeepOperationMode(PhysicalAddress macAddress, IPAddress deviceIpAddress, out BeepCommunication.TryGetBeepOperationModeResult beepOperationMode);

        Boolean TrySetMaster(PhysicalAddress macAddress, IPAddress deviceIpAddress, BeepCommunication.MasterMode mode);

        Boolean TryDiscoverSlaves(PhysicalAddress macAddress, IPAddress deviceIpAddress);

        bool Wink(PhysicalAddress macAddress, IPAddress deviceIpAddress);
    }
}
