using System.Linq;
using System.Threading.Tasks;
using Brarivik.Common.FirmwareDownload.Model;
using Brarivik.Common.FirmwareDownload.Services;
using Xunit;

namespace FirmwareDownload.Tests
{
    public class BootloaderTests
    {
        [Fact]
        public async Task BlDownload_SendsTheRecordsToTheReaderThroughDeBus()
        {
            using (var gateway = new Gateway())
            {
                var statuses = new System.Collections.Generic.List<string>();
                using (var service = new BlDownloadService(gateway.Ip, 0))
                {
                    var response = await service.DownloadAsync(gateway.BlFile("reader.bl"), statuses.Add, x => { }, true);
                    Assert.Equal(Status.Success, response.Status);
                }
                var reader = gateway.Device.State.DebusReaders[0];
                Assert.Equal(new[] { "04-10-20-30", "04-40-50-60", "05-AA" }, reader.FirmwareRecords.Skip(reader.FirmwareRecords.Count - 3).Select(x => System.BitConverter.ToString(x)));
                Assert.Equal(1, reader.ResetCount);
                Assert.Equal(new[] { "SwitchingToBootloader", "DownloadingFirmware", "PowerReset" }, statuses);
            }
        }
    }
}
