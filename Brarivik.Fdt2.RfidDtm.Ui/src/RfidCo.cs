/*
 * Enumerations naming reader models and antenna selections.
 */
namespace Brarivik.Fdt2.RfidDtm.Ui
{
    internal enum EReaderType
    {
        /// <summary>
        /// First member, so it is the default value 0.
        /// </summary>
        Unknown,
        Q175,   
        Q125,
        Q300,
        Q180,
        Q150
    }

    /// <summary>
    /// Byte-backed: internal antennas take 0x00–0x03, external ports 0x04–0x07.
    /// </summary>
    public enum EAntenna : byte
    {
        InternalRhcp    = 0x00,
        InternalLhcp    = 0x01,
        InternalH       = 0x02,
        InternalV       = 0x03,
        External1       = 0x04,
        External2       = 0x05,
        External3       = 0x06,
        External4       = 0x07
    }
}
