using System;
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

        /// <summary>A tag in the field with user memory 00 11 22 .. and the given access password.</summary>
        private Tag TagInField(byte[] accessPassword = null)
        {
            var tag = new Tag((byte[])Epc.Clone()) { User = Enumerable.Range(0, 16).Select(i => (byte)(i * 0x11)).ToArray() };
            if (accessPassword != null)
                Array.Copy(accessPassword, 0, tag.Reserved, 4, 4);
            _host.TagReader.Tags.Add(tag);
            return tag;
        }

        /// <summary>Polls the tag into the list and selects a memory location of it, as the screen does.</summary>
        private async Task<RfidTag> PolledTag(EIcMemoryLocation location, string password = "")
        {
            var manager = new RfidTagActionsManager(_communication, _views, new KeyResources(), _views, _views);
            Assert.True(await _communication.PollTagsAsync());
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

        [Theory]
        [InlineData(null, "", "0011223344556677", "IDS_RFID_BASIC_ERROR_READ_NO_ERROR")]
        [InlineData("1A2B3C4D", "1A2B3C4D", "0011223344556677", "IDS_RFID_BASIC_ERROR_READ_NO_ERROR")]
        [InlineData("1A2B3C4D", "00000000", "", "IDS_RFID_BASIC_ERROR_READ")]
        public async Task ReadTagMemory_ReadsUserMemoryAndChecksThePassword(string tagPassword, string password, string data, string result)
        {
            TagInField(tagPassword == null ? null : Enumerable.Range(0, 4).Select(i => Convert.ToByte(tagPassword.Substring(2 * i, 2), 16)).ToArray());
            var tag = await PolledTag(EIcMemoryLocation.UserMemory, password);

            _views.Read(tag, EIcMemoryLocation.UserMemory, tagPassword != null);
            WaitForButtonRelease(ERfidBasicButton.ReadTagMemory);

            Assert.Equal(data, tag.TIDProperties.Data);
            Assert.Equal(result, tag.TIDProperties.ErrorReadWrite);
            // the TID of the unknown chip was read first and handed on for decoding
            Assert.Equal(_host.TagReader.Tags[0].Tid, _views.Tids.Single());
            Assert.Equal(new[] { 0x83, 0x83, 0x88 }, _host.Requests.Select(r => r.CommandNumber));
        }

        [Theory]
        [InlineData(null, "", "0102030405060708", "IDS_RFID_BASIC_ERROR_WRITE_NO_ERROR")]
        [InlineData("1A2B3C4D", "1A2B3C4D", "0102030405060708", "IDS_RFID_BASIC_ERROR_WRITE_NO_ERROR")]
        [InlineData("1A2B3C4D", "", "0011223344556677", "IDS_RFID_BASIC_ERROR_WRITE_MEMORY_FAILED")]
        public async Task WriteTagMemory_WritesUserMemoryOnlyWithTheRightPassword(string tagPassword, string password, string memoryAfter, string result)
        {
            var readerTag = TagInField(tagPassword == null ? null : Enumerable.Range(0, 4).Select(i => Convert.ToByte(tagPassword.Substring(2 * i, 2), 16)).ToArray());
            var tag = await PolledTag(EIcMemoryLocation.UserMemory, password);
            tag.TIDProperties.Data = "0102030405060708";

            _views.Write(tag, EIcMemoryLocation.UserMemory, tagPassword != null);
            WaitForButtonRelease(ERfidBasicButton.WriteTagMemory);

            Assert.Equal(memoryAfter, BitConverter.ToString(readerTag.User.Take(8).ToArray()).Replace("-", ""));
            Assert.Equal(result, tag.TIDProperties.ErrorReadWrite);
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

        [Fact]
        public async Task FirmwareUpdate_SwitchesToBootloaderAndSendsHeaderTwiceThenTheLines()
        {
            string file = Path.Combine(Path.GetTempPath(), "DtmUiTests_" + Guid.NewGuid().ToString("N") + ".hex");
            try
            {
                File.WriteAllLines(file, new[] { "40-0102", "41-A0A1A2A3", "", "42-B0B1" });
                var manager = new FirmwareUpdateManager(_host, new DtmOperationController(), new KeyResources(), _views, _views);
                Assert.True(await manager.LoadFileAsync(file));
                Assert.True(await manager.UpdateFirmwareAsync());

                Assert.True(_host.Reader.InBootloader);
                Assert.Equal(new[] { "40-01-02", "41-A0-A1-A2-A3", "41-A0-A1-A2-A3", "42-B0-B1" }, _host.Reader.FirmwareRecords.Select(r => BitConverter.ToString(r)));
                Assert.Equal(new byte[] { 0xBB, 0xBB }, _host.Requests[0].Buffer);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public async Task FirmwareUpdate_StopsWhenTheDeviceRefusesTheBootloaderSwitch()
        {
            string file = Path.Combine(Path.GetTempPath(), "DtmUiTests_" + Guid.NewGuid().ToString("N") + ".hex");
            try
            {
                File.WriteAllLines(file, new[] { "40-0102", "41-A0A1A2A3", "42-B0B1" });
                _host.Refused.Add(1);
                var manager = new FirmwareUpdateManager(_host, new DtmOperationController(), new KeyResources(), _views, _views);
                Assert.True(await manager.LoadFileAsync(file));
                Assert.False(await manager.UpdateFirmwareAsync());
                // three tries of the switch, no firmware line
                Assert.Equal(new[] { 1, 1, 1 }, _host.Requests.Select(r => r.CommandNumber));
            }
            finally
            {
                File.Delete(file);
            }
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
