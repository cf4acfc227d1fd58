/*
 * Runs one-shot timers for COM clients. Each SetTimer starts a thread that sleeps the given
 * milliseconds and then raises NotifyEvent with that timer's id and info. A shared id-to-thread
 * map, guarded by its lock, lets KillTimer abort timers.
 */
using System.Threading;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace Brarivik.VB6.Timer
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("Brarivik.VB6.Timer")]
    [ComSourceInterfaces(typeof(INotifyInterface))]
    public class VB6Timer : ITimer
    {
       public event NotifyDelegate NotifyEvent;
	   private int mTimerId = 0;	
	   private Dictionary <int,Thread> tmList=new Dictionary<int,Thread> ();
	   private System.Delegate cb = null;

		public VB6Timer()
		 {
			 System.Random rn = new System.Random();
			 // Ids start after a random base, so if Next returns 41, the first SetTimer returns
			 // 42.
			 mTimerId = rn.Next(0, 10000);			 
		 }
		
		public int SetTimer(int tm,string sInfo )
		 {
			 mTimerId++;
			 int id=mTimerId;
			 Debug.WriteLine(string.Format("TIMER / QUEUE: NET before {0}, {1}", id, sInfo));
			 Thread th = new Thread(()=>{
				Debug.WriteLine(string.Format("TIMER / QUEUE: NET sleep {0}, {1}", id, sInfo));
				Thread.Sleep(tm); 
				Debug.WriteLine(string.Format("TIMER / QUEUE: NET {0}, {1}", id, sInfo));
				NotifyClients(id,sInfo);
				} ); 
			 // Even with a zero delay, the entry is added first, because the thread's removal in
			 // NotifyClients waits on this same lock.
			 lock (tmList)
				 {
				 th.Start();
				 tmList.Add (id,th);
				 }
			 return id; 
		 }
		 
		 private void NotifyClients(int id ,string sInfo)
		  {
			   if (NotifyEvent!=null)
				 {
					   lock (tmList)
						 {
						 tmList.Remove (id);
						 }
					   // Raised on the timer's own thread, not the caller's.
					   NotifyEvent (id,sInfo);
				 }
		  }
		 
		 public void KillTimer(int id)
		 {
			 lock (tmList)
				 {
				 // Unknown ids are ignored.
				 if (tmList.ContainsKey (id))
					 {
					 tmList[id].Abort ();
					 tmList.Remove (id);
					 }
				 }
		 }
		 
		 public void SetCallbackMethod1([MarshalAs(UnmanagedType.FunctionPtr)] CallBackFunction callback)
		 {
			  cb = callback;
		 } 
		 
    }
	
}
