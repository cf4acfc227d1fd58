/*
 * Wraps any object so that disposing the wrapper calls a parameterless Unload method on it through
 * late binding. The object is set and read through o, and the wrapper holds no other state besides
 * the disposed flag.
 */
using Microsoft.VisualBasic;
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic.CompilerServices;
using log4net;

namespace Brarivik.Model.DataModel
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class CBase_Unload : IDisposable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CBase_Unload));
        /// <summary>
        /// Its type is never checked; it needs an Unload method only when Dispose runs.
        /// </summary>
        private object mObj;

        public object o
        {
            get
            {
                return mObj;
            }
            set
            {
                mObj = value;
            }
        }

        #region "IDisposable Support"
        private bool disposedValue;

        public bool IsDisposed
        {
            get
            {
                return disposedValue;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
        /// <summary>
        /// If the late-bound call fails, for example because the object is null or has no Unload,
        /// the exception is swallowed and the reference stays set. The wrapper is still marked
        /// disposed, so Unload is not tried again.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    try
                    {
                        NewLateBinding.LateCall(mObj, null, "Unload", new object[] { }, null, null, null, true);
                        mObj = null;
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
            disposedValue = true;
        }
    }
}
