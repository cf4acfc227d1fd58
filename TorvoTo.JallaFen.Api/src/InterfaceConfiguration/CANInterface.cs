/*
 * Holds the editable CAN setup of a device: the TX and RX identifiers, one alternative identifier
 * per constructor channel, the protocol type, and the arbitration and data bit timing. Setters
 * keep these consistent: changing a baud rate re-snaps the dependent rate and sample points, and
 * switching to classic CAN clears the CAN FD and bit-rate-switch flags. ReadFrom sends read
 * requests for the identifiers and the channel 1 simple configuration. WriteTo sends the matching
 * writes, wrapped in an unlock/lock pair on CAN ports. GetConfiguration and SetConfiguration
 * convert to and from the serializable CANConfiguration.
 */
using System.Collections.Generic;
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;
using TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.InterfaceConfiguration;

public class CANInterface : ModelBase
{
	private CANProtocolType protocolTypeValue;

	private bool writeConfigToEEPROMImmediately;

	private SamplePoint arbitrationSamplePointValue;

	private CANDeviceArbitrationBaudRate arbitrationBaudRateValue;

	private SamplePoint dataSamplePointValue;

	private CANDeviceDataBaudRate dataBaudRateValue;

	public CANIdData TXIdData { get; }

	public CANIdData RXIdData { get; }

	public CANProtocolType ProtocolType
	{
		get
		{
			return protocolTypeValue;
		}
		set
		{
			OnPropertyChanged(ref protocolTypeValue, value, "ProtocolType");
			// Classic CAN cannot carry FD frames, so every identifier loses its FD and
			// bit-rate-switch flags. Nothing is restored if the type is later set back to CAN FD.
			if (value == CANProtocolType.CAN)
			{
				TXIdData.UseCANFD = false;
				TXIdData.BitRateSwitch = false;
				// RX has no BitRateSwitch reset because it is built with bitRateSwitchUsed false,
				// so that flag already reads false.
				RXIdData.UseCANFD = false;
				foreach (AlternativeCANIdData alternativeId in AlternativeCANIds.Values)
				{
					alternativeId.UseCANFD = false;
					alternativeId.BitRateSwitch = false;
				}
			}
		}
	}

	public bool WriteConfigToEEPROMImmediately
	{
		get
		{
			return writeConfigToEEPROMImmediately;
		}
		set
		{
			OnPropertyChanged(ref writeConfigToEEPROMImmediately, value, "WriteConfigToEEPROMImmediately");
		}
	}

	public SamplePoint ArbitrationSamplePoint
	{
		get
		{
			return arbitrationSamplePointValue;
		}
		set
		{
			// The value is snapped to the nearest sample point acceptable for the current
			// arbitration baud rate, so the stored value can differ from the one assigned.
			OnPropertyChanged(ref arbitrationSamplePointValue, value.ToNearestAcceptableFor(ArbitrationBaudRate), "ArbitrationSamplePoint");
		}
	}

	public CANDeviceArbitrationBaudRate ArbitrationBaudRate
	{
		get
		{
			return arbitrationBaudRateValue;
		}
		set
		{
			OnPropertyChanged(ref arbitrationBaudRateValue, value, "ArbitrationBaudRate");
			// These self-assignments run the setters again, so the sample point and the data baud
			// rate are re-snapped to what the new arbitration rate accepts. DataBaudRate in turn
			// re-snaps DataSamplePoint.
			ArbitrationSamplePoint = ArbitrationSamplePoint;
			DataBaudRate = DataBaudRate;
		}
	}

	public SamplePoint DataSamplePoint
	{
		get
		{
			return dataSamplePointValue;
		}
		set
		{
			OnPropertyChanged(ref dataSamplePointValue, value.ToNearestAcceptableFor(DataBaudRate), "DataSamplePoint");
		}
	}

	public CANDeviceDataBaudRate DataBaudRate
	{
		get
		{
			return dataBaudRateValue;
		}
		set
		{
			// The data rate is snapped against the arbitration rate, so a requested rate the
			// arbitration rate does not accept is replaced by the nearest one it does.
			OnPropertyChanged(ref dataBaudRateValue, value.ToNearestAcceptableFor(ArbitrationBaudRate), "DataBaudRate");
			DataSamplePoint = DataSamplePoint;
		}
	}

	public Dictionary<ChannelId, AlternativeCANIdData> AlternativeCANIds { get; }

	public CANInterface(IEnumerable<ChannelId> channelIds)
	{
		// Fields are assigned directly, which bypasses the setters, so the defaults are neither
		// snapped nor announced through change notifications.
		protocolTypeValue = CANProtocolType.CANFD;
		writeConfigToEEPROMImmediately = false;
		arbitrationSamplePointValue = EnumUtils.GetDefaultValue<SamplePoint>();
		arbitrationBaudRateValue = EnumUtils.GetDefaultValue<CANDeviceArbitrationBaudRate>();
		dataSamplePointValue = EnumUtils.GetDefaultValue<SamplePoint>();
		dataBaudRateValue = EnumUtils.GetDefaultValue<CANDeviceDataBaudRate>();
		// Only TX and the alternative identifiers accept bit-rate switching; RX ignores
		// BitRateSwitch.
		TXIdData = new CANIdData(bitRateSwitchUsed: true);
		RXIdData = new CANIdData(bitRateSwitchUsed: false);
		AlternativeCANIds = new Dictionary<ChannelId, AlternativeCANIdData>();
		// Each channel ID gets its own alternative identifier; a duplicate ID replaces the earlier
		// entry.
		foreach (ChannelId channelId in channelIds)
		{
			AlternativeCANIds[channelId] = new AlternativeCANIdData(channelId);
		}
	}

