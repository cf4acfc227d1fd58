#region Option Statements

// = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
// SYSTEM :                                                                          BL15
// -----------------------------------------------------------------------------------
// FILE NAME :                                                CBaseScriptChannels.cs
// -----------------------------------------------------------------------------------
// FUNCTION : class to access to channel(s) of the software design within all scripts.
//
// = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =

#endregion

#region Imports statements

using System.Runtime.InteropServices;
using Microsoft.VisualBasic.CompilerServices;
using Brarivik.Model.DataModel.DaoWrapper;

#endregion

namespace Brarivik.Model.DataModel
{
    /// <summary>
    /// AutoDual with ComVisible exposes the public members, the indexer included, through a dual
    /// COM interface, so script engines can call them by name.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisibleAttribute(true)]
    public class CBase_ScriptingChannels
    : System.IDisposable
    {
        // Variables Declaration area

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(CBase_ScriptingChannels));

        /// <summary>
        /// Null until SetData runs and again after Dispose. A lookup in either state fails inside
        /// the try and returns null.
        /// </summary>
        private IndexedDictionary<IBase_SpecChannel> mChannels;
        // Universe object that access to all channels objects

        // = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
        // Function:        channels(ByVal id As Object) As Object
        // -----------------------------------------------------------------------
        // ROLE:            return the groups of the channel to be accessible to scripts
        // NOTE:            nothing
        // = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
        public object this[object id]
        {
            get
            {
                try
                {
                    // Late binding lets the collection's Item member choose an overload from the
                    // runtime type of id, so a script may pass any key type that member accepts.
                    var objchls = (IBase_ScriptingChannel)NewLateBinding.LateGet(mChannels, null, "Item", new object[] { id }, null, null, null);
                    // The entry must also be a CBase_Channel. Any other type throws here and the
                    // caller gets null.
                    CBase_Channel argo = (CBase_Channel)objchls;
                    // The channel is flagged before groups is read, so the flag stays set even if
                    // that read throws.
                    argo.scriptAccess = true;
                    return objchls.groups;
                }
                catch (System.Exception ex)
                {
                    // The VB Err state is recorded and then cleared, so no error is left pending
                    // once null is returned.
                    ProjectData.SetProjectError(ex);
                    System.Exception ex2 = ex;
                    log.Error("groups(" + id + "): An error occured!", ex2);
                    ProjectData.ClearProjectError();
                    return null;
                }
            }
        }

        public object get_groups(object id)
        {
            try
            {
                var objchls = (IBase_ScriptingChannel)NewLateBinding.LateGet(mChannels, null, "Item", new object[] { id }, null, null, null);
                // Same lookup as the indexer, but groups is read before the flag is set, so a
                // failing read leaves scriptAccess unchanged.
                object argValue = objchls.groups;
                CBase_Channel argo1 = (CBase_Channel)objchls;
                argo1.scriptAccess = true;
                return argValue;
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                System.Exception ex2 = ex;
                log.Error("groups(" + id + "): An error occured!", ex2);
                ProjectData.ClearProjectError();
                return null;
            }
        }

        // = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
        // Function:        SetData(ByRef col As IndexedDictionary(Of IBase_SpecChannel))
        // --------------------------------------------------------------------------------
        // ROLE:            set the data to be used when scripting
        // NOTE:            nothing
        // = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
        internal void SetData(IndexedDictionary<IBase_SpecChannel> col)
        {
            // Calling this again replaces the collection that scripts see.
            mChannels = col;
        }


        // IDisposable
        #region IDisposable Support

        public CBase_ScriptingChannels()
        {
            disposedValue = false;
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
                    mChannels = null;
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
