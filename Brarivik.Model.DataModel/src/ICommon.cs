/*
 * Defines three data holders for the data model. The first is an access level with a number, a
 * name and an optional password. The second is a single communication transaction record. The
 * third is a COM-visible job argument bundle that groups write values, transactions and per-key
 * parameter collections with callbacks for completion and progress. The job bundle creates its
 * IndexedDictionary collections in its constructor, and clears and disposes them in Dispose.
 * Callers should not touch these collections after disposing the job.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml.XPath;
using Brarivik.Common.Logging;
using Brarivik.Model.DataModel;
using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Model.DataModel
{
    public class AccessLevel
    {

        private string _LevelName;
        private string _Password;
        private int _AccessLevel;

        public int cv
        {
            get
            {
                return _AccessLevel;
            }
            set
            {
                _AccessLevel = value;
            }
        }

        public string LevelName
        {
            get
            {
                return _LevelName;
            }
            set
            {
                _LevelName = value;
            }
        }

        public bool PasswordRequired
        {
            get
            {
                // This is derived from Password rather than stored, so the empty default password
                // means no password is required.
                return !string.IsNullOrEmpty(Password);
            }
        }

        public string Password
        {
            get
            {
                return _Password;
            }
            set
            {
                _Password = value;
            }
        }

        /// <summary>
        /// Equality uses only cv. Name and password are ignored, and only objects of exactly
        /// AccessLevel can match, never subclasses.
        /// </summary>
        public override bool Equals(object obj)
        {
            // GetObjectValue passes the argument through to IsNothing, so a null argument returns
            // false before GetType is reached.
            if (Microsoft.VisualBasic.Information.IsNothing(RuntimeHelpers.GetObjectValue(obj)))
            {
                return false;
            }
            else if (ReferenceEquals(obj.GetType(), typeof(AccessLevel)) && ((AccessLevel)obj).cv == cv)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public AccessLevel()
        {
            // Both strings start empty rather than null, so a new level has number 0, no name and
            // PasswordRequired false.
            _Password = string.Empty;
            _LevelName = string.Empty;
            _AccessLevel = 0;
        }
    }


    /// <summary>
    /// Holds the fields of one transaction, which callers fill in directly. Dispose drops the
    /// parameter reference and resets every string field to empty.
    /// </summary>
    public class TransAction : IDisposable
    {

        public string InvokedId;

        public IBase_SpecParameter Parameter;

        public string Readwrite;

        public string WriteBuffer;

        public string Key;

        public int command;

        public TransAction()
        {
        }

        private void Dispose(bool disposing)
        {
            // Only managed references are reset here, and a call with disposing false does
            // nothing.
            if (disposing)
            {
                Parameter = null;
                WriteBuffer = string.Empty;
                Readwrite = string.Empty;
                Key = string.Empty;
                InvokedId = string.Empty;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]

    public class tJobArgs4 : IDisposable
    {

        public string JobID;

        public int kind;

        public object GUIobj;

        public string readwrite;

        public IndexedDictionary<IndexedDictionary<IBase_SpecParameter>> colHARTkeys;

        public IndexedDictionary<string> colWritePara;

        public IndexedDictionary<TransAction> CommTransactions;

        /// <summary>
        /// The callback receives a string together with this job object. The progress delegate
        /// receives an int and a bool.
        /// </summary>
        public Action<string, tJobArgs4> callback;

        public Action<int, bool> progress;

        public CBase_Module dataModel;

        public string errorDesc;

        public bool JobFinished;

        public tJobArgs4()
        {
            errorDesc = "";
            colWritePara = new IndexedDictionary<string>(true);
            CommTransactions = new IndexedDictionary<TransAction>(true);
            colHARTkeys = new IndexedDictionary<IndexedDictionary<IBase_SpecParameter>>(true);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                progress = null;
                callback = null;
                // Each collection is emptied before it is disposed, but the TransAction items it
                // held are not disposed here.
                CommTransactions.Clear();
                CommTransactions.Dispose();
                colWritePara.Clear();
                colWritePara.Dispose();
                // The nested per-key dictionaries are cleared and disposed one by one before the
                // outer colHARTkeys collection itself.
                foreach (IndexedDictionary<IBase_SpecParameter> col in colHARTkeys)
                {
                    col.Clear();
                    col.Dispose();
                }

                colHARTkeys.Clear();
                colHARTkeys.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
