using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using TorvoTo.InterfaceDrivers.Common;
using TorvoTo.InterfaceDrivers.Kvaser;
using TorvoTo.JallaFen.Api.AnalogueChannels;
using TorvoTo.JallaFen.Api.CANChannels;
using TorvoTo.JallaFen.Api.FrameMessages;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;
using TorvoTo.JallaFen.Api.RequestMessages.SENTMessageControl;
using TorvoTo.JallaFen.Api.RequestMessages.CANCommunicationControl;
using TorvoTo.JallaFen.Api.ResponseMessages;
using TorvoTo.JallaFen.Api.ResponseMessages.CANCommunicationControl;
using TorvoTo.JallaFen.Api.ResponseMessages.Miscellaneous;
using TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration;
using TorvoTo.JallaFen.Api.ResponseMessages.SENTExtendedConfiguration;
using TorvoTo.JallaFen.Api.ResponseMessages.SENTMessageControl;
using TorvoTo.JallaFen.Api.SENTChannels;
using Xunit;

namespace JallaFen.Tests
{
    public class ChannelTests
    {
        private static SENTChannel Configure(Host host, ChannelId id, byte nibbles)
        {
            var channel = new SENTChannel(id);
            var config = channel.GetConfiguration();
            config.NibbleCount = nibbles;
            config.Direction = Direction.RX;
            config.UnitTime = 3;
            config.PulsePauseFramePeriod = 300;
            channel.SetConfiguration(config);
            channel.WriteConfiguration(host.Port);
            host.Next<SENTWriteCfgResponseMessage>(r => r.ChannelId == id);
            return channel;
        }

        private static SENTChannelConfiguration Read(Host host, SENTChannel channel)
        {
            channel.ReadConfiguration(host.Port);
            return host.Next<SENTReadCfgResponseMessage>(r => r.ChannelId == channel.ChannelId).ToSENTChannelConfiguration();
        }

        [Fact]
        public void SentChannelsSendAndReceiveFramesAndErrors()
        {
            using (var host = Host.OverTcp())
            {
                var sender = Configure(host, ChannelId.Channel1, 6);
                var receiver = Configure(host, ChannelId.Channel2, 6);
                Assert.Equal((byte)6, Read(host, receiver).NibbleCount);
                sender.StartChannel(host.Port);
                receiver.StartChannel(host.Port);
                host.Next<SENTStartResponseMessage>(r => r.ChannelId == ChannelId.Channel2);

                var fast = new FastMessage(false, Direction.TX, ChannelId.Channel1) { Status = 3, DataNibbles = new byte[] { 1, 2, 3, 4, 5, 6 } };
                new SENTSendFastRequestMessage { Message = fast }.SendTo(host.Port);
                var received = host.Next<SENTReceivedFastResponseMessage>().Message;
                Assert.Equal((ChannelId.Channel2, 3), (received.ChannelId, received.Status));
                Assert.Equal(fast.DataNibbles, received.DataNibbles);
                Assert.Equal(received.CrcCalculated, received.CrcReceived);

                var slow = new SlowMessage(false, Direction.TX, ChannelId.Channel1) { FrameMessageId = 0x21, Data = new byte[] { 0xAB, 0x0C }, SlowChannelMode = SlowChannelMode.EnhancedSerial };
                new SENTSendSlowRequestMessage { Message = slow }.SendTo(host.Port);
                var slowIn = host.Next<SENTReceivedSlowResponseMessage>().Message;
                Assert.Equal((ChannelId.Channel2, (byte)0x21, SlowChannelMode.EnhancedSerial), (slowIn.ChannelId, slowIn.FrameMessageId, slowIn.SlowChannelMode));
                Assert.Equal(slow.Data, slowIn.Data);

                // A frame of 4 nibbles where the receiver expects 6 is a framing error on the receiver.
                new SENTSendFastRequestMessage { Message = new FastMessage(false, Direction.TX, ChannelId.Channel1) { DataNibbles = new byte[] { 1, 2, 3, 4 } } }.SendTo(host.Port);
                var error = host.Next<SENTReceivedFastErrorResponseMessage>().Message;
                Assert.Equal((ChannelId.Channel2, SENTFrameErrorType.Framing), (error.ChannelId, error.ErrorType));

                sender.StopChannel(host.Port);
                host.Next<SENTStopResponseMessage>();
                new SENTSendFastRequestMessage { Message = fast }.SendTo(host.Port);
                var refused = host.Next<GeneralErrorResponseMessage>();
                Assert.Equal((GeneralErrorCode.ChannelNotRunning, ChannelId.Channel1), (refused.ErrorCode, refused.RelatedChannelId));
            }
        }

        [Fact]
        public void SentConfigurationIsSavedLoadedAndDefaulted()
        {
            using (var host = Host.OverTcp())
            {
                var channel = Configure(host, ChannelId.Channel3, 4);
                host.Ask<SENTSaveConfigurationResponseMessage>(new SENTSaveConfigurationRequestMessage());
                Configure(host, ChannelId.Channel3, 8);
                Assert.Equal((byte)8, Read(host, channel).NibbleCount);

                host.Ask<SENTLoadConfigurationResponseMessage>(new SENTLoadConfigurationRequestMessage());
                Assert.Equal((byte)4, Read(host, channel).NibbleCount);

                host.Ask<SENTDefaultConfigurationResponseMessage>(new SENTDefaultConfigurationRequestMessage());
                Assert.Equal((byte)6, Read(host, channel).NibbleCount);
            }
        }

