/*
 * Dispatch interface that starts and cancels timers by id, plus a delegate matching the
 * notification signature.
 */
using System.Runtime.InteropServices;

namespace Brarivik.VB6.Timer
{
		[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
		public interface ITimer
		{
			[DispId(2)]
			int SetTimer(int tm,string sInfo);
			
			[DispId(3)]
			void KillTimer(int id);			

		}
	
	public delegate void NotifyDelegate ( int id ,string sInfo );
}
