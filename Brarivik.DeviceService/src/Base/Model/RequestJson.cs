using System.Collections.Generic;

namespace Brarivik.DeviceService.Base.Model
{
    // Request bodies of the device routes; every one carries the session id.

    public class SessionIdAdditionalIpsJson : SessionIdJson
    {
        /// <summary>Addresses read in addition to the devices the scan finds.</summary>
        public List<string> AdditionalIps { get; set; }
    }

    public class SessionIdMacJson : SessionIdJson
    {
        public string Mac { get; set; }
    }

    public class SessionIdMacIpJson : SessionIdMacJson
    {
        public string Ip { get; set; }
    }

    public class IpJson : SessionIdJson
    {
        public string Ip { get; set; }
    }

    public class ExtendedIpJson : SessionIdMacIpJson
    {
        public string AdapterIp { get; set; }
    }

    public class IpListJson : SessionIdJson
    {
        public string[] Ips { get; set; }
    }

    public class ResetModeJson : SessionIdMacJson
    {
        /// <summary>0 power, 1 network, 2 legacy factory, 3 factory reset.</summary>
        public int Mode { get; set; }
    }

    public class SetTimeJson : SessionIdMacJson
    {
        public uint Time { get; set; }
    }

    public class SetProfinetNameJson : SessionIdMacJson
    {
        public string Name { get; set; }
    }

    public class GetObjJson : SessionIdMacJson
    {
        public uint GomId { get; set; }
        public int GomInst { get; set; }
    }

    public class CheckPasswordJson : SessionIdMacIpJson
    {
        public string Password { get; set; }
    }

    public class ChangePasswordJson : SessionIdMacJson
    {
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
    }

    public class SetAddressJson : SessionIdJson
    {
        public string MacAddress { get; set; }
        public string NewIp { get; set; }
        public string SubnetMask { get; set; }
        public string Gateway { get; set; }
    }

    public class OpenDeviceJson : SessionIdJson
    {
        public string Url { get; set; }
    }

    public class ArgeeLockStateJson : ExtendedIpJson
    {
        public bool IsLocked { get; set; }
    }

    public class CheckForUpdateJson : SessionIdJson
    {
        public bool CheckBetaVersion { get; set; }
    }

    public class CheckUpdateResult
    {
        /// <summary>The change log file, base64.</summary>
        public string ChangeLog { get; set; }
        public string ActualVersion { get; set; }
        public string AvailableVersion { get; set; }
        public string DownloadUrl { get; set; }
        public string Filename { get; set; }
        public bool CanInstallExe { get; set; }
    }
}
