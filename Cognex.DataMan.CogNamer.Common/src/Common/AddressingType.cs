/*
 * Lists three addressing kinds, one of which each PacketInfo records.
 */
namespace Cognex.DataMan.CogNamer.Common
{
	public enum AddressingType
	{
		Unicast,
		LogicalBroadcast,
		PhysicalBroadcast
	}
}
