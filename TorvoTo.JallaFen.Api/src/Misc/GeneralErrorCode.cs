/*
 * Byte error codes, where 160 to 166 carry no channel and 224 to 226 and 240 to 244 are marked
 * ChannelIdRequired.
 */
namespace TorvoTo.JallaFen.Api.Misc;

public enum GeneralErrorCode : byte
{
	IncorrectEndByte = 160,
	BadChecksum = 161,
	UnknownMessageId = 162,
	IncorrectDataLength = 163,
	InvalidData = 164,
	ChangeCANConfigurationWithoutLock = 165,
	ConfigurationCouldNotBeSaved = 166,
	/// <summary>
	/// From this code onward, each member carries ChannelIdRequired.
	/// </summary>
	[ChannelIdRequired]
	TransmissionError = 224,
	[ChannelIdRequired]
	ChannelModeNotCompatible = 225,
	[ChannelIdRequired]
	OtherSENTError = 226,
	[ChannelIdRequired]
	ConfigurationError = 240,
	[ChannelIdRequired]
	ChannelRunning = 241,
	[ChannelIdRequired]
	InvalidChannelId = 242,
	[ChannelIdRequired]
	ChannelNotRunning = 243,
	[ChannelIdRequired]
	HardwareFIFOFull = 244
}
