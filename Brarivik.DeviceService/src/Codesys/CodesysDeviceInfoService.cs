using System;
using System.Threading.Tasks;
using Brarivik.DeviceService.Base.Model;
using Brarivik.DeviceService.Codesys.Model;
using Newtonsoft.Json;

namespace Brarivik.DeviceService.Codesys
{
    /// <summary>
    /// Reads the state of the CODESYS runtime of one controller through PlcServiceCli (no login).
    /// Each getter runs the tool once and reads its JSON answer (CodesysResult): the text getters
    /// give Message, the number getters Value; a failed call gives "" or -1.
    /// </summary>
    public class CodesysDeviceInfoService : IDisposable
    {
        private readonly string _ip;

        public CodesysDeviceInfoService(string ip)
        {
            _ip = ip;
        }

        private async Task<CodesysResult> Call(string command)
        {
            var response = await new PlcHandlerService().CallPclHandler(null, null, _ip, command);
            try
            {
                return response.Status == 0 ? JsonConvert.DeserializeObject<CodesysResult>(response.Json) : null;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private async Task<string> Text(string command)
        {
            var result = await Call(command);
            return result != null && result.Success ? result.Message ?? "" : "";
        }

        private async Task<int> Number(string command)
        {
            var result = await Call(command);
            return result != null && result.Success ? result.Value ?? -1 : -1;
        }

        public Task<string> GetApplicationName() => Text("app-name");

        public Task<string> GetHostName() => Text("host-name");

        public Task<string> GetRuntimeVersion() => Text("runtime-version");

        public Task<int> GetRunStopStatus() => Number("run-stop-status");

        public Task<int> GetRtc() => Number("rtc");

        public Task<int> GetSystemTime() => Number("system-time");

        public Task<string> GetPlcLoad() => Text("plc-load");

        /// <summary>
        /// The controller with what its runtime reports.
        /// </summary>
        public async Task<CodesysDevice> ReadDeviceInfo(ScannedDevice device)
        {
            return new CodesysDevice
            {
                ScannedDevice = device,
                RuntimeVersion = await GetRuntimeVersion(),
                ApplicationName = await GetApplicationName(),
                RunStartStopStatus = await GetRunStopStatus(),
                CodesysDeviceInfo = new CodesysDeviceInfo
                {
                    Rtc = await GetRtc() > 0,
                    HostName = await GetHostName(),
                    PlcLoad = await GetPlcLoad()
                }
            };
        }

        public void Dispose()
        {
        }
    }
}
