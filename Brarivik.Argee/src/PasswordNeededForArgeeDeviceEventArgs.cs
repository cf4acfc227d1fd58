/*
 * Event payload naming the device, by IP and MAC address, for which a password is needed. The MAC
 * address sits in a private field reached through GetMacAddress and SetMacAddress instead of a
 * property.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;

namespace Brarivik.Argee
{
    public class PasswordNeededForArgeeDeviceEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// Leaves both addresses null until they are set.
        /// </summary>
        public PasswordNeededForArgeeDeviceEventArgs()
        { }

        public PasswordNeededForArgeeDeviceEventArgs(IPAddress ipAddress, PhysicalAddress macAddress)
        {
            IpAddress = ipAddress;
            _macAddress = macAddress;
        }

        #endregion Constructors

        #region Methods

        public PhysicalAddress GetMacAddress()
        {
            return _macAddress;
        }

        public void SetMacAddress(PhysicalAddress value)
        {
            _macAddress = value;
        }

        #endregion Methods

        #region Private variables

        private PhysicalAddress _macAddress;

        #endregion Private variables

        #region Properties

        public IPAddress IpAddress { get; set; }

        #endregion Properties
    }
}
