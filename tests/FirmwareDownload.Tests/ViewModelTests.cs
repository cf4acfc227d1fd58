using System.Collections.Generic;
using System.Threading.Tasks;
using Brarivik.Common.FirmwareDownload.Model;
using Brarivik.FirmwareDownload.Localization;
using Brarivik.FirmwareDownload.Model;
using Brarivik.FirmwareDownload.ViewModel;
using Xunit;

namespace FirmwareDownload.Tests
{
    /// <summary>
    /// The app's download flow as the window runs it for each device: read the device, log in and
    /// check the picked file, start, follow progress and read the result.
    /// </summary>
    public class ViewModelTests
    {
        [Fact]
        public async Task DownloadFlow_ReadsTheDevice_ChecksTheFile_AndInstallsIt()
        {
            using (var gateway = new Gateway())
            {
                var window = new FirmwareDownloadViewModel();
                await window.InitDevices(new List<Device> { new Device { IpAddress = gateway.Ip } });
                var device = window.Devices[0];
                Assert.Equal("3.2.1.0", device.FullVersion);
                Assert.Equal("dat", device.FileExtension);

                var file = gateway.File(Gateway.Name + "_V3.3.0_b2.dat", Gateway.Image(800));
                Assert.False(await device.CheckDevice(file, "wrong"));
                Assert.Equal(Strings.UnableToLoginStatusMessage, device.StatusMessage);
                Assert.True(await device.CheckDevice(file, "password"));
                Assert.Equal(ValidationStatus.Valid, device.FileValidationStatus);

                var progress = new List<string>();
                device.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(device.StatusProgress)) lock (progress) progress.Add(device.StatusProgress); };
                Assert.True(await device.StartDownloadAsync(file));
                Assert.Equal(UpdateStatus.Success, device.UpdateStatus);
                Assert.Equal(Strings.SuccessExecutionStatusMessage, device.StatusMessage);
                Assert.Contains("100%", progress);
                Assert.Equal(Gateway.Image(800), gateway.Device.State.Image);
                Assert.Equal(0x10000, gateway.Device.State.ImageAddress);
                device.Dispose();
            }
        }
    }
}
