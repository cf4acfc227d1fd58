#region Option Statements

// = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
// SYSTEM :                                                                          BL15
// -----------------------------------------------------------------------------------
// FILE NAME :                                                    CBaseScriptGroup.cs
// -----------------------------------------------------------------------------------
// FUNCTION : class to access to parameter(s) of the software design within all scripts.
//
// = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =

#endregion

#region Imports statements

using System;
using System.Runtime.InteropServices;
using Brarivik.Model.DataModel;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
#endregion

namespace Brarivik.Model.DataModel
{
    /// <summary>
    /// Exposed to scripts through COM late binding. Lookup members log a failure and return null or
    /// false instead of throwing.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisibleAttribute(true)]
    public class CBase_ScriptingConfG
    : System.IDisposable
    {
        // Variables Declaration area

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(CBase_ScriptingConfG));

        /// <summary>
        /// Null before SetGroup and after Dispose. Every lookup then fails inside its try.
        /// </summary>
        private IBase_SpecGroup mGroup;

        internal void SetGroup(IBase_SpecGroup group)
        {
            mGroup = group;
        }
        // = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
        // Function:        value(ByVal fieldname As Object) As Object
        // --------------------------------------------------------------------------------
        // ROLE:            interface to access to value of mGroup from scripts
        // NOTE:            nothing
        // = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
        public object this[object fieldname]
        {
            get
            {
                try
                {
                    // The field name goes through late binding to desc's Item, so its runtime type
                    // selects the overload.
                    return NewLateBinding.LateGet(mGroup.desc, null, "Item", new object[] { fieldname }, null, null, null);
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

        public object pvalue(string paramname, string fieldname)
        {
            try
            {
                // A missing parameter or field is logged without the exception, unlike the
                // indexer.
                return mGroup.parameters[paramname].desc(fieldname, false);
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                System.Exception ex2 = ex;
                log.Error("pvalue(" + paramname + ", " + fieldname + "): Field not found with this name!");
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
                // Values are compared as text with a case-sensitive binary compare. A field
                // holding 5 matches the argument "5", but "abc" does not match "ABC".
                object iValue = mGroup.desc[fieldname];

                {
                    var loopTo = arg.Length - 1;
                    for (short i = 0; i <= loopTo; i++)
                    {
                        object val = arg[i];
                        if (Operators.CompareString(Conversions.ToString(iValue), Conversions.ToString(val), false) == 0)
                            return true;
                    }
                }

                // Reached only when no argument matched. It logs the same error text as a failed
                // field lookup.
                log.Error(string.Format("Field('{0}'): Not found with this name!", fieldname));
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                System.Exception ex1 = ex;
                log.Error(string.Format("Field('{0}'): Not found with this name!", fieldname));
                ProjectData.ClearProjectError();
            }
            return false;
        }

        /// <summary>
        /// Arguments are match/result pairs with an optional trailing default. With the field equal
        /// to "B", SEL(f, "A", 1, "B", 2, 0) returns 2. With "C" it returns the default 0. With no
        /// default and no match it returns null.
        /// </summary>
        public object SEL(string fieldname, params object[] arg)
        {
            object iValue = null;

            try
            {
                iValue = mGroup.desc[fieldname];
                int i;
                // Steps by two over the match positions. In an odd-length list the default sits at
                // the upper bound.
                for (i = arg.GetLowerBound(0); i <= arg.GetUpperBound(0); i += 2)
                {
                    // SEL compares with VB object equality while IsIn compares text, so the two
                    // can disagree for mixed types. The trailing default is never compared. A match
                    // counts only when a result follows it.
                    if (i < arg.GetUpperBound(0) && Conversions.ToBoolean(Operators.CompareObjectEqual(arg[i], iValue, false)))
                    {
                        iValue = arg[i + 1];
                        break;
                    }
                    else if (i == arg.GetUpperBound(0))
                    {
                        // The last element of an odd-length list is returned as is, whether or not
                        // it equals the field.
                        iValue = arg[i];
                        break;
                    }
                }

                // The loop runs past the end only when nothing matched and there is no default.
                // This includes an empty argument list, whose upper bound is -1.
                if (i > arg.GetUpperBound(0))
                {
                    log.Warn("sel(" + fieldname + "): Current value (" + iValue + ") not found in argument list!");
                    iValue = null;
                }
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                System.Exception ex1 = ex;
                log.Error("sel(" + fieldname + "): Field not found with this name!");
                log.Error("sel(" + fieldname + "): ERROR!", ex1);
                iValue = null;
                ProjectData.ClearProjectError();
            }

            return iValue;
        }


        #region IDisposable Support
        private CBase_Group CGroup()
        {
            var argoCObj = (CBase_Group)mGroup;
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
                    mGroup = null;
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
