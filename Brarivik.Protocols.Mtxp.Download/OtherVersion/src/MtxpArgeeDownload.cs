using System;
using System.Threading.Tasks;

namespace Brarivik.Protocols.Mtxp.Download
{
    /// <summary>
    /// This class is used to download new ARGEEs images. This always is a synchronous downloaded over MTXP.
    /// </summary>
    public class MtxpArgeeDownload : MtxpDownloadBase
    {
        public MtxpArgeeDownload(Connector.Interface.IMtxpConnector aConnector)
            : base(aConnector)
        {
        }

        /// <summary>
        /// Download a new firmware via MTXP and wait for the firmware is finally flashed
        /// !!!! Never forget to do a reboot afterwards  !!!!!
        /// </summary>
        /// <param name="bytes">the argee file</param>
        public void DownloadArgee(byte[] bytes)
        {
            try
            {
                // Runs the async download on a pool thread and blocks, so a caller with a
                // synchronization context does not deadlock on the awaited continuations.
                Task.Run(() => DownloadArgeeAsync(bytes)).Wait();
            }
            catch (AggregateException aggregateException)
            {
                // Rethrows only the first inner exception so callers see the connector's own
                // exception type instead of an AggregateException.
                throw aggregateException.InnerException;
            }
        }

        /// <summary>
        /// Download a new firmware via MTXP and wait for the firmware is finally flashed
        /// !!!! Never forget to do a reboot afterwards  !!!!!
        /// </summary>
        /// <param name="bytes">the argee file</param>
        public async Task DownloadArgeeAsync(byte[] bytes)
        {
            // The image is written at memory position 262144 in blocks of 256 bytes.
            await DownloadAsync(bytes, 262144, 256);
        }
    }
}
