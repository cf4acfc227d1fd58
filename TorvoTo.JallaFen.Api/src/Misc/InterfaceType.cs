namespace TorvoTo.JallaFen.Api.Misc;

//
// Zusammenfassung:
//     Different types of device interface such as RS232.
public enum InterfaceType
{
	/// <summary>
	/// Unknown and All are for internal use only; real links start at RS232.
	/// </summary>
	[InternalUsage]
	//
	// Zusammenfassung:
	//     Unknown interface type.
	Unknown,
	[InternalUsage]
	//
	// Zusammenfassung:
	//     Devices supporting multiple interface types.
	All,
	//
	// Zusammenfassung:
	//     RS232/UART interface.
	RS232,
	//
	// Zusammenfassung:
	//     CAN interface.
	CAN,
	//
	// Zusammenfassung:
	//     Ethernet interface.
	Ethernet
}
