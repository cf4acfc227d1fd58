/*
 * Declares the dispatch-only COM interface through which clients open an adapter, send buffers and
 * close.
 */
using System.Runtime.InteropServices;

namespace Brarivik.VB6.IBTP
{
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IIbtpCom
    {
        [DispId(3)]
        bool Open(string aEthernetIp);
        
        [DispId(4)]
        bool Send(byte[] aBuffer);
        
        [DispId(5)]
        void Close();
    }
}
