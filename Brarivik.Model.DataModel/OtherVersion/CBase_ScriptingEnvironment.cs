#region Option Statements

// = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
// SYSTEM :                                                                          BL15
// -----------------------------------------------------------------------------------
// FILE NAME :                                               CBaseScriptEnvironment.cs
// -----------------------------------------------------------------------------------
// FUNCTION : class to access to parameter(s) of the software design within all scripts.
//
// = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =

#endregion

#region Imports statements

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Brarivik.Model.Common.Extensions;
using Brarivik.Model.DataModel;
using Brarivik.Model.DataModel.DaoWrapper;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
#endregion

namespace Brarivik.Model.DataModel
{
    /// <summary>
    /// Exposes the variables of the environment set through SetEnvironment to COM scripts. When no
    /// environment has been set, the getters return a neutral value ("" for text, false, 0) instead
    /// of failing.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisibleAttribute(true)]
    public class CBase_ScriptingEnvironment
    : IDisposable
    {
        // Variables Declaration area

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(CBase_ScriptingEnvironment));

        // <summary>
        // Universe object that access to all parameters objects
        // </summary>
        private CBase_Environment mEnvironment;



        // = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
        // Function:        SetEnvironment(ByVal objEnvironment As CBase_Environment)
        // --------------------------------------------------------------------------------
        // ROLE:            set the environment object used for reading/writing variables
        // NOTE:            nothing
        // = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
        internal void SetEnvironment(CBase_Environment objEnvironment)
        {
            // Only a reference is kept, but Dispose below also disposes this object, so the
            // instance takes over its lifetime.
            mEnvironment = objEnvironment;
        }

        // = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
        // Function:         variable property
        // --------------------------------------------------------------------------------
        // ROLE     :        to get the value of a variable
        // NOTE     :        nothing
        // = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
        public object this[string key]
        {
            get
            {
                if ((object)mEnvironment != null)
                {
                    string sPtr = mEnvironment[key].ToString();
                    // A variable whose text form is "Empty" is handed to scripts as an empty
                    // string, so both read the same.
                    if ((string)sPtr == (string)"Empty")
                        return string.Empty;
                    return sPtr;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Reads a variable as a boolean. An empty string gives false. Any other value goes through
        /// Convert.ToBoolean: the object 1 gives true and the text "True" gives true, while the
        /// text "1" throws a FormatException, which the catch below turns into false.
        /// </summary>
        public bool get_B(string key)
        {
            if ((object)mEnvironment != null)
            {
                try
                {
                    object sPtr = mEnvironment[key];
                    if (Operators.ConditionalCompareObjectEqual(sPtr, "", false))
                        return false;
                    return Convert.ToBoolean(sPtr);
                }
                catch (System.Exception ex)
                {
                    // Conversion failures are swallowed without logging, so a script cannot tell a
                    // false value from an unreadable one.
                    ProjectData.SetProjectError(ex);
                    System.Exception ex1 = ex;
                    ProjectData.ClearProjectError();
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Reads a variable as an integer through int.TryParse. Text such as "42" gives 42, while
        /// "4.5", "abc" or a missing value leave sPtr at 0, so 0 stands for both a real zero and a
        /// failure.
        /// </summary>
        public int get_N(string key)
        {
            if ((object)mEnvironment != null)
            {
                int sPtr = default;
                int.TryParse(Conversions.ToString(mEnvironment[key]), out sPtr);
                return sPtr;
            }
            else
            {
                return 0;
            }
        }

        // = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
        // Function:        SetVariable(ByVal key As String, ByVal value As Object) As Boolean
        // --------------------------------------------------------------------------------
        // ROLE:            set the value of a variable
        // NOTE:            nothing
        // = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
        public bool SetVariable(string key, object value)
        {
            // Returns true when the assignment did not throw; false means the environment rejected
            // it, and the error is logged.
            try
            {
                // With no environment set, nothing is stored but the result is still true.
                if ((object)mEnvironment != null)
                {
                    mEnvironment[key] = value;
                }

                return true;
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                System.Exception ex2 = ex;
                log.Error("SetVariable(" + key + ", " + value + "): An error occured!", ex2);
                ProjectData.ClearProjectError();
                return false;
            }
        }

        // = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
        // Function:        IsIn(key As String, ParamArray arg As Object) As Boolean
        // -----------------------------------------------------------------------
        // ROLE:            Fast method to return if the variable key is in arg [e.m_confg.IsIn("myvar", "a", 5, "b")].
        // = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
        public bool IsIn(string key, params object[] arg)
        {
            // Compares the text forms of the stored value and each argument with a case-sensitive
            // binary compare. A stored 5 matches the argument "5", but "a" does not match "A". An
            // empty argument list gives false.
            try
            {
                object iValue = mEnvironment[key];
                foreach (var val in arg)
                {
                    if (Operators.CompareString(Conversions.ToString(iValue), Conversions.ToString(val), false) == 0)
                        return true;
                }
            }
            catch (System.Exception ex)
            {
                // Reading from a missing environment or an unknown key lands here, so the caller
                // just sees false and the log holds the reason.
                ProjectData.SetProjectError(ex);
                System.Exception ex2 = ex;
                log.Error(string.Format("Key ('{0}'): Error occured when calling 'mEnvironment.Variable ({1}).value': {2}", key, key, ex2.Message));
                ProjectData.ClearProjectError();
            }

            return false;
        }

        /// <summary>
        /// Logs the text and then the value at warning level, and returns the value unchanged so a
        /// script can wrap any expression in it to trace it.
        /// </summary>
        public object Out(object var, object textOut)
        {
            log.Warn(textOut + ", " + Conversions.ToString(var));
            return var;
        }

        public bool IsValidIP(string sIP)
        {
            if (Strings.Len(sIP) >= 7)
            {
                int i;
                string[] sParts = sIP.Split('.');
                // This upper-bound check must hold before the loop below indexes parts 0 to 3.
                if (sParts.UBound() == 3)
                {
                    bool successLocal = true;

                    for (i = 0; i <= 3; i++)
                    {
                        if (!Versioned.IsNumeric(sParts[i]))
                        {
                            successLocal = false;
                            break;
                        }

                        int iPart = Conversions.ToInteger(sParts[i]);
                        // The non-short-circuit | is harmless here, because both comparisons only
                        // read iPart.
                        if (iPart < 0 | iPart > 255)
                        {
                            successLocal = false;
                            break;
                        }
                    }

                    return successLocal;
                }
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
                    // Unlike the other scripting wrappers, which only drop their reference, this
                    // disposes the environment object itself.
                    mEnvironment?.Dispose();
                    mEnvironment = null;
                }
            }
            // The flag is set even when disposing is false, so a later Dispose(true) will not
            // release the environment.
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
