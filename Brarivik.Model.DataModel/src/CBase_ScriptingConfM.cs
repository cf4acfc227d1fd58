/*
 * Exposes one module's description fields to COM scripts, with a field indexer and a membership
 * test. The module is set through SetModule before use. Lookup failures are logged and turned into
 * null or false, and Dispose only clears the module reference.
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
    public class CBase_ScriptingConfM : IDisposable
    {
        private static readonly Log.ILog log = Log.LogManager.GetLogger(typeof(CBase_ScriptingConfM));

        private IBase_SpecModule mModule;

        internal void SetModule(IBase_SpecModule m)
        {
            this.mModule = m;
        }

        /// <summary>
        /// Converts the script-supplied name with VB string conversion first, so a numeric name
        /// such as 5 is looked up as the key "5".
        /// </summary>
        public dynamic this[dynamic fieldname]
        {
            get
            {
                try
                {
                    return this.mModule.desc[Conversions.ToString(fieldname)];
                }
                catch (Exception ex)
                {
                    log.Error("value(" + fieldname + "): Field not found with this name!", ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Matches on string form and returns true at the first hit. No match or an empty list
        /// returns false without logging. A failed lookup, or a null value or argument, is caught,
        /// logged and gives false.
        /// </summary>
        public bool IsIn(string fieldname, params dynamic[] arg)
        {
            try
            {
                dynamic fieldValue = this.mModule.desc[fieldname];
                foreach (var item in arg)
                {
                    if (fieldValue.ToString() == item.ToString())
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(String.Format("Field('{0}'): Not found with this name!", fieldname));
            }
            return false;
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
                    this.mModule = null;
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
