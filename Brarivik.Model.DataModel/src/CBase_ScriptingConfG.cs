/*
 * Gives scripts read access to one group's description fields and to its parameters' fields, with
 * helpers that test a field against a list of values or map it to a chosen result. The group comes
 * in through SetGroup, which must be called first. Every lookup is wrapped so that a failure is
 * logged and returns null or false instead of throwing to the script. Dispose only drops the group
 * reference.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Log = Brarivik.Common.Logging;

namespace Brarivik.Model.DataModel
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class CBase_ScriptingConfG : IDisposable
    {
        private static readonly Log.ILog log = Log.LogManager.GetLogger(typeof(CBase_ScriptingConfG));

        private IBase_SpecGroup mGroup;

        internal void SetGroup(IBase_SpecGroup group)
        {
            this.mGroup = group;
        }

        public dynamic this[dynamic fieldname]
        {
            get
            {
                try
                {
                    return this.mGroup.desc[fieldname];
                }
                catch (Exception ex)
                {
                    log.Error("value(" + fieldname + "): Field not found with this name!", ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Goes through the named parameter and calls its desc with the field name and false. Any
        /// failure along that chain returns null and is logged without the exception.
        /// </summary>
        public dynamic pvalue(string paramname, string fieldname)
        {
            try
            {
                return this.mGroup.parameters[paramname].desc(fieldname, false);
            }
            catch (Exception ex)
            {
                log.Error("pvalue(" + paramname + ", " + fieldname + "): Field not found with this name!");
                return null;
            }
        }

        /// <summary>
        /// Compares by string form, so the number 3 matches the text "3". The first match returns
        /// true and an empty arg list returns false. A null field value or null argument throws, is
        /// caught and gives false. A value that matches nothing writes the same log line as a
        /// failed lookup.
        /// </summary>
        public bool IsIn(string fieldname, params dynamic[] arg)
        {
            try
            {
                dynamic fieldValue = this.mGroup.desc[fieldname];
                foreach (var item in arg)
                {
                    if (fieldValue.ToString() == item.ToString())
                    {
                        return true;
                    }
                }
                log.Error(String.Format("Field('{0}'): Not found with this name!", fieldname));
            }
            catch (Exception ex)
            {
                log.Error(String.Format("Field('{0}'): Not found with this name!", fieldname));
            }
            return false;
        }

        /// <summary>
        /// Reads arg as match/result pairs with an optional trailing default: for arg = {1, "a", 2,
        /// "b", "x"}, a field value of 2 returns "b" and a value of 3 falls through to "x". Without
        /// the default, as in {1, "a", 2, "b"}, a miss leaves i at 4, past UBound 3, so a warning
        /// is logged and null is returned. An empty arg list does the same.
        /// </summary>
        public dynamic SEL(string fieldname, params dynamic[] arg)
        {
            try
            {
                dynamic dOut = this.mGroup.desc[fieldname];
                int i;
                for (i = Information.LBound(arg, 1); i <= Information.UBound(arg, 1); i += 2)
                {
                    // The i < UBound term stops a match on the last element from reading arg[i + 1]
                    // past the end, and the trailing default is never compared. The comparison
                    // follows VB rules with binary text compare.
                    if (i < Information.UBound(arg, 1) && Conversions.ToBoolean(Operators.CompareObjectEqual(arg[i], dOut, false)))
                    {
                        dOut = arg[i + 1];
                        break;
                    }
                    else if (i == Information.UBound(arg, 1))
                    {
                        dOut = arg[i];
                        break;
                    }
                }
                if (i > Information.UBound(arg, 1))
                {
                    log.Warn("sel(" + fieldname + "): Current value (" + dOut + ") not found in argument list!");
                    dOut = null;
                }
                return dOut;
            }
            catch (Exception ex)
            {
                log.Error("sel(" + fieldname + "): Field not found with this name!");
                log.Error("sel(" + fieldname + "): ERROR!", ex);
                return null;
            }
        }


        private CBase_Group CGroup()
        {
            return (CBase_Group)this.mGroup;
        }

        #region IDisposable Support
        private bool disposedValue = false;

        public bool IsDisposed { get { return this.disposedValue; } }

        // IDisposable
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    this.mGroup = null;
                }
            }
            this.disposedValue = true;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
