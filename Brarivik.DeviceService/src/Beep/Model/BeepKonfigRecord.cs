/*
 * One configuration object, identified by UID, with its values kept as strings.
 */
using System.Collections.Generic;

namespace Brarivik.DeviceService.Beep.Model
{
    public class BeepKonfigRecord
    {
        public uint UID { get; internal set; }
        public List<string> Data { get; internal set; } = new List<string>();
    }
}
