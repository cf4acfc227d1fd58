/*
 * Lets COM-visible scripts look up a channel by id in a collection supplied through SetData and
 * get back that channel's groups object, marking the channel as accessed from script along the
 * way. SetData must run before any lookup. Until then, and after Dispose clears the reference, a
 * lookup throws internally, is logged and yields null. Disposing only drops the reference and
 * leaves the collection itself untouched.
 */
using System;
using System.Runtime.InteropServices;
using Brarivik.Model.DataModel.DaoWrapper;
using Log = Brarivik.Common.Logging;

namespace Brarivik.Model.DataModel
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class CBase_ScriptingChannels : IDisposable
    {
        private static readonly Log.ILog log = Log.LogManager.GetLogger(typeof(CBase_ScriptingChannels));

        private IndexedDictionary<IBase_SpecChannel> mChannels;
        /// <summary>
        /// Casts to CBase_Channel and sets scriptAccess before reading groups, so the flag is set
        /// even if reading groups then fails. A failed cast skips both steps and returns null.
        /// </summary>
        public dynamic this[dynamic id]
        {
            get
            {
                try
                {
                    var item = (IBase_ScriptingChannel)this.mChannels[id];
                    var c = (CBase_Channel)item; c.scriptAccess = true;
                    return item.groups;
                }
                catch (Exception ex)
                {
                    log.Error("groups(" + id + "): An error occured!", ex);

                    return null;
                }
            }
        }

        /// <summary>
        /// Gives the same result as the indexer, but reads groups first, so the flag stays unset
        /// when that read throws.
        /// </summary>
        public dynamic get_groups(dynamic id)
        {
            try
            {
                var item = (IBase_ScriptingChannel)this.mChannels[id];
                dynamic groups = item.groups;
                var c = (CBase_Channel)item; c.scriptAccess = true;
                return groups;
            }
            catch (Exception ex)
            {
                log.Error("groups(" + id + "): An error occured!", ex);

                return null;
            }
        }

        internal void SetData(IndexedDictionary<IBase_SpecChannel> col)
        {
            this.mChannels = col;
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
                    this.mChannels = null;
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
