using System;
using System.Collections;
using System.Globalization;
using System.Linq;

namespace Brarivik.Fdt2.RfidDtm.Ui.Models.ReaderStatus
{
    /// <summary>RF mode of the reader (status byte 3).</summary>
    public enum RfMode : byte
    {
        Field0 = 0,
        Field1 = 1,
        Field2 = 2,
        Field3 = 3
    }

    /// <summary>A power value of the status with its unit (dBm).</summary>
    public class PowerValue
    {
        public PowerValue(double value, string unit)
        {
            Value = value;
            Unit = unit;
        }

        public double Value { get; }

        public string Unit { get; set; }

        public override string ToString() =>
            string.IsNullOrEmpty(Unit) ? Value.ToString("0.0", CultureInfo.CurrentCulture) : Value.ToString("0.0", CultureInfo.CurrentCulture) + " " + Unit;
    }

    /// <summary>
    /// Reader status (command 13, 20 bytes): general, RF and device status bits, RF mode, trigger
    /// and power supply, three temperatures, transmit and reverse power (0.1 dBm), antenna DC
    /// resistance, jammer power (0.1 dBm) and channel; multi-byte values are big-endian.
    /// </summary>
    public class ReaderStatus
    {
        public DateTime TimeStamp { get; set; } = DateTime.Now;

        public string GeneralStatus { get; set; }

        public string RfStatus { get; set; }

        public string DeviceStatus { get; set; }

        public RfMode RfMode { get; set; }

        public byte TriggerStatus { get; set; }

        public byte PowerSupply { get; set; }

        public byte IoStatus { get; set; }

        public sbyte AmbientTemperature { get; set; }

        public sbyte PaTemperature { get; set; }

        public sbyte RfTransceiverTemperature { get; set; }

        public PowerValue TransmitPower { get; set; } = new PowerValue(0, "dBm");

        public PowerValue ReversePower { get; set; } = new PowerValue(0, "dBm");

        public int AntennaDcResistance { get; set; }

        public PowerValue JammerPower { get; set; } = new PowerValue(0, "dBm");

        public byte Channel { get; set; }

        /// <summary>
        /// Decodes a status block; byte 5 is the power supply of a Q300 and the I/O status of the
        /// other readers. Throws when the block has fewer than 20 bytes.
        /// </summary>
        public static ReaderStatus Create(byte[] bytes, bool isQ300)
        {
            if (bytes == null || bytes.Length < 20)
                throw new ArgumentException("Reader status needs 20 bytes!", nameof(bytes));

            return new ReaderStatus
            {
                GeneralStatus = Bits(bytes[0]),
                RfStatus = Bits(bytes[1]),
                DeviceStatus = Bits(bytes[2]),
                RfMode = (RfMode)bytes[3],
                TriggerStatus = bytes[4],
                PowerSupply = isQ300 ? bytes[5] : (byte)0,
                IoStatus = isQ300 ? (byte)0 : bytes[5],
                AmbientTemperature = (sbyte)bytes[6],
                PaTemperature = (sbyte)bytes[7],
                RfTransceiverTemperature = (sbyte)bytes[8],
                TransmitPower = new PowerValue(BitConverter.ToInt16(new[] { bytes[10], bytes[9] }, 0) / 10.0, "dBm"),
                ReversePower = new PowerValue(BitConverter.ToInt16(new[] { bytes[12], bytes[11] }, 0) / 10.0, "dBm"),
                AntennaDcResistance = BitConverter.ToInt32(new[] { bytes[16], bytes[15], bytes[14], bytes[13] }, 0),
                JammerPower = new PowerValue(BitConverter.ToInt16(new[] { bytes[18], bytes[17] }, 0) / 10.0, "dBm"),
                Channel = bytes[19]
            };
        }

        private static string Bits(byte value) =>
            string.Join("", new BitArray(new[] { value }).OfType<bool>().Reverse().Select(x => x ? "1" : "0"));
    }
}
