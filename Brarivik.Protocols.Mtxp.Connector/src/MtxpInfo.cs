using System;
using System.Net.NetworkInformation;
using Brarivik.Protocols.Mtxp.Connector.Adapter;

namespace Brarivik.Protocols.Mtxp.Connector
{
    /// <summary>
    /// Object reporting basic gateway capabilities
    /// </summary>
    public class MtxpInfo
    {
        /// <summary>
        /// Gets or sets the online identifier.
        /// </summary>
        /// <value>
        /// The online identifier.
        /// </value>
        public string OnlineId { get; set; }
        /// <summary>
        /// Gets or sets the module identifier1.
        /// </summary>
        /// <value>
        /// The module identifier1.
        /// </value>
        public string ModuleId1 { get; set; }
        /// <summary>
        /// Gets or sets the module identifier2.
        /// </summary>
        /// <value>
        /// The module identifier2.
        /// </value>
        public string ModuleId2 { get; set; }
        /// <summary>
        /// Gets or sets the order number.
        /// </summary>
        /// <value>
        /// The order number.
        /// </value>
        public string OrderNumber { get; set; }
        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        public string Version { get; set; }
        /// <summary>
        /// Gets or sets the mac.
        /// </summary>
        /// <value>
        /// The mac.
        /// </value>
        public string Mac { get; set; }
        /// <summary>
        /// Name of Profinet Station
        /// </summary>
        /// <value>
        /// The name of the profinet.
        /// </value>
        public string ProfinetName { get; set; }
        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // base.ToString() is object.ToString and yields the full type name, for example "id -
            // a/b: Brarivik.Protocols.Mtxp.Connector.MtxpInfo".
            return $"{OnlineId} - {ModuleId1}/{ModuleId2}: {base.ToString()}";
        }
        /// <summary>
        /// Gets or sets the type of the device.
        /// </summary>
        /// <value>
        /// The type of the device.
        /// </value>
        public string DeviceType { get; set; }
    }
}
