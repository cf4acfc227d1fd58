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
    /// This class is used to download new firmwares of type ".fw" or ".bfw"
    /// </summary>
    public class MtxpHexFirmwareDownload : MtxpDownloadBase
    {
        public MtxpHexFirmwareDownload(IMtxpConnector aConnector)
            : base(aConnector)
        {
        }

        /// <summary>
        /// Checks, if the given file has a supported file extension
        /// </summary>
        /// <param name="aFileName">the file to check</param>
        /// <returns>true, if valid</returns>
        public static bool FilenameIsSupported(string aFileName)
        {
            FileInfo fileInfo = new FileInfo(aFileName);
            return new List<string> { ".fw", ".bfw" }.Contains(fileInfo.Extension);
        }

        /// <summary>
        /// Download a new firmware
        /// </summary>
        /// <param name="aFilename">the filename of the firmware</param>
        public void DownloadFirmware(string aFilename, IProgress<int> progress = null, CancellationToken? aCancellationToken = null, bool aCheckfileNameFlag = true)
        {
            try
            {
                Task.Run(() => DownloadFirmwareAsync(aFilename, progress, aCancellationToken, aCheckfileNameFlag)).Wait();
            }
            catch (AggregateException aggregateException)
            {
                throw aggregateException.InnerException;
            }
        }

        /// <summary>
        /// Download a new firmware
        /// </summary>
        /// <param name="aFilename">the filename of the firmware</param>
        public async Task DownloadFirmwareAsync(string aFilename, IProgress<int> progress = null, CancellationToken? aCancellationToken = null, bool aCheckfileNameFlag = true)
        {            
            using (FileStream stream = new FileStream(aFilename, FileMode.Open, FileAccess.Read))
            {
                // Counting colons also rewinds the stream, so the count must come before any line
                // is read.
                int lineCount = CountLines(stream);

                if (aCheckfileNameFlag)
                {
                    this.CheckFilename(aFilename);
                }

                //starting firmware download
                await this.RetryNTimes(5, 1000, () => this.MtxpConnector.DoServiceAsync(MtxpServiceId.MTXP_SEBL_START_FW));
                HexLoaderStatus status = await ReadHexLoaderStatus(this.MtxpConnector);

                // Every value from HEX_LOADER_ERROR_CRC upward is an error, including
                // COM_PORT_CANT_READ and HEX_LOADER_NOT_READY; values 1 to 4 are good.
                if (status >= HexLoaderStatus.HEX_LOADER_ERROR_CRC)
                {
                    throw new BrarivikProtocolException("Unexpected Status " + status.ToString() + " after starting new firmware download");
                }

                // Rewinds again so the first ReadLineFromHexFile call finds the first colon.
                stream.Seek(0, SeekOrigin.Begin);
                //transmiting complete firmware
                for (int currentLine = 0; currentLine < lineCount; currentLine++)
                {
                    aCancellationToken?.ThrowIfCancellationRequested();
                    await DownloadNextLineAsync(stream, currentLine, this.MtxpConnector);

                    // Reported before the line count is reached, so the last report is below 100;
                    // with 4 lines it gives 0, 25, 50, 75.
                    progress?.Report((currentLine * 100) / lineCount);
                }
            }
        }

        /// <summary>
        /// Read next line from firmwave file and download to device
        /// In case of timeout, try 3 times to resend the line
        /// </summary>
        /// <param name="mStream">the stream with the whole content of the firmware</param>
        /// <param name="aCurrentLine">the nr current line to download</param>
        /// <param name="aConnector">the connector to the device</param>
        /// <returns></returns>

        public static async Task DownloadNextLineAsync(FileStream mStream, int aCurrentLine, IMtxpConnector aConnector)
        {
            byte[] mHexLine = ReadLineFromHexFile(mStream);
            int mRetry = 0;
            HexLoaderStatus mStatus;
            do
            {
                mStatus = await WriteBlkAsync(mHexLine, aConnector);
                mRetry++;
            } while ((mRetry < 3) && (mStatus >= HexLoaderStatus.HEX_LOADER_ERROR_CRC));

            if (mStatus >= HexLoaderStatus.HEX_LOADER_ERROR_CRC)
            {
                throw new BrarivikProtocolException(string.Format("firmware download failed with status {0} in line {1}- content of line {2}", mStatus.ToString(), aCurrentLine, GetHexStringFromByteArray(mHexLine)));
            }
        }

        private void CheckFilename(string aFilename)
        {
            // The file name must contain the gateway id string, which ties a firmware file to its
            // device type.
            string id = this.MtxpConnector.GetGatewayIdString();
            FileInfo info = new FileInfo(aFilename);
            string extension = info.Extension;
            if ((extension != ".fw") && (extension != ".bfw"))
            {
                throw new BrarivikException("Firmware with extension " + extension + " not supported");
            }

            if (info.Name.Contains(id) == false)
            {
                throw new BrarivikException("Firmware " + info.Name + " not supported on device id " + id);
            }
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
                // Any read failure becomes COM_PORT_CANT_READ, which the callers treat as an error
                // status and retry.
                byte[] mReadBlock = await aConnector.ReadRawBlockAsync(1);
                return parseStatusFrom(mReadBlock[0]);
            }
            catch (Exception)
            {
                return HexLoaderStatus.COM_PORT_CANT_READ;
            }
        }

        private static HexLoaderStatus parseStatusFrom(byte mRead)
        {
            // The device answers with one ASCII character; an unknown character throws, and
            // ReadHexLoaderStatus turns that into COM_PORT_CANT_READ.
            char mStatus = Encoding.ASCII.GetChars(new byte[] { mRead })[0];

            switch (mStatus)
            {
                case 'r':
                    return HexLoaderStatus.HEX_LOADER_OK_READY;
                case '!':
                    return HexLoaderStatus.HEX_LOADER_OK_SUCCESS;
                // Any digit from '0' to '7' means a sector is done and is treated as success.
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
                    throw new Exception(String.Format("hex loader response '{0}' cannot be parsed", mStatus));
            }
        }

        /// <summary>
        /// Read next line from firmwave file
        /// Reads from Memory Stream
        /// </summary>
        /// <param name="aStream">the firmware to download</param>
        /// <returns>next data to transmit</returns>
        public static byte[] ReadLineFromHexFile(FileStream aStream)
        {
            // Skips everything up to the next colon; a zero byte ends the search like end of file.
            int read = -1;
            List<byte> mLine = new List<byte>();
            //search for colon
            while ((read = aStream.ReadByte()) > 0)
            {
                if (read == _colonByte)
                {
                    break;
                }
            }

            // Only a true end of file throws here; a zero byte leaves read at 0 and goes on.
            if (read == -1)
            {
                throw new Exception("EOF not expected while reading hex-file");
            }

            //now read line as long as there is a new line
            while ((read = aStream.ReadByte()) > 0)
            {
                // Keeps ASCII '0' to 'Z'; CR, LF or any other byte ends the line.
                if ((read >= 48) && (read <= 90))                
                {
                    mLine.Add((byte)read);
                }
                else
                {
                    break;
                }
            }
            byte[] mContent = GetDataFromHexString(Encoding.ASCII.GetString(mLine.ToArray()));


            // The device gets the colon followed by the decoded binary bytes, not the hex text.
            List<byte> mResult = new List<byte> { _colonByte };
            mResult.AddRange(mContent);

            return mResult.ToArray();
        }

        /// <summary>
        /// Count lines in firmwave file
        /// Reads content from memory stream with characters
        /// </summary>
        /// <param name="aStream"></param>
        /// <returns></returns>
        public static int CountLines(Stream aStream)
        {
            // Rewinds before and after counting, so the caller's stream position is always at the
            // start afterwards.
            aStream.Seek(0, System.IO.SeekOrigin.Begin);
            int read = 0;
            int lines = 0;
            while ((read = aStream.ReadByte()) > 0)
            {
                if (read == _colonByte)
                {
                    lines++;
                }
            }
            aStream.Seek(0, System.IO.SeekOrigin.Begin);
            return lines;
        }

        private static byte[] GetDataFromHexString(String aHexstring)
        {
            if (string.IsNullOrEmpty(aHexstring))
            {
                return new byte[] { };
            }
            // Converts each pair of hex characters into one byte, so "1A2B" gives 0x1A, 0x2B; an
            // odd length makes Substring throw on the last character.
            return Enumerable.Range(0, aHexstring.Length)
                    .Where(x => x % 2 == 0)
                    .Select(x => Convert.ToByte(aHexstring.Substring(x, 2), 16))
                    .ToArray();
        }

        private static string GetHexStringFromByteArray(byte[] aByteArray)
        {
            StringBuilder mTextLine = new StringBuilder(aByteArray.Length * 2);
            foreach (byte b in aByteArray)
            {
                mTextLine.AppendFormat("{0:x2}", b);
            }
            return mTextLine.ToString();
        }

        private static byte _colonByte = Encoding.ASCII.GetBytes(":")[0];
    }

    /// <summary>
    /// Codes from HEX_LOADER_ERROR_CRC (5) upward are errors and 1 to 4 are good; callers compare
    /// with &gt;= so new codes must keep this order.
    /// </summary>
    public enum HexLoaderStatus : long
    {
        //negativ

        /// <summary>
        /// no response 
        /// </summary>
        COM_PORT_CANT_READ = 65569L,

        /// <summary>
        /// not ready 
        /// </summary>
        HEX_LOADER_NOT_READY = 16,
        /// <summary>
        /// error burst mode
        /// </summary>
        HEX_LOADER_ERROR_BURST = 9,
        /// <summary>
        /// error erase
        /// </summary>
        HEX_LOADER_ERROR_ERASE = 8,
        /// <summary>
        /// error time out
        /// </summary>
        HEX_LOADER_ERROR_TIME = 7,
        /// <summary>
        /// error programming
        /// </summary>
        HEX_LOADER_ERROR_PROG = 6,
        /// <summary>
        /// error crc 
        /// </summary>
        HEX_LOADER_ERROR_CRC = 5,
        //positive

        /// <summary>
        /// HEX_Loader ready for record
        /// </summary>
        HEX_LOADER_OK_CHIP = 4,
        /// <summary>
        /// HEX_Loader ready for record
        /// </summary>
        HEX_LOADER_OK_SECTOR = 3,
        HEX_LOADER_OK_SUCCESS = 2,

        HEX_LOADER_OK_READY = 1
    };
}
