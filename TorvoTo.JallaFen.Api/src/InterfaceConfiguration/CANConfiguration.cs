/*
 * Serializable snapshot of a CAN interface's settings. CANInterface.GetConfiguration fills it and
 * SetConfiguration applies it. The nested CANIdProperties holds the flags of one identifier, used
 * for TX, for RX and for each alternative channel.
 */
using System.Runtime.Serialization;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.ThirdParty;

namespace TorvoTo.JallaFen.Api.InterfaceConfiguration;

[DataContract]
public class CANConfiguration
{
	[DataContract]
	public class CANIdProperties
	{
		[DataMember]
		public uint Id { get; set; }

		[DataMember]
		public bool UseExtendedId { get; set; }

		[DataMember]
		public bool UseCANFD { get; set; }

		[DataMember]
		public bool BitRateSwitch { get; set; }
	}

	[DataMember]
	public CANIdProperties TXIdData { get; set; }

	[DataMember]
	public CANIdProperties RXIdData { get; set; }

	[DataMember]
	public CANProtocolType ProtocolType { get; set; }

	[DataMember]
	public SamplePoint ArbitrationSamplePoint { get; set; }

	[DataMember]
	public CANDeviceArbitrationBaudRate ArbitrationBaudRate { get; set; }

	[DataMember]
	public SamplePoint DataSamplePoint { get; set; }

	[DataMember]
	public CANDeviceDataBaudRate DataBaudRate { get; set; }

	[DataMember]
	public SerializableDictionary<ChannelId, CANIdProperties> AlternativeCANIds { get; set; }

	public CANConfiguration()
	{
		// Starts empty so GetConfiguration can add entries directly. SetConfiguration still
		// accepts a null dictionary here.
		AlternativeCANIds = new SerializableDictionary<ChannelId, CANIdProperties>();
	}
}
