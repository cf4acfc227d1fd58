/*
 * Holds an arbitrary object and, when disposed, calls that object's `Unload` method by late
 * binding. The object is set and read through the `o` property.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Brarivik.Common.Logging;

namespace Brarivik.Model.DataModel
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class CBase_Unload: IDisposable
    {
		private object mObj;
        private static readonly ILog log = LogManager.GetLogger(typeof(CBase_Unload));

        public object o
		{
			get { return mObj; }
			set { mObj = value; }
        }

        #region IDisposable Support
		private bool disposedValue = false;
		public bool IsDisposed
		{
			get { return disposedValue; }
		}

		/// <summary>
		/// Any failure of the late-bound call is swallowed, such as a null object or no Unload
		/// member. The reference is cleared only when the call succeeds, because the assignment
		/// follows it inside the try.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
            {
                if (disposing)
                {
                    try
                    {
                        Interaction.CallByName(mObj, "Unload", CallType.Method);
                        mObj = null;
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
			disposedValue = true;
		}

		public void Dispose()
		{
			Dispose(true);			
			GC.SuppressFinalize(this);
		}
		#endregion
    }
}
