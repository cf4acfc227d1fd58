/*
 * Builds and parses the whole flash image: a 20-byte general header, one 16-byte entry per file,
 * each file's bytes padded with 0xFF to four-byte alignment, and the "OTFS" mark repeated as a
 * footer. BuildContent lays out the content first so each entry's RelativeAddress is known. It
 * then serializes the rest of the header and the content, and finally prepends the mark and a
 * checksum over everything after the first eight bytes. FromBytes reverses this, checking checksum
 * and total length before reading entries, and GetFlashContent and VerifyFile then look files up
 * by path hash.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using SPIGenTool.Extensions;

namespace SPIGenTool
{
    public class SpiFlashContent
    {
        public string FsMark
        {
            get
            {
                return "OTFS";
            }
        }

        public uint StructVersion
        {
            get
            {
                return 0x00000001;
            }
        }

        /// <summary>
        /// Mark, checksum, struct version, entry count and total length, four bytes each, at
        /// offsets 0, 4, 8, 12 and 16.
        /// </summary>
        public int GeneralHeaderLength
        {
            get { return 4 + 4 + 4 + 4 + 4; }
        }

        /// <summary>
        /// 20 plus 16 per entry is already a multiple of four, so the alignment leaves the value
        /// unchanged and content starts right after the last entry.
        /// </summary>
        public int HeaderLength
        {
            get
            {
                return AlignAddress(GeneralHeaderLength + (SpiFileContent.HeaderLength * FileContents.Count));
            }
        }

        public int FooterLength
        {
            get
            {
                return 4;
            }
        }

        public SpiFlashContent()
        {
            FileContents = new List<SpiFileContent>();
        }

        public List<SpiFileContent> FileContents { get; set; }

        /// <summary>
        /// signedData must be the finished second header plus content and footer, since the
        /// checksum covers exactly those bytes.
        /// </summary>
        public List<byte> BuildHeader1(List<byte> signedData)
        {
            var res = new List<byte>();

            var fsMarkBytes = System.Text.Encoding.ASCII.GetBytes(FsMark);

            res.AddRange(fsMarkBytes);

            var crc32 = new Crc32();
            var crc = crc32.Get(signedData);
            res.AddRange(crc.AsLittleEndianBytes());

            return res;
        }

        /// <summary>
        /// structLength equals the final file size, as CheckFileLength expects; with one 5-byte
        /// file it is 36 + 8 + 4 = 48.
        /// </summary>
        public List<byte> BuildHeader2(int dataContentLength)
        {
            var res = new List<byte>();

            res.AddRange(StructVersion.AsLittleEndianBytes());

            res.AddRange(this.FileContents.Count.AsLittleEndianBytes());

            // Header and Footer + Content
            var structLength = HeaderLength + dataContentLength + FooterLength;
            res.AddRange(structLength.AsLittleEndianBytes());

            foreach (var fc in FileContents)
            {
                res.AddRange(fc.BuildHeader());
            }

            return res;
        }

        public byte[] BuildContent()
        {
            var contentBytes = new List<byte>();

            // Start the content after the Header
            var fileAddress = HeaderLength;

            foreach (var fc in FileContents)
            {
                // Addresses are assigned here, before BuildHeader2 serializes the entries that
                // contain them.
                fc.RelativeAddress = fileAddress;
                contentBytes.AddRange(fc.Content);
                fileAddress += fc.ContentLength;

                // Fill it up to 4 byte alignment
                var alignedAddress = AlignAddress(fileAddress);
                for (int i = fileAddress; i < alignedAddress; i++)
                {
                    contentBytes.Add(0xff);
                }

                fileAddress = alignedAddress;
            }

            var header_2 = BuildHeader2(contentBytes.Count);
            header_2.AddRange(contentBytes);

            var fsmarkBytes = System.Text.Encoding.ASCII.GetBytes(FsMark);

            header_2.AddRange(fsmarkBytes);

            // Header 1 is built last because its checksum needs every byte that follows it.
            var header_1 = BuildHeader1(header_2);

            header_1.AddRange(header_2);
            return header_1.ToArray();
        }

        private int AlignAddress(int aAddress)
        {
            // Rounds up to the next multiple of four: 37 / 4.0 = 9.25, ceiling 10, result 40.
            // Multiples of four stay unchanged.
            return (int)Math.Ceiling(aAddress / 4.0) * 4;
        }

        /// <summary>
        /// Throws on a checksum or length mismatch before any entry is read. The struct version is
        /// not checked.
        /// </summary>
        public static SpiFlashContent FromBytes(byte[] aBytes)
        {
            var sfc = new SpiFlashContent();
            CheckCrc(aBytes);
            CheckFileLength(aBytes);

            // The entry count sits at offset 12.
            var entries = aBytes.Skip(4 + 4 + 4).Take(4).GetInt32FromBytes();
            for (int i = 0; i < entries; i++)
            {
                sfc.FileContents.Add(SpiFileContent.FromBytes(aBytes, i, sfc.GeneralHeaderLength));
            }

            return sfc;
        }

        private static void CheckFileLength(byte[] aBytes)
        {
            var fileLength = aBytes.Skip(4 + 4 + 4 + 4).Take(4).GetInt32FromBytes();
            if (fileLength != aBytes.Length)
            {
                throw new Exception("File length differ");
            }

        }

        private static void CheckCrc(byte[] aBytes)
        {
            var crc = aBytes.Skip(4).Take(4).GetUInt32FromBytes();

            // Check crc
            var checkBytes = aBytes.Skip(4 + 4).ToArray();
            var calc = new Crc32();
            if (calc.Get(checkBytes) != crc)
            {
                throw new Exception("CRC mismatch");
            }
        }

        public void VerifyFile(string aPath, string aFileName)
        {
            // Get matching (shortname) file
            // Grab the content from the file
            // Do a direct memcompare against flash content

            var flashPath = aFileName.Substring(aPath.Length);
            // Prefix directory separator char if not there, as the generator does
            if (flashPath[0] != Path.DirectorySeparatorChar)
            {
                // This makes the path match the one the generator hashed, and the hash's
                // backslash-to-slash mapping lets either separator match.
                flashPath = Path.DirectorySeparatorChar + flashPath;
            }
            var flashContent = GetFlashContent(flashPath);

            var fileContent = File.ReadAllBytes(aFileName);
            if (fileContent.Length != flashContent.Length)
            {
                throw new Exception(string.Format("Filesize differs {0} - file {1} <> flash {2}", aFileName, fileContent.Length, flashContent.Length));
            }


            // Lengths are equal at this point, so Zip compares every byte pair.
            var mismatches = fileContent.Zip(flashContent, (b1, b2) => b1 == b2).Where(res => !res).Count();
            if (mismatches > 0)
            {
                throw new Exception(string.Format("File {0} does not match content - {1} mismatches", aFileName, mismatches));
            }
        }

        public byte[] GetFlashContent(string shortFileName)
        {
            var crc = SpiFileContent.ComputeShortPathHash(shortFileName);
            var matching = FileContents.Where(fc => fc.ShortPathHash == crc).ToList();
            // No match and more than one entry with the same hash both throw.
            if (matching.Count() != 1)
            {
                throw new Exception("file " + shortFileName + " not found in flash file");
            }

            var fileContent = matching.First();
            var content = fileContent.Content;
            if (fileContent.IsCompressed)
            {
                content = SpiFileContent.DeCompressContent(content);
            }

            return content;
        }
    }
}
