/*
 * Wraps the base block download for a byte image at a fixed memory position and block size, with a
 * blocking wrapper that runs the async path and rethrows its first inner exception.
 */
using System.Threading.Tasks;
using Brarivik.Protocols.Mtxp.Connector.Interface;

namespace Brarivik.Protocols.Mtxp.Download
{
    public class MtxpArgeeDownload : MtxpDownloadBase
    {
        public MtxpArgeeDownload(IMtxpConnector aConnector) : base(aConnector)
        {
        }

        public void DownloadArgee(byte[] bytes)
        {
            try
            {
                Task.Run(async () => await DownloadArgeeAsync(bytes)).Wait();
            }
            catch (System.AggregateException e)
            {
                throw e.InnerException;
            }
        }

        public async Task DownloadArgeeAsync(byte[] bytes)
        {
            // A failure in the closing image-end step is ignored here.
            await DownloadAsync(bytes, 0x40000, 256, null, null, true);
        }
    }
}
