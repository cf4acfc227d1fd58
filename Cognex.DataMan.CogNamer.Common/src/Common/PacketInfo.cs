/*
 * Bundles a CogNamerPacket with its addressing kind, sender endpoint and source interface; the
 * constructor sets every value, and the properties are read-only afterwards.
 */
using System.Net;

namespace Cognex.DataMan.CogNamer.Common
{
	public class PacketInfo
	{
		public PacketInfo(CogNamerPacket packet, AddressingType addressingType, IPEndPoint senderEndPoint, NetworkInterfaceInfo sourceInterface)
		{
			Packet = packet;
			AddressingType = addressingType;
			SenderEndPoint = senderEndPoint;
			SourceInterface = sourceInterface;
		}

		public CogNamerPacket Packet { get; private set; }

		public AddressingType AddressingType { get; private set; }

		public IPEndPoint SenderEndPoint { get; private set; }

		public NetworkInterfaceInfo SourceInterface { get; private set; }
	}
}
