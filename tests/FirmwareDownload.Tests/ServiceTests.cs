using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Brarivik.Common.FirmwareDownload.Model;
using Brarivik.Common.FirmwareDownload.Services;
using Brarivik.Protocols.Mtxp.Connector.Enums;
using Xunit;

namespace FirmwareDownload.Tests
{
    public class ServiceTests : IDisposable
    {
        readonly Gateway _gateway = new Gateway();

        public void Dispose()
        {
            _gateway.Dispose();
        }

        [Theory]
        [InlineData("dat", typeof(DatDownloadService))]
        [InlineData(".dat2", typeof(Dat2DownloadService))]
        [InlineData("zip", typeof(Dat2DownloadService))]
        [InlineData("dat3", typeof(Dat3DownloadService))]
        [InlineData("BIN", typeof(BinDownloadService))]
        [InlineData("bl", typeof(BlDownloadService))]
        public void GetService_PicksTheServiceByExtension_ForTheModuleType(string extension, Type expected)
        {
            using (var service = DownloadService.GetService(extension, _gateway.Ip, "TBEN-L4-8DXP"))
            {
                Assert.IsType(expected, service);
                Assert.Equal("TBEN-L4-8DXP", service.ModuleType);
                Assert.Equal(_gateway.Ip.ToString(), service.Address);
            }
            Assert.Throws<NotSupportedException>(() => DownloadService.GetService("txt", _gateway.Ip, ""));
        }

        [Fact]
        public void ValidateFirmwareFile_AcceptsAFileForThisGateway_AndRejectsOthers()
        {
            using (var service = new DatDownloadService(_gateway.Ip, null))
            {
                var valid = service.ValidateFirmwareFile(_gateway.File(Gateway.Name + "_V3.2.1_b7.dat", new byte[16]));
                Assert.Equal(ValidationStatus.Valid, valid.Status);
                Assert.Equal("BL20-E-GW-EN", service.GatewayInfo.ModuleType);

                var invalid = service.ValidateFirmwareFile(_gateway.File("BL20_E_GW_EN_0300801F_V3.2.1.dat", new byte[16]));
                Assert.Equal(ValidationStatus.Invalid, invalid.Status);
                Assert.Equal(Messages.UnsupportedFilenameMessage, invalid.Messages);
            }
        }

        [Fact]
        public void ValidateFirmwareFile_WithoutAReachableGateway_RejectsTheDevice()
        {
            _gateway.Device.Dispose();
            using (var service = new DatDownloadService(_gateway.Ip, null))
            {
                var result = service.ValidateFirmwareFile(_gateway.File(Gateway.Name + "_V3.2.1.dat", new byte[16]));
                Assert.Equal(Messages.UnsupportedDeviceMessage, result.Messages);
                Assert.Null(service.GatewayInfo);
            }
        }

        /// <summary>The name rules of .dat and .bin files; ids match without their 4th and 6th hex digit.</summary>
        [Theory]
        [InlineData("dat", "BL20_E_GW_EN_0105851F_V3.2.dat", ValidationStatus.Valid, Messages.None)]
        [InlineData("dat", "BL20_E_GW_EN_0100801F_V1211_b31.dat", ValidationStatus.Valid, Messages.None)]
        [InlineData("dat", "BL20_E_GW_EN_0100801F_V3.2_x1.dat", ValidationStatus.Invalid, Messages.UnsupportedVersionMessage)]
        [InlineData("dat", "BL20_E_GW_EN_0100801F_3.2.dat", ValidationStatus.Invalid, Messages.UnsupportedVersionMessage)]
        [InlineData("dat", "XMI_0100801F_V3.2.dat", ValidationStatus.Invalid, Messages.UnsupportedFilenameMessage)]
        [InlineData("bin", "BL20_E_GW_EN_0100801F_V1.0.0_b12.bin", ValidationStatus.Valid, Messages.None)]
        [InlineData("bin", "BL20_E_GW_EN_0100802F_V1.0.bin", ValidationStatus.Invalid, Messages.UnsupportedFilenameMessage)]
        public void CheckFilename_FollowsTheNameRules(string extension, string fileName, ValidationStatus status, Messages message)
        {
            using (var service = DownloadService.GetService(extension, _gateway.Ip, null))
            {
                var result = service.CheckFilename(fileName, "BL20-E-GW-EN", 0x0100801F);
                Assert.Equal(status, result.Status);
                Assert.Equal(message, result.Messages);
            }
        }

