#region Option Statements

// = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
// SYSTEM :                                                                          BL15
// -----------------------------------------------------------------------------------
// FILE NAME :                                                  CBaseScriptModule.cs
// -----------------------------------------------------------------------------------
// FUNCTION : class to access to parameter(s) of the software design within all scripts.
//
// = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =

#endregion

#region Imports statements

using System;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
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
    public class CBase_ScriptingConfM
    : System.IDisposable
    {
        // Variables Declaration area

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(CBase_ScriptingConfM));

        /// <summary>
        /// Null before SetModule and after Dispose. Every lookup then fails inside its try.
        /// </summary>
        private IBase_SpecModule mModule;

        internal void SetModule(IBase_SpecModule m)
        {
            mModule = m;
        }
        // = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
        // Function:        value(ByVal fieldname As Object) As Object
        // --------------------------------------------------------------------------------
        // ROLE:            interface to access to value of mModule from scripts
        // NOTE:            nothing
        // = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
        public object this[object fieldname]
        {
            get
            {
                try
                {
                    // The field name is converted to text first, so the number 3 looks up the
                    // field named "3".
                    return mModule.desc[Conversions.ToString(fieldname)];
                }
                catch (System.Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    System.Exception ex2 = ex;
                    log.Error("value(" + fieldname + "): Field not found with this name!", ex2);
                    ProjectData.ClearProjectError();
                    return null;
                }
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
                // Values are compared as text with a case-sensitive binary compare. A field
                // holding 5 matches "5", but "abc" does not match "ABC".
                object iValue = mModule.desc[fieldname];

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
                // Only lookup or conversion failures reach this log. A plain miss returns false
                // silently.
                log.Error(string.Format("Field('{0}'): Not found with this name!", fieldname));
                ProjectData.ClearProjectError();
            }

            return false;
        }


        #region IDisposable Support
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
                    mModule = null;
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
