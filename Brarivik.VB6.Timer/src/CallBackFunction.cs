/*
 * Declares a parameterless stdcall callback signature for unmanaged function pointers.
 */
using System.Runtime.InteropServices;

namespace Brarivik.VB6.Timer
{
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void CallBackFunction();
}
