/*
 * Lets COM scripts pick a group by id from a collection set through SetData and get back its
 * parameters wrapper, flagging the group as accessed from script. Any failure, including a lookup
 * before SetData or after Dispose, is logged and returns null. Dispose only drops the collection
 * reference.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Brarivik.Model.DataModel.DaoWrapper;
using Log = Brarivik.Common.Logging;

namespace Brarivik.Model.DataModel
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class CBase_ScriptingGroups : IDisposable
    {
        private static readonly Log.ILog log = Log.LogManager.GetLogger(typeof(CBase_ScriptingGroups));

        private IndexedDictionary<IBase_SpecGroup> mGroups;

        /// <summary>
        /// Named item so that COM clients see the indexer as an item property.
        /// </summary>
        [IndexerName("item")]
        public CBase_ScriptingParameters this[dynamic id]
        {
            // Reads parameters before casting to CBase_Group and setting scriptAccess. A failed
            // read therefore leaves the flag unset, and a failed cast returns null even though
            // parameters was already read.
            get
            {
                try
                {
                    var item = (IBase_ScriptingGroup)this.mGroups[id];
                    CBase_ScriptingParameters parameters = item.parameters;
                    var g = (CBase_Group)item; g.scriptAccess = true;
                    return parameters;
                }
                catch (Exception ex)
                {
                    log.Error("parameters(" + id + "): An error occured!", ex);

                    return null;
                }
            }
        }

        internal void SetData(IndexedDictionary<IBase_SpecGroup> col)
        {
            this.mGroups = col;
        }

        #region IDisposable Support
        private bool disposedValue = false;

        public bool IsDisposed { get { return this.disposedValue; } }

        //IDisposable
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    this.mGroups = null;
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
