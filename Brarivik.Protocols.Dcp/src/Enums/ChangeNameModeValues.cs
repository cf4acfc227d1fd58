namespace Brarivik.Protocols.Dcp.Enums
{
    /// <summary>
    /// Switching from temporarily set name to permanent or permanent to temporarily
    /// </summary>
    public enum ChangeNameModeValues
    {
        /// <summary>
        /// 0 = Temporary setting of name
        /// </summary>
        Temporary = 0,

        /// <summary>
        /// 1 = Permanent setting of name
        /// </summary>
        Permanent = 1,
    }
}
