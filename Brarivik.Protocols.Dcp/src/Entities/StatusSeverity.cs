/*
 * Ranks outcome severity; Unknown is set apart at 99.
 */
namespace Brarivik.Protocols.Dcp.Entities
{
    public enum StatusSeverity
    {
        NotDefined = 0x00,
        Success,
        Info,
        Warning,
        Error,
        Unknown = 99
    }
}
