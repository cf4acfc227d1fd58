namespace Brarivik.Protocols.Dcp.Enums
{
    /// <summary>
    /// Switching from temporary to permanent or permanent to temporary
    /// </summary>
    public enum ChangeIpModeValues
    {
        /// <summary>
        /// 0 = Temporary IP setup
        /// </summary>
        Temporary = 0,

        /// <summary>
        /// 1 = Permanent IP setup
        /// </summary>
        Permanent = 1,
    }
}
