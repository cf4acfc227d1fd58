/*
 * Flashes a firmware file made of colon-prefixed hex text records. The file is scanned once to
 * count records and optionally checked against the device id from the connector. A start service
 * is then sent, and each record is converted to binary, written raw and answered by a single
 * status character. That character maps to HexLoaderStatus, and any value from
 * HEX_LOADER_ERROR_CRC upward counts as failure, both after starting and after each record. Each
 * record is written up to three times before the download stops with an exception naming the line
 * and its bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Brarivik.Protocols.Mtxp.Connector.Enums;
using Brarivik.Protocols.Mtxp.Connector.Exceptions;
using Brarivik.Protocols.Mtxp.Connector.Interface;

namespace Brarivik.Protocols.Mtxp.Download
{
    /// <summary>
    /// Order matters: callers treat every value at or above HEX_LOADER_ERROR_CRC as failure, so
    /// success values must stay below 5 and new error values above it.
    /// </summary>
    public enum HexLoaderStatus : long
    {
        HEX_LOADER_OK_READY = 1,
        HEX_LOADER_OK_SUCCESS = 2,
        HEX_LOADER_OK_SECTOR = 3,
        HEX_LOADER_OK_CHIP = 4,
        HEX_LOADER_ERROR_CRC = 5,
        HEX_LOADER_ERROR_PROG = 6,
        HEX_LOADER_ERROR_TIME = 7,
        HEX_LOADER_ERROR_ERASE = 8,
        HEX_LOADER_ERROR_BURST = 9,
        HEX_LOADER_NOT_READY = 16,
        /// <summary>
        /// Returned when reading the status reply fails or its character is unknown.
        /// </summary>
        COM_PORT_CANT_READ = 0x10021
    }
    /// <summary>
    /// Der Mtxp Hex Loader überträgt eine Hexdatei in den Flash eines TMCB10, G300 und TX35P
    /// </summary>
    public class MtxpHexFirmwareDownload : MtxpDownloadBase
    {
        public MtxpHexFirmwareDownload(IMtxpConnector aConnector) : base(aConnector)
        {
        }

        public static bool FilenameIsSupported(string aFileName)
        {
            var fileInfo = new FileInfo(aFileName);
            return new List<string>{".fw", ".bfw"}.Contains(fileInfo.Extension);
        }
        /// <summary>
        /// Blocks until the async download finishes and rethrows the first inner exception of the
        /// AggregateException.
        /// </summary>
        public void DownloadFirmware(string aFilename, IProgress<int> progress = null, CancellationToken? aCancellationToken = null, bool aCheckfileNameFlag = true)
        {
            try
            {
                Task.Run(async () => await DownloadFirmwareAsync(aFilename, progress, aCancellationToken, aCheckfileNameFlag)).Wait();
            }
            catch (System.AggregateException e)
            {
                throw e.InnerException;
            }
        }

        public async Task DownloadFirmwareAsync(string aFilename, IProgress<int> progress = null, CancellationToken? aCancellationToken = null, bool aCheckfileNameFlag = true)
        {
            // The stream stays open for the whole transfer, and the file is read twice: once to
            // count records, once to send them.
            using (var mStream = new FileStream(aFilename, FileMode.Open, FileAccess.Read))
            {
                var mLineCount = CountLines(mStream);

                if (aCheckfileNameFlag)
                    CheckFilename(aFilename);

                // Up to five attempts one second apart; only a thrown exception triggers a retry,
                // since the returned bytes are discarded.
                await RetryNTimes(5, 1000, async () => await MtxpConnector.DoServiceAsync(MtxpServiceId.HEX_LOADER_START_FW_DOWNLOAD, new byte[0]));
                var mStatus = await ReadHexLoaderStatus(MtxpConnector);
                if (mStatus >= HexLoaderStatus.HEX_LOADER_ERROR_CRC)
                    throw new BrarivikProtocolException("Unexpected Status " + mStatus.ToString() + " after starting new firmware download");
                mStream.Seek(0, SeekOrigin.Begin);

                var mCurrentLine = 0;
                while (mCurrentLine < mLineCount)
                {
                    aCancellationToken?.ThrowIfCancellationRequested();

                    await DownloadNextLineAsync(mStream, mCurrentLine, MtxpConnector);

                    // Progress is reported before the counter advances, so 4 records report 0, 25,
                    // 50 and 75.
                    progress?.Report((mCurrentLine * 100) / mLineCount);
                    mCurrentLine++;
                }
            }
        }

        public static async Task DownloadNextLineAsync(FileStream mStream, int aCurrentLine, IMtxpConnector aConnector)
        {
            // The record is read once, so each retry resends the same bytes.
            var mHexLine = ReadLineFromHexFile(mStream);
            var mRetry = 0;
            HexLoaderStatus mStatus;
            do
            {
                mStatus = await WriteBlkAsync(mHexLine, aConnector);
                mRetry++;
            } while ((mRetry < 3) && (mStatus >= HexLoaderStatus.HEX_LOADER_ERROR_CRC));

            if (mStatus >= HexLoaderStatus.HEX_LOADER_ERROR_CRC)
                throw new BrarivikProtocolException(
                    $"firmware download failed with status {mStatus.ToString()} in line {aCurrentLine}- content of line {GetHexStringFromByteArray(mHexLine)}");

        }

        /// <summary>
        /// The gateway id is fetched before any check, and the file name must contain it as a
        /// substring, e.g. id 1234 accepts "a_1234.fw"; the extension match is case-sensitive.
        /// </summary>
        private void CheckFilename(string aFilename)
        {
            var mDeviceId = MtxpConnector.GetGatewayIdString();

            var mFileInfo = new FileInfo(aFilename);
            var mExtension = mFileInfo.Extension;
            if (!new List<string> { ".fw", ".bfw" }.Contains(mExtension))
                throw new BrarivikException("Firmware with extension " + mExtension + " not supported");

            if (!mFileInfo.Name.Contains(mDeviceId))
                throw new BrarivikException("Firmware " + mFileInfo.Name + " not supported on device id " + mDeviceId);
        }

        private static async Task<HexLoaderStatus> WriteBlkAsync(byte[] mHexLine, IMtxpConnector aConnector)
        {
            await aConnector.WriteRawBlockAsync(mHexLine);
            return await ReadHexLoaderStatus(aConnector);
        }
        private static async Task<HexLoaderStatus> ReadHexLoaderStatus(IMtxpConnector aConnector)
        {
            try
            {
                // Any exception, including the parse exception for an unknown character, becomes
                // COM_PORT_CANT_READ, which callers treat as failure and retry.
                var mRead = await aConnector.ReadRawBlockAsync(1);
                return parseStatusFrom(mRead[0]);
            }
            catch (Exception)
            {
                return HexLoaderStatus.COM_PORT_CANT_READ;
            }
        }
        private static HexLoaderStatus parseStatusFrom(byte mRead)
        {
            // The byte is taken as one ASCII character; digits 0 to 7 all map to the same sector
            // status.
            var mResult = Encoding.ASCII.GetChars(new []{mRead})[0];
            switch (mResult)
            {
                case 'r':
                    return HexLoaderStatus.HEX_LOADER_OK_READY;
                case '!':
                    return HexLoaderStatus.HEX_LOADER_OK_SUCCESS;
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                    return HexLoaderStatus.HEX_LOADER_OK_SECTOR;
                case 'x':
                    return HexLoaderStatus.HEX_LOADER_OK_CHIP;
                case 'E':
                    return HexLoaderStatus.HEX_LOADER_ERROR_CRC;
                case 'e':
                    return HexLoaderStatus.HEX_LOADER_ERROR_PROG;
                case 't':
                    return HexLoaderStatus.HEX_LOADER_ERROR_TIME;
                case 'c':
                    return HexLoaderStatus.HEX_LOADER_ERROR_ERASE;
                case 'b':
                    return HexLoaderStatus.HEX_LOADER_ERROR_BURST;
                default:
                    throw new Exception($"hex loader response '{mResult}' cannot be parsed");
            }
        }

        /// <summary>
        /// Diese Methode Ließt eine Zeile der geöffneten Hexdatei 
        /// aus.  
        /// 
        /// Es wird die naechste Zeile gelesen und der Hex-Zahlenwert in ein Byte-Array umgewandelt.
        /// 
        /// </summary>
        /// <returns>Bytearray das direkt beim Benutzer übertragen wird.</returns>
        public static Byte[] ReadLineFromHexFile(FileStream aStream)
        {
            var b = -1;
            var mNextLineChars = new List<byte>();

            // suche naechste ":"
            while ((b = aStream.ReadByte()) > 0)
            {
                if (b == _colonByte) break;
            }
            if (b == -1)
                throw new Exception("EOF not expected while reading hex-file");
            
            // Only bytes from '0' to 'Z' are kept, so the carriage return or line feed after a
            // record ends it, e.g. ":0100" followed by a line break yields the characters "0100"
            // and the result 3A 01 00.
            while ((b = aStream.ReadByte()) > 0)
            {
                if (b < '0' || b > 'Z')
                    break;
                mNextLineChars.Add((byte)b);
            }

            var mHexData = GetDataFromHexString(Encoding.ASCII.GetString(mNextLineChars.ToArray()));
            // The colon is put back as its ASCII byte ahead of the decoded data.
            var mBytesToWrite = new List<byte> { _colonByte };
            mBytesToWrite.AddRange(mHexData);

            return mBytesToWrite.ToArray();
        }
        /// <summary>
        /// Counts every colon byte in the stream, rewinding before and after, so the count equals
        /// the number of records only if colons appear nowhere else.
        /// </summary>
        public static int CountLines(Stream aStream)
        {
            aStream.Seek(0, SeekOrigin.Begin);
            var b = 0;
            var vResult = 0;
            while((b = aStream.ReadByte()) > 0)
            {
                if (b == _colonByte) vResult++;
            }
            aStream.Seek(0, SeekOrigin.Begin);
            return vResult;
        }
        private static Byte[] GetDataFromHexString(string aHexstring)
        {
            if (string.IsNullOrEmpty(aHexstring))
                return new byte[0];

            // Takes every even index and parses the two characters there as one hex byte, e.g.
            // "0A1F" gives 0x0A and 0x1F.
            return Enumerable.Range(0, aHexstring.Length)
                .Where(x => x % 2 == 0)
                .Select(x => Convert.ToByte(aHexstring.Substring(x, 2), 16))
                .ToArray();
        }
        private static string GetHexStringFromByteArray(byte[] aByteArray)
        {
            // Used only for error messages; bytes appear as lowercase pairs, so the leading colon
            // shows as 3a.
            StringBuilder mHex = new StringBuilder(aByteArray.Length * 2);
            foreach (byte mItem in aByteArray)
                mHex.AppendFormat("{0:x2}", mItem);
            return mHex.ToString();
        }

        /// <summary>
        /// The ASCII code of ':' is used both to find record starts and to prefix each written
        /// record.
        /// </summary>
        private static byte _colonByte = Encoding.ASCII.GetBytes(":")[0];
    }
}
