/*
 * Unpacks a CAN channel configuration reply into typed settings. Byte 1 packs the protocol type,
 * two flags and the arbitration sample point. Bytes 2–6 hold the arbitration timing, each count
 * stored as one less than its value. Data-phase timing in bytes 7–11 is decoded only for CANFD, so
 * those nullable properties stay null for other protocols. Byte 12 carries the echo flags.
 */
using System;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.ResponseMessages.CANCommunicationControl
{
    public class CANReadConfigResponseMessage : CANChannelIdResponseMessage
    {
        public CANProtocolType ProtocolType { get; private set; }
        public bool AutoStart { get; private set; }
        public bool SilentMode { get; private set; }

        public SamplePoint ArbitrationSamplePoint { get; private set; }
        public CANDeviceArbitrationBaudRate ArbitrationBaudRate { get; private set; }
        public byte ArbitrationSJW { get; private set; }
        public UInt16 ArbitrationTimeSegment1 { get; private set; }
        public byte ArbitrationTimeSegment2 { get; private set; }
        public UInt16 ArbitrationPrescaler { get; private set; }

        public SamplePoint? DataSamplePoint { get; private set; }
        public CANDeviceDataBaudRate? DataBaudRate { get; private set; }
        public byte? DataSJW { get; private set; }
        public byte? DataTimeSegment1 { get; private set; }
        public byte? DataTimeSegment2 { get; private set; }
        public byte? DataPrescaler { get; private set; }

        public bool TXEchoOn { get; private set; }
        public bool RXEchoOn { get; private set; }

        protected override void ExtractValues()
        {
            base.ExtractValues();
            var protocolAndFlags = Data[1];
            ProtocolType = (CANProtocolType) protocolAndFlags.GetMaskedData(0b11000000);
            AutoStart = protocolAndFlags.GetBit(5);
            SilentMode = protocolAndFlags.GetBit(4);
            // Byte 1 is shared with ProtocolType and the two flags, so only its low four bits are
            // taken for the sample point.
            ArbitrationSamplePoint = protocolAndFlags.GetMaskedData(0b1111).ConvertFromProtocolValue<SamplePoint>();
            ArbitrationBaudRate = Data[2].GetMaskedData(0b111).ConvertFromProtocolValue<CANDeviceArbitrationBaudRate>();
            // Timing counts arrive minus one: a masked raw value of 0 gives an SJW of 1, and 127
            // gives 128.
            ArbitrationSJW = (byte) (Data[3].GetMaskedData(0b1111111) + 1);
            // Widened to UInt16 because a raw 255 plus one is 256, which a byte cannot hold.
            ArbitrationTimeSegment1 = (UInt16)(Data[4] + 1);
            ArbitrationTimeSegment2 = (byte) (Data[5].GetMaskedData(0b1111111) + 1);
            ArbitrationPrescaler = (UInt16) (Data[6] + 1);

            // For other protocols bytes 7–11 are skipped, but byte 12 is still read, so the reply
            // must reach index 12 in every case.
            if (ProtocolType == CANProtocolType.CANFD)
            {
                var dataVal = Data[7];
                DataBaudRate = dataVal.GetMaskedData(0b1110000).ConvertFromProtocolValue<CANDeviceDataBaudRate>();
                DataSJW = (byte) (dataVal.GetMaskedData(0b1111) + 1);
                DataSamplePoint = Data[8].GetMaskedData(0b1111).ConvertFromProtocolValue<SamplePoint>();
                DataTimeSegment1 = (byte)(Data[9].GetMaskedData(0b11111) + 1);
                DataTimeSegment2 = (byte)(Data[10].GetMaskedData(0b1111) + 1);
                DataPrescaler = (byte)(Data[11].GetMaskedData(0b11111) + 1);
            }

            var echoFlags = Data[12];
            TXEchoOn = echoFlags.GetBit(1);
            RXEchoOn = echoFlags.GetBit(0);
        }
    }
}
