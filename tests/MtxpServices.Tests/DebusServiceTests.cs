using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Brarivik.Protocols.Mtxp.Debus;
using Brarivik.Protocols.Mtxp.Debus.Model;
using MtxpDevice;
using Xunit;

namespace MtxpServices.Tests
{
    /// <summary>DebusService keeps its received messages in static fields, so these tests run one after another.</summary>
    public class DebusServiceTests : IDisposable
    {
        static readonly Random Random = new Random();
        readonly MtxpDeviceServer _device = new MtxpDeviceServer();
        readonly DeBusReader.Reader _reader = new DeBusReader.Reader();
        readonly string _address;

        public DebusServiceTests()
        {
            // DebusService always dials port 58554: an address of 127/8 of its own keeps that port free.
            lock (Random)
                _address = $"127.{Random.Next(1, 255)}.{Random.Next(1, 255)}.{Random.Next(2, 255)}";
            _device.ListenTcp(IPAddress.Parse(_address), 58554);
            _device.State.DebusReaders[1] = _reader;
        }

        public void Dispose()
        {
            _device.Dispose();
        }

        [Fact]
        public async Task ReaderVersionStatusAndPowerReset_ThroughTheTunnel()
        {
            using (var debus = new DebusService(_address))
            {
                await debus.Open(1);
                Assert.True(await debus.IsTunnelOpened());

                var version = await debus.GetVersionInfo();
                Assert.Equal("12345678", version.SerialNumber);
                Assert.Equal("0102", version.ReaderType);
                Assert.Equal("01.02", version.FirmwareVersion);
                Assert.Equal("02.01", version.HardwareVersion);

                var status = await debus.GetReaderStatus();
                Assert.True(status.GeneralStatus.HadReset);
                Assert.Equal(RfMode.Manual, status.RfMode);
                Assert.Equal(-10, status.AmbientTemperature);
                Assert.Equal(300, status.TransmitPower);
                Assert.Equal(100000, status.AntennaDcResistance);
                Assert.Equal(7, status.Channel);

                Assert.True(await debus.PowerReset());
                Assert.Equal(1, _reader.ResetCount);
            }
            Assert.DoesNotContain((ushort)1, _device.State.DebusTunnels);
        }

        [Fact]
        public async Task GetVersionInfo_TakesTheReplyWhileTheListenersAreStillBeingToldOfIt()
        {
            using (var other = new DebusService(_address))
            using (var debus = new DebusService(_address))
            {
                // A slow listener: the polling task is still telling the listeners of the reply when the caller takes it.
                debus.NewMessagesArrivedAction = m => Thread.Sleep(400);
                await debus.Open(1);
                var version = await debus.GetVersionInfo();
                Assert.Equal("12345678", version.SerialNumber);
            }
        }

        [Fact]
        public async Task ANewServiceWorksAfterOneIsDisposed_AndTheDisposedOneIsToldNoMore()
        {
            var told = 0;
            using (var first = new DebusService(_address))
            {
                first.NewMessagesArrivedAction = m => Interlocked.Add(ref told, m.Count);
                await first.Open(1);
                Assert.Equal("12345678", (await first.GetVersionInfo()).SerialNumber);
            }
            var toldBefore = told;
            using (var second = new DebusService(_address))
            {
                await second.Open(1);
                Assert.Equal("12345678", (await second.GetVersionInfo()).SerialNumber);
            }
            Assert.Equal(1, toldBefore);
            Assert.Equal(toldBefore, told);
        }

        [Fact]
        public async Task DownloadFile_SendsEveryLineInBootloaderModeAndResets()
        {
            var file = Path.GetTempFileName();
            // Two header lines, then twelve records: the first ten wait for their answer, the rest go in a batch.
            var lines = new[] { "30-01-00", "31-02" }.Concat(Enumerable.Range(0, 12).Select(i => $"32-{i:X2}-F8-FE-{i * 7:X2}")).ToArray();
            File.WriteAllLines(file, lines);
            try
            {
                using (var debus = new DebusService(_address))
                {
                    await debus.Open(1);
                    Assert.Equal(DownloadStatus.Success, await debus.DownloadFile(file));
                }
                Assert.False(_reader.InBootloader);
                Assert.Equal(1, _reader.ResetCount);
                var sent = _reader.FirmwareRecords.Select(r => BitConverter.ToString(r)).ToList();
                // The header's first line goes once, its second twice, and every record once.
                Assert.Equal(new[] { "30-01-00", "31-02", "31-02" }.Concat(lines.Skip(2)).ToArray(), sent.ToArray());
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public async Task DownloadFile_EndsWithAnErrorWhenARecordGetsNoReply()
        {
            var file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "30-01-00", "31-02", "3A-01-F8", "3A-02-F8" });
            try
            {
                using (var debus = new DebusService(_address))
                {
                    await debus.Open(1);
                    // The reader leaves the line once the header is through, so the first record gets no reply.
                    var result = await debus.DownloadFile(file, s => { if (s == "DownloadingFirmware") _reader.Address = 0x10; });
                    Assert.Equal(DownloadStatus.ErrorDuringDownload, result);
                }
                Assert.Equal(0, _reader.ResetCount);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public async Task DownloadFile_RejectsAFileWithALineWithoutSeparators()
        {
            var file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "30-01-00", "31-02", "32AABB" });
            try
            {
                using (var debus = new DebusService(_address))
                {
                    await debus.Open(1);
                    Assert.Equal(DownloadStatus.IllegalFileContent, await debus.DownloadFile(file));
                }
                Assert.False(_reader.InBootloader);
                Assert.Empty(_reader.Received);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
