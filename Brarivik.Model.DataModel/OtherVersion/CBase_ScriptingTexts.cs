/*
 * Lets scripts fetch translated texts by numeric index from a module supplied through SetModule.
 * The indexer, exposed as text to late-bound callers, converts the index to an integer and asks
 * the module for the translation, and failures are logged and yield null.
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
    public class CBase_ScriptingTexts : IDisposable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CBase_ScriptingTexts));
        /// <summary>
        /// Source of the translations; null until SetModule is called and again after Dispose, and
        /// in those states reads return null.
        /// </summary>
        private CBase_Module mModule;

        public CBase_ScriptingTexts()
        {
        }

        internal void SetModule(CBase_Module modul)
        {
            mModule = modul;
        }

        [System.Runtime.CompilerServices.IndexerName("text")]
        public object this[object idx]
        {
            get
            {
                object functionReturnValue = default(object);
                try
                {
                    // Conversions.ToInteger accepts numeric strings and rounds fractions to even,
                    // so "12" reads text 12 and 2.5 reads text 2; a non-numeric index throws and
                    // is caught below.
                    functionReturnValue = mModule.GetTranslatedText(Conversions.ToInteger(idx));
                }
                catch (Exception ex)
                {
                    log.Error("value(" + idx + "): Field not found with this name!", ex);
                    functionReturnValue = null;
                }
                return functionReturnValue;
            }
        }

        #region "IDisposable Support"
        private bool disposedValue;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
        /// <summary>
        /// Drops the module reference without disposing the module.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    mModule = null;
                }
            }
            disposedValue = true;
        }
    }
}
