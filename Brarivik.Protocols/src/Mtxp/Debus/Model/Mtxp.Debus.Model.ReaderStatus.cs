/*
 * Decodes a reader's status reply into fields at fixed offsets. Bytes 0 to 2 are bit fields turned
 * into GeneralStatus, RfStatus and DeviceStatus, which each keep the raw byte, a bit string and
 * named flags. The remaining bytes are trigger, supply, temperature, power, resistance and channel
 * values. Multi-byte values are handed to BitConverter with their bytes reversed, so on a
 * little-endian host the wire order is read as big-endian.
 */
using System;
using System.Collections;
using System.Linq;

namespace Brarivik.Protocols.Mtxp.Debus.Model
{
    public class ReaderStatus
    {
        public GeneralStatus GeneralStatus { get; set; }

        public RfStatus RfStatus { get; set; }

        public DeviceStatus DeviceStatus { get; set; }

        public RfMode RfMode { get; set; }

        public byte TriggerStatus { get; set; }

        public byte PowerSupply { get; set; }

        /// <summary>
        /// Temperatures reinterpret the byte as signed, so 0xF6 reads as -10.
        /// </summary>
        public sbyte AmbientTemperature { get; set; }

        public sbyte PaTemperature { get; set; }

        public sbyte RfTransceiverTemperature { get; set; }

        /// <summary>
        /// Power values come from signed 16-bit reads, so 0xFF 0xFF gives -1, not 65535.
        /// </summary>
        public int TransmitPower { get; set; }

        public int ReversePower { get; set; }

        public int AntennaDcResistance { get; set; }

        public int JammerPower { get; set; }

        public byte Channel { get; set; }

        /// <summary>
        /// Needs at least 20 bytes, indexes 0 to 19. Shorter input, including empty, yields a
        /// ReaderStatus with every number zero and the three flag objects null.
        /// </summary>
        public static ReaderStatus FromBytes(byte[] bytes)
        {
            if (bytes.Any() && bytes.Length >= 20)
            {
                // Example: bytes 9 and 10 equal to 0x01 0x2C give TransmitPower 0x012C = 300.
                // AntennaDcResistance is built the same way from bytes 13 to 16, most significant
                // first.
                return new ReaderStatus
                {
                    GeneralStatus = GeneralStatus.FromByte(bytes[0]),
                    RfStatus = RfStatus.FromByte(bytes[1]),
                    DeviceStatus = DeviceStatus.FromByte(bytes[2]),
                    RfMode = (RfMode)bytes[3],
                    TriggerStatus = bytes[4],
                    PowerSupply = bytes[5],
                    AmbientTemperature = (sbyte)bytes[6],
                    PaTemperature = (sbyte)bytes[7],
                    RfTransceiverTemperature = (sbyte)bytes[8],
                    TransmitPower = BitConverter.ToInt16(new[] { bytes[10], bytes[9] }, 0),
                    ReversePower = BitConverter.ToInt16(new[] { bytes[12], bytes[11] }, 0),
                    AntennaDcResistance =
                        BitConverter.ToInt32(new[] { bytes[16], bytes[15], bytes[14], bytes[13] }, 0),
                    JammerPower = BitConverter.ToInt16(new[] { bytes[18], bytes[17] }, 0),
                    Channel = bytes[19],
                };
            }

            return new ReaderStatus();
        }
    }

    public class GeneralStatus
    {
        public byte Raw { get; set; }

        public string Bits { get; set; }

        public bool HadReset { get; set; }

        public bool RomConfigDamagedUsingDefault { get; set; }

        public bool TestMode { get; set; }

        public bool TagPresent { get; set; }

        public static GeneralStatus FromByte(byte bits)
        {
            // BitArray index 0 is the least significant bit of the byte, so index 7 is 0x80 and
            // the Bits string lists bit 0 first: 0x80 prints as 00000001.
            var bitArray = new BitArray(new byte[] { bits });
            // Bits 0, 2, 3 and 4 have no named flag and survive only in Raw and Bits.
            return new GeneralStatus
            {
                HadReset = bitArray[7],
                RomConfigDamagedUsingDefault = bitArray[6],
                TestMode = bitArray[5],
                TagPresent = bitArray[1],
                Bits = string.Join("", bitArray.OfType<bool>().Select(x => x ? "1" : "0")),
                Raw = bits,
            };
        }

        /// <summary>
        /// Returns the least-significant-first bit string, not the hex value.
        /// </summary>
        public override string ToString()
        {
            return Bits;
        }
    }

    public class RfStatus
    {
        public byte Raw { get; set; }

        public string Bits { get; set; }

        public bool TransmitPowerExceededLimit { get; set; }

        public bool RegulationExecutionFailedOrNoFreeChannel { get; set; }

        public bool AntennaResistanceOutOfLimit { get; set; }

        public bool ReversePowerTooHigh { get; set; }

        public bool PllNotLocked { get; set; }

        public static RfStatus FromByte(byte bits)
        {
            // Only bits 0 to 4 are named, and bits 5 to 7 are kept only in Raw and Bits. Example:
            // 0x11 sets PllNotLocked and TransmitPowerExceededLimit.
            var bitArray = new BitArray(new byte[] { bits });
            return new RfStatus
            {
                TransmitPowerExceededLimit = bitArray[4],
                RegulationExecutionFailedOrNoFreeChannel = bitArray[3],
                AntennaResistanceOutOfLimit = bitArray[2],
                ReversePowerTooHigh = bitArray[1],
                PllNotLocked = bitArray[0],
                Bits = string.Join("", bitArray.OfType<bool>().Select(x => x ? "1" : "0")),
                Raw = bits
            };
        }

        public override string ToString()
        {
            return Bits;
        }
    }

    public class DeviceStatus
    {
        public byte Raw { get; set; }

        public string Bits { get; set; }

        public bool PowerSafeMode { get; set; }

        public bool PowerSupplyOutOfRangeWarning { get; set; }

        public bool PowerSupplyOutOfRange { get; set; }

        public bool OutOfMemoryInPollingMode { get; set; }

        public bool TemperatureOutOfRangeWarning { get; set; }

        public bool TemperatureOutOfRange { get; set; }

        public bool RfTransceiverCommunicationError { get; set; }

        public bool InvalidConfigurationOrOperationImpossible { get; set; }

        public static DeviceStatus FromByte(byte bits)
        {
            // All eight bits are named, from bit 7 (PowerSafeMode, 0x80) down to bit 0
            // (InvalidConfigurationOrOperationImpossible, 0x01).
            var bitArray = new BitArray(new byte[] { bits });
            return new DeviceStatus
            {
                PowerSafeMode = bitArray[7],
                PowerSupplyOutOfRangeWarning = bitArray[6],
                PowerSupplyOutOfRange = bitArray[5],
                OutOfMemoryInPollingMode = bitArray[4],
                TemperatureOutOfRangeWarning = bitArray[3],
                TemperatureOutOfRange = bitArray[2],
                RfTransceiverCommunicationError = bitArray[1],
                InvalidConfigurationOrOperationImpossible = bitArray[0],
                Bits = string.Join("", bitArray.OfType<bool>().Select(x => x ? "1" : "0")),
                Raw = bits,
            };
        }

        public override string ToString()
        {
            return Bits;
        }
    }
}