        [Fact]
        public void WritingOnlyTheSpcPartLeavesBasicEditsPending()
        {
            using (var host = Host.OverTcp())
            {
                var channel = new SENTChannel(ChannelId.Channel1) { NibbleCount = 4, SPCPeriod = 3 };
                channel.WriteSPCConfiguration(host.Port);
                host.Next<SENTWriteSPCCfgResponseMessage>();
                Assert.True(channel.IsChanged);
                channel.WriteConfiguration(host.Port);
                host.Next<SENTWriteCfgResponseMessage>();
                Assert.False(channel.IsChanged);
            }
        }

        [Fact]
        public void CanChannelSendsToAndReceivesFromTheBus()
        {
            var box = new JallaFenBox.CanBusPort(1, Kvaser.CanLib.Canlib.canBITRATE_500K);
            var node = KvaserCanInterface.Factory.GetInterfaces().Cast<KvaserCanInterface>().First(i => i.ChannelID == 0);
            using (var host = Host.OverTcp().Own(box))
            {
                host.Box.CanChannel = box;
                FrameBase seen = null;
                var arrived = new System.Threading.ManualResetEventSlim();
                node.Configuration = new CanInterfaceConfig { BaudRate = 500000 };
                node.FrameReceived += f => { seen = f; arrived.Set(); };
                Assert.Equal(InterfaceResult.Ok, node.Open());
                Assert.Equal(InterfaceResult.Ok, node.Connect());
                try
                {
                    var channel = new CANChannel(CANChannelId.CANChannel1);
                    channel.StartChannel(host.Port);
                    host.Next<CANStartChannelResponseMessage>();

                    host.Ask<CANSendMessageResponseMessage>(new CANSendMessageRequestMessage { FrameId = 0x1ABCDEF, EXTId = true, FrameData = new byte[] { 9, 8, 7 } });
                    Assert.True(arrived.Wait(2000));
                    Assert.Equal((0x1ABCDEF, true), (seen.Identifier, seen.IsExtended));
                    Assert.Equal(new byte[] { 9, 8, 7 }, seen.Data);

                    node.TransmitFrame(new CanFrame(0x42, new byte[] { 1, 2 }));
                    var got = host.Next<CANReceivedMessageResponseMessage>();
                    Assert.Equal((0x42u, false), (got.FrameId, got.EXTId));
                    Assert.Equal(new byte[] { 1, 2 }, got.FrameData);

                    channel.StopChannel(host.Port);
                    host.Next<CANStopChannelResponseMessage>();
                    var refused = host.Ask<GeneralErrorResponseMessage>(new CANSendMessageRequestMessage { FrameId = 1, FrameData = new byte[1] });
                    Assert.Equal(GeneralErrorCode.ChannelNotRunning, refused.ErrorCode);
                }
                finally
                {
                    node.Disconnect();
                    node.Close();
                }
            }
        }

        [Fact]
        public void AnalogueOutputConfigurationSurvivesADataContractRoundTrip()
        {
            var serializer = new DataContractSerializer(typeof(AnalogueOutputChannelConfiguration));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, new AnalogueOutputChannel(AnalogueOutputChannelId.AnalogueChannel1) { MinOut = 500, MaxOut = 4500, StartBit = 2 }.GetConfiguration());
            stream.Position = 0;
            var copy = new AnalogueOutputChannel(AnalogueOutputChannelId.AnalogueChannel1);
            copy.SetConfiguration((AnalogueOutputChannelConfiguration)serializer.ReadObject(stream));
            Assert.Equal(((ushort)500, (ushort)4500, (byte)2), (copy.MinOut, copy.MaxOut, copy.StartBit));
        }

        [Fact]
        public void AnalogueChannelsAreConfiguredAndRead()
        {
            using (var host = Host.OverTcp())
            {
                var input = new AnalogueInputChannel(AnalogueInputChannelId.AnalogueChannel2)
                {
                    BoundChannelId = ChannelId.Channel3, NibbleOrder = NibbleOrder.LittleEndian, StartBit = 4, BitLength = 12, Offset = -100, InputMultiplier = 2.5f
                };
                input.WriteConfiguration(host.Port);
                input.ReadConfiguration(host.Port);
                var registers = host.Next<SENTADCReadConfigResponseMessage>(r => r.Operation == ADCConfigOperation.ConfigurationRegistersAndOffset);
                var multiplier = host.Next<SENTADCReadConfigResponseMessage>(r => r.Operation == ADCConfigOperation.Multiplier);
                Assert.Equal((ChannelId?)ChannelId.Channel3, registers.BoundSENTChannelId);
                Assert.Equal(((byte?)4, (byte?)12, (short?)-100), (registers.StartBit, registers.BitLength, registers.Offset));
                Assert.Equal(2.5f, multiplier.Multiplier);

                var values = host.Ask<ADCReadValueResponseMessage>(new ADCReadValueRequestMessage()).AnalogueInputChannelVoltageValues;
                Assert.Equal(new ushort[] { 1000, 2000, 3000, 4000 }, values.OrderBy(v => v.Key).Select(v => v.Value));

                var output = new AnalogueOutputChannel(AnalogueOutputChannelId.AnalogueChannel1) { OutputMultiplier = 3, MinOut = 500, MaxOut = 4500, StartBit = 2, BitLength = 10 };
                output.WriteConfiguration(host.Port);
                output.ReadConfiguration(host.Port);
                var limit = host.Next<SENTDACReadLimitResponseMessage>();
                var dac = host.Next<SENTDACReadConfigResponseMessage>();
                Assert.Equal(((ushort)500, (ushort)4500), (limit.MinVoltage, limit.MaxVoltage));
                Assert.Equal(((short)3, (byte)2, (byte)10), (dac.Multiplier, dac.StartBit, dac.BitLength));
            }
        }
    }
}
