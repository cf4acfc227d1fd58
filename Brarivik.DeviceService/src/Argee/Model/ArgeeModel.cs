using Brarivik.DeviceService.Base.Model;

namespace Brarivik.DeviceService.Argee.Model
{
    public class ScannedArgeeDevice
    {
        public ScannedDevice ScannedDevice { get; set; }
        public ArgeeDeviceInfo DeviceInfo { get; set; }
    }

    public class ArgeeDeviceInfo
    {
        public string RuntimeVersion { get; set; }
        public string ProjectTitle { get; set; }
        public bool IsLocked { get; set; }
        /// <summary>Mode of the running program (object 0x49009D); -1 when it could not be read.</summary>
        public int ProjectVersion { get; set; }
        public bool IsProgramRunning { get; set; }

        public override string ToString()
        {
            return $"runtime {RuntimeVersion}, title {ProjectTitle}, locked {IsLocked}, running {IsProgramRunning}, mode {ProjectVersion}";
        }
    }

    public class ArgeeDownloadResult
    {
        public string Ip { get; set; }
        public ArgeeDownloadError Error { get; set; }
    }

    public enum ArgeeDownloadError
    {
        NoError,
        DeviceNotFound,
        IncorrectOrderNumber,
        OrderNumberMismatch,
        ArgeeProgramWithKnownBugs,
        UnsupportedDeprecatedEnvironment,
        UnsupportedVersionMismatch,
        UnsupportedWrongArgeeFormat,
        Other
    }
}
