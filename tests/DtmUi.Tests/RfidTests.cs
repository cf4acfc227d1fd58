using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Brarivik.Fdt2.RfidDtm.Ui;
using Brarivik.Fdt2.RfidDtm.Ui.Models;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using UhfTagReader;
using Xunit;

namespace DtmUi.Tests
{
    public class RfidTests
    {
        private static readonly byte[] Epc = { 0x30, 0x08, 0x33, 0xB2, 0xDD, 0xD9, 0x01, 0x40, 0x00, 0x00, 0x00, 0x01 };

        private readonly ReaderHost _host = new ReaderHost();
        private readonly RfidViews _views = new RfidViews();
        private readonly RfidCommunication _communication;

        public RfidTests()
        {
            _communication = new RfidCommunication(_host, _views, null);
        }

        /// <summary>A tag in the field of the reader.</summary>
        private Tag TagInField()
        {
            var tag = new Tag((byte[])Epc.Clone());
            _host.Reader.TagReader.Tags.Add(tag);
            return tag;
        }

        /// <summary>Polls the tag into the list and selects a memory location of it, as the screen does.</summary>
        private async Task<RfidTag> PolledTag(EIcMemoryLocation location, string password = "", RfidCommunication communication = null)
        {
            communication = communication ?? _communication;
            var manager = new RfidTagActionsManager(communication, _views, new KeyResources(), _views, _views);
            Assert.True(await communication.PollTagsAsync());
            var tag = _views.RfidTags.Single();
            tag.TIDProperties.SelectedMemoryLocation = new TidMemoryLocation { MemoryLocation = location };
            tag.TIDProperties.Password = password;
            return tag;
        }

        private void WaitForButtonRelease(ERfidBasicButton button)
        {
            Assert.True(_views.ButtonsReleased.TryTake(out ERfidBasicButton released, 10000));
            Assert.Equal(button, released);
        }

        [Fact]
        public async Task PollTags_PutsTheTagOfThePollFrameWithAntennaAndRssiIntoTheList()
        {
            TagInField();
            Assert.True(await _communication.PollTagsAsync());
            Assert.True(await _communication.PollTagsAsync());
            var tag = _views.RfidTags.Single();
            Assert.Equal(Epc, tag.EPC);
            Assert.Equal(1, tag.AntennaNo);
            Assert.Equal("-60.5", tag.RSSI);
            Assert.Equal(2, tag.ReadCount);
        }

        [Fact]
        public async Task PollTags_WithoutTagsInTheFieldLeavesTheListEmpty()
        {
            Assert.True(await _communication.PollTagsAsync());
            Assert.Empty(_views.RfidTags);
        }

        [Fact]
        public async Task TagMemory_IsWrittenAndReadWithTheAccessPassword_OnDeBusReaderExe()
        {
            using (var host = ReaderHost.Started("--tag " + BitConverter.ToString(Epc).Replace("-", "") + ":1A2B3C4D"))
            {
                var tag = await PolledTag(EIcMemoryLocation.UserMemory, "1A2B3C4D", new RfidCommunication(host, _views, null));
                tag.TIDProperties.Data = "0102030405060708";
                _views.Write(tag, EIcMemoryLocation.UserMemory, true);
                WaitForButtonRelease(ERfidBasicButton.WriteTagMemory);
                Assert.Equal("IDS_RFID_BASIC_ERROR_WRITE_NO_ERROR", tag.TIDProperties.ErrorReadWrite);

                tag.TIDProperties.Data = string.Empty;
                _views.Read(tag, EIcMemoryLocation.UserMemory, true);
                WaitForButtonRelease(ERfidBasicButton.ReadTagMemory);
                Assert.Equal("0102030405060708", tag.TIDProperties.Data);
                Assert.Equal("IDS_RFID_BASIC_ERROR_READ_NO_ERROR", tag.TIDProperties.ErrorReadWrite);
                // the TID of the unknown chip was read first and handed on for decoding
                Assert.Equal(new Tag(Epc).Tid, _views.Tids.Last());

                tag.TIDProperties.Password = "00000000";
                _views.Read(tag, EIcMemoryLocation.UserMemory, true);
                WaitForButtonRelease(ERfidBasicButton.ReadTagMemory);
                Assert.Equal("IDS_RFID_BASIC_ERROR_READ", tag.TIDProperties.ErrorReadWrite);
            }
        }

