/*
 * Lists eight antenna selections as byte-backed values 0 through 7.
 */
namespace Brarivik.Fdt2.RfidDtm.Ui
{
    public enum EAntenna : byte
    {
        InternalRhcp = 0,
        InternalLhcp = 1,
        InternalH = 2,
        InternalV = 3,
        External1 = 4,
        External2 = 5,
        External3 = 6,
        External4 = 7
    }
}
