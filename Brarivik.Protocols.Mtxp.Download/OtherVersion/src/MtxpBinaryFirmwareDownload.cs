using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Brarivik.Protocols.Mtxp.Connector.Enums;
using Brarivik.Protocols.Mtxp.Connector.Interface;

namespace Brarivik.Protocols.Mtxp.Download
{
    /// <summary>
    /// This class is used to download new firmwares of type ".dat" or ".bin". This always is a synchronous downloaded over MTXP.
    /// </summary>
    public class MtxpBinaryFirmwareDownload : MtxpDownloadBase
    {
        public MtxpBinaryFirmwareDownload(IMtxpConnector aConnector)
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
            return new List<string> { ".dat", ".bin" }.Contains(fileInfo.Extension);
        }
        /// <summary>
        /// Download a new firmware via MTXP and wait for the firmware is finally flashed
        /// !!!! Never forget to do a reboot afterwards  !!!!!
        /// </summary>
        /// <param name="bytes">the firmware file</param>
        /// <param name="aProgress">optional progress callback for informing about the progres</param>
        /// <param name="aCancellationToken">the cancallation object</param>
        /// <param name="aSwitchToBootloader">optional flag for disable the switch back to booloader</param>
        public void DownloadFirmware(byte[] bytes, 
            int aOffset = 65536,
            IProgress<int> aProgress = null, 
            CancellationToken? aCancellationToken = null, 
            bool aSwitchToBootloader = true,
            bool aSkipReboot = false)
        {
            try
            {
                // Blocks on a pool thread so awaits inside cannot deadlock on the caller's
                // synchronization context.
                Task.Run(() => DownloadFirmwareAsync(bytes, aOffset, aProgress, aCancellationToken, aSwitchToBootloader, aSkipReboot)).Wait();
            }
            catch (AggregateException aggregateException)
            {
                // Unwraps the AggregateException so callers get the original exception type.
                throw aggregateException.InnerException;
            }
        }

        public async Task DownloadFirmwareAsync(byte[] bytes, 
            int aOffset = 65536,
            IProgress<int> aProgress = null, 
            CancellationToken? aCancellationToken = null, 
            bool aSwitchToBootloader = true,
            bool aSkipReboot = false)
        {
            // Passes null for the message progress, so only percentage progress is reported.
            await DownloadFirmwareAsync(bytes, aOffset, null, aProgress, aCancellationToken, aSwitchToBootloader, aSkipReboot);
        }

        public async Task DownloadFirmwareAsync(byte[] bytes, 
            int aOffset = 65536,
            IProgress<string> aProgressMessage = null, 
            IProgress<int> aProgress = null, 
            CancellationToken? aCancellationToken = null, 
            bool aSwitchToBootloader = true,
            bool aSkipReboot = false)
        {
            //first switch to bootloader
            if (aSwitchToBootloader)
            {
                aProgressMessage?.Report("SwitchingToBootloader");
                // After this service the device restarts into the bootloader, so the link is
                // dropped and reopened after a 5 second pause.
                await this.MtxpConnector.DoServiceAsync(MtxpServiceId.MTXP_SEBL_TO_BLDR);
                this.MtxpConnector.Disconnect();
                await Task.Delay(5000);
                this.MtxpConnector.Connect();
            }

            //then download firmware
            aProgressMessage?.Report("DownloadingFirmware");
            // Blocks are 512 bytes here; the cancellation token reaches DownloadAsync but is never
            // checked there.
            await DownloadAsync(bytes, aOffset, 512, aProgress, aCancellationToken);
           
            //then wait for finished
            await WaitForFirmwareFlashedAsync(aProgress);

            // Without a reboot the new firmware is flashed but not running; the caller must then
            // reset the device itself.
            if (!aSkipReboot)
            {
                aProgressMessage?.Report("RebootingDevice");
                // Resets the percentage to 0 so the reboot phase does not show the finished
                // download as still complete.
                aProgress?.Report(0);
                this.MtxpConnector.Disconnect();
                await Task.Delay(1000);
                this.MtxpConnector.Connect();

                // The reset drops the link; the 20 second delay gives the device time to boot
                // before reconnecting, and the extra second lets the new connection settle.
                await this.MtxpConnector.DoServiceAsync(MtxpServiceId.MTXP_SEBL_RESET);
                this.MtxpConnector.Disconnect();
                await Task.Delay(20000);
                this.MtxpConnector.Connect();
                await Task.Delay(1000);
            }
        }
    }
}
