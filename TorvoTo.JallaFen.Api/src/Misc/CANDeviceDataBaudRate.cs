/*
 * Data-phase CAN rates whose numeric values equal the displayed rate, with separate ProtocolValue
 * codes 0 to 3.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace TorvoTo.JallaFen.Api.Misc;

[DefaultValue(CANDeviceDataBaudRate.CAN_2M)]
public enum CANDeviceDataBaudRate
{
	[CANBaudRateProperties(40)]
	[Display(Name = "1M")]
	[ProtocolValue(0)]
	CAN_1M = 1000000,
	[ProtocolValue(1)]
	[Display(Name = "2M")]
	[CANBaudRateProperties(40)]
	CAN_2M = 2000000,
	/// <summary>
	/// The CANBaudRateProperties argument drops from 40 to 20 here and to 10 for 8M.
	/// </summary>
	[Display(Name = "4M")]
	[CANBaudRateProperties(20)]
	[ProtocolValue(2)]
	CAN_4M = 4000000,
	[ProtocolValue(3)]
	[CANBaudRateProperties(10)]
	[Display(Name = "8M")]
	CAN_8M = 8000000
}
