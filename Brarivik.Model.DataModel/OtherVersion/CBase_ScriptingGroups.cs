#region Option Statements

// = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
// SYSTEM :                                                                          BL15
// -----------------------------------------------------------------------------------
// FILE NAME :                                                CBaseScriptGroups.cs
// -----------------------------------------------------------------------------------
// FUNCTION : class to access to parameter(s) of the software design within all scripts.
//
// = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =

#endregion

#region Imports statements

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic.CompilerServices;
using Brarivik.Model.DataModel.DaoWrapper;
#endregion

namespace Brarivik.Model.DataModel
{
    /// <summary>
    /// Exposed to scripts through COM late binding. A failed lookup logs and returns null.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisibleAttribute(true)]
    public class CBase_ScriptingGroups
    : System.IDisposable
    {
        // Variables Declaration area

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(CBase_ScriptingGroups));

        /// <summary>
        /// Null before SetData and after Dispose. A lookup in either state fails inside the try and
        /// returns null.
        /// </summary>
        private IndexedDictionary<IBase_SpecGroup> mGroups;
        // Universe object that access to all groups objects
        [IndexerName("item")]
        public CBase_ScriptingParameters this[object id]
        {
            // IndexerName makes the indexer's metadata name "item", the member name late-bound
            // callers use.
            get
            {
                try
                {
                    // Late binding lets the collection's Item member choose an overload from the
                    // runtime type of id, such as a name or a position.
                    var objgrp = (IBase_ScriptingGroup)NewLateBinding.LateGet(mGroups, null, "Item", new object[] { id }, null, null, null);
                    CBase_ScriptingParameters argoCObj = objgrp.parameters;
                    // The entry must also be a CBase_Group. It is flagged only after parameters is
                    // read, so a failing read leaves scriptAccess unchanged.
                    CBase_Group argo1 = (CBase_Group)objgrp;
                    argo1.scriptAccess = true;
                    return argoCObj;
                }
                catch (System.Exception ex)
                {
                    // The VB Err state is recorded and then cleared, so no error is left pending
                    // once null is returned.
                    ProjectData.SetProjectError(ex);
                    System.Exception ex2 = ex;
                    log.Error("parameters(" + id + "): An error occured!", ex2);
                    ProjectData.ClearProjectError();
                    return null;
                }
            }
        }

        // = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
        // Function:        SetData(ByRef col As IndexedDictionary(Of IBase_SpecGroup))
        // --------------------------------------------------------------------------------
        // ROLE:            set the data to be used when scripting
        // NOTE:            nothing
        // = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =
        internal void SetData(IndexedDictionary<IBase_SpecGroup> col)
        {
            mGroups = col;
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
                    mGroups = null;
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
