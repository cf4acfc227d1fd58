using System;
using System.Text;
using Brarivik.Protocols.Mtxp.FrameConverter;
using Xunit;

namespace Mtxp.Tests
{
    public class FrameTests
    {
        [Fact]
        public void Crc_IsCcittReflectedFromFfff()
        {
            // Check value of CRC-16 0x8408 reflected, start 0xFFFF, no final XOR.
            Assert.Equal(0x6F91, new Crc16Ccitt().CalculateChecksum(Encoding.ASCII.GetBytes("123456789")));
        }

        [Fact]
        public void Crc_OfMoreThan65535Bytes_Ends()
        {
            // A frame of 65535 data bytes plus its header is longer than a 16-bit index reaches.
            var crc = System.Threading.Tasks.Task.Run(() => new Crc16Ccitt().CalculateChecksum(new byte[65540]));
            Assert.True(crc.Wait(10000));
        }

        [Fact]
        public void EncodeDecode_RoundTripsWithValidCrc_AndFlagsABadOne()
        {
            var converter = new MtxpFrameConverter();
            var bytes = converter.ConvertMtxpFrameToByteArray(converter.CreateMtxpFrame(0x0948, new byte[] { 1, 2, 3 }));
            Assert.Equal(new byte[] { 0xAA, 0x48, 0x09, 0x03, 0x00, 1, 2, 3 }, new ArraySegment<byte>(bytes, 0, 8));

            var frame = converter.ConvertByteArrayToMtxpFrame(bytes);
            Assert.True(frame.CrcValid);
            Assert.Equal(new byte[] { 1, 2, 3 }, frame.Data);

            bytes[9] ^= 0xFF;
            Assert.False(converter.ConvertByteArrayToMtxpFrame(bytes).CrcValid);
        }

        [Fact]
        public void Decode_RejectsAFrameShorterThanItsLength()
        {
            // DataLength 3 needs 10 bytes; the last CRC byte is missing.
            var bytes = new byte[] { 0xAA, 0x01, 0x41, 0x03, 0x00, 1, 2, 3, 0x12 };
            Assert.ThrowsAny<Exception>(() => new MtxpFrameConverter().ConvertByteArrayToMtxpFrame(bytes));
        }
    }
}