	public void ReadFrom(IPort port)
	{
		// Requests go out in this order: TX, RX, the channel 1 simple configuration, then one per
		// alternative identifier keyed by its related channel.
		new CANReadTXIdRequestMessage().SendTo(port);
		new CANReadRXIdRequestMessage().SendTo(port);
		new CANReadSimpleConfigRequestMessage
		{
			CANChannelId = CANChannelId.CANChannel1
		}.SendTo(port);
		foreach (AlternativeCANIdData value in AlternativeCANIds.Values)
		{
			new SENTCANReadIdRequestMessage
			{
				RelatedSENTChannelId = value.RelatedChannelId
			}.SendTo(port);
		}
	}

	public void WriteTo(IPort port)
	{
		CANWriteLockToggleRequestMessage lockToggleMessage = new CANWriteLockToggleRequestMessage();
		// The unlock is sent only on a CAN port, before any write; on other ports the writes go
		// out without it.
		if (port is CAN canPort)
		{
			lockToggleMessage.Unlock = true;
			lockToggleMessage.SendTo(canPort);
		}
		new CANWriteTXIdRequestMessage
		{
			CANTXId = TXIdData.Id,
			IsExtendedId = TXIdData.UseExtendedId,
			IsCANFD = TXIdData.UseCANFD,
			BRS = TXIdData.BitRateSwitch
		}.SendTo(port);
		// This carries no BRS field, which matches RXIdData's disabled bit-rate switch.
		new CANWriteRXIdRequestMessage
		{
			CANRXId = RXIdData.Id,
			IsExtendedId = RXIdData.UseExtendedId,
			IsCANFD = RXIdData.UseCANFD
		}.SendTo(port);
		foreach (AlternativeCANIdData value in AlternativeCANIds.Values)
		{
			new SENTCANWriteIdRequestMessage
			{
				RelatedSENTChannelId = value.RelatedChannelId,
				CANId = value.Id,
				IsExtendedId = value.UseExtendedId,
				IsCANFD = value.UseCANFD,
				BRS = value.BitRateSwitch
			}.SendTo(port);
		}
		// The simple configuration is sent after all identifier writes, for channel 1 only.
		CANWriteSimpleConfigRequestMessage simpleConfigMessage = new CANWriteSimpleConfigRequestMessage
		{
			WriteConfigToEEPROMImmediately = WriteConfigToEEPROMImmediately,
			CANChannelId = CANChannelId.CANChannel1,
			ProtocolType = ProtocolType,
			ArbitrationSamplePoint = ArbitrationSamplePoint,
			ArbitrationBaudRate = ArbitrationBaudRate
		};
		// Data-phase timing is filled in only for CAN FD. For classic CAN those message fields
		// keep whatever the message starts with.
		if (ProtocolType == CANProtocolType.CANFD)
		{
			simpleConfigMessage.DataSamplePoint = DataSamplePoint;
			simpleConfigMessage.DataBaudRate = DataBaudRate;
		}
		simpleConfigMessage.SendTo(port);
		// Relocks with the same message object once every write has been sent.
		if (port is CAN canPortAfterWrite)
		{
			lockToggleMessage.Unlock = false;
			lockToggleMessage.SendTo(canPortAfterWrite);
		}
	}

	public CANConfiguration GetConfiguration()
	{
		CANConfiguration configuration = new CANConfiguration
		{
			TXIdData = TXIdData.GetProperties(),
			RXIdData = RXIdData.GetProperties(),
			ProtocolType = ProtocolType,
			ArbitrationSamplePoint = ArbitrationSamplePoint,
			ArbitrationBaudRate = ArbitrationBaudRate,
			DataSamplePoint = DataSamplePoint,
			DataBaudRate = DataBaudRate
		};
		foreach (AlternativeCANIdData value in AlternativeCANIds.Values)
		{
			// Keyed by RelatedChannelId, the same key each entry is stored under in the
			// constructor and in SetConfiguration.
			configuration.AlternativeCANIds[value.RelatedChannelId] = value.GetProperties();
		}
		return configuration;
	}

	public void SetConfiguration(CANConfiguration config)
	{
		TXIdData.SetFromProperties(config.TXIdData);
		RXIdData.SetFromProperties(config.RXIdData);
		// Set before its sample point, so the loaded point is snapped against the loaded rate,
		// not the current one. The same applies to the data pair.
		ArbitrationBaudRate = config.ArbitrationBaudRate;
		ArbitrationSamplePoint = config.ArbitrationSamplePoint;
		DataBaudRate = config.DataBaudRate;
		DataSamplePoint = config.DataSamplePoint;
		// A null dictionary leaves the existing alternative identifiers untouched. Entries missing
		// from the config are also left as they are.
		if (config.AlternativeCANIds != null)
		{
			foreach (KeyValuePair<ChannelId, CANConfiguration.CANIdProperties> alternativeCANId in config.AlternativeCANIds)
			{
				alternativeCANId.Deconstruct(out var channelId, out var properties);
				// Channels unknown to this interface are added rather than dropped, so the
				// dictionary can grow beyond the constructor's channel list.
				if (!AlternativeCANIds.TryGetValue(channelId, out var alternativeIdData))
				{
					alternativeIdData = new AlternativeCANIdData(channelId);
					AlternativeCANIds[channelId] = alternativeIdData;
				}
				alternativeIdData.SetFromProperties(properties);
			}
		}
		// Applied last so that, when the loaded type is classic CAN, it clears FD and
		// bit-rate-switch flags the identifier loads above may have set.
		ProtocolType = config.ProtocolType;
	}
}
