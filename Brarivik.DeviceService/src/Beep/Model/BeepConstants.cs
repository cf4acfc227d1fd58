namespace Brarivik.DeviceService.Beep.Model
{
    /// <summary>
    /// GOM objects of a BEEP master that a backup saves. The scan list and the number of discovered
    /// slaves have the ids the BEEP communication (035) reads; the others follow them in the
    /// master's object range.
    /// </summary>
    public enum BeepConstants : uint
    {
        BEEP_MST_NUM_DISCOVERED_SLAVES = 0x5A0002,
        BEEP_MST_CYCLE_TIME = 0x5A0003,
        BEEP_MST_SCANLIST = 0x5A0006,
        BEEP_MST_SLAVE_PARAM_DATA = 0x5A0009,
        BEEP_MST_CONV_ARRAY_INPUT = 0x5A000A,
        BEEP_MST_CONV_ARRAY_OUTPUT = 0x5A000B,
        BEEP_MST_SLAVE_NODE_PARAMS = 0x5A000C,
        BEEP_MST_MASTER_NODE_PARAMS = 0x5A000D
    }
}
