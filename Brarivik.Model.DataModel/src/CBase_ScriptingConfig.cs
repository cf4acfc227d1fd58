/*
 * Gives COM scripts read access to one channel's description fields and, through gvalue, to the
 * fields of that channel's named groups. The channel is set by SetChannel and must be present
 * before any read. Each read catches its own failure, logs it and returns null or false. Dispose
 * clears the reference without disposing the channel.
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
    public class CBase_ScriptingConfig : IDisposable
    {
        private static readonly Log.ILog log = Log.LogManager.GetLogger(typeof(CBase_ScriptingConfig));

        private IBase_SpecChannel mChannel;

        internal void SetChannel(IBase_SpecChannel ch)
        {
            this.mChannel = ch;
        }

        public dynamic this[string fieldname]
        {
            get
            {
                try
                {
                    dynamic dOut = this.mChannel.desc[fieldname];
                    return dOut;
                }
                catch (Exception ex)
                {
                    log.Error("value(" + fieldname + "): Field not found with this name!", ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Does a two-step lookup, first the channel's group by name and then that group's field. A
        /// missing group and a missing field both end in the same null result and log entry.
        /// </summary>
        public dynamic gvalue(string groupname, string fieldname)
        {
            try
            {
                return this.mChannel.groups[groupname].desc[fieldname];
            }
            catch (Exception ex)
            {
                log.Error(groupname + ", " + fieldname + "): Field not found with this name!", ex);
                return null;
            }
        }

        /// <summary>
        /// Compares string forms and stops at the first match. An empty list, no match, or a null
        /// value or argument all give false, and only the exception path is logged.
        /// </summary>
        public bool IsIn(string fieldname, params dynamic[] arg)
        {
            try
            {
                dynamic fieldValue = this.mChannel.desc[fieldname];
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


        private CBase_Channel CChannel()
        {
            return (CBase_Channel)this.mChannel;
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
                    this.mChannel = null;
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
