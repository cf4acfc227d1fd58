/*
 * Holds what is gathered for one Codesys device: its scan entry, runtime version, application
 * name, run status and host details. String properties start empty rather than null and
 * RunStartStopStatus starts at -1.
 */
using System;
using Brarivik.DeviceService.Base.Model;

namespace Brarivik.DeviceService.Codesys.Model
{
    public class CodesysDevice
    {
        /// <summary>
        /// Left null by default, unlike the other members of this class.
        /// </summary>
        public CodesysDeviceInfo CodesysDeviceInfo { get; set; }

        public ScannedDevice ScannedDevice { get; set; }

        public string RuntimeVersion { get; set; } = String.Empty;

        public string ApplicationName { get; set; } = String.Empty;

        public int RunStartStopStatus { get; set; } = -1;


    }
       
    public class CodesysDeviceInfo
    {

        public bool Rtc { get; set; } = false;

        public string HostName { get; set; } = String.Empty;

        public string PlcLoad { get; set; } = String.Empty;
    }
}
