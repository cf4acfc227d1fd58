using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Brarivik.Common.FirmwareDownload.Model;
using Brarivik.Common.FirmwareDownload.Services;
using Xunit;

namespace FirmwareDownload.Tests
{
    /// <summary>
    /// .dat2 and .dat3 archives. One class, so its tests run one after another: the services extract
    /// archives into one fixed folder each.
    /// </summary>
    public class ArchiveTests : IDisposable
    {
        readonly Gateway _gateway = new Gateway();

        public void Dispose()
        {
            _gateway.Dispose();
            foreach (var name in new[] { nameof(Dat2DownloadService), nameof(Dat3DownloadService) })
            {
                var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), name);
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
        }

        static string HexRecord(int address, byte type, params byte[] data)
        {
            var bytes = new[] { (byte)data.Length, (byte)(address >> 8), (byte)address, type }.Concat(data).ToList();
            bytes.Add((byte)-bytes.Sum(x => x));
            return ":" + string.Concat(bytes.Select(x => x.ToString("X2")));
        }

        string Dat2(string datName)
        {
            var hex = _gateway.Text("excom.hex", HexRecord(0x0100, 0, 1, 2, 3, 4), HexRecord(0x0104, 0, 5, 6), HexRecord(0, 1));
            var dat = _gateway.File(datName, Gateway.Image(600));
            return _gateway.Zip("EXCOM_BL20_E_GW_EN_0100801F_V1.2_b3.zip", hex, dat);
        }

        [Fact]
        public async Task Dat2Download_SendsTheExcomHexPartThenTheDatPart()
        {
            using (var service = new Dat2DownloadService(_gateway.Ip, null) { BootloaderWaitingTime = 50, SkipReboot = true })
            {
                var response = await service.DownloadAsync(Dat2(Gateway.Name + "_V3.2.2.dat"), x => { }, x => { }, true);
                Assert.Equal(Status.Success, response.Status);
            }
            var state = _gateway.Device.State;
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6 }, state.HexMemory.Where(x => x.Key >= 0x100).Select(x => x.Value));
            Assert.Equal(Gateway.Image(600), state.Image);
        }

        [Fact]
        public async Task Dat2Download_WithAFailedDatPart_IsReportedAsFailed()
        {
            using (var service = new Dat2DownloadService(_gateway.Ip, null) { BootloaderWaitingTime = 50, SkipReboot = true })
            {
                var response = await service.DownloadAsync(Dat2("BL20_E_GW_EN_0300801F_V3.2.2.dat"), x => { }, x => { }, true);
                Assert.Equal(Status.Failure, response.Status);
                Assert.Equal(Messages.UnsupportedFilenameMessage, response.Message);
            }
            Assert.Equal(2, _gateway.Device.State.HexRecordCount);
        }

        [Theory]
        [InlineData(false, "CrcMismatch")]
        [InlineData(true, "UnableToConvertExcomFirmwarePart")]
        public void Dat2Validation_RejectsABrokenHexPart(bool notHex, string message)
        {
            var hex = _gateway.Text("excom.hex", HexRecord(0x0100, 0, 1, 2), notHex ? ":0G" : ":0201000001FF00", HexRecord(0, 1));
            var dat = _gateway.File(Gateway.Name + "_V3.2.2.dat", Gateway.Image(10));
            using (var service = new Dat2DownloadService(_gateway.Ip, null))
            {
                var result = service.ValidateFirmwareFile(_gateway.Zip("EXCOM_BL20_E_GW_EN_0100801F_V1.2.zip", hex, dat));
                Assert.Equal(ValidationStatus.Invalid, result.Status);
                Assert.Equal(message, result.Messages.ToString());
            }
        }

        string Dat3(string binName)
        {
            var bl = _gateway.BlFile("reader.bl");
            var bin = _gateway.File(binName, Gateway.Image(900));
            return _gateway.Zip(Gateway.Name + "_V3.2.2.dat3", bl, bin);
        }

        [Fact]
        public async Task Dat3Download_SendsTheBootloaderPartThenTheBin()
        {
            using (var service = new Dat3DownloadService(_gateway.Ip, null))
            {
                var response = await service.DownloadAsync(Dat3(Gateway.Name + "_V3.2.2.bin"), x => { }, x => { }, true);
                Assert.True(response.Status == Status.Success, string.Join(",", response.AllMessages) + " " + response.Text);
            }
            var state = _gateway.Device.State;
            Assert.Equal(Gateway.Image(900), state.Image);
            Assert.Equal(0x10000, state.ImageAddress);
            Assert.Equal(new byte[] { 0x05, 0xAA }, state.DebusReaders[0].FirmwareRecords.Last());
        }

        [Fact]
        public async Task Dat3Download_WithAFailedBinPart_IsReportedAsFailed()
        {
            using (var service = new Dat3DownloadService(_gateway.Ip, null))
            {
                var response = await service.DownloadAsync(Dat3("BL20_E_GW_EN_0300801F_V3.2.2.bin"), x => { }, x => { }, true);
                Assert.Equal(Status.Failure, response.Status);
                Assert.Equal(Messages.UnsupportedFilenameMessage, response.Message);
            }
            Assert.Empty(_gateway.Device.State.Image);
        }
    }
}
