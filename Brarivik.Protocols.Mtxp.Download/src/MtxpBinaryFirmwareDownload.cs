/*
 * Sends a binary firmware image to a device over the connector in up to three phases. The first,
 * optional phase switches into the bootloader with a disconnect and a wait. The second transfers
 * the blocks and waits until flashing is reported done. The third, also optional, reboots and then
 * either waits a fixed time or polls until the device reconnects. One progress reporter is reused
 * and reset to 0 at the start of each phase, while an optional message reporter names the phase.
 * The connector is disconnected when the sequence completes normally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Brarivik.Protocols.Mtxp.Connector.Enums;
using Brarivik.Protocols.Mtxp.Connector.Interface;

namespace Brarivik.Protocols.Mtxp.Download
{
    public class MtxpBinaryFirmwareDownload : MtxpDownloadBase
    {
        public MtxpBinaryFirmwareDownload(IMtxpConnector aConnector): base(aConnector)
        {
        }

        /// <summary>
        /// The comparison is case-sensitive, so ".BIN" is rejected.
        /// </summary>
        public static bool FilenameIsSupported(string aFileName)
        {
            var fileInfo = new FileInfo(aFileName);
            return new List<string>{".dat", ".bin"}.Contains(fileInfo.Extension);
        }

        /// <summary>
        /// Blocks the caller until the async download finishes on a thread-pool thread; the
        /// AggregateException from Wait is unwrapped so callers see its first inner exception.
        /// </summary>
        public void DownloadFirmware(byte[] bytes, int aOffset = 0x10000, IProgress<int> aProgress = null, CancellationToken? aCancellationToken = null, bool aSwitchToBootloader = true, bool aSkipReboot = false, int aBootloaderWaitingTime = 10000, int aRebootWaitingTime = 0)
        {
            try
            {
                Task.Run(
                        async () => await DownloadFirmwareAsync(bytes, aOffset, aProgress, aCancellationToken, aSwitchToBootloader, aSkipReboot, aBootloaderWaitingTime, aRebootWaitingTime))
                    .Wait();
            }
            catch (System.AggregateException e)
            {
                throw e.InnerException;
            }
        }

        public async Task DownloadFirmwareAsync(byte[] bytes, int aOffset = 0x10000, IProgress<int> aProgress = null, CancellationToken? aCancellationToken = null, bool aSwitchToBootloader = true, bool aSkipReboot = false, int aBootloaderWaitingTime = 10000, int aRebootWaitingTime = 0)
        {
            // Passes null for the message reporter, so only numeric progress is reported.
            await  this.DownloadFirmwareAsync(bytes, aOffset, null, aProgress, aCancellationToken, aSwitchToBootloader, aSkipReboot, aBootloaderWaitingTime, aRebootWaitingTime);
        }

        public async Task DownloadFirmwareAsync(byte[] bytes, int aOffset = 0x10000, IProgress<string> aProgressMessage = null, IProgress<int> aProgress = null, CancellationToken? aCancellationToken = null, bool aSwitchToBootloader = true, bool aSkipReboot = false,int bootloaderWaitingTime = 10000, int aRebootWaitingTime = 0)
        {
            if (aSwitchToBootloader)
            {
                aProgressMessage?.Report("SwitchingToBootloader");
                aProgress?.Report(0);
                await MtxpConnector.DoServiceAsync(MtxpServiceId.STARTBOOTLOADER, new byte[0]);
                MtxpConnector.Disconnect();
                // The connector stays disconnected during this wait, 10000 ms by default, and is
                // reconnected afterwards for the transfer.
                await Task.Delay(bootloaderWaitingTime);
                aProgress?.Report(100);
                MtxpConnector.Connect();
            }
            
            aProgressMessage?.Report("DownloadingFirmware");
            aProgress?.Report(0);
            
            await DownloadAsync(bytes, aOffset, 0x200, aProgress, aCancellationToken);

            await WaitForFirmwareFlashedAsync(aProgress);

            if (!aSkipReboot)
            {
                aProgressMessage?.Report("RebootingDevice");
                aProgress?.Report(0);
                MtxpConnector.Connect();
                await MtxpConnector.DoServiceAsync(MtxpServiceId.ReBOOT, new byte[0]);
                if (aRebootWaitingTime != 0)
                {
                    await Task.Delay(aRebootWaitingTime);
                }
                else
                {
                    // Up to 40 connect-and-query attempts 500 ms apart, so about 20 s of delays at
                    // most; a failed attempt disconnects before the next one.
                    for (var tryCount = 40; tryCount > 0; tryCount--)
                    {
                        try
                        {
                            MtxpConnector.Connect();
                            MtxpConnector.GetGatewayId();
                            // Forcing the counter negative ends the loop after the following 500
                            // ms delay, e.g. success on the first try gives -1, then -2 after the
                            // decrement, and the loop exits.
                            tryCount = -1;
                        }
                        catch
                        {
                            MtxpConnector.Disconnect();
                        }

                        await Task.Delay(500);
                    }
                }

                aProgress?.Report(100);
            }

            MtxpConnector.Disconnect();
        }
    }
}
