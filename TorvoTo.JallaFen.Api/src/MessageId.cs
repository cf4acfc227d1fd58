using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.ResponseMessages;
using TorvoTo.JallaFen.Api.ResponseMessages.CANCommunicationControl;
using TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN;
using TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationETH;
using TorvoTo.JallaFen.Api.ResponseMessages.Miscellaneous;
using TorvoTo.JallaFen.Api.ResponseMessages.ProductInformation;
using TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration;
using TorvoTo.JallaFen.Api.ResponseMessages.SENTExtendedConfiguration;
using TorvoTo.JallaFen.Api.ResponseMessages.SENTMessageControl;

namespace TorvoTo.JallaFen.Api;

//
// Zusammenfassung:
//     Message ids between host and device
public enum MessageId : byte
{
	//
	// Zusammenfassung:
	//     Boot up message
	[RelatedResponseMessageType(typeof(BootUpResponseMessage))]
	BootUp = 1,
	//
	// Zusammenfassung:
	//     Read serial number
	[RelatedResponseMessageType(typeof(ReadSerialNumberResponseMessage))]
	ReadSN = 17,
	//
	// Zusammenfassung:
	//     Read hardware information
	[RelatedResponseMessageType(typeof(ReadHardwareInfoResponseMessage))]
	ReadHWInfo = 18,
	//
	// Zusammenfassung:
	//     Read software information
	[RelatedResponseMessageType(typeof(ReadSoftwareInfoResponseMessage))]
	ReadSWInfo = 19,
	//
	// Zusammenfassung:
	//     Restore device configuration to original factory state
	[RelatedResponseMessageType(typeof(ETHResetConfigurationResponseMessage))]
	ETHResetConfiguration = 20,
	//
	// Zusammenfassung:
	//     Get device configuration for external Ethernet
	[RelatedResponseMessageType(typeof(ETHReadConfigurationResponseMessage))]
	ETHReadConfiguration = 21,
	//
	// Zusammenfassung:
	//     Save device configuration for external Ethernet
	[RelatedResponseMessageType(typeof(ETHWriteConfigurationResponseMessage))]
	ETHWriteConfiguration = 22,
	//
	// Zusammenfassung:
	//     Get IP address of external Ethernet interface
	[RelatedResponseMessageType(typeof(ETHReadIPAddressResponseMessage))]
	ETHReadIPAddress = 23,
	//
	// Zusammenfassung:
	//     Set IP address of external Ethernet interface
	[RelatedResponseMessageType(typeof(ETHWriteIPAddressResponseMessage))]
	ETHWriteIPAddress = 24,
	//
	// Zusammenfassung:
	//     Get TCP and UDP port of external Ethernet interface
	[RelatedResponseMessageType(typeof(ETHReadPortResponseMessage))]
	ETHReadPort = 25,
	//
	// Zusammenfassung:
	//     Set TCP and UDP port of external Ethernet interface
	[RelatedResponseMessageType(typeof(ETHWritePortResponseMessage))]
	ETHWritePort = 26,
	//
	// Zusammenfassung:
	//     Get MAC address of external Ethernet interface
	[RelatedResponseMessageType(typeof(ETHReadMACAddressResponseMessage))]
	ETHReadMACAddress = 27,
	//
	// Zusammenfassung:
	//     Get IP address of default gateway for external Ethernet interface
	[RelatedResponseMessageType(typeof(ETHReadDefaultGatewayResponseMessage))]
	ETHReadDefaultGW = 28,
	//
	// Zusammenfassung:
	//     Set IP address of default gateway for external Ethernet interface
	[RelatedResponseMessageType(typeof(ETHWriteDefaultGatewayResponseMessage))]
	ETHWriteDefaultGW = 29,
	//
	// Zusammenfassung:
	//     Read real time clock timestamp
	[RelatedResponseMessageType(typeof(RTCReadTimestampResponseMessage))]
	RTCReadTimestamp = 30,
	//
	// Zusammenfassung:
	//     Write real time clock
	[RelatedResponseMessageType(typeof(RTCWriteTimestampResponseMessage))]
	RTCWriteTimestamp = 31,
	//
	// Zusammenfassung:
	//     Lock device to prevent CAN configuration changes while in use
	[RelatedResponseMessageType(typeof(CANWriteLockToggleResponseMessage))]
	CANWriteLockToggle = 80,
	//
	// Zusammenfassung:
	//     Request receive CAN Id.
	[RelatedResponseMessageType(typeof(CANReadRXIdResponseMessage))]
	CANReadRXId = 81,
	//
	// Zusammenfassung:
	//     Set receive CAN Id
	[RelatedResponseMessageType(typeof(CANWriteRXIdResponseMessage))]
	CANWriteRXId = 82,
	//
	// Zusammenfassung:
	//     Read transmit CAN Id
	[RelatedResponseMessageType(typeof(CANReadTXIdResponseMessage))]
	CANReadTXId = 83,
	//
	// Zusammenfassung:
	//     Set transmit CAN Id
	[RelatedResponseMessageType(typeof(CANWriteTXIdResponseMessage))]
	CANWriteTXId = 84,
	//
	// Zusammenfassung:
	//     Read automatic CAN reply for control messages
	[RelatedResponseMessageType(typeof(CANReadSimpleConfigResponseMessage))]
	CANReadSimpleConfig = 85,
	//
	// Zusammenfassung:
	//     Set automatic CAN reply for control messages
	[RelatedResponseMessageType(typeof(CANWriteSimpleConfigResponseMessage))]
	CANWriteSimpleConfig = 86,
	//
	// Zusammenfassung:
	//     Request transmit SENT-CAN Id
	[RelatedResponseMessageType(typeof(SENTCANReadIdResponseMessage))]
	SENTCANReadId = 87,
	//
	// Zusammenfassung:
	//     Set transmit SENT-CAN Id
	[RelatedResponseMessageType(typeof(SENTCANWriteIdResponseMessage))]
	SENTCANWriteId = 88,
	//
	// Zusammenfassung:
	//     Read CAN logging info
	[RelatedResponseMessageType(typeof(CANReadLoggingInfoResponseMessage))]
	CANReadLoggingInfo = 89,
	//
	// Zusammenfassung:
	//     Write CAN logging info
	[RelatedResponseMessageType(typeof(CANWriteLoggingInfoResponseMessage))]
	CANWriteLoggingInfo = 90,
	//
	// Zusammenfassung:
	//     Read CAN status
	[RelatedResponseMessageType(typeof(CANReadStatusResponseMessage))]
	CANReadStatus = 91,
	//
	// Zusammenfassung:
	//     Configure CAN communication
	[RelatedResponseMessageType(typeof(CANWriteConfigResponseMessage))]
	CANWriteConfig = 96,
	//
	// Zusammenfassung:
	//     Configure time quanta of CAN communication
	[RelatedResponseMessageType(typeof(CANWriteConfigTimeQuantaResponseMessage))]
	CANWriteConfigTimeQuanta = 97,
	//
	// Zusammenfassung:
	//     Return CAN communication configuration
	[RelatedResponseMessageType(typeof(CANReadConfigResponseMessage))]
	CANReadConfig = 98,
	//
	// Zusammenfassung:
	//     Save configuration to EEPROM so it can be loaded the next time device is powered
	//     up.
	[RelatedResponseMessageType(typeof(CANSaveConfigResponseMessage))]
	CANSaveConfig = 99,
	//
	// Zusammenfassung:
	//     Restore communication configuration to a value that has been saved to EEPROM.
	[RelatedResponseMessageType(typeof(CANLoadConfigResponseMessage))]
	CANLoadConfig = 100,
	//
	// Zusammenfassung:
	//     Restore communication configuration to factory default.
	[RelatedResponseMessageType(typeof(CANDefaultConfigResponseMessage))]
	CANDefaultConfig = 101,
	//
	// Zusammenfassung:
	//     Enable or disable echo of transmitted messages.
	[RelatedResponseMessageType(typeof(CANEchoConfigResponseMessage))]
	CANEchoConfig = 102,
	//
	// Zusammenfassung:
	//     Start CAN channel
	[RelatedResponseMessageType(typeof(CANStartChannelResponseMessage))]
	CANStartChannel = 103,
	//
	// Zusammenfassung:
	//     Stop CAN channel
	[RelatedResponseMessageType(typeof(CANStopChannelResponseMessage))]
	CANStopChannel = 104,
	//
	// Zusammenfassung:
	//     Request a CAN timestamp
	[RelatedResponseMessageType(typeof(CANGetTimestampResponseMessage))]
	CANGetTimestamp = 105,
	//
	// Zusammenfassung:
	//     Send CAN message
	[RelatedResponseMessageType(typeof(CANSendMessageResponseMessage))]
	CANSendMessage = 106,
	//
	// Zusammenfassung:
	//     Receive CAN message
	[RelatedResponseMessageType(typeof(CANReceivedMessageResponseMessage))]
	CANReceivedMessage = 107,
	//
	// Zusammenfassung:
	//     Receive CAN error frame
	[RelatedResponseMessageType(typeof(CANErrorFrameResponseMessage))]
	CANErrorFrame = 108,
	//
	// Zusammenfassung:
	//     Read SENT configuration
	[RelatedResponseMessageType(typeof(SENTReadCfgResponseMessage))]
	SENTReadCfg = 112,
	//
	// Zusammenfassung:
	//     Write SENT configuration
	[RelatedResponseMessageType(typeof(SENTWriteCfgResponseMessage))]
	SENTWriteCfg = 113,
	//
	// Zusammenfassung:
	//     Read SPC configuration
	[RelatedResponseMessageType(typeof(SENTReadSPCCfgResponseMessage))]
	SENTReadSPCCfg = 114,
	//
	// Zusammenfassung:
	//     Write SPC configuration
	[RelatedResponseMessageType(typeof(SENTWriteSPCCfgResponseMessage))]
	SENTWriteSPCCfg = 115,
	//
	// Zusammenfassung:
	//     Start SENT channel
	[RelatedResponseMessageType(typeof(SENTStartResponseMessage))]
	SENTStart = 116,
	//
	// Zusammenfassung:
	//     Stop SENT channel
	[RelatedResponseMessageType(typeof(SENTStopResponseMessage))]
	SENTStop = 117,
	//
	// Zusammenfassung:
	//     Get SENT timestamp
	[RelatedResponseMessageType(typeof(SENTGetTimestampResponseMessage))]
	SENTGetTimestamp = 118,
	//
	// Zusammenfassung:
	//     Load SENT configuration
	[RelatedResponseMessageType(typeof(SENTLoadConfigurationResponseMessage))]
	SENTLoadConfiguration = 119,
	//
	// Zusammenfassung:
	//     Save SENT configuration
	[RelatedResponseMessageType(typeof(SENTSaveConfigurationResponseMessage))]
	SENTSaveConfiguration = 120,
	//
	// Zusammenfassung:
	//     Default SENT configuration
	[RelatedResponseMessageType(typeof(SENTDefaultConfigurationResponseMessage))]
	SENTDefaultConfiguration = 121,
	//
	// Zusammenfassung:
	//     Read SENT configuration and status
	[RelatedResponseMessageType(typeof(SENTReadStatusResponseMessage))]
	SENTReadStatus = 122,
	//
	// Zusammenfassung:
	//     Read analog input value
	[RelatedResponseMessageType(typeof(ADCReadValueResponseMessage))]
	ADCReadValue = 123,
	//
	// Zusammenfassung:
	//     Write analog output value
	[RelatedResponseMessageType(typeof(DACWriteValueResponseMessage))]
	DACWriteValue = 124,
	//
	// Zusammenfassung:
	//     Read DAC configuration
	[RelatedResponseMessageType(typeof(SENTDACReadConfigResponseMessage))]
	SENTDACReadConfig = 128,
	//
	// Zusammenfassung:
	//     Write DAC configuration
	[RelatedResponseMessageType(typeof(SENTDACWriteConfigResponseMessage))]
	SENTDACWriteConfig = 129,
	//
	// Zusammenfassung:
	//     Read DAC limit
	[RelatedResponseMessageType(typeof(SENTDACReadLimitResponseMessage))]
	SENTDACReadLimit = 130,
	//
	// Zusammenfassung:
	//     Write DAC limit
	[RelatedResponseMessageType(typeof(SENTDACWriteLimitResponseMessage))]
	SENTDACWriteLimit = 131,
	//
	// Zusammenfassung:
	//     Read ADC configuration (either registers and offset or multiplier)
	[RelatedResponseMessageType(typeof(SENTADCReadConfigResponseMessage))]
	SENTADCReadConfig = 132,
	//
	// Zusammenfassung:
	//     Write ADC configuration (either registers and offset or multiplier)
	[RelatedResponseMessageType(typeof(SENTADCWriteConfigResponseMessage))]
	SENTADCWriteConfig = 133,
	//
	// Zusammenfassung:
	//     Read SENT logging info
	[RelatedResponseMessageType(typeof(SENTReadLoggingInfoResponseMessage))]
	SENTReadLoggingInfo = 134,
	//
	// Zusammenfassung:
	//     Write SENT logging info
	[RelatedResponseMessageType(typeof(SENTWriteLoggingInfoResponseMessage))]
	SENTWriteLoggingInfo = 135,
	//
	// Zusammenfassung:
	//     Read or configure rolling counter creation on Channel 1 (if enabled)
	[RelatedResponseMessageType(typeof(SENTRollingCounterConfigResponseMessage))]
	SENTRollingCounterConfig = 136,
	//
	// Zusammenfassung:
	//     Start playback of all SENT messages from a *.log file
	[RelatedResponseMessageType(typeof(SENTStartPlaybackResponseMessage))]
	SENTStartPlayback = 137,
	//
	// Zusammenfassung:
	//     Stop playback of all SENT messages from a *.log file
	[RelatedResponseMessageType(typeof(SENTStopPlaybackResponseMessage))]
	SENTStopPlayback = 138,
	//
	// Zusammenfassung:
	//     Read file count
	[RelatedResponseMessageType(typeof(SENTReadFileCountResponseMessage))]
	SENTReadFileCount = 139,
	//
	// Zusammenfassung:
	//     Publish playback progress
	[RelatedResponseMessageType(typeof(SENTPlaybackProgressResponseMessage))]
	SENTPlaybackProgress = 140,
	//
	// Zusammenfassung:
	//     Send SENT fast message (transmit)
	[RelatedResponseMessageType(typeof(SENTSendFastResponseMessage))]
	SENTSend = 144,
	//
	// Zusammenfassung:
	//     Send SENT slow message (transmit)
	[RelatedResponseMessageType(typeof(SENTSendSlowResponseMessage))]
	SENTSendSlow = 145,
	//
	// Zusammenfassung:
	//     Write SENT slow message buffer with multiplexing
	[RelatedResponseMessageType(typeof(SENTWriteSlowBufferWithMultiplexingResponseMessage))]
	SENTWriteSlowBufferWithMultiplexing = 146,
	//
	// Zusammenfassung:
	//     Configure SPC Receive
	[RelatedResponseMessageType(typeof(SENTSPCReceiveResponseMessage))]
	SENTSPCReceive = 147,
	//
	// Zusammenfassung:
	//     Receive SENT fast message
	[RelatedResponseMessageType(typeof(SENTReceivedFastResponseMessage))]
	SENTReceived = 149,
	//
	// Zusammenfassung:
	//     Receive SENT slow message part
	[RelatedResponseMessageType(typeof(SENTReceivedSlowResponseMessage))]
	SENTSlowReceived = 150,
	//
	// Zusammenfassung:
	//     Receive SENT error
	[RelatedResponseMessageType(typeof(SENTReceivedFastErrorResponseMessage))]
	SENTReceivedError = 151,
	//
	// Zusammenfassung:
	//     Receive SENT slow message error
	[RelatedResponseMessageType(typeof(SENTReceivedSlowErrorResponseMessage))]
	SENTSlowReceivedError = 152,
	//
	// Zusammenfassung:
	//     Receive fast message echo
	[RelatedResponseMessageType(typeof(SENTFastTXEchoResponseMessage))]
	SENTTXEcho = 153,
	//
	// Zusammenfassung:
	//     Receive slow message echo
	[RelatedResponseMessageType(typeof(SENTSlowTXEchoResponseMessage))]
	SENTSlowTXEcho = 154,
	//
	// Zusammenfassung:
	//     Device restart
	[RelatedResponseMessageType(typeof(RestartResponseMessage))]
	Restart = 253,
	//
	// Zusammenfassung:
	//     Device restart in boot mode
	[RelatedResponseMessageType(typeof(RestartBootResponseMessage))]
	RestartBoot = 254,
	//
	// Zusammenfassung:
	//     Error message
	[RelatedResponseMessageType(typeof(GeneralErrorResponseMessage))]
	GeneralError = 255
}
