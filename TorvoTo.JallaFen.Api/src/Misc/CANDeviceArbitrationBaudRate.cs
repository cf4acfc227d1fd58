/*
 * Arbitration-phase CAN rates whose numeric values equal the displayed rate, while the
 * ProtocolValue attribute holds a separate code from 0 to 3.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace TorvoTo.JallaFen.Api.Misc;

[DefaultValue(CANDeviceArbitrationBaudRate.CAN_500K)]
public enum CANDeviceArbitrationBaudRate
{
	[CANArbitrationBaudRateProperties(40, new CANDeviceDataBaudRate[] { CANDeviceDataBaudRate.CAN_8M })]
	[ProtocolValue(0)]
	[Display(Name = "125K")]
	CAN_125K = 125000,
	[ProtocolValue(1)]
	[Display(Name = "250K")]
	[CANArbitrationBaudRateProperties(40, new CANDeviceDataBaudRate[] { CANDeviceDataBaudRate.CAN_8M })]
	CAN_250K = 250000,
	[CANArbitrationBaudRateProperties(40, new CANDeviceDataBaudRate[] { CANDeviceDataBaudRate.CAN_8M })]
	[Display(Name = "500K")]
	[ProtocolValue(2)]
	CAN_500K = 500000,
	/// <summary>
	/// Unlike the three slower rates, 1M carries CANBaudRateProperties and lists no allowed data
	/// rates.
	/// </summary>
	[ProtocolValue(3)]
	[CANBaudRateProperties(40)]
	[Display(Name = "1M")]
	CAN_1M = 1000000
}
