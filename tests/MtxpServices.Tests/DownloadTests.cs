using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Brarivik.Protocols.Mtxp.Connector.Enums;
using Brarivik.Protocols.Mtxp.Connector.Exceptions;
using Brarivik.Protocols.Mtxp.Download;
using MtxpDevice;
using Xunit;

namespace MtxpServices.Tests
{
    public class DownloadTests : DeviceTest
    {
        readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "mtxpdl-" + Guid.NewGuid().ToString("N"))).FullName;

        public override void Dispose()
        {
            base.Dispose();
            Directory.Delete(_dir, true);
        }

        int Count(MtxpServiceId id) => _device.Received.Count(x => x == (ushort)id);

        [Fact]
        public async Task BinaryFirmware_FromAnImageFile_GoesToTheBootloaderAndReboots()
        {
            var file = Path.Combine(_dir, "gateway.bin");
            File.WriteAllBytes(file, Enumerable.Range(0, 1300).Select(i => (byte)(i * 31)).ToArray());
            Assert.True(MtxpBinaryFirmwareDownload.FilenameIsSupported(file));

            await new MtxpBinaryFirmwareDownload(_mtxp).DownloadFirmwareAsync(File.ReadAllBytes(file), aBootloaderWaitingTime: 10);

            Assert.Equal(File.ReadAllBytes(file), _device.State.Image);
            Assert.Equal(0x10000, _device.State.ImageAddress);
            Assert.Equal(1, Count(MtxpServiceId.STARTBOOTLOADER));
            Assert.Equal(3, Count(MtxpServiceId.DownloadImage));
            Assert.Equal(100, _device.State.FlashProgress);
            Assert.Equal(1, _device.State.ResetCount);
            Assert.False(_device.State.InBootloader);
        }

        [Fact]
        public void ArgeeProgram_GoesTo0x40000InBlocksOf256_AndAnImageEndErrorIsIgnored()
        {
            var program = Enumerable.Range(0, 600).Select(i => (byte)i).ToArray();
            _device.Services[(ushort)MtxpServiceId.DownloadImageEnd] = d => throw new MtxpExecException("program not started");

            new MtxpArgeeDownload(_mtxp).DownloadArgee(program);

            Assert.Equal(program, _device.State.ImageBuffer);
            Assert.Equal(0x40000, _device.State.ImageAddress);
            Assert.Equal(3, Count(MtxpServiceId.DownloadImage));
            // The same end error fails a firmware image.
            Assert.Throws<BrarivikProtocolException>(() => new MtxpBinaryFirmwareDownload(_mtxp).DownloadFirmware(program, aSwitchToBootloader: false));
        }

        static string Record(int address, int type, params byte[] data)
        {
            var bytes = new[] { (byte)data.Length, (byte)(address >> 8), (byte)address, (byte)type }.Concat(data).ToList();
            bytes.Add((byte)(-bytes.Sum(x => x)));
            return ":" + BitConverter.ToString(bytes.ToArray()).Replace("-", "");
        }

        string HexFile(string name, params string[] records)
        {
            var file = Path.Combine(_dir, name);
            File.WriteAllText(file, string.Join("\r\n", records) + "\r\n");
            return file;
        }

        [Fact]
        public void HexLoader_WritesEveryRecordOfAFwFile()
        {
            var file = HexFile("BL20-E-GW-EN_V3.fw",
                Record(0, 4, 0x00, 0x01),
                Record(0x1000, 0, 0xDE, 0xAD, 0xBE, 0xEF),
                Record(0x1004, 0, 0x01, 0x02),
                Record(0, 1));
            Assert.True(MtxpHexFirmwareDownload.FilenameIsSupported(file));

            new MtxpHexFirmwareDownload(_mtxp).DownloadFirmware(file);

            Assert.Equal(new byte[] { 0xDE, 0xAD, 0xBE, 0xEF, 0x01, 0x02 },
                Enumerable.Range(0x11000, 6).Select(a => _device.State.HexMemory[(uint)a]).ToArray());
            Assert.Equal(2, _device.State.HexRecordCount);
            // Back on MTXP after the end-of-file record.
            Assert.Equal("BL20-E-GW-EN", _mtxp.GetGatewayIdString());
        }

        [Theory]
        [InlineData("TBEN-S2_V3.fw", false, typeof(BrarivikException))]
        [InlineData("BL20-E-GW-EN_V3.fw", true, typeof(BrarivikProtocolException))]
        public void HexLoader_RefusesAFileForAnotherDevice_AndFailsOnARecordTheLoaderRejects(string name, bool started, Type expected)
        {
            var bad = Record(0x1000, 0, 0x11, 0x22);
            var file = HexFile(name, Record(0, 0, 0x01), bad.Substring(0, bad.Length - 2) + "00", Record(0, 1));

            var ex = Assert.ThrowsAny<BrarivikException>(() => new MtxpHexFirmwareDownload(_mtxp).DownloadFirmware(file));

            Assert.Equal(expected, ex.GetType());
            Assert.Equal(started ? 1 : 0, Count(MtxpServiceId.HEX_LOADER_START_FW_DOWNLOAD));
            Assert.Equal(started ? 1 : 0, _device.State.HexRecordCount);
        }
    }
}
