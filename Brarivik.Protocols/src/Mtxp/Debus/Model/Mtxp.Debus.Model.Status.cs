/*
 * Decodes the status flags carried by an error byte below 0x20: bits 0 to 4 map to five alarm
 * flags, and the byte is also kept as Raw and as a bit string.
 */
using System.Collections;
using System.Linq;

namespace Brarivik.Protocols.Mtxp.Debus.Model
{
    public class Status
    {
        public byte Raw { get; set; }

        public string Bits { get; set; }

        public bool BadOperatingVoltage { get; set; }

        public bool SabotageAlarm { get; set; }

        public bool Malfunction { get; set; }

        public bool DeviceAlert { get; set; }

        public bool PendingAlerts { get; set; }

        public static Status FromByte(byte bits)
        {
            // Bits lists bit 0 first, so 0x05 gives 10100000, with BadOperatingVoltage and
            // Malfunction set.
            var bitArray = new BitArray(new byte[] { bits });
            return new Status
            {
                BadOperatingVoltage = bitArray[0],
                SabotageAlarm = bitArray[1],
                Malfunction = bitArray[2],
                DeviceAlert = bitArray[3],
                PendingAlerts = bitArray[4],
                Bits = string.Join("", bitArray.OfType<bool>().Select(x => x ? "1" : "0")),
                Raw = bits
            };
        }

        public override string ToString()
        {
            return Bits;
        }
    }
}
