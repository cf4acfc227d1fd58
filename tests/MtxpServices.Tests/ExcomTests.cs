using System;
using System.Linq;
using System.Threading.Tasks;
using Brarivik.Protocols.Mtxp.Connector.Enums;
using Brarivik.Protocols.Mtxp.Connector.Exceptions;
using Brarivik.Protocols.Mtxp.Excom;
using MtxpDevice;
using Xunit;

namespace MtxpServices.Tests
{
    public class ExcomTests : DeviceTest
    {
        readonly ExcomStream _excom;

        public ExcomTests()
        {
            _excom = new ExcomStream(_mtxp) { minTime = 1, gTimeout = 1500 };
        }

        [Fact]
        public async Task WriteThenRead_BySlotAndIndex()
        {
            _excom.WriteSlotIndex(3, 300, new byte[] { 0x0A, 0x0B, 0x0C });

            // Slot 3 is slot 2 on the wire.
            Assert.Equal(new byte[] { 0x0A, 0x0B, 0x0C }, _device.State.ExcomRecords[Tuple.Create((byte)2, (ushort)300)]);
            Assert.Equal(new byte[] { 0x0A, 0x0B, 0x0C }, _excom.ReadSlotIndex(3, 300));
            await _excom.WriteSlotIndexAsync(3, 300, new byte[] { 0x0D });
            Assert.Equal(new byte[] { 0x0D }, await _excom.ReadSlotIndexAsync(3, 300));
        }

        [Fact]
        public void Read_OfAnIndexTheModuleRejects_Throws()
        {
            var ex = Assert.Throws<BrarivikException>(() => _excom.ReadSlotIndex(3, 42));
            Assert.Equal(MtxpComErrorCodes.ConnectorDeviceTimeoutError, ex.ErrorCode);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(255)]
        public async Task Hart_IdentifyThenReadPrimaryValue_WithALongFrameFromHartCmdBuilder(int port)
        {
            var device = new HartDevice();
            _device.State.HartDevices[Tuple.Create((byte)1, port)] = device;
            var command0 = new byte[] { 0x02, 0x80, 0x00, 0x00, 0x82 };

            var identity = await _excom.HartCommRawAsync(2, port, command0);
            var command1 = _excom.HartCmdBuilder(1, identity, new byte[0]);
            var value = _excom.HartCommRaw(2, port, command1);

            Assert.Equal(new byte[] { 0x82, 0xA6, 0x0A, 0x12, 0x34, 0x56, 0x01, 0x00, 0x5F }, command1);
            Assert.Equal(new byte[] { 0, 1 }, device.Commands.ToArray());
            // Reply frame: preamble, delimiter, 5 address bytes, command, count, 2 status bytes, unit, value.
            Assert.Equal(0x86, value[1]);
            Assert.Equal(0, value[9]);
            Assert.Equal(32, value[11]);
            Assert.Equal(21.5f, BitConverter.ToSingle(value.Skip(12).Take(4).Reverse().ToArray(), 0));
        }
    }
}
