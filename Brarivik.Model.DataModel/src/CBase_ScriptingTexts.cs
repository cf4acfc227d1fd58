/*
 * Gives scripts indexed access to a module's translated texts. The indexer, named "text", converts
 * the index to an integer and asks the module set through `SetModule` for the text. A failed
 * conversion or a missing module is logged and returns null.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Brarivik.Common.Logging;

namespace Brarivik.Model.DataModel
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class CBase_ScriptingTexts: IDisposable
    {
        private CBase_Module mModule;
        private static readonly ILog log = LogManager.GetLogger(typeof(CBase_ScriptingTexts));

        internal void SetModule(CBase_Module modul)
        {
            mModule = modul;
        }
        
        /// <summary>
        /// The index is converted with VB rules: the string "12" becomes 12, while "abc" throws and
        /// yields null.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("text")]
        public object this[object idx]
        {
            get
            {
                try
                {
                    return mModule.GetTranslatedText(Conversions.ToInteger(idx));
                }
                catch (Exception ex)
                {
                    log.Error("value(" + idx + "): Field not found with this name!", ex);
                    return null;
                }
            }
        }

		#region IDisposable Support
		private bool disposedValue = false;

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

		public void Dispose()
		{
			Dispose(true);			
			GC.SuppressFinalize(this);
		}
		#endregion
    }
}
