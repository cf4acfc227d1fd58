/*
 * Parses an ARGEE V3 byte image into an ArgeeProgram. It checks a 4-byte version header, reads a
 * record count, and walks records that each have a 12-byte header. It then looks up three records
 * by UID for the kernel version and order numbers. Input fields are little-endian; each is
 * reversed so stored arrays are most-significant first, which is the order the two converters
 * expect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Brarivik.Argee.Parser
{
    public class ArgeeV3Parser
    {
        private static readonly byte[] UidArgeeKernVerVerify = {0x00, 0x49, 0x00, 0x76};
        private static readonly byte[] UidMultpcOrderNumber = {0x00, 0x49, 0x00, 0x98};
        private static readonly byte[] UidDeviceOrderNumberString = {0x00, 0x42, 0x00, 0x18};
        
        private const int HEADER_LENGTH = 12;
        
        private static readonly Version ArgeeV3FileVersion = new Version(48, 255, 255, 255);

        public static bool TryParse(List<byte> argeeV3Bytes, out ArgeeProgram program)
        {
            program = new ArgeeProgram();
            
            // On every false return, program is still set to an empty ArgeeProgram.
            if (argeeV3Bytes.Count < 4)
            {
                return false;
            }

            

            // Byte 3 is the major part, so only input starting 0xFF 0xFF 0xFF 0x30 (48) passes.
            Version fileVersion = new Version(argeeV3Bytes[3], argeeV3Bytes[2], argeeV3Bytes[1], argeeV3Bytes[0]);
            
            if(fileVersion != ArgeeV3FileVersion)
            {
                return false;
            }
            
            // Bytes 8 and 9 hold the count low byte first; reversing yields high-first, e.g. 0x03
            // 0x00 gives 3.
            int gomObjectCount = ConvertToUInt16(argeeV3Bytes.Skip(8).Take(2).Reverse());

            int index = HEADER_LENGTH;
            
            for (int i = 0; i < gomObjectCount; i++)
            {
                // Stops once fewer than 12 bytes remain for a header, so a truncated file yields
                // fewer records than the count.
                if (index > argeeV3Bytes.Count - HEADER_LENGTH)
                {
                    break;
                }

                // A header has 4 UID bytes, 4 instance bytes, a 3-byte little-endian length and a
                // flag byte. The length gets a zero top byte, so 0x10 0x00 0x00 becomes 16.
                GomObject gomObject = new GomObject()
                {
                    Uid = argeeV3Bytes.Skip(index).Take(4).Reverse().ToArray(),

                    Instance = argeeV3Bytes.Skip(index + 4).Take(4).Reverse().ToArray(),

                    DataLength =
                        (int)ConvertToUInt32(argeeV3Bytes.Skip(index + 8).Take(3).Concat(new byte[] { 0x00 }).Reverse()),

                    Flags = argeeV3Bytes.Skip(index + 11).Take(1).Reverse().ToArray()

                };
                
                // A payload past the end comes back short, but index still advances by the
                // declared length, ending the loop.
                gomObject.Data = argeeV3Bytes.Skip(index + HEADER_LENGTH).Take(gomObject.DataLength).Reverse().ToArray();

                program.GomObjects.Add(gomObject);

                index += HEADER_LENGTH + gomObject.DataLength;
                
            }

            // Lookup results are ignored: a missing kernel record gives version 0.0, and missing
            // order records give 0 and an empty string.
            TryGetKernelVersion(program.GomObjects, out Version version);
            program.KernelVersion = version;
            
            TryGetOrderNumber(program.GomObjects, out int orderNumber);
            program.OrderNumber = orderNumber;
            
            TryGetOrderNumberCombined(program.GomObjects, out string orderNumberCombined);
            program.OrderNumberString = orderNumberCombined;
            
            return true;
        }

        private static bool TryGetKernelVersion(List<GomObject> goms, out Version version)
        {
            version = new Version();
            
            GomObject gomObject = goms.FirstOrDefault(x => x.Uid.SequenceEqual(UidArgeeKernVerVerify));

            if (gomObject == null || gomObject.Data == null || gomObject.Data.Length < 4)
            {
                return false;
            }
            
            // Data is reversed, so the last payload byte in the file becomes the major part.
            version = new Version(gomObject.Data[0], gomObject.Data[1], gomObject.Data[2], gomObject.Data[3]);

            return true;
        }

        private static bool TryGetOrderNumber(List<GomObject> goms, out int orderNumber)
        {
            orderNumber = 0;
            
            GomObject gomObject = goms.FirstOrDefault(x => x.Uid.SequenceEqual(UidMultpcOrderNumber));

            if (gomObject == null)
            {
                return false;
            }

            orderNumber = (int) ConvertToUInt32(gomObject.Data);
            return true;
        }

        private static bool TryGetOrderNumberCombined(List<GomObject> goms, out string orderNumber)
        {
            orderNumber = "";
            
            GomObject gomObject = goms.FirstOrDefault(x => x.Uid.SequenceEqual(UidDeviceOrderNumberString));

            if (gomObject != null)
            {
                // Reversing restores file order before decoding with the default code page;
                // trailing NUL padding is trimmed.
                orderNumber = Encoding.Default.GetString(gomObject.Data.Reverse().ToArray()).TrimEnd('\0');
                return true;
            }
            
            // Without a string record, the numeric order number is used as unsigned decimal text.
            gomObject = goms.FirstOrDefault(x => x.Uid.SequenceEqual(UidMultpcOrderNumber));

            if (gomObject != null)
            {
                orderNumber = ConvertToUInt32(gomObject.Data).ToString();
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Expects two bytes, high first: the first is shifted by 8, the second by 0.
        /// </summary>
        private static int ConvertToUInt16(IEnumerable<byte> aBytes)
        {
            int result = 0;

            byte byteShift = 8;

            foreach (byte aByte in aBytes)
            {
                result += (aByte << byteShift);

                byteShift -= 8;
            }

            return result;
        }

        /// <summary>
        /// Shifts by 24, 16, 8, 0 in turn, e.g. 0x00 0x00 0x01 0x02 gives 258.
        /// </summary>
        private static uint ConvertToUInt32(IEnumerable<byte> aBytes)
        {
            uint result = 0;

            byte byteShift = 24;

            foreach (byte aByte in aBytes)
            {
                result += (uint) (aByte << byteShift);

                byteShift -= 8;
            }

            return result;
        }
    }
}