        [Fact]
        public void TidDecoding_FindsMakerAndModelOfTheTagsChipInTheShippedResourceDatabase()
        {
            string root = Path.Combine(Path.GetTempPath(), "DtmUiTests_" + Guid.NewGuid().ToString("N"));
            try
            {
                FdtFrame.RfidDtmSetup.Install(root);
                // TID E2 80 11 05 of the stand-in's tags: maker 0x801, model 0x105
                var found = new IcRepository(Path.Combine(root, "Brarivik", "TRFIDDevice", "CommonResource", "TE_RFIDRes.db")).GetManufactorAndModel(0x801, 0x105);
                Assert.Equal("Impinj Monza 4QT", found.Item1.Name + " " + found.Item2.Name);
                Assert.Equal(32, found.Item2.UserWords);
            }
            finally
            {
                SQLiteConnection.ClearAllPools();
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public async Task WriteTagMemory_OfTheEpcGivesTheTagItsNewEpc()
        {
            var readerTag = TagInField();
            var tag = await PolledTag(EIcMemoryLocation.EpcAndUid);
            var newEpc = Enumerable.Range(1, 12).Select(i => (byte)i).ToArray();
            tag.TIDProperties.Data = BitConverter.ToString(newEpc).Replace("-", "");

            _views.Write(tag, EIcMemoryLocation.EpcAndUid, false);
            WaitForButtonRelease(ERfidBasicButton.WriteTagMemory);

            Assert.Equal(newEpc, readerTag.Epc);
            Assert.Equal(newEpc, tag.EPC);
        }

        [Fact]
        public async Task ReaderStatus_ShowsTransmitAndReversePowerOfTheStatusBlock()
        {
            var manager = new CommonReaderInfosManager(_communication, _views, new KeyResources(), _views, _views);
            Assert.True(await manager.GetTransmitAndReversePowerAsync());
            var status = _views.Statuses.Single();
            Assert.Equal(30.0, status.TransmitPower.Value);
            Assert.Equal(0.5, status.ReversePower.Value);
            Assert.Equal(status.TransmitPower.ToString(), _views.TransmitPower);
            Assert.EndsWith("dBm", _views.TransmitPower);
        }

        [Fact]
        public async Task ReaderVersion_ShowsHardwareAndFirmwareVersion()
        {
            var manager = new FirmwareUpdateManager(_host, new DtmOperationController(), new KeyResources(), _views, _views);
            await manager.GetDeviceInformationsAsync();
            Assert.Equal(new[] { "IDS_RFID_BASIC_FIRMWARE_HARDWARE_VERSION=V2.01", "IDS_RFID_BASIC_FIRMWARE_FIRMWARE_VERSION=V0.1.0.2" }, _views.FirmwareInfo);
        }

        /// <summary>Loads a firmware file of these lines and updates the reader with it, as the screen does.</summary>
        private async Task<bool> UpdateFirmwareAsync(params string[] lines)
        {
            string file = Path.Combine(Path.GetTempPath(), "DtmUiTests_" + Guid.NewGuid().ToString("N") + ".hex");
            try
            {
                File.WriteAllLines(file, lines);
                var manager = new FirmwareUpdateManager(_host, new DtmOperationController(), new KeyResources(), _views, _views);
                Assert.True(await manager.LoadFileAsync(file));
                return await manager.UpdateFirmwareAsync();
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public async Task FirmwareUpdate_SwitchesToBootloaderAndSendsHeaderTwiceThenTheLines()
        {
            Assert.True(await UpdateFirmwareAsync("40-0102", "41-A0A1A2A3", "", "42-B0", "42-B1", "42-B2"));

            Assert.True(_host.Reader.InBootloader);
            Assert.Equal(new[] { "40-01-02", "41-A0-A1-A2-A3", "41-A0-A1-A2-A3", "42-B0", "42-B1", "42-B2" }, _host.Reader.FirmwareRecords.Select(r => BitConverter.ToString(r)));
            Assert.Equal(new byte[] { 0xBB, 0xBB }, _host.Requests[0].Buffer);
        }

        [Fact]
        public async Task FirmwareUpdate_StopsWhenTheReaderRefusesABrokenRecord()
        {
            Assert.False(await UpdateFirmwareAsync("40-0102", "41-A0A1A2A3", "42-B0", "42-", "42-B2"));

            // the broken record (no data) is sent three times and refused, the one after it not at all
            Assert.Equal(new[] { "40-01-02", "41-A0-A1-A2-A3", "41-A0-A1-A2-A3", "42-B0", "42", "42", "42" },
                _host.Requests.Skip(1).Select(r => BitConverter.ToString(new[] { (byte)r.CommandNumber }.Concat(r.Buffer).ToArray())));
            Assert.Equal(4, _host.Reader.FirmwareRecords.Count);
        }

        [Fact]
        public async Task FirmwareUpdate_SendsARecordRefusedOnceAgainAndGoesOn()
        {
            _host.RefusedOnce.Add(0x42);
            var update = UpdateFirmwareAsync("40-0102", "41-A0A1A2A3", "42-B0", "42-B1");
            Assert.Same(update, await Task.WhenAny(update, Task.Delay(10000)));
            Assert.True(await update);
            Assert.Equal(new[] { "40-01-02", "41-A0-A1-A2-A3", "41-A0-A1-A2-A3", "42-B0", "42-B1" }, _host.Reader.FirmwareRecords.Select(r => BitConverter.ToString(r)));
        }

        [Fact]
        public async Task FirmwareUpdate_StopsWhenTheDeviceRefusesTheBootloaderSwitch()
        {
            _host.Refused.Add(1);
            Assert.False(await UpdateFirmwareAsync("40-0102", "41-A0A1A2A3", "42-B0B1"));
            // three tries of the switch, no firmware line
            Assert.Equal(new[] { 1, 1, 1 }, _host.Requests.Select(r => r.CommandNumber));
        }

        [Fact]
        public async Task FirmwareUpdate_OfAFileWithAnInvalidLineIsRefused()
        {
            string file = Path.Combine(Path.GetTempPath(), "DtmUiTests_" + Guid.NewGuid().ToString("N") + ".hex");
            try
            {
                File.WriteAllLines(file, new[] { "40-0102", "4101A0" });
                var manager = new FirmwareUpdateManager(_host, new DtmOperationController(), new KeyResources(), _views, _views);
                Assert.False(await manager.LoadFileAsync(file));
                Assert.False(await manager.UpdateFirmwareAsync());
                Assert.Empty(_host.Requests);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Theory]
        // serial header + 2-byte serial + tag data header without data: all fields there
        [InlineData("01 00 01 10 00 02 02 AA BB 01 10 00 05 00", true, 0x05)]
        // one byte of the tag data header missing: the header is not read
        [InlineData("01 00 01 10 00 02 02 AA BB 01 10 00 05", true, 0x00)]
        // serial number shorter than its block size
        [InlineData("01 00 01 10 00 02 20 AA BB 01 10 00 05 00", false, 0x00)]
        public void FrameParser_ReadsTheTagDataHeaderWhenItsFiveBytesAreThere(string frame, bool ok, byte blockNumber)
        {
            var parser = new DeBusFrameFormatParser(frame.Split(' ').Select(b => Convert.ToByte(b, 16)).ToArray());
            Assert.Equal(ok, parser.ParsingSuccessful);
            Assert.Equal(blockNumber, parser.BlockNumber);
        }
    }
}
