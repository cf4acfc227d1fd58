/*
 * Turns MTXP frames to and from bytes laid out as a start code, then Service and DataLength (two
 * bytes each, in BitConverter's host byte order), then the data, then a CRC over all preceding
 * bytes from Crc16Ccitt. CreateMtxpFrame builds a frame without a CRC, and
 * ConvertMtxpFrameToByteArray computes it on output.
 */
using System;
using System.Linq;

namespace Brarivik.Protocols.Mtxp.FrameConverter
{
    public class MtxpFrameConverter
    {
        public MtxpFrame CreateMtxpFrame(ushort service, byte[] data)
        {
            return new MtxpFrame()
            {
                StartCode = 0xAA,
                Service = service,
                DataLength = System.Convert.ToUInt16(data.Length),
                Data = data,
            };
        }

        public MtxpFrame ConvertByteArrayToMtxpFrame(byte[] byteArray)
        {
            MtxpFrame frame = new MtxpFrame();
            // Null input or input under 7 bytes yields a default frame, with CrcValid false and
            // ResponseStatus NotSet.
            if (byteArray != null && byteArray.Length >= 7)
            {
                frame.StartCode = byteArray[0];
                frame.Service = BitConverter.ToUInt16(byteArray, 1);
                // The masked value is parsed as a numeric string. For example, Service 0x4012
                // masks to 0x4000, the string "16384", which gives Ok.
                Enum.TryParse((frame.Service & 0xF000).ToString(), out MtxpFrame.ResponseStatusType status);
                frame.ResponseStatus = status;
                frame.DataLength = BitConverter.ToUInt16(byteArray, 3);
                if (byteArray.Length < 6 + frame.DataLength)
                {
                    throw new Exception("Byte arrray is shorter than expected according to dataLength value");
                }
                frame.Data = byteArray.Skip(5).Take(frame.DataLength).ToArray();
                frame.Crc = BitConverter.ToUInt16(byteArray, 5 + frame.DataLength);
                Crc16Ccitt crcCalculator = new Crc16Ccitt();
                // A mismatch only leaves CrcValid false, and no exception is raised.
                ushort calculatedCrc = crcCalculator.CalculateChecksum(byteArray.Take(5 + frame.DataLength).ToArray());
                if (calculatedCrc == frame.Crc)
                {
                    frame.CrcValid = true;
                }
            }
            return frame;
        }

        public byte[] ConvertMtxpFrameToByteArray(MtxpFrame mtxpFrame)
        {
            if (mtxpFrame.Data.Length < mtxpFrame.DataLength)
            {
                throw new Exception("mtxpFrame.DataLength is bigger than real length of mtxpFrame.Data");
            }
            // For example, DataLength 3 gives 10 bytes, with the CRC over bytes 0 to 7 stored at 8
            // and 9. mtxpFrame.Crc itself is not updated.
            var byteArray = new byte[mtxpFrame.DataLength + 7]; //7 = StartCode, Service, DataLength, CRC
            byteArray[0] = mtxpFrame.StartCode;
            BitConverter.GetBytes(mtxpFrame.Service).CopyTo(byteArray, 1);
            BitConverter.GetBytes(mtxpFrame.DataLength).CopyTo(byteArray, 3);
            mtxpFrame.Data.CopyTo(byteArray, 5);
            Crc16Ccitt crcCalculator = new Crc16Ccitt();
            ushort calculatedCrc = crcCalculator.CalculateChecksum(byteArray.Take(5 + mtxpFrame.DataLength).ToArray());
            BitConverter.GetBytes(calculatedCrc).CopyTo(byteArray, 5 + mtxpFrame.DataLength);
            return byteArray;
        }
    }
}
