// Stand-in for Fdt.BusCategory of the FDT 2 framework (not served): a bus protocol a device supports or requires.
using System;

namespace Fdt
{
    /// <summary>
    /// A bus category: the protocol's id and name, and how the device takes part in it.
    /// </summary>
    public class BusCategory
    {
        public enum CategoryType
        {
            Supported,
            Required,
            Slave,
            RFID,
            BusCategory
        }

        public BusCategory(Guid protocolId, string name, CategoryType communicationType)
        {
            ProtocolId = protocolId;
            Name = name;
            CommunicationType = communicationType;
        }

        public Guid ProtocolId { get; }

        public string Name { get; }

        public CategoryType CommunicationType { get; }

        public override string ToString() => $"{Name} ({ProtocolId}, {CommunicationType})";
    }
}
