/*
 * Reader models, with Unknown as the default zero value.
 */
namespace Brarivik.Fdt2.RfidDtm.Ui
{
    internal enum EReaderType
    {
        Unknown,
        Q175,
        Q125,
        Q300,
        Q180
    }
}
