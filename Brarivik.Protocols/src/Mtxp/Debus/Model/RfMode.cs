/*
 * RF carrier modes: off is zero, and each other mode is one bit.
 */
namespace Brarivik.Protocols.Mtxp.Debus.Model {
	public enum RfMode {
		RfCarrierOff = 0x00,
		Manual = 0x08,
		Continuous = 0x40,
		PresenceSensing = 0x80
	}
}
