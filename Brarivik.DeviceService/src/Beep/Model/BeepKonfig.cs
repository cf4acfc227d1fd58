/*
 * Names a device and holds the BEEP configuration records read for it.
 */
using System.Collections.Generic;

namespace Brarivik.DeviceService.Beep.Model
{
    public class BeepKonfig
    {
        public string DeviceName { get; set; }
        public List<BeepKonfigRecord> Objects { get; internal set; } = new List<BeepKonfigRecord>();
    }
}
