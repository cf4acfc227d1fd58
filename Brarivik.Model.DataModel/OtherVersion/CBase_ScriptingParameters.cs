/*
 * Gives scripts access to a set of specification parameters by id: reading values, setting them,
 * testing a value against a list, and running scripts of the parameters' group. The parameter
 * dictionary comes in through SetData and must be set before any other member is used, and Dispose
 * drops the reference again. Reads through the indexer, val and IsIn mark the parameter as
 * accessed by script. SetValue writes the value and then lets the parameter's group update its
 * dependencies. Failures are logged and turned into a neutral result (null, false or an empty
 * string) instead of being thrown.
 */
using Microsoft.VisualBasic;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic.CompilerServices;
using Brarivik.Model.DataModel.DaoWrapper;
using log4net;

namespace Brarivik.Model.DataModel
{
    /// <summary>
    /// ComVisible with AutoDual exposes the public members to COM clients through a generated dual
    /// class interface.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class CBase_ScriptingParameters : IDisposable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CBase_ScriptingParameters));
        /// <summary>
        /// Parameters keyed by id; null until SetData is called and again after Dispose.
        /// </summary>
        private IndexedDictionary<IBase_SpecParameter> mData;
        /// <summary>
        /// IndexerName makes the indexer appear to late-bound and COM callers under the name item.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("item")]
        public object this[object id]
        {
            // Returns the parameter's value, or null when the id is DBNull, is not in the
            // dictionary, maps to no parameter, or the lookup throws; each case is logged.
            // Presence is checked with the id's string form, while the fetch passes the id as
            // given, so an id of 3 is checked as "3" but fetched as 3.
            get
            {
                object functionReturnValue = default(object);
                try
                {
                    if (Information.IsDBNull(id))
                    {
                        log.Error("value(" + id + "): Error when calling 'mData(" + id + ").value':" + "\r\n" + (Information.Err().Number > 0 ? Information.Err().Description : "Err=0"));
                        functionReturnValue = null;
                        return functionReturnValue;
                    }
                    if (!mData.Contains(Conversions.ToString(id)))
                    {
                        log.Error("value(" + id + "): Error when calling 'mData(" + id + ").value':" + "\r\n" + (Information.Err().Number > 0 ? Information.Err().Description : "Err=0"));
                        functionReturnValue = null;
                        return functionReturnValue;
                    }
                    var par = (IBase_SpecParameter)NewLateBinding.LateGet(mData, null, "Item", new object[] { id }, null, null, null);
                    if (par == null)
                    {
                        log.Error("value(" + id + "): Error when calling 'mData(" + id + ").value':" + "\r\n" + (Information.Err().Number > 0 ? Information.Err().Description : "Err=0"));
                        functionReturnValue = null;
                        return functionReturnValue;
                    }
                    // The parameter is marked as script-accessed only after a successful read;
                    // every earlier exit leaves its flag unchanged.
                    functionReturnValue = par.value;
                    ((IBase_Internal)par).scriptAccess = true;
                }
                catch (Exception ex)
                {
                    log.Error("value(" + id + "): Error when calling 'mData(" + id + ").value':" + "\r\n" + ex.Message);
                    functionReturnValue = null;
                }
                return functionReturnValue;
            }
        }

        /// <summary>
        /// Method form of the indexer for callers that cannot use indexers, with the same null
        /// result on failure and the same access marking.
        /// </summary>
        public object val(object id)
        {
            object functionReturnValue = default(object);
            functionReturnValue = this[id];
            return functionReturnValue;
        }
        /// <summary>
        /// Writes the value and then asks the parameter's group, which must be a CBase_Group, to
        /// update dependent values; returns true on success. Any exception, such as an unknown id
        /// or a failing update, is logged with id and value and gives false, and the value may
        /// already be written when the update fails.
        /// </summary>
        public bool SetValue(object id, object value)
        {
            bool functionReturnValue = default(bool);
            try
            {
                var par = (IBase_SpecParameter)NewLateBinding.LateGet(mData, null, "Item", new object[] { id }, null, null, null);
                par.value = value;
                ((CBase_Group)par.group).UpdateDependencies();
                functionReturnValue = true;
            }
            catch (Exception ex)
            {
                log.Error(string.Format("Parameter '{0}', Value: {1}", id, value));
                functionReturnValue = false;
            }
            return functionReturnValue;
        }
        /// <summary>
        /// Returns true as soon as the parameter's value, as a string, equals the string form of
        /// one argument, compared case-sensitively; for example, value 5 matches argument "5", but
        /// value "a" does not match "A". No arguments, no match or an error give false.
        /// </summary>
        public bool IsIn(object id, params object[] arg)
        {
            bool functionReturnValue = default(bool);
            try
            {
                var par = (IBase_SpecParameter)NewLateBinding.LateGet(mData, null, "Item", new object[] { id }, null, null, null);
                ((IBase_Internal)par).scriptAccess = true;
                foreach (object argDummy in arg)
                {
                    var value = argDummy;
                    if (Operators.CompareString(Conversions.ToString(par.value), Conversions.ToString(value), false) == 0)
                    {
                        functionReturnValue = true;
                        return functionReturnValue;
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(string.Format("isIn({0}): ERROR when calling 'mData({1}).value': {2}", id, id, ex.Message));
            }
            functionReturnValue = false;
            return functionReturnValue;
        }
        /// <summary>
        /// Returns the result of the script with the given id from the group of the first
        /// parameter, computing and storing it on first use so that later calls reuse the stored
        /// value. An empty parameter set or a missing group makes the first block fail, and the
        /// method returns an empty string.
        /// </summary>
        public object script(object id)
        {
            object functionReturnValue = default(object);
            CBase_Group grp = null;
            try
            {
                grp = (CBase_Group)mData.First().group;
                if (grp.Contains(id))
                {
                    functionReturnValue = NewLateBinding.LateGet(grp.ScriptResults(), null, "Item", new object[] { id }, null, null, null);
                    return functionReturnValue;
                }
            }
            catch (Exception ex)
            {
                log.Error("Group couldn't be fetched!");
                functionReturnValue = string.Empty;
                return functionReturnValue;
            }
            try
            {
                // Looks up the script text by id, evaluates it with a null parameter, and stores
                // the result under the id's string form. Any failure here, including in the store,
                // replaces the result with an empty string.
                string formel = Conversions.ToString(NewLateBinding.LateGet(grp.Scripts(), null, "Item", new object[] { id }, null, null, null));
                IBase_SpecParameter par = null;
                functionReturnValue = grp.Evaluate(ref formel, ref par);
                grp.ScriptResults().Add(functionReturnValue, Conversions.ToString(id));
            }
            catch (Exception ex)
            {
                log.Error(string.Format("{0}: Could not find script with Id '{1}' for group with Id '{2}'!", id, id, grp.id));
                functionReturnValue = string.Empty;
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Must be called before any lookup. The collection is held by reference, so later changes
        /// to it are seen here.
        /// </summary>
        internal void SetData(IndexedDictionary<IBase_SpecParameter> col)
        {
            mData = col;
        }

        #region "IDisposable Support"
        private bool disposedValue;

        public bool IsDisposed
        {
            get
            {
                return disposedValue;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
        /// <summary>
        /// Releases only the reference to the parameter collection and does not dispose the
        /// collection itself; repeated calls do nothing further.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    mData = null;
                }
            }
            disposedValue = true;
        }
    }
}
