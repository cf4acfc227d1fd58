using System;
using System.Collections.Generic;
using Brarivik.DeviceService.Base.Model;

namespace Brarivik.DeviceService.Diagnose.Model
{
    /// <summary>
    /// A scanned device with the diagnostics read from it over MTXP.
    /// </summary>
    public class ScannedDiagnosticDevice
    {
        public ScannedDevice ScannedDevice { get; set; }
        /// <summary>False when the device could not be read (no MTXP access).</summary>
        public bool DiagnosticsRead { get; set; }
        /// <summary>True when any diagnostic byte is set or the error log holds entries.</summary>
        public bool HasDiagnostics { get; set; }
        /// <summary>The gateway's complete diagnostic list.</summary>
        public byte[] DiagnosticData { get; set; }
        public List<GatewayError> Errors { get; set; } = new List<GatewayError>();
        public DateTime ReadTime { get; set; }
    }

    public class GatewayError
    {
        /// <summary>Gateway uptime in seconds when the error was logged.</summary>
        public uint Uptime { get; set; }
        public string Code { get; set; }
    }
}
