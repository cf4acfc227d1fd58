/*
 * A CAN identifier tied to one related channel; it always enables bit-rate switching, so its
 * BitRateSwitch setter takes effect.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.InterfaceConfiguration;

public class AlternativeCANIdData : CANIdData
{
	public ChannelId RelatedChannelId { get; private set; }

	public AlternativeCANIdData(ChannelId relatedChannelId)
		: base(bitRateSwitchUsed: true)
	{
		RelatedChannelId = relatedChannelId;
	}
}
