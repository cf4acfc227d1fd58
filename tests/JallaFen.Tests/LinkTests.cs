using System;
using JallaFenBox;
using TorvoTo.JallaFen.Api.Connection;
using TorvoTo.JallaFen.Api.InterfaceConfiguration;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;
using TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN;
using TorvoTo.JallaFen.Api.ResponseMessages;
using TorvoTo.JallaFen.Api.ResponseMessages.Miscellaneous;
using TorvoTo.JallaFen.Api.ResponseMessages.ProductInformation;
using Xunit;

namespace JallaFen.Tests
{
    public class LinkTests
    {
        [Fact]
        public void CanLinkThroughTheKvaserDriverReadsInfoAndKeepsTheSettingsLock()
        {
            var host = new Host();
            using (host.Own(new CanLink(host.Box, 1, Kvaser.CanLib.Canlib.canBITRATE_500K)))
            {
                host.Connector = new Connector(InterfaceType.CAN);
                var can = host.Connector.CANConnectionInterface;
                can.ProtocolType = CANProtocolType.CANFD;
                can.TXCANFD = can.RXCANFD = true;
                Assert.True(can.SelectConnection(can.AvailableConnections[0].PortName));
                host.Connect();

                var hw = host.Ask<ReadHardwareInfoResponseMessage>(new ReadHardwareInfoRequestMessage());
                Assert.Equal((0x464A, 1, 3), (hw.ProductId, hw.HwVersionMajor, hw.HwVersionMinor));

                // Over CAN the settings are written between an unlock and a lock, so a later write is refused.
                var settings = new CANInterface(new ChannelId[0]) { ArbitrationBaudRate = CANDeviceArbitrationBaudRate.CAN_500K };
                settings.WriteTo(host.Port);
                host.Next<CANWriteSimpleConfigResponseMessage>();
                new CANWriteSimpleConfigRequestMessage { ProtocolType = CANProtocolType.CAN, ArbitrationBaudRate = CANDeviceArbitrationBaudRate.CAN_125K }.SendTo(host.Port);
                Assert.Equal(GeneralErrorCode.ChangeCANConfigurationWithoutLock, host.Next<GeneralErrorResponseMessage>().ErrorCode);

                // Restored link settings keep a sample point that the current data rate could not use.
                can.DataBaudRate = CANDeviceDataBaudRate.CAN_4M;
                can.SetParameters(new CANConnectionInterface.CANConnectionInterfaceParameters { DataSamplePoint = SamplePoint.Percent62_5 });
                Assert.Equal(SamplePoint.Percent62_5, can.DataSamplePoint);
            }
        }
    }
}
