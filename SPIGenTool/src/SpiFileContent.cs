/*
 * Describes one file stored in the flash image: its path hash, its content type, its possibly
 * gzip-compressed bytes and its 16-byte table entry. When generating, setting ShortPath derives
 * the hash and type, and ReadContent loads the file and may compress it. The container then
 * assigns RelativeAddress before BuildHeader serializes the entry. When reading, FromBytes
 * rebuilds an instance from an entry and the bytes it points to, and ShortPath and ContentType
 * stay unset.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Collections.Generic;
using System.Linq;
using SPIGenTool.Extensions;
using System.Text.RegularExpressions;
using System.Text;

namespace SPIGenTool
{
    /// <summary>
    /// Each value is a single bit, and Attributes places the chosen one in the upper 16 bits of the
    /// entry's attribute word.
    /// </summary>
    public enum ContentType : ushort
    {
        WEBSERVER_PAGE_TYPE_UNSUPPORTED= 0x0000,
        WEBSERVER_PAGE_TYPE_DIR        = 0x0001,
        WEBSERVER_PAGE_TYPE_HTML       = 0x0002,
        WEBSERVER_PAGE_TYPE_CSS        = 0x0004,
        WEBSERVER_PAGE_TYPE_GIF        = 0x0008,
        WEBSERVER_PAGE_TYPE_JPEG       = 0x0010,
        WEBSERVER_PAGE_TYPE_PNG        = 0x0020,
        WEBSERVER_PAGE_TYPE_BIN        = 0x0040,
        WEBSERVER_PAGE_TYPE_JS         = 0x0080,
        WEBSERVER_PAGE_TYPE_ICO        = 0x0100,
    }

    public class SpiFileContent
    {

        /// <summary>
        /// Table entry size: path hash, relative address, content length and attributes, four bytes
        /// each.
        /// </summary>
        public static int HeaderLength
        {
            get { return 4 + 4 + 4 + 4; }
        }

        public SpiFileContent()
        {
            Content = new byte[0];
            IsCompressed = false;
        }

        public string LongPath { get; set; }

        /// <summary>
        /// The setter must run before BuildHeader, because on the generating side it is the only
        /// place where ShortPathHash and ContentType get set.
        /// </summary>
        public string ShortPath
        {
            get => _ShortPath;
            set
            {
                _ShortPath = value;
                ShortPathHash = ComputeShortPathHash(_ShortPath);
                ContentType = GetContentType(_ShortPath);
            }
        }

        public string _ShortPath;

        public uint ShortPathHash { get; set; }

        /// <summary>
        /// Lowercases the path and turns backslashes into slashes before hashing, so
        /// "\Img\Logo.PNG" and "/img/logo.png" hash alike. Any character outside the pattern, such
        /// as a space, throws.
        /// </summary>
        public static uint ComputeShortPathHash(string aPath)
        {
            var path = aPath.ToLower().Replace(@"\", @"/");

            var r = new Regex(@"^[a-z0-9-_./]+$");
            if (!r.IsMatch(path))
            {
                throw new Exception("Illegal characters in " + aPath);
            }

            var calc = new Crc32();
            var bytes = Encoding.ASCII.GetBytes(path);

            return calc.Get(bytes);
        }

        public ContentType ContentType { get; set; }

        /// <summary>
        /// Matches by lowercased suffix. A trailing slash means a directory, and unknown extensions
        /// give UNSUPPORTED rather than failing. ".json" needs its own check because it does not
        /// end in ".js".
        /// </summary>
        public static ContentType GetContentType(string aFilename)
        {
            var filename = aFilename.ToLower();

            if (filename.EndsWith("/"))
                return ContentType.WEBSERVER_PAGE_TYPE_DIR;

            if (filename.EndsWith(".html") || filename.EndsWith(".htm") || filename.EndsWith(".xml"))
                return ContentType.WEBSERVER_PAGE_TYPE_HTML;

            if (filename.EndsWith(".css"))
                return ContentType.WEBSERVER_PAGE_TYPE_CSS;

            if (filename.EndsWith(".gif"))
                return ContentType.WEBSERVER_PAGE_TYPE_GIF;

            if (filename.EndsWith(".jpg") || filename.EndsWith(".jpeg"))
                return ContentType.WEBSERVER_PAGE_TYPE_JPEG;

            if (filename.EndsWith(".png"))
                return ContentType.WEBSERVER_PAGE_TYPE_PNG;

            if (filename.EndsWith(".bin"))
                return ContentType.WEBSERVER_PAGE_TYPE_BIN;

            if (filename.EndsWith(".js") || filename.EndsWith(".json"))
                return ContentType.WEBSERVER_PAGE_TYPE_JS;

            if (filename.EndsWith(".ico"))
                return ContentType.WEBSERVER_PAGE_TYPE_ICO;

            return ContentType.WEBSERVER_PAGE_TYPE_UNSUPPORTED;
        }

        public byte[] Content { get; set; }

        public bool IsCompressed { get; set; }

        public int ContentLength
        {
            get
            {
                return Content.Length;
            }
        }

        public int RelativeAddress { get; set; }

        public uint Attributes
        {
            get
            {
                // Example: a compressed PNG gives (0x0020 << 16) + 1 = 0x00200001.
                return (uint)(((ushort)this.ContentType << 16) + (IsCompressed ? 0x0001 : 0x0000));
            }
        }

        /// <summary>
        /// Fields are written in the order ParseBytes reads them. RelativeAddress must already be
        /// set by the container's layout pass.
        /// </summary>
        public List<byte> BuildHeader()
        {
            var res = new List<byte>();

            res.AddRange(ShortPathHash.AsLittleEndianBytes());
            res.AddRange(RelativeAddress.AsLittleEndianBytes());
            res.AddRange(ContentLength.AsLittleEndianBytes());
            res.AddRange(Attributes.AsLittleEndianBytes());

            return res;
        }

        /// <summary>
        /// Compressed bytes are kept only when strictly smaller. Equal or larger output keeps the
        /// raw file and clears the flag.
        /// </summary>
        public void ReadContent()
        {
            var info = new FileInfo(LongPath);

            var source_content = File.ReadAllBytes(LongPath);
            var compressed_content = CompressContent(source_content);
            if (compressed_content.Length < source_content.Length)
            {
                Content = compressed_content;
                IsCompressed = true;
            }
            else
            {
                Console.WriteLine("Dont use compression for " + ShortPath);
                Content = source_content;
                IsCompressed = false;
            }
            Console.WriteLine(string.Format("Compressing {0} from {1} bytes to {2} bytes", ShortPath, source_content.Length, Content.Length));
        }

        public static byte[] CompressContent(byte[] content)
        {
            using (var outStream = new MemoryStream())
            {
                using (var gzip = new GZipStream(outStream, CompressionMode.Compress))
                {
                    gzip.Write(content, 0, content.Length);
                    // Closing the gzip stream writes its final block and footer, so reading
                    // outStream before this would give an incomplete stream. ToArray still works
                    // on the closed MemoryStream.
                    gzip.Close();
                    return outStream.ToArray();
                }
            }
        }

        public static byte[] DeCompressContent(byte[] compressedContent)
        {
            using (var inStream = new MemoryStream(compressedContent))
            {
                using (var gzip = new GZipStream(inStream, CompressionMode.Decompress))
                {
                    using (var outStream = new MemoryStream())
                    {
                        gzip.CopyTo(outStream);
                        return outStream.ToArray();
                    }
                }
            }
        }

        public static SpiFileContent FromBytes(byte[] aBytes, int idx, int contentHeaderLength)
        {
            var sfc = new SpiFileContent();
            sfc.ParseBytes(aBytes, idx, contentHeaderLength);
            return sfc;
        }

        private void ParseBytes(byte[] aBytes, int idx, int contentHeaderLength)
        {
            // Entry idx starts after the general header; for example, idx 2 with a 20-byte header
            // starts at byte 52.
            var entryBytes = aBytes.Skip(contentHeaderLength + idx * SpiFileContent.HeaderLength);
            ShortPathHash = entryBytes.Take(4).GetUInt32FromBytes();
            RelativeAddress = entryBytes.Skip(4).Take(4).GetInt32FromBytes();
            var length = entryBytes.Skip(4 + 4).Take(4).GetInt32FromBytes();
            var attributes = entryBytes.Skip(4 + 4 + 4).Take(4).GetUInt32FromBytes();
            IsCompressed = (attributes & 0x0001) == 0x0001;
            // RelativeAddress counts from the start of the whole image, so the content is sliced
            // from aBytes directly rather than from the entry.
            Content = aBytes.Skip(RelativeAddress).Take(length).ToArray();
        }

    }
}
