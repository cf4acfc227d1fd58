/*
 * COM dispatch event interface through which clients receive a timer's id and info text.
 */
using System.Runtime.InteropServices;

namespace Brarivik.VB6.Timer
{
	[Guid("1A585C4D-3371-48dc-AF8A-AFFECC1B09FF")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INotifyInterface
    {
        [DispId(1)]
        void NotifyEvent( int id, string sInfo );
    }
}
