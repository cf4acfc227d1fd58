#region Option Statements

// = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
// SYSTEM :                                                                          BL15
// -----------------------------------------------------------------------------------
// FILE NAME :                                                 CBaseScriptChannel.cs
// -----------------------------------------------------------------------------------
// FUNCTION : class to access to parameter(s) of the software design within all scripts.
//
// = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =

#endregion

#region Imports statements
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic.CompilerServices;
using Brarivik.Model.DataModel;
#endregion

namespace Brarivik.Model.DataModel
{
    /// <summary>
    /// Exposed to scripts through COM late binding. Lookups log a failure and return null or false
    /// instead of throwing.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisibleAttribute(true)]
    public class CBase_ScriptingConfig
    : System.IDisposable
    {
        // Variables Declaration area

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(CBase_ScriptingConfig));

        /// <summary>
        /// Null before SetChannel and after Dispose. Every lookup then fails inside its try.
        /// </summary>
        private IBase_SpecChannel mChannel;

        internal void SetChannel(IBase_SpecChannel ch)
        {
            mChannel = ch;
        }

        // = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
        // Function:        value(ByVal fieldname As String) As Object
        // --------------------------------------------------------------------------------
        // ROLE:            interface to access to value of mChannel from scripts
        // NOTE:            nothing
        // = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
        public object this[string fieldname]
        {
            get
            {
                try
                {
                    // desc is indexed directly here, without late binding, so the key is always a
                    // string.
                    return mChannel.desc[fieldname];
                }
                catch (System.Exception ex)
                {
                    // The VB Err state is recorded and then cleared, so no error is left pending
                    // once null is returned.
                    ProjectData.SetProjectError(ex);
                    System.Exception ex2 = ex;
                    log.Error("value(" + fieldname + "): Field not found with this name!", ex2);
                    ProjectData.ClearProjectError();
                    return null;
                }
            }
        }

        public object gvalue(string groupname, string fieldname)
        {
            try
            {
                // A missing group and a missing field both end in the catch, and the log does not
                // say which one failed.
                return mChannel.groups[groupname].desc[fieldname];
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                System.Exception ex2 = ex;
                log.Error(groupname + ", " + fieldname + "): Field not found with this name!", ex2);
                ProjectData.ClearProjectError();
                return null;
            }
        }

        // = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
        // Function:        IsIn(fieldname As String, ParamArray arg As Object) As Boolean
        // -----------------------------------------------------------------------
        // ROLE:            Fast method to return if the variable fieldname is in arg [e.m_confg.IsIn("myvar", "a", 5, "b")].
        // = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
        public bool IsIn(string fieldname, params object[] arg)
        {
            try
            {
                // Values are compared as text with a case-sensitive binary compare, so 5 matches
                // "5" but "abc" does not match "ABC". A miss returns false without logging.
                object iValue = mChannel.desc[fieldname];

                {
                    var loopTo = arg.Length - 1;
                    for (short i = 0; i <= loopTo; i++)
                    {
                        object val = arg[i];
                        if (Operators.CompareString(Conversions.ToString(iValue), Conversions.ToString(val), false) == 0)
                            return true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                System.Exception ex1 = ex;
                // Only lookup or conversion failures reach this log. The exception itself is not
                // passed on.
                log.Error(string.Format("Field('{0}'): Not found with this name!", fieldname));
                ProjectData.ClearProjectError();
            }

            return false;
        }


        #region IDisposable Support
        private CBase_Channel CChannel()
        {
            var argoCObj = (CBase_Channel)mChannel;
            return argoCObj;
        }

        public bool IsDisposed
        {
            get
            {
                return disposedValue;
            }
        }

        // To detect redundant calls
        private bool disposedValue;

        // This code added by Visual Basic to correctly implement the disposable pattern.
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    mChannel = null;
                }
            }
            // Set even when disposing is false, so every later call does nothing.
            disposedValue = true;

        }

        // This code added by Visual Basic to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(ByVal disposing As Boolean) above.
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion

    }
}
