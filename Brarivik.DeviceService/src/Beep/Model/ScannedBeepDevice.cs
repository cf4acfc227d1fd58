/*
 * Holds the outcome of reading one device in a BEEP scan: support, activation, operation mode,
 * master status, the device itself and, for masters, the slaves found.
 */
using System.Collections.Generic;

using Brarivik.DeviceService.Base.Model;

namespace Brarivik.DeviceService.Beep.Model
{
    public class ScannedBeepDevice
    {
        public bool BeepSupported { get; set; }
        public bool BeepActivated { get; set; }
        public BeepOperationMode BeepOperationMode { get; set; }
        public bool MasterStatusSet { get; set; }
        public ScannedDevice ScannedDevice { get; set; }
        public List<ScannedDevice> SlaveDevices { get; set; }
    }
}
