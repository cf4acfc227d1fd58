/*
 * Serializable Ethernet settings. MACAddressStr has no DataMember, so data-contract serialization
 * skips it.
 */
using System;
using System.Runtime.Serialization;

namespace TorvoTo.JallaFen.Api.InterfaceConfiguration;

[DataContract]
public class EthernetConfiguration
{
	[DataMember]
	public string IPAddress { get; set; }

	[DataMember]
	public byte SubnetMask { get; set; }

	[DataMember]
	public ushort EthernetPort { get; set; }

	[DataMember]
	public string DefaultGateway { get; set; }

	[field: NonSerialized]
	public string MACAddressStr { get; set; }
}
