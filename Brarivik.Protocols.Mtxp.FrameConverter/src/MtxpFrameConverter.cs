/*
 * Builds, parses and serializes MTXP frames laid out as a start byte, a 16-bit service, a 16-bit
 * data length, the payload and a 16-bit CRC over all preceding bytes, with multi-byte fields in
 * BitConverter's native byte order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarivik.Protocols.Mtxp.FrameConverter;

namespace Brarivik.Protocols.Mtxp.FrameConverter
{
    public class MtxpFrameConverter
    {
        /// <summary>
        /// Convert.ToUInt16 throws OverflowException for payloads over 65535 bytes; Crc stays unset
        /// until serialization.
        /// </summary>
        public MtxpFrame CreateMtxpFrame(ushort service, byte[] data)
        {
            var mtxpFrame = new MtxpFrame()
            {
                StartCode = 0xAA,
                Service = service,
                DataLength = Convert.ToUInt16(data.Length),
                Data = data
            };

            return mtxpFrame;
        }

        public MtxpFrame ConvertByteArrayToMtxpFrame(byte[] byteArray)
        {
            var mtxpFrame = new MtxpFrame();

            // Null or shorter input returns a blank frame with CrcValid false instead of throwing.
            if (byteArray != null && byteArray.Length >= 7)
            {

                mtxpFrame.StartCode = byteArray[0];
                mtxpFrame.Service = BitConverter.ToUInt16(byteArray, 1);

                MtxpFrame.ResponseStatusType ResponseStatus;
                // Keeps the top nibble, e.g. service 0x4012 gives 0x4000, parsed from its decimal
                // text as Ok; an unnamed nibble such as 0x1000 is still stored as that number.
                if (Enum.TryParse((mtxpFrame.Service & 0xF000).ToString(), out ResponseStatus))
                    mtxpFrame.ResponseStatus = ResponseStatus;

                mtxpFrame.DataLength = BitConverter.ToUInt16(byteArray, 3);


                // Example: DataLength 3 needs at least 10 bytes: 5 header, 3 payload, 2 CRC.
                if (byteArray.Length < 7 + mtxpFrame.DataLength)
                {
                    mtxpFrame = new MtxpFrame();
                    throw new Exception("Byte arrray is shorter than expected according to dataLength value");
                }

                mtxpFrame.Data = byteArray.Skip(5).Take((int)mtxpFrame.DataLength).ToArray();
                mtxpFrame.Crc = BitConverter.ToUInt16(byteArray, 5 + mtxpFrame.DataLength);

                Crc16Ccitt crc = new Crc16Ccitt();
                // ToArray hands the checksum a copy, so its in-place shifting leaves byteArray
                // intact.
                if (crc.CalculateChecksum(byteArray.Take(5 + mtxpFrame.DataLength).ToArray()) == mtxpFrame.Crc)
                    mtxpFrame.CrcValid = true;
            }
           
            return mtxpFrame;
        }

        public byte[] ConvertMtxpFrameToByteArray(MtxpFrame mtxpFrame)
        {
            if (mtxpFrame.Data.Length < mtxpFrame.DataLength)
                throw new Exception("mtxpFrame.DataLength is bigger than real length of mtxpFrame.Data");

            // Five header bytes, the payload, then two CRC bytes at offset 5 + DataLength.
            byte[] byteArray = new byte[mtxpFrame.DataLength + 7];
            byteArray[0] = mtxpFrame.StartCode;
            BitConverter.GetBytes(mtxpFrame.Service).CopyTo(byteArray, 1);
            BitConverter.GetBytes(mtxpFrame.DataLength).CopyTo(byteArray, 3);
            mtxpFrame.Data.CopyTo(byteArray, 5);

            Crc16Ccitt crc = new Crc16Ccitt();
         
            BitConverter.GetBytes(crc.CalculateChecksum(byteArray.Take(5 + mtxpFrame.DataLength).ToArray())).CopyTo(byteArray, 5 + mtxpFrame.DataLength);

            return byteArray;
        }
    }
}