        [Fact]
        public void BinCheckFilename_TbenLxStandsForAnyTbenLVariant()
        {
            using (var service = new BinDownloadService(_gateway.Ip, null))
            {
                Assert.Equal(ValidationStatus.Valid, service.CheckFilename("TBEN_LX_8IOL_0100801F_V1.0.bin", "TBEN-L5-8IOL", 0x0100801F).Status);
                Assert.Equal(ValidationStatus.Invalid, service.CheckFilename("TBEN_LX_8IOL_0100801F_V1.0.bin", "TBEN-S2-8IOL", 0x0100801F).Status);
            }
        }

        [Fact]
        public async Task BinDownload_OverMtxp_LeavesTheImageInTheDevice()
        {
            var image = Gateway.Image(1500);
            using (var service = new BinDownloadService(_gateway.Ip, null) { BootloaderWaitingTime = 50 })
            {
                var statuses = new List<string>();
                var response = await service.DownloadAsync(_gateway.File(Gateway.Name + "_V3.2.2.bin", image), x => { lock (statuses) statuses.Add(x); }, x => { }, true);
                Assert.Equal(Status.Success, response.Status);
            }
            var state = _gateway.Device.State;
            Assert.Equal(image, state.Image);
            Assert.Equal(0x10000, state.ImageAddress);
            Assert.Equal(1, state.ResetCount);
        }

        [Fact]
        public void BinDownload_OverHttp_PostsTheFileToAj()
        {
            var image = Gateway.Image(3000);
            _gateway.Device.ServeHttp($"http://{_gateway.Ip}:80/");
            using (var service = new BinDownloadService(_gateway.Ip, null) { RebootWaitingTime = 10 })
            {
                var response = service.Download(_gateway.File(Gateway.Name + "_V3.2.2.bin", image), x => { }, x => { }, true, true);
                Assert.Equal(Status.Success, response.Status);
            }
            var state = _gateway.Device.State;
            Assert.Equal(image, state.Image);
            Assert.Equal(BitConverter.GetBytes(3000).Concat(BitConverter.GetBytes(262144)), state.GetObject(0x1F0001, 0));
            Assert.Equal(1, state.ResetCount);
        }

        [Fact]
        public void BinDownload_OverHttp_FailsWithTheErrorWhenTheDeviceRefusesTheReboot()
        {
            _gateway.Device.ServeHttp($"http://{_gateway.Ip}:80/");
            _gateway.Device.Services[(ushort)MtxpServiceId.Reboot] = d => throw new MtxpDevice.MtxpExecException("reboot refused");
            using (var service = new BinDownloadService(_gateway.Ip, null) { RebootWaitingTime = 10 })
            {
                var response = service.Download(_gateway.File(Gateway.Name + "_V3.2.2.bin", Gateway.Image(3000)), x => { }, x => { }, true, true);
                Assert.Equal(Status.Failure, response.Status);
                Assert.NotNull(response.Exception);
            }
            Assert.Equal(0, _gateway.Device.State.ResetCount);
        }

        [Fact]
        public async Task DatDownload_LeavesTheImageInTheDevice()
        {
            var image = Gateway.Image(700);
            using (var service = new DatDownloadService(_gateway.Ip, null) { BootloaderWaitingTime = 50, SkipReboot = true })
            {
                var response = await service.DownloadAsync(_gateway.File(Gateway.Name + "_V3.2.2_b3.dat", image), x => { }, x => { }, true);
                Assert.Equal(Status.Success, response.Status);
                Assert.Equal(Messages.DownloadSuccessful, response.Message);
            }
            Assert.Equal(image, _gateway.Device.State.Image);
        }
    }
}
