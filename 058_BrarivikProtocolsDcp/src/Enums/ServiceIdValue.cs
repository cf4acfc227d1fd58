namespace Brarivik.Protocols.Dcp.Enums
{
    public enum ServiceIdValue
    {
        /// <summary>
        /// Values 3 and 4 are not defined here.
        /// </summary>
        NotSet = 0x00,
        Get = 0x01,
        Set = 0x02,
        Identify = 0x05,
    }
}
