using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using TorvoTo.JallaFen.Api.InterfaceConfiguration;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;
using TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationETH;
using TorvoTo.JallaFen.Api.ResponseMessages;
using TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN;
using TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationETH;
using TorvoTo.JallaFen.Api.ResponseMessages.Miscellaneous;
using TorvoTo.JallaFen.Api.Utils;
using Xunit;

namespace JallaFen.Tests
{
    public class SettingsTests
    {
        private static EthernetConfiguration ReadEthernet(Host host)
        {
            new EthernetInterface().ReadFrom(host.Port);
            var cfg = host.Next<ETHReadConfigurationResponseMessage>();
            var gw = host.Next<ETHReadDefaultGatewayResponseMessage>();
            return new EthernetConfiguration
            {
                IPAddress = ParseUtils.ParseIPAddressFromBytes(cfg.IPAddress),
                SubnetMask = cfg.SubnetMask,
                EthernetPort = cfg.EthernetPort,
                DefaultGateway = ParseUtils.ParseIPAddressFromBytes(gw.DefaultGateway)
            };
        }

        [Fact]
        public void EthernetAndClockSettingsAreWrittenReadBackAndReset()
        {
            using (var host = Host.OverTcp())
            {
                var eth = new EthernetInterface { IPAddressStr = "10.20.30.40", SubnetMask = 16, EthernetPort = 9100, DefaultGatewayStr = "10.20.0.1" };
                eth.WriteTo(host.Port);
                host.Next<ETHWriteConfigurationResponseMessage>();

                var read = new EthernetInterface();
                read.SetConfiguration(ReadEthernet(host));
                Assert.Equal(("10.20.30.40", (byte)16, (ushort)9100, "10.20.0.1"), (read.IPAddressStr, read.SubnetMask, read.EthernetPort, read.DefaultGatewayStr));

                eth.Reset(host.Port);
                host.Next<ETHResetConfigurationResponseMessage>();
                Assert.Equal("192.168.1.100", ReadEthernet(host).IPAddress);

                var time = new DateTime(2031, 5, 6, 7, 8, 9);
                new RTCWriteTimestampRequestMessage { Timestamp = time }.SendTo(host.Port);
                var clock = host.Ask<RTCReadTimestampResponseMessage>(new RTCReadTimestampRequestMessage());
                Assert.InRange((clock.Timestamp - time).TotalSeconds, 0, 2);
            }
        }

        [Fact]
        public void CanInterfaceSettingsAreWrittenAndReadBack()
        {
            using (var host = Host.OverTcp())
            {
                var can = new CANInterface(new[] { ChannelId.Channel1 })
                {
                    ProtocolType = CANProtocolType.CANFD,
                    ArbitrationBaudRate = CANDeviceArbitrationBaudRate.CAN_250K,
                    DataBaudRate = CANDeviceDataBaudRate.CAN_2M,
                    DataSamplePoint = SamplePoint.Percent62_5,
                };
                can.TXIdData.Id = 0x18DA00F1; can.TXIdData.UseExtendedId = true; can.TXIdData.UseCANFD = true; can.TXIdData.BitRateSwitch = true;
                can.RXIdData.Id = 0x700;
                can.AlternativeCANIds[ChannelId.Channel1].Id = 0x456;
                can.WriteTo(host.Port);
                host.Next<CANWriteSimpleConfigResponseMessage>();

                can.ReadFrom(host.Port);
                var tx = host.Next<CANReadTXIdResponseMessage>();
                var rx = host.Next<CANReadRXIdResponseMessage>();
                var simple = host.Next<CANReadSimpleConfigResponseMessage>();
                var alt = host.Next<SENTCANReadIdResponseMessage>();
                Assert.Equal((0x18DA00F1u, true, true, true), (tx.CANTXId, tx.IsExtendedId, tx.IsCANFD, tx.BRS));
                Assert.Equal((0x700u, false), (rx.CANRXId, rx.IsExtendedId));
                Assert.Equal((CANProtocolType.CANFD, CANDeviceArbitrationBaudRate.CAN_250K, CANDeviceDataBaudRate.CAN_2M),
                    (simple.ProtocolType, simple.ArbitrationBaudRate, simple.DataBaudRate));
                Assert.Equal(can.ArbitrationSamplePoint, simple.ArbitrationSamplePoint);
                Assert.Equal((ChannelId.Channel1, 0x456u), (alt.RelatedSENTChannelId, alt.CANId));

                // The settings snapshot survives a data contract round trip, alternative ids included.
                var serializer = new DataContractSerializer(typeof(CANConfiguration));
                var stream = new MemoryStream();
                serializer.WriteObject(stream, can.GetConfiguration());
                stream.Position = 0;
                var copy = new CANInterface(Enumerable.Empty<ChannelId>()) { DataBaudRate = CANDeviceDataBaudRate.CAN_4M };
                copy.SetConfiguration((CANConfiguration)serializer.ReadObject(stream));
                Assert.Equal((0x18DA00F1u, 0x456u, CANDeviceDataBaudRate.CAN_2M, SamplePoint.Percent62_5),
                    (copy.TXIdData.Id, copy.AlternativeCANIds[ChannelId.Channel1].Id, copy.DataBaudRate, copy.DataSamplePoint));
            }
        }

        [Fact]
        public void UnknownRequestIsAnsweredWithAGeneralErrorAndTheLinkStays()
        {
            using (var host = Host.OverTcp())
            {
                var error = host.Ask<GeneralErrorResponseMessage>(new UnknownRequest());
                Assert.Equal(GeneralErrorCode.UnknownMessageId, error.ErrorCode);
                Assert.Contains("60", error.ErrorDescription);
                Assert.True(host.Connector.IsConnected);
            }
        }

        private class UnknownRequest : RequestMessage
        {
            public override TorvoTo.JallaFen.Api.MessageId Id => (TorvoTo.JallaFen.Api.MessageId)60;
        }
    }
}
