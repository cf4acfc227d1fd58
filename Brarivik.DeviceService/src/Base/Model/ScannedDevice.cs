using System;
using System.Collections.Generic;
using Brarivik.Protocols.Ibtp;
using Newtonsoft.Json;

namespace Brarivik.DeviceService.Base.Model
{
    /// <summary>
    /// A device as the quick IBTP scan sees it. Mac is PhysicalAddress.ToString() (hex digits, no
    /// separators); addresses are in dotted text.
    /// </summary>
    public class BasicScannedDevice
    {
        public string Mac { get; set; }
        public string Ip { get; set; }
        public string SubnetIp { get; set; }
        public string GatewayIp { get; set; }
        /// <summary>The local adapter the device answered on; empty for devices read by IP only.</summary>
        public string AdapterIp { get; set; }
        public List<string> AllAdapterIps { get; set; } = new List<string>();
        public string Name { get; set; }
        public string FirmwareVersion { get; set; }
        public bool IsDefaultIp { get; set; }
    }

    /// <summary>
    /// A device with the details read from it: order number, type, ARGEE and component versions,
    /// and what the tool can do with it (Taste* flags).
    /// </summary>
    public class ScannedDevice : BasicScannedDevice
    {
        public string OrderNumber { get; set; }
        public string DeviceType { get; set; }
        /// <summary>ARGEE runtime version; null when the device has no ARGEE.</summary>
        public string ArgeeVersion { get; set; }
        public Dictionary<ComponentClassId, Version> ComponentVersions { get; set; } = new Dictionary<ComponentClassId, Version>();
        public bool CodesysSupported { get; set; }
        public List<string> ActiveProtocols { get; set; } = new List<string>();

        public bool TasteRespondsToPing { get; set; }
        public long TasteRespondsToPingTime { get; set; }
        public bool TasteTcpReachable { get; set; }
        public bool TasteHttpSupported { get; set; }
        public bool TasteWeb20ServicesSupported { get; set; }
        public bool TasteLoginSupported { get; set; }
        public bool TasteLoginWithOldWebserver { get; set; }
        public bool TasteNoPasswordProtection { get; set; }
        public bool TasteFWUpdateServiceSupported { get; set; }

        /// <summary>The IBTP record of the device; null for devices read by IP only.</summary>
        [JsonIgnore]
        public IbtpDevice IbtpDevice { get; set; }
    }

    public class DynamicScanProgress : ScanProgress
    {
        public List<ScannedDevice> FetchedDevices { get; set; }
    }

    /// <summary>
    /// BEEP role of a device (object 0x630001).
    /// </summary>
    public enum BeepOperationMode : uint
    {
        NotSet = 0,
        BeepMaster = 1,
        BeepSlave = 2
    }
}
